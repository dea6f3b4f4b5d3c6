/*
 * A CmdAddRow variant that differs only by setting the inherited End flag to true in its
 * constructor.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	public class CmdAddRowEnd : CmdAddRow
	{
		private CmdAddRowEnd()
		{
			End = true;
		}
	}
}
