using System;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Commands;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Interior.Forms;
using GalroRo.ApplicationCore.Common;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.Extensions;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	/// <summary>
	/// This class governs the commands associated with filling cells.
	/// </summary>
	public class CmdFill : ICommandUndo
	{
		
#region --- Properties and Member Variables ---

		private bool _bFillUp = false;

		public bool FillUp
		{
			get
			{
				return _bFillUp;
			}
			set
			{
				_bFillUp = value;
			}
		}
		
		// For Undo/Redo.
		/// <summary>
		/// Kept from Execute so that Undo and Redo, which get no target, can wrap their changes in
		/// a large update that redraws the views.
		/// </summary>
		private Form_Main _frmMain;
		/// <summary>
		/// Captures the change for an undo.
		/// </summary>
		private EditCapture _ecUndo;
		/// <summary>
		/// Captures the change for a redo.
		/// </summary>
		private EditCapture _ecRedo;

#endregion


#region --- Constructor ---

		protected CmdFill()
		{
		}

#endregion


#region --- Public Methods ---

		/// <summary>
		/// Executes any change to be committed.
		/// </summary>
		public bool Execute(GalroRo.Interior.Forms.CommandStructure.Target target, Object[] aobjParams)
		{
			
			// Setup variables.
			Control_ViewReport Vr = (Control_ViewReport)target.Control;
			_frmMain = (Form_Main)Vr.FindForm();

			// This command only works on Blocks...
			if (Vr.Selection.BlockShape != CellBlock.Shape.Block)
			{
				// Any other selection shape is a no-op that still reports success, and no capture
				// is started, so _ecUndo keeps its previous value.
				return true;
			}

			// Begin capturing the change for an undo.
			Vr.CurrentSource.Source.BeginCapture();

			// Create reference to get the view.
			View Vw = Vr.CurrentSource;
			
			// Vertically Fill
			if (_bFillUp == true)
			{
				// True fills the block upward; false, the default, fills it downward.
				Vw.RangeFillUp(Vr.Selection.Bounds);	
			}
			else
			{
				Vw.RangeFillDown(Vr.Selection.Bounds);
			}

			// Redraw relevent cells.
			Vr.RedrawCells(Vr.Selection.Bounds);

			// Stop capturing the change for an undo.
			_ecUndo = Vr.CurrentSource.Source.EndCapture();
			
			// Capture ends only after the fill and redraw, so every cell the fill changed is
			// recorded for undo.
			return true;

		}

		/// <summary>
		/// Undoes a set of changes.
		/// </summary>
		public void Undo()
		{
			// Null until a block fill has run, or after an Undo, so an unpaired Undo does nothing.
			if (_ecUndo != null)
			{
				_frmMain.BeginLargeUpdate();
				// Reversing the undo capture gives the redo capture; clearing _ecUndo allows only
				// one Undo per Execute or Redo.
				_ecRedo = _ecUndo.ReverseChanges();
				_ecUndo = null;
				_frmMain.EndLargeUpdate();
			}

		}

		/// <summary>
		/// Re-does a set of changes just undone.
		/// </summary>
		public void Redo()
		{
			if (_ecRedo != null)
			{
				_frmMain.BeginLargeUpdate();
				_ecUndo = _ecRedo.ReverseChanges();
				_ecRedo = null;
				_frmMain.EndLargeUpdate();
			}
		}

#endregion


#region Static

		/// <summary>
		/// Determines whether this command can execute.
		/// </summary>
		public static bool CanExecute(Target target)
		{
			Control_ViewReport Vr = target.Control as Control_ViewReport;
			if (Vr != null)
			{
				// Matches the guard in Execute, so the command is offered only for a bounding
				// block selection.
				return (Vr.Selection.BlockShape == CellBlock.Shape.Block);
			}
			else
			{
				return false;
			}

		}

#endregion
	}
}
