using System;
using System.ComponentModel;

namespace GalroRo.Interior.Forms.Windows
{
    /// <summary>
    /// Presents a <see cref="PropertySpec"/> as a property of its <see cref="PropertyBag"/>;
    /// reading and writing it raise the bag's GetValue and SetValue events. The converter and
    /// editor come from the spec's type (enums get a drop-down, int? a NullableConverter).
    /// </summary>
    internal class PropertySpecDescriptor : PropertyDescriptor
    {
        #region Fields

        private PropertyBag _pbOwner;
        private PropertySpec _psSource;

        #endregion

        #region Constructors

        public PropertySpecDescriptor(PropertyBag pbOwner, PropertySpec psSource, Attribute[] aattAttributes)
            : base(psSource.Name, aattAttributes)
        {
            _pbOwner = pbOwner;
            _psSource = psSource;
        }

        #endregion

        #region Properties

        public override Type ComponentType
        {
            get { return typeof(PropertyBag); }
        }

        public override bool IsReadOnly
        {
            get { return Attributes.Contains(ReadOnlyAttribute.Yes); }
        }

        public override Type PropertyType
        {
            get { return _psSource.Type; }
        }

        #endregion

        #region Methods

        public override object GetValue(object component)
        {
            return _pbOwner.RaiseGetValue(_psSource);
        }

        public override void SetValue(object component, object value)
        {
            _pbOwner.RaiseSetValue(_psSource, value);
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion
    }
}
