using System;
using System.IO;

namespace Tests.Extensions
{
    /// <summary>
    /// Mono keeps the registry in files under MONO_REGISTRY_PATH, read when the registry is first
    /// used: pointing it at a fresh folder keeps these tests off the user's own associations.
    /// </summary>
    internal static class TestRegistry
    {
        static TestRegistry()
        {
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            {
                string strFolder = Path.Combine(Path.GetTempPath(), "tests-registry-" + Guid.NewGuid().ToString("N"));

                Directory.CreateDirectory(strFolder);
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", strFolder);
                EventHandler ehRemove = delegate { if (Directory.Exists(strFolder)) Directory.Delete(strFolder, true); };

                AppDomain.CurrentDomain.DomainUnload += ehRemove;
                AppDomain.CurrentDomain.ProcessExit += ehRemove;
            }
        }

        public static void Isolate()
        {
        }
    }
}
