namespace GalroRo.Windows.COMWrapper.Excel
{
    /// <summary>
    /// Excel's constants (the values its type library gives).
    /// </summary>
    public enum XlApplicationInternational
    {
        xlYearCode = 19,
        xlMonthCode = 20,
        xlDayCode = 21,
        xlHourCode = 22,
        xlMinuteCode = 23,
        xlSecondCode = 24
    }
}
