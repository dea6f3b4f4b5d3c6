using System;

namespace GalroRo.Windows.COMWrapper.Excel
{
    public interface Application : Common, IDisposable
    {
        Workbooks Workbooks { get; }
        bool DisplayAlerts { get; set; }
        bool Visible { get; set; }
        bool ScreenUpdating { get; set; }
        Window ActiveWindow { get; }
        /// <summary>
        /// Excel's International(Index) property, read as International[index].
        /// </summary>
        International International { get; }

        /// <summary>
        /// One centimeter is about 28.35 points.
        /// </summary>
        double CentimetersToPoints(double Centimeters);
    }
}
