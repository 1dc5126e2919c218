/*
 * Gives typed, read-only views of one I/O attribute's properties, so the attribute collection can
 * hand out one object per attribute that also remembers its owning session. Each property looks up
 * a fresh value accessor by property name and converts its value. String results are null when the
 * stored value is null.
 */
using System;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    class IOAttributeAccessor:PropertyObjectAccessor
    {
        #region Properties

        public IOAttributeAccessor(IOSessionAccessor parentAccessor,IPropertySource propertySource) : base(propertySource)
        {
            IOSessionAccessor = parentAccessor;
        }

        internal IOSessionAccessor IOSessionAccessor { get; }

        internal string Name => AttributeNameAccessor.Value?.ToString();

        /// <summary>
        /// CurrentValue reads the attribute's DefaultValue property, not a separate current-value
        /// field.
        /// </summary>
        internal string CurrentValue => CurrentValueAccessor.Value?.ToString();

        internal string ChannelName
        {
            get
            {
                return ChannelNameAccessor.Value?.ToString();
            }
        }

        internal bool IsChannelBased
        {
            get
            {
                // Convert.ToBoolean turns a null value into false, so a missing flag counts as not
                // channel-based.
                return Convert.ToBoolean(IsChannelBasedAccessor.Value);
            }
        }

        #endregion

        #region Accessors

        private IPropertyValueAccessor AttributeNameAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("DisplayName"));

        private IPropertyValueAccessor CurrentValueAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("DefaultValue"));

        private IPropertyValueAccessor ChannelNameAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("ChannelName"));

        private IPropertyValueAccessor IsChannelBasedAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("IsChannelBased"));

        #endregion

        /// <summary>
        /// This is a direct cast, so it throws InvalidCastException when the source is any other
        /// accessor type.
        /// </summary>
        internal static IOAttributeAccessor GetPropertySourceAsIOAttributeAccessor(IPropertySource propertySource)
        {
            return (IOAttributeAccessor)propertySource;
        }

    }
}
