/*
 * Contract for a source that can list cell positions as a sequence.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using System.Collections.Generic;
  using CellOperation;

  public interface ICellEnumerator {
    IEnumerable<Cell> Cells ();
  }
}
