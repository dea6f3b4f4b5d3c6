using System;
using System.Runtime.InteropServices;

namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Starts Excel through its ProgID and hands it out behind the Application wrapper.
    /// </summary>
    public static class Instance
    {
        private const string PROGID_EXCEL = "Excel.Application";

        // REGDB_E_CLASSNOTREG, what COM answers for a class that is not registered.
        private const int HRESULT_CLASSNOTREG = unchecked((int)0x80040154);

        /// <summary>
        /// True when a class is registered for Excel. Excel is not started, and this never throws.
        /// </summary>
        public static bool IsAvailable()
        {
            try
            {
                return ProgIdRegistry.GetTypeFromProgId(PROGID_EXCEL) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts a new Excel. Disposing the result releases it without closing Excel.
        /// </summary>
        public static Application Create()
        {
            Type tExcel = ProgIdRegistry.GetTypeFromProgId(PROGID_EXCEL);
            if (tExcel == null) throw new COMException("Excel is not installed: no class is registered for " + PROGID_EXCEL + ".", HRESULT_CLASSNOTREG);

            return LateBoundProxy.Wrap<Application>(Activator.CreateInstance(tExcel));
        }
    }
}
