using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GalroRo.Windows.COMWrapper
{
    /// <summary>
    /// Finds the class registered for a ProgID. With COM the system registry answers. Without COM
    /// (Mono: Type.GetTypeFromProgID throws NotImplementedException) the assemblies in the program's
    /// folder stand for the registry, and the public class carrying [ProgId] with that ProgID is taken.
    /// </summary>
    internal static class ProgIdRegistry
    {
        private static readonly Dictionary<string, Type> _dctFolderTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The class for strProgId, or null when none is registered.
        /// </summary>
        internal static Type GetTypeFromProgId(string strProgId)
        {
            try
            {
                return Type.GetTypeFromProgID(strProgId);
            }
            catch (NotImplementedException)
            {
                lock (_dctFolderTypes)
                {
                    Type tFound;
                    if (!_dctFolderTypes.TryGetValue(strProgId, out tFound))
                    {
                        tFound = FindInProgramFolder(strProgId);
                        _dctFolderTypes[strProgId] = tFound;
                    }
                    return tFound;
                }
            }
        }

        private static Type FindInProgramFolder(string strProgId)
        {
            string strFolder = AppDomain.CurrentDomain.BaseDirectory;
            List<string> lstFiles = new List<string>(Directory.GetFiles(strFolder, "*.dll"));
            lstFiles.AddRange(Directory.GetFiles(strFolder, "*.exe"));

            foreach (string strFile in lstFiles)
            {
                Type[] atTypes;
                try
                {
                    atTypes = Assembly.LoadFrom(strFile).GetTypes();
                }
                catch (ReflectionTypeLoadException rtlError)
                {
                    atTypes = rtlError.Types;
                }
                catch (Exception)
                {
                    // Not a loadable .NET assembly (a native library, a broken file): no candidate.
                    continue;
                }

                foreach (Type tCandidate in atTypes)
                {
                    if (tCandidate == null || !tCandidate.IsClass || !tCandidate.IsPublic) continue;

                    ProgIdAttribute piaCandidate = (ProgIdAttribute)Attribute.GetCustomAttribute(tCandidate, typeof(ProgIdAttribute), false);
                    if (piaCandidate != null && string.Equals(piaCandidate.Value, strProgId, StringComparison.OrdinalIgnoreCase))
                        return tCandidate;
                }
            }

            return null;
        }
    }
}
