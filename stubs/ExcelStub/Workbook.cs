// Stand-in for Excel (stubs/ExcelStub, see Application.cs): one workbook.
namespace ExcelStub
{
    public class Workbook
    {
        private readonly Sheets _shSheets;

        internal Workbook(Application appOwner, string strName, int iSheets)
        {
            Name = strName;
            _shSheets = new Sheets(appOwner, this);
            for (int i = 0; i < iSheets; i++) _shSheets.Insert(-1);
            ActiveSheet = _shSheets[1];
        }

        /// <summary>
        /// Excel exposes both publicly; this stub keeps them internal.
        /// </summary>
        internal string Name { get; private set; }
        internal Worksheet ActiveSheet { get; set; }

        public Sheets Worksheets { get { return _shSheets; } }
    }
}
