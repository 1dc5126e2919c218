/*
 * Reads and writes one I/O session's fields inside a configuration, mostly at paths under
 * Attributes.SessionData. Each property calls GetPropertyAccessor on every get, and this class
 * keeps no copies of the values. The stored step collection and lookup string are used only to
 * build the attribute collection. GetDescription combines the session fields into the text shown
 * for a selected session.
 */
using System;
using NationalInstruments.TestStand.SeqEdit.Support;
using System.Windows.Forms;
using NationalInstruments.TestStand.IOConfigurationFramework;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    public class IOSessionAccessor : PropertyObjectAccessor
    {
        #region Properties

        private const string AllAttributesLookup = "Attributes.SessionData.AllAttributes";
        private readonly PropertyObjectCollectionBase _mStepCollection;

        public IOSessionAccessor(IOConfigurationAccessor parentAccessor, PropertyObjectCollectionBase steps, string lookupString, IPropertySource propertySource) : base(propertySource)
        {
            _mStepCollection = steps;
            LookupString = lookupString;
            IOConfigurationAccessor = parentAccessor;
        }

        private string LookupString { get; }

        /// <summary>
        /// A new collection is built on every read. Its path is the session's lookup string with
        /// .Attributes.SessionData.AllAttributes appended.
        /// </summary>
        internal IOAttributesCollection AllAttributesCollection => new IOAttributesCollection(this, _mStepCollection, LookupString + ".Attributes.SessionData.AllAttributes");

        internal IOConfigurationAccessor IOConfigurationAccessor { get; }

        private IPropertyValueAccessor CheckedStateAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("CheckState"));

        internal string AliasName => AliasNameAccessor.Value?.ToString();

        internal string InstrumentType => InstrumentTypeValueAccessor.Value?.ToString();

        internal string ModelName => ModelNameValueAccessor.Value?.ToString();

        internal string Location => LocationAccessor.Value?.ToString();

        internal string ChannelList => ChannelListValueAccessor.Value?.ToString();

        /// <summary>
        /// Reads the Description property at the session's root rather than under
        /// Attributes.SessionData.
        /// </summary>
        internal string SessionDescription => SessionDescriptionAccessor.Value?.ToString();

        /// <summary>
        /// This is a direct unboxing cast, so the stored value must be a boolean. A null or
        /// non-boolean value throws instead of defaulting to false.
        /// </summary>
        internal bool IsCustomPanel => (bool)IsCustomPanelAccessor.Value;

        internal string CustomPanelDescription => CustomPanelDescriptionAccessor.Value?.ToString();

        private string CustomPanelLongDescription => CustomPanelLongDescriptionAccessor.Value?.ToString();

        internal string CustomPanelName => CustomPanelNameAccessor.Value?.ToString();

        internal CheckState CheckState
        {
            get
            {
                // Convert.ToInt32 maps a null value to 0, which reads as CheckState.Unchecked. A
                // stored 1 reads as Checked and a stored 2 as Indeterminate.
                return (CheckState)(Convert.ToInt32(CheckedStateAccessor.Value));
            }
            set
            {
                // The state is stored as the enum's integer value, so Checked is written as 1,
                // which matches the conversion in the getter.
                CheckedStateAccessor.SetValue((int)value);
            }
        }

        #endregion

        #region Accessors

        private IPropertyValueAccessor AliasNameAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.SessionInfo.LogicalName"));

        private IPropertyValueAccessor InstrumentTypeValueAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.SessionInfo.InstrumentType"));

        private IPropertyValueAccessor ModelNameValueAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.SessionInfo.ModelName"));

        private IPropertyValueAccessor SessionDescriptionAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Description"));

        private IPropertyValueAccessor LocationAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.SessionInfo.Location"));

        private IPropertyValueAccessor ChannelListValueAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.SessionInfo.ChannelList"));

        private IPropertyValueAccessor IsCustomPanelAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.IsCustomPanel"));

        private IPropertyValueAccessor CustomPanelDescriptionAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.CustomPanelInfo.Description"));

        private IPropertyValueAccessor CustomPanelLongDescriptionAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.CustomPanelInfo.LongDescription"));

        private IPropertyValueAccessor CustomPanelNameAccessor => GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Attributes.SessionData.CustomPanelInfo.PanelName"));

        #endregion

        #region Methods

        /// <summary>
        /// Custom-panel sessions return only the panel's long description. All other sessions get
        /// the framework's Long-format text, built from alias, instrument type, model, location,
        /// channel list and description in that argument order.
        /// </summary>
        internal string GetDescription()
        {
            if (IsCustomPanel)
            {
                return CustomPanelLongDescription;
            }
            return IOConfigFrameworkUtil.GetFormattedSessionDescription(IOConfigFrameworkUtil.DescriptionType.Long,
              AliasName,
              InstrumentType,
              ModelName,
              Location,
              ChannelList,
              SessionDescription);
        }

        /// <summary>
        /// This is a direct cast, so it throws InvalidCastException when the source is not an
        /// IOSessionAccessor.
        /// </summary>
        internal static IOSessionAccessor GetPropertySourceAsIOSessionAccessor(IPropertySource propertySource)
        {
            return (IOSessionAccessor)propertySource;
        }

        #endregion
    }
}
