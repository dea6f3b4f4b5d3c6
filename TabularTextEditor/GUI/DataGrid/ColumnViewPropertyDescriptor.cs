/*
 * Exposes one column of a ColumnView as a property of Row objects, so that code working through
 * PropertyDescriptor can read and write a row's cells by column. Reads and writes go through the
 * Row indexer keyed by the view's Column. A write raises the value-changed notification, and a
 * reset stores null. The view's Visible flag decides browsability, and equality and hash code both
 * rest on the wrapped ColumnView.
 */
using System;
using System.ComponentModel;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource;
using GalroRo.Products.TabularTextEditor.Reporting.ReportSource.Views;

namespace GalroRo.Products.TabularTextEditor.GUI.DataGrid
{
  public class ColumnViewPropertyDescriptor : PropertyDescriptor
  {
		#region Fields

    private ColumnView _colSource;

    #endregion

    /// <summary>
    /// The property name is the column's DataName and no attributes are passed; colSource is
    /// dereferenced here, so a null argument throws before the field is set.
    /// </summary>
    public ColumnViewPropertyDescriptor(ColumnView colSource)
		: base(colSource.Column.DataName, null)
		{
			_colSource = colSource;
		}

    #region Properties

    internal ColumnView ColumnView
    {
      get { return _colSource; }
    }

    public override Type ComponentType
		{
			get
			{
				return typeof(Row);
			}
		}

		public override bool IsBrowsable
		{
			get
			{
				// Hidden columns are reported as not browsable, so consumers that honour
				// IsBrowsable leave them out.
				return _colSource.Visible;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return _colSource.Column.SystemType;
			}
		}

		public override AttributeCollection Attributes
		{
			get
			{
				return base.Attributes;
			}
		}

    #endregion

    #region Methods

    public override object GetValue(object component)
		{
			// The component must be a Row; any other type throws InvalidCastException at this
			// cast, and the same holds for the other methods below.
			Row row = (Row)component;
      return row[_colSource.Column];
		}

		public override void SetValue(object component, object value)
		{
			Row row = (Row)component;
      row[_colSource.Column] = value;
      // The change is raised only after the row holds the new value, so listeners read the updated
      // cell.
      OnValueChanged(component, EventArgs.Empty);
		}

		public override bool CanResetValue(object component)
		{
			Row row = (Row)component;
      // A reset is offered only for a non-null cell, because ResetValue can do nothing but set the
      // cell to null.
      if (row[_colSource.Column] == null)
        return false;
      return true;
		}

		public override void ResetValue(object component)
		{
			Row row = (Row)component;
      row[_colSource.Column] = null;
		}

    public override bool Equals(object other)
		{
      if (other is ColumnViewPropertyDescriptor)
      {
        ColumnViewPropertyDescriptor item = (ColumnViewPropertyDescriptor)other;
        return item.ColumnView == ColumnView;
      }
      return false;
		}

    public override int GetHashCode()
    {
      // The hash comes from the same ColumnView that Equals compares, so equal descriptors hash
      // alike.
      return ColumnView.GetHashCode();
    }

    public override bool ShouldSerializeValue(object component)
		{
			// Returns false for every component, so no value is ever reported as differing from
			// its default.
			return false;
		}

    #endregion
  }
}
