/*
 * Declares a cursor over selected cells that exposes the current cell and its raw and formatted
 * values from the cell source.
 */
using GalroRo.Products.TabularTextEditor.Reporting.CellOperation;
using GalroRo.Products.TabularTextEditor.Reporting.Interfaces;

namespace GalroRo.Products.TabularTextEditor.GUI.Interfaces
{
	public interface ISelectionIterator
	{
    ICellSource Source{get;}
    Cell Position{get; set;}
    object Value{get;}
    string FormatedValue{get;}
		bool IsValid();
		void MoveFirst();
		void MoveNext();
		void MovePrevious();
		void MoveLast();
	}
}
