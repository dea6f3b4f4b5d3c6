using System;
using System.Reflection;

namespace GalroRo.ApplicationCore.Forms.Dialogs
{
    /// <summary>
    /// The program's name, version and copyright for the about dialog, read from the attributes of
    /// the program's assembly.
    /// </summary>
    public class AboutText
    {
        #region Fields

        private string _strName;
        private string _strVersion;
        private string _strCopyright;

        #endregion

        #region Constructors

        public AboutText()
        {
            // GetEntryAssembly can return null, for example under some hosts, so this falls back
            // to the assembly whose code called the constructor.
            Assembly asmProgram = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
            AssemblyProductAttribute apaProduct = (AssemblyProductAttribute)Attribute.GetCustomAttribute(asmProgram, typeof(AssemblyProductAttribute));
            AssemblyCopyrightAttribute acaCopyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(asmProgram, typeof(AssemblyCopyrightAttribute));

            // A missing or empty product attribute gives the assembly's simple name instead.
            _strName = (apaProduct != null && apaProduct.Product.Length > 0) ? apaProduct.Product : asmProgram.GetName().Name;
            _strVersion = asmProgram.GetName().Version.ToString();
            _strCopyright = (acaCopyright != null) ? acaCopyright.Copyright : string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The product name.
        /// </summary>
        public string Name
        {
            get { return _strName; }
        }

        public string Version
        {
            get { return _strVersion; }
        }

        public string Copyright
        {
            get { return _strCopyright; }
        }

        #endregion
    }
}
