/*
 * Exposes one I/O configuration stored in step properties as typed values: check state, display
 * name, serialized data, plugin id, extension and timestamp, each read through a property accessor
 * looked up by name on every use. Each configuration owns a session array under its lookup string
 * plus ".IOSessions". IOSessionsCollection creates an IOSessionAccessor for an index the first
 * time that index is asked for, then keeps it. Check state moves both ways:
 * PropagateCheckStateDownwards copies the configuration's state onto every session, and
 * UpdateCheckState recomputes it from the sessions. GetSummary builds a localized, multi-line text
 * describing the configuration and its sessions.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

// ReSharper disable LocalizableElement

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    public class IOConfigurationAccessor : PropertyObjectAccessor
    {
        private const string LocalizationCategory = "CREATE_SESSION_STEPTYPE";
        /// <summary>
        /// Root step collection. It is handed to every session collection so session accessors
        /// resolve against the same steps, and GetSummary reaches the engine through its edit
        /// manager.
        /// </summary>
        private readonly PropertyObjectCollectionBase _mStepCollection;

        public IOConfigurationAccessor(PropertyObjectCollectionBase steps, string lookupString,
            IPropertySource propertySource) : base(propertySource)
        {
            _mStepCollection = steps;
            LookupString = lookupString;
        }

        /// <summary>
        /// NumSessions treats false here as zero sessions, so summaries and check-state propagation
        /// then skip the session array entirely.
        /// </summary>
        internal bool HasCommonValue => SerializedDataAccessor.HasCommonValue;

        /// <summary>
        /// True only when the serialized data is non-null and its text is non-empty; it gates the
        /// editor button and the edit itself.
        /// </summary>
        internal bool IsValidConfigurationSelected => !string.IsNullOrEmpty(SerializedDataAccessor.Value?.ToString());

        internal int NumSessions => HasCommonValue ? SessionsCollection.Count : 0;

        internal string LookupString { get; }

        /// <summary>
        /// Stored as an integer and cast to the WinForms enum (0 Unchecked, 1 Checked, 2
        /// Indeterminate); Convert.ToInt32 of a null value yields 0, which reads as Unchecked.
        /// </summary>
        internal CheckState CheckState
        {
            get => (CheckState)Convert.ToInt32(CheckedStateAccessor.Value);
            set => CheckedStateAccessor.SetValue((int)value);
        }

        internal string DisplayName => DisplayNameAccessor.Value?.ToString();

        internal byte[] SerializedData => Encoding.UTF8.GetBytes(SerializedDataAccessor.Value?.ToString());

        internal string PluginId => PluginIdAccessor.Value?.ToString();

        internal string Extension => ExtensionAccessor.Value?.ToString();

        private string TimeStamp => TimeStampAccessor.Value?.ToString();

        /// <summary>
        /// Creates a new collection object on every access, rooted at this configuration's lookup
        /// string, for example "Cfg[2]" becomes "Cfg[2].IOSessions".
        /// </summary>
        private IOSessionsCollection SessionsCollection =>
            new IOSessionsCollection(this, _mStepCollection, LookupString + ".IOSessions");

        private IPropertyValueAccessor CheckedStateAccessor =>
            GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("CheckState"));

        private IPropertyValueAccessor DisplayNameAccessor =>
            GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("DisplayName"));

        private IPropertyValueAccessor SerializedDataAccessor =>
            GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("SerializedData"));

        private IPropertyValueAccessor PluginIdAccessor =>
            GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("PluginId"));

        private IPropertyValueAccessor ExtensionAccessor =>
            GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Extension"));

        private IPropertyValueAccessor TimeStampAccessor =>
            GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("TimeStamp"));

        /// <summary>
        /// The "as" cast yields null rather than throwing when the element is not an
        /// IOSessionAccessor.
        /// </summary>
        internal IOSessionAccessor GetIOSessionAccessorByIndex(int childIndex)
        {
            return SessionsCollection[childIndex] as IOSessionAccessor;
        }

        /// <summary>
        /// Returns an empty string when there is no display name. Otherwise it returns lines for
        /// name, modified timestamp and session count, then one line per session. For example, two
        /// sessions give five lines, each ending in a newline.
        /// </summary>
        internal string GetSummary()
        {
            var engine = (Engine)_mStepCollection.EditManager.EditContext.Engine;
            var returnValue = string.Empty;
            // Read once so the count line and the loop agree.
            var numSessions = NumSessions;

            if (string.IsNullOrEmpty(DisplayName))
            {
                return returnValue;
            }

            returnValue += IOConfigFrameworkUtil.GetLocalizedStr(engine, LocalizationCategory, "NAME") + DisplayName +
                           Environment.NewLine;
            returnValue += IOConfigFrameworkUtil.GetLocalizedStr(engine, LocalizationCategory, "MODIFIED") +
                           TimeStamp + Environment.NewLine;
            returnValue += IOConfigFrameworkUtil.GetLocalizedStr(engine, LocalizationCategory, "SESSIONS") +
                           numSessions + Environment.NewLine;
            for (var i = 0; i < numSessions; i++)
            {
                var session = GetIOSessionAccessorByIndex(i);
                string description;
                // Custom-panel sessions supply their own description; the others get a full
                // description formatted from alias, instrument type, model, location, channels and
                // session description.
                if (session.IsCustomPanel)
                {
                    description = session.CustomPanelDescription;
                }
                else
                {
                    description = IOConfigFrameworkUtil.GetFormattedSessionDescription(
                        IOConfigFrameworkUtil.DescriptionType.FullDesc, session.AliasName, session.InstrumentType,
                        session.ModelName, session.Location, session.ChannelList, session.SessionDescription);
                }

                // The index is padded to two characters and passed as an argument to the localized
                // "SESSION" string, so 0 becomes " 0" while 10 stays "10".
                returnValue +=
                    IOConfigFrameworkUtil.GetLocalizedStr(engine, LocalizationCategory, "SESSION", i.ToString().PadLeft(2, ' ')) +
                    description + Environment.NewLine;
            }

            return returnValue;
        }

        /// <summary>
        /// Writes only when the derived state differs, so an unchanged state causes no property
        /// write.
        /// </summary>
        internal void UpdateCheckState()
        {
            var currentCheckState = CheckState;
            var newCheckState = GetNewCheckStateBasedOnChildren(currentCheckState);
            if (newCheckState != currentCheckState)
            {
                CheckState = newCheckState;
            }
        }

        internal static IOConfigurationAccessor GetPropertySourceAsIOConfigAccessor(IPropertySource propertySource)
        {
            return (IOConfigurationAccessor)propertySource;
        }

        internal void PropagateCheckStateDownwards()
        {
            // All children sessions must be in sync with what is checked
            var numSessions = NumSessions;
            for (var i = 0; i < numSessions; i++)
            {
                GetIOSessionAccessorByIndex(i).CheckState = CheckState;
            }
        }

        /// <summary>
        /// Keeps the given state when there are no sessions. Otherwise all sessions must agree. For
        /// example, Checked and Checked gives Checked, while Checked and Unchecked gives
        /// Indeterminate. The loop starts at index 0, which compares the first session with itself.
        /// </summary>
        private CheckState GetNewCheckStateBasedOnChildren(CheckState configCheckState)
        {
            var newCheckState = configCheckState;
            var numSessions = NumSessions;
            if (numSessions > 0)
            {
                newCheckState = GetIOSessionAccessorByIndex(0).CheckState;
                for (var i = 0; i < numSessions; i++)
                {
                    var sessionCheckState = GetIOSessionAccessorByIndex(i).CheckState;
                    if (newCheckState != sessionCheckState)
                    {
                        return CheckState.Indeterminate;
                    }
                }
            }

            return newCheckState;
        }
    }

    /// <summary>
    /// Session array of one configuration, keeping a back-reference to the owning configuration so
    /// each session accessor can reach its parent.
    /// </summary>
    internal class IOSessionsCollection : PropertyObjectArrayAccessor
    {
        #region private member variables

        private readonly IOConfigurationAccessor _mIOConfigAccessor;

        #endregion

        #region constructors / overloads

        public IOSessionsCollection(IOConfigurationAccessor parentAccessor, PropertyObjectCollectionBase stepCollection,
            string lookupString) : base(
            stepCollection, lookupString, new GenericElementComparer())
        {
            _mIOConfigAccessor = parentAccessor;
        }

        #endregion

        #region public property accessors / methods

        /// <summary>
        /// Creates the accessor for an index on its first request and caches it in
        /// ObjectAccessorTable; later reads of the same index return that cached object.
        /// </summary>
        public override IPropertyObjectAccessor this[int index]
        {
            get
            {
                if (ObjectAccessorTable[index] == null)
                {
                    ObjectAccessorTable[index] = CreateIOSessionAccessor(index);
                }

                return ObjectAccessorTable[index] as IOSessionAccessor;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// The element path is the array path plus the bracketed index, for example
        /// "Cfg[2].IOSessions[0]".
        /// </summary>
        private PropertyObjectAccessor CreateIOSessionAccessor(int childIndex)
        {
            return new IOSessionAccessor(_mIOConfigAccessor, RootCollection,
                ArrayLookupString + "[" + childIndex + "]", GetPropertySource(childIndex));
        }

        #endregion
    }
}
