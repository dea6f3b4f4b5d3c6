using System;
using GalroRo.Interior.Forms.CommandStructure;
using GalroRo.Interior.Forms.CommandStructure.Interfaces;
using GalroRo.Products.TabularTextEditor.Reporting;
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;

namespace GalroRo.Products.TabularTextEditor.CommandFrame.Commands.CmdsViewReport
{
	/// <summary>
	/// This class governs the commands associated with adding rows.
	/// </summary>
	public class CmdAddRow : ICommandUndo
	{

#region --- Properties and Member Variables ---

		/// <summary>
		/// False by default; passed to AddNewRow to choose where the new row goes.
		/// </summary>
		private bool _bEnd = false;

		/// <summary>
		/// Determines position of new row.
		/// </summary>
		public bool End
		{
			get
			{
				return _bEnd;
			}
			set
			{
				_bEnd = value;
			}
		}
		
		// For Undo/Redo.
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

		protected CmdAddRow()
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

			// A cell still being edited is written first, as its own undo step; inside this capture
			// its own capture could not start.
			Vr.StopEditing();

			// Begin capturing the change for an undo.
			Vr.CurrentSource.Source.BeginCapture();

			// Add row.
			int iRowIndex = Vr.AddNewRow(_bEnd);

			// Stop capturing the change for an undo.
			_ecUndo = Vr.CurrentSource.Source.EndCapture();

			// Start editing row.
			if (iRowIndex != -1)
			{
				// Only a valid index reaches editing; AddNewRow returns -1 when no row was added,
				// and then false is returned without editing.
				Vr.StartEditRow(iRowIndex);
				return true;
			}
			else
			{
				return false;
			}


		}

		/// <summary>
		/// Undoes a set of changes.
		/// </summary>
		public void Undo()
		{
			// Null before Execute or after an Undo, so a second Undo without a Redo does nothing.
			if (_ecUndo != null)
			{
				// Reversing the undo capture yields the capture that redoes it; clearing _ecUndo
				// keeps undo and redo alternating.
				_ecRedo = _ecUndo.ReverseChanges();
				_ecUndo = null;
			}

		}

		/// <summary>
		/// Re-does a set of changes just undone.
		/// </summary>
		public void Redo()
		{
			if (_ecRedo != null)
			{
				// Mirror of Undo: reversing the redo capture restores the undo capture for the
				// next Undo.
				_ecUndo = _ecRedo.ReverseChanges();
				_ecRedo = null;
			}
		}

#endregion		

	}
}
