/*
 * Derives from CmdZoom and changes only the constructor, which sets ZoomFactor to -1; all other
 * behaviour is inherited.
 */
using System.Windows.Forms;

using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Attributes;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

using GalroRo.Products.TabularTextEditor.Properties;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
	public class CmdZoomOut : CmdZoom
	{

		private CmdZoomOut()
		{ 
			// The negative sign is the only difference from the base command.
			ZoomFactor = -1;
		}

	}
}
