namespace GalroRo.Products.TabularTextEditor.Reporting.Interfaces {
  public interface IIdenifiable {
    // Must be unique within the associated collection and cannot be zero.
    // Must also stay the same if read, saved, or transfered from one collection to another.
    uint ID { get; }
  }

  /// <summary>
  /// Gives an item's position, which AlignOrder uses as the sort key.
  /// </summary>
  public interface IIdenifiableCollection<T> where T : IIdenifiable {
    int GetIndex (T value);
  }
}
