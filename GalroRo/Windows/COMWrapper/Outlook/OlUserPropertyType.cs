namespace GalroRo.Windows.COMWrapper.Outlook
{
    /// <summary>
    /// Outlook's constants (the values its type library gives).
    /// </summary>
    public enum OlUserPropertyType
    {
        olText = 1,
        olNumber = 3,
        olDateTime = 5,
        olYesNo = 6,
        olDuration = 7,
        olKeywords = 11,
        olPercent = 12,
        olCurrency = 14,
        olFormula = 18,
        olCombination = 19
    }
}
