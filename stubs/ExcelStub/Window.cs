// Stand-in for Excel (stubs/ExcelStub, see Application.cs): the active window.
namespace ExcelStub
{
    public class Window
    {
        private readonly Application _appOwner;
        private bool _bFreezePanes = false;

        internal Window(Application appOwner)
        {
            _appOwner = appOwner;
        }

        /// <summary>
        /// Freezes the active sheet above and left of its selection; kept as a format of the selection.
        /// </summary>
        public bool FreezePanes
        {
            get { return _bFreezePanes; }
            set
            {
                Worksheet wsActive = _appOwner.Workbooks.Active.ActiveSheet;
                wsActive.SetFormat(wsActive.Selection, "FreezePanes", value);
                _bFreezePanes = value;
            }
        }
    }
}
