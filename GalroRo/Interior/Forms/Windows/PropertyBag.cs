/*
 * Lets a PropertyGrid show and edit a list of PropertySpec entries as if they were properties of
 * this object, while the values live with whoever handles the events. GetProperties wraps each
 * spec in a PropertySpecDescriptor that carries the spec's category, description and extra
 * attributes. The grid reads and writes through those descriptors, which call RaiseGetValue and
 * RaiseSetValue, and these raise GetValue and SetValue. The remaining interface members fall back
 * to the class's ordinary reflected metadata.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalroRo.Interior.Forms.Windows
{
    /// <summary>
    /// An object whose properties are the <see cref="PropertySpec"/>s in <see cref="Properties"/>,
    /// for a PropertyGrid's SelectedObject. The values are not stored here: the grid's reads raise
    /// <see cref="GetValue"/> and its writes raise <see cref="SetValue"/>.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        #region Fields

        /// <summary>
        /// Created once and never replaced; specs added through Properties are picked up the next
        /// time GetProperties runs.
        /// </summary>
        private PropertySpecCollection _pscProperties = new PropertySpecCollection();

        #endregion

        #region Events

        /// <summary>
        /// Raised when a property is read; the handler sets e.Value.
        /// </summary>
        public event PropertySpecEventHandler GetValue;

        /// <summary>
        /// Raised when a property is written; e.Value holds the new value.
        /// </summary>
        public event PropertySpecEventHandler SetValue;

        #endregion

        #region Properties

        public PropertySpecCollection Properties
        {
            get { return _pscProperties; }
        }

        #endregion

        #region Methods

        internal object RaiseGetValue(PropertySpec psProperty)
        {
            // Value starts as null, so the grid shows null when no handler is attached or when the
            // handler leaves Value unset.
            PropertySpecEventArgs pseArgs = new PropertySpecEventArgs(psProperty, null);
            // The event field is null when nothing has subscribed.
            if (GetValue != null)
            {
                GetValue(this, pseArgs);
            }
            return pseArgs.Value;
        }

        internal void RaiseSetValue(PropertySpec psProperty, object objValue)
        {
            // With no handler the new value is dropped, yet the descriptor still reports the value
            // as changed.
            if (SetValue != null)
            {
                SetValue(this, new PropertySpecEventArgs(psProperty, objValue));
            }
        }

        #endregion

        #region ICustomTypeDescriptor

        public PropertyDescriptorCollection GetProperties(Attribute[] aattFilter)
        {
            List<PropertyDescriptor> lpdProperties = new List<PropertyDescriptor>();
            // Specs are wrapped in collection order, and an empty collection gives the grid no
            // properties.
            foreach (PropertySpec ps in _pscProperties)
            {
                List<Attribute> lattSpec = new List<Attribute>();
                if (ps.Category != null)
                {
                    // A null category or description adds no attribute, so the grid's own default
                    // applies.
                    lattSpec.Add(new CategoryAttribute(ps.Category));
                }
                if (ps.Description != null)
                {
                    lattSpec.Add(new DescriptionAttribute(ps.Description));
                }
                if (ps.Attributes != null)
                {
                    lattSpec.AddRange(ps.Attributes);
                }

                PropertySpecDescriptor psdAdd = new PropertySpecDescriptor(this, ps, lattSpec.ToArray());
                // The grid asks only for browsable properties; a spec matches unless it says
                // otherwise.
                if (aattFilter == null || Array.TrueForAll(aattFilter, att => psdAdd.Attributes.Contains(att)))
                {
                    lpdProperties.Add(psdAdd);
                }
            }
            return new PropertyDescriptorCollection(lpdProperties.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // A null filter lets every spec through.
            return GetProperties(null);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The descriptors ignore the component the grid passes back and always use the bag
            // they were built with.
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor read this class's reflected metadata instead of
            // calling back into this ICustomTypeDescriptor, which would recurse.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            // Null means no property is marked as the default.
            return null;
        }

        public object GetEditor(Type tEditorBase)
        {
            return TypeDescriptor.GetEditor(this, tEditorBase, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] aattFilter)
        {
            return TypeDescriptor.GetEvents(this, aattFilter, true);
        }

        #endregion
    }
}
