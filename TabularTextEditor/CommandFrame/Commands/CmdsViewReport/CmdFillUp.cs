/*
 * Variant of CmdFill whose private constructor sets FillUp to true.
 */
namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
    public class CmdFillUp : CmdFill
    {
        private CmdFillUp()
        {
            FillUp = true;
        }
    }
}
