/*
 * Creates, reads back and removes file-type associations through Association, checking both the
 * object's properties and the raw ClassesRoot keys. The constructor calls TestRegistry.Isolate, so
 * that class's static setup runs before any registry access. Make builds an association with a
 * fixed content type, description, icon and one Open command, so the tests differ only in
 * extension and class name. Two tests remove their entries in finally blocks.
 */
using System;
using GalroRo.Interior.FileAssociation;
using Microsoft.Win32;
using Xunit;

namespace Tests.Extensions
{
    /// <summary>
    /// The association rules of the extensions manager: what Create writes, what reading an
    /// extension finds, and what Remove takes away.
    /// </summary>
    public class AssociationTests
    {
        const string CLASS = "Tests.AssociationClass";

        public AssociationTests()
        {
            // Isolate has an empty body; calling it makes the static constructor run before the
            // registry is first used.
            TestRegistry.Isolate();
        }

        static Association Make(string strExtension, string strClass)
        {
            Association assoc = new Association();

            assoc.Extension = strExtension;
            assoc.ProperName = strClass;
            assoc.ContentType = "text/csv";
            assoc.Description = "Test Editor";
            assoc.IconPath = "/opt/app/Editor.exe";
            assoc.IconIndex = 2;
            assoc.Commands.Add(new Command("Open", "\"/opt/app/Editor.exe\" \"%1\""));
            return assoc;
        }

        [Fact]
        public void CreateIsReadBackWithOrWithoutDot()
        {
            // Created without a leading dot and read back with one; both forms reach the same
            // .tstone key.
            Make("tstone", CLASS).Create();
            try
            {
                Association assoc = new Association(".tstone");

                Assert.Equal(CLASS, assoc.ProperName);
                Assert.Equal("text/csv", assoc.ContentType);
                Assert.Equal("Test Editor", assoc.Description);
                Assert.Equal("/opt/app/Editor.exe", assoc.IconPath);
                Assert.Equal(2, assoc.IconIndex);
                Command cmd = Assert.Single(assoc.Commands);
                // The verb is compared ignoring case.
                Assert.Equal("Open", cmd.Verb, true);
                Assert.Equal("\"/opt/app/Editor.exe\" \"%1\"", cmd.CommandLine);
                using (RegistryKey rk = Registry.ClassesRoot.OpenSubKey(".tstone"))
                {
                    // The extension key's default value names the class.
                    Assert.Equal(CLASS, rk.GetValue(null));
                }
            }
            finally
            {
                Make("tstone", CLASS).Remove(false);
            }
        }

        [Fact]
        public void UnregisteredExtensionHasEmptyDescription()
        {
            // An extension with no key reads as empty strings and no commands, not as nulls.
            Association assoc = new Association("tstnone");

            Assert.Equal("", assoc.Description);
            Assert.Equal("", assoc.ProperName);
            Assert.Empty(assoc.Commands);
        }

        [Fact]
        public void RemoveTakesTheClassOnlyWhenAsked()
        {
            Make("tsttwo", CLASS).Create();
            Make("tstthree", CLASS).Create();

            // After Remove(true) on tsttwo, tstthree still has its description, so the shared
            // class survives while another extension uses it.
            Make("tsttwo", CLASS).Remove(true);
            Assert.Equal("", new Association("tsttwo").Description);
            Assert.Equal("Test Editor", new Association("tstthree").Description);

            // Removing the last extension of the class with false leaves neither the extension key
            // nor the class key.
            Make("tstthree", CLASS).Remove(false);
            Assert.Null(Registry.ClassesRoot.OpenSubKey(".tstthree"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(CLASS));
        }

        [Fact]
        public void RemoveLeavesAnotherProgramsExtension()
        {
            Make("tstother", "Tests.OtherProgram").Create();
            try
            {
                // The extension points to another class, so removing it under CLASS leaves it as
                // it was.
                Make("tstother", CLASS).Remove(true);

                Assert.Equal("Tests.OtherProgram", new Association("tstother").ProperName);
                // An extension of .. is refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => Make("..", CLASS).Create());
            }
            finally
            {
                Make("tstother", "Tests.OtherProgram").Remove(false);
            }
        }
    }
}
