/*
 * Command that zooms the target view by the factor held in ZoomFactor, which must be set before
 * Execute.
 */
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsView
{
    public class CmdZoom : ICommand
    {
        /// <summary>
        /// Stays 0 until ZoomFactor is set, and is passed unchanged to the view.
        /// </summary>
        private int _intZoomFactor;
        
        protected CmdZoom()
        {
            ;
        }

        public int ZoomFactor
        {
            get { return _intZoomFactor; }
            set { _intZoomFactor = value; }
        }
        
        public bool Execute(Target target, params object[] aobjParams)
        {
            // Throws if the target control is not a Control_View.
            Control_View ctlView = ((Control_View)target.Control);

            ctlView.Zoom(_intZoomFactor);
            
            return true;
        }
    }
}
