/*
 * A named cell source that can expose the source beneath it and carries per-cell messages.
 */
namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  using System;

  public interface IReportSource : ICellSource {
    event EventHandler NameChanged;
    string Name { get; }

    IReportSource Source { get; } // Underlying source

    ICellMessageCollection CellMessages { get; }
  }
}
