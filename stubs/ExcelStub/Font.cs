// Stand-in for Excel (stubs/ExcelStub, see Application.cs): the font of a range, kept as the range's
// formats Font.Name, Font.Size and Font.Bold.
using System.Runtime.CompilerServices;

namespace ExcelStub
{
    public class Font
    {
        private readonly Range _rngOwner;

        internal Font(Range rngOwner)
        {
            _rngOwner = rngOwner;
        }

        public object Name { get { return Get(); } set { Set(value); } }
        public object Size { get { return Get(); } set { Set(value); } }
        public object Bold { get { return Get(); } set { Set(value); } }

        private object Get([CallerMemberName] string strName = null)
        {
            return _rngOwner.GetFormat("Font." + strName);
        }

        private void Set(object objValue, [CallerMemberName] string strName = null)
        {
            _rngOwner.SetFormat(objValue, "Font." + strName);
        }
    }
}
