/*
 * Collects the I/O session variables of type NI_IOSession that a sequence can reach, and answers
 * lookups of their sweepable attributes and channel names by session ID. SessionManager walks
 * Locals, Parameters, the file-global defaults and the station globals through VariablesHelper.
 * VariablesHelper calls back into ExecuteOnSessionFound, which expands arrays and wraps each
 * session it finds in a SessionData. SessionData reads the session's SessionInfo attributes and
 * builds one SweepAttributeData per sweepable attribute. The session list is cached, and
 * GetSessions rebuilds it only when the sequence, its file, the file's change count or the globals
 * file's change count differs from the values stamped at the last build.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class SessionManager
    {
        /// <summary>
        /// These stamps record which sequence and file the cached list was built for;
        /// IsRefreshRequired compares them with the current values and overwrites them on each
        /// rebuild.
        /// </summary>
        private int mSequenceId;
        private int mSequenceFileId;
        private int mSequenceFileChangeCount;
        /// <summary>
        /// The constructor never sets this, so it starts at zero; the first build still happens
        /// because mSessionItems starts null.
        /// </summary>
        private int mGlobalsChangeCount;
        /// <summary>
        /// Null until the first build. Each rebuild assigns a new list instead of clearing this
        /// one, so lists handed out earlier keep their old contents.
        /// </summary>
        private List<SessionData> mSessionItems;
        private Sequence mSequence;
        private Engine mEngine;

        internal SessionManager(Sequence sequence, Engine engine)
        {
            this.mSequence = sequence;
            this.mEngine = engine;
            this.mSequenceId = sequence.Id;
            this.mSequenceFileId = sequence.SequenceFile.Id;
            this.mSequenceFileChangeCount = sequence.SequenceFile.ChangeCount;
        }

        private SessionManager()
        {
        }

        private void AddStationGlobals()
        {
            AdditemsFromContainer(mEngine.Globals);
        }

        private void AddFileGlobals()
        {
            AdditemsFromContainer(mSequence.SequenceFile.FileGlobalsDefaultValues);
        }

        private void AddLocals()
        {
            AdditemsFromContainer(mSequence.Locals);
        }

        /// <summary>
        /// Custom-panel sessions are dropped here, so they never reach the lookups by ID.
        /// </summary>
        private void AddIfSessionValid(SessionData element)
        {
            if (!element.IsCustomPanel)
            {
                mSessionItems.Add(element);
            }
        }

        private void AdditemsFromContainer(PropertyObject container)
        {
            VariablesHelper.AdditemsFromContainer(container, ExecuteOnSessionFound);
        }

        /// <summary>
        /// VariablesHelper calls this for every subproperty it visits; when isArray is true,
        /// typeName is the element type name. Arrays whose elements are containers or sessions are
        /// expanded element by element, and each element is passed back through this method as a
        /// non-array item, so a session element lands in the NI_IOSession branch.
        /// </summary>
        private void ExecuteOnSessionFound(PropertyValueTypes valueType, string typeName, bool isArray, bool isContainer, PropertyObject subProperty, PropertyObject parentContainer, PropertyObject mainContainer, string lookup)
        {
            if (isArray && (subProperty.Type.ElementType.ValueType == PropertyValueTypes.PropType_Container ||
                            subProperty.Type.ElementType.TypeName == "NI_IOSession"))
            {
                // lookup is only carried along to nested walks; SessionData builds its own path
                // from the property objects.
                lookup = lookup + "." + subProperty.Name;
                int numElements = subProperty.GetNumElements();
                for (int element = 0; element < numElements; element++)
                {
                    PropertyObject elementProperty = subProperty.GetPropertyObjectByOffset(element, 0);
                    lookup = lookup + "[" + element + "]";
                    // isContainer is recomputed from the element rather than from the array, so
                    // only elements that are containers are walked for nested sessions.
                    isContainer = elementProperty.Type.ValueType == PropertyValueTypes.PropType_Container;
                    if (isContainer)
                    {
                        // Passing the array as parentContainer makes VariablesHelper skip
                        // appending the element's name to lookup, since the index already names
                        // it.
                        VariablesHelper.AdditemsFromContainer(elementProperty, subProperty, mainContainer, ExecuteOnSessionFound, lookup);
                    }
                    typeName = elementProperty.Type.TypeName;
                    ExecuteOnSessionFound(elementProperty.Type.ValueType, typeName, false, isContainer, elementProperty, subProperty, mainContainer, lookup);
                }
            }
            else if ("NI_IOSession" == typeName)
            {
                // The top container of the walk is passed as the parent container, so SessionData
                // builds the session's path from that root rather than from its immediate parent.
                AddIfSessionValid(new SessionData(subProperty, mEngine, mainContainer));
            }
        }


        private void AddParameters()
        {
            AdditemsFromContainer(mSequence.Parameters);
        }

        /// <summary>
        /// The list is built only on first use. After that the cached list is returned unchanged,
        /// so callers going through this property see the last built list until GetSessions is
        /// called again.
        /// </summary>
        private List<SessionData> SessionItems => mSessionItems ?? (GetSessions(mSequence));


        /// <summary>
        /// The list is rebuilt only when IsRefreshRequired reports a change; passing a different
        /// sequence also retargets the manager to it. Sessions are added in the order Locals,
        /// Parameters, file globals, station globals, and the lookups below take the first session
        /// whose ID matches.
        /// </summary>
        internal List<SessionData> GetSessions(Sequence sequence)
        {
            if (IsRefreshRequired(sequence))
            {
                mSessionItems = new List<SessionData>();
                AddLocals();
                AddParameters();
                AddFileGlobals();
                AddStationGlobals();
            }
            return mSessionItems;
        }

        /// <summary>
        /// Returns an empty list when the ID or the attribute name is unknown, and otherwise the
        /// attribute's own ChannelNames list, not a copy. The attribute name is matched against
        /// DisplayName without units, and the ID is not trimmed here.
        /// </summary>
        internal List<string> GetSessionChannels(string sessionObjectID, string attributeName)
        {
            List<string> channelNames = new List<string>();
            var sessionItem = SessionItems.Find(item => item.ID == sessionObjectID);
            if (sessionItem != null)
            {
                var attribute = sessionItem.SweepableAttributes.Find(item => item.DisplayName == attributeName);
                if (attribute != null)
                {
                    channelNames = attribute.ChannelNames;
                }
            }
            return channelNames;
        }

        internal List<SweepAttributeData> GetSweepableAttributes(string sessionObjectID)
        {
            var sweepableAttributes = new List<SweepAttributeData>();
            // The ID is trimmed before matching, so " Locals.Dmm " finds Locals.Dmm; the returned
            // list is the session's own, not a copy.
            sessionObjectID = sessionObjectID.Trim();
            var sessionItem = SessionItems.Find(item => item.ID == sessionObjectID);
            if (sessionItem != null)
            {
                sweepableAttributes = sessionItem.SweepableAttributes;
            }
            return sweepableAttributes;
        }

        /// <summary>
        /// This is not a pure check. When anything differs it records the new stamps and sets
        /// mSequence to seq, so a second call with the same sequence returns false. The
        /// non-short-circuit | evaluates every comparison.
        /// </summary>
        private bool IsRefreshRequired(Sequence seq)
        {
            bool refreshRequired = (((((this.mSessionItems == null) | (this.mSequenceId != seq.Id)) | (this.mSequenceFileId != seq.SequenceFile.Id)) | (this.mSequenceFileChangeCount != seq.SequenceFile.ChangeCount)) | (this.mGlobalsChangeCount != this.mEngine.GlobalsFile.ChangeCount));
            if (refreshRequired)
            {
                this.mSequenceId = seq.Id;
                this.mSequenceFileId = seq.SequenceFile.Id;
                this.mSequenceFileChangeCount = seq.SequenceFile.ChangeCount;
                this.mGlobalsChangeCount = mEngine.GlobalsFile.ChangeCount;
                this.mSequence = seq;
            }
            return refreshRequired;
        }
    }

    internal class SessionData
    {
        private PropertyObject mSessionObject;
        internal string AliasName { get; }
        internal string ModelName { get; }
        internal string SessionDescription { get; }
        internal string InstrumentType { get; }
        internal string DisplayName { get; }
        internal string Location { get; }
        internal string Description { get; }
        internal string ExtendedName { get;}
        internal string ChannelList { get; }
        internal string ID { get; }
        internal string ValueExpression { get; }
        internal bool IsCustomPanel { get; }
        internal bool IsAutoCreated { get; }
        internal List<SweepAttributeData> SweepableAttributes { get; }

        /// <summary>
        /// With no parent container, paths are built from the property's own parents through
        /// ParentName.
        /// </summary>
        internal SessionData(PropertyObject sessionObject, IEngine engine)
            : this(sessionObject, engine, null)
        {
        }

        internal SessionData(PropertyObject sessionObject, IEngine engine, PropertyObject parentContainer)
        {
            mSessionObject = null;
            // A null sessionObject leaves every property at its default, so SweepableAttributes is
            // null and ParentName must not be read.
            if (sessionObject != null)
            {
                // True when the session is an array element; this selects the indexed DisplayName
                // form further down.
                var isSubPropertyArray = sessionObject.Parent.Type.ValueType == PropertyValueTypes.PropType_Array;
                var isParentContainerDefined = parentContainer != null;

                mSessionObject = sessionObject;
                AliasName = sessionObject.GetValString("Attributes.SessionData.SessionInfo.LogicalName", 0);
                ModelName = sessionObject.GetValString("Attributes.SessionData.SessionInfo.ModelName", 0);
                SessionDescription = string.Empty;
                // Only the description is checked with Exists first, and it stays empty when
                // absent.
                if (sessionObject.Exists("Attributes.SessionData.SessionInfo.Description", 0))
                {
                    SessionDescription = sessionObject.GetValString("Attributes.SessionData.SessionInfo.Description", 0);
                }
                InstrumentType = sessionObject.GetValString("Attributes.SessionData.SessionInfo.InstrumentType", 0);
                Location = sessionObject.GetValString("Attributes.SessionData.SessionInfo.Location", 0);
                ChannelList = sessionObject.GetValString("Attributes.SessionData.SessionInfo.ChannelList", 0);
                SweepableAttributes = new List<SweepAttributeData>();
                // Each element of SessionData.SweepableAttributes becomes one SweepAttributeData,
                // in array order.
                foreach (var attributeObject in sessionObject.Attributes.GetPropertyObjectElements("SessionData.SweepableAttributes", 0))
                {
                    SweepableAttributes.Add(new SweepAttributeData(attributeObject));
                }
                IsAutoCreated = TSUtils.MiscUtil.IsAutoCreatedVariable(sessionObject);
                // This runs after the sweepable attributes are read because their count is one of
                // its inputs.
                Description = IOConfigurationFramework.IOConfigFrameworkUtil.GetIOSessionVariableDesc(engine, IsAutoCreated, SweepableAttributes.Count, AliasName, InstrumentType, ModelName, Location, ChannelList, SessionDescription);
                IsCustomPanel = sessionObject.GetValBoolean("Attributes.SessionData.IsCustomPanel", 0);
                string parentVariableName = null;
                if (isParentContainerDefined)
                {
                    // Station globals sit in a container named Data and file-global defaults in
                    // FileGlobalDefaults, and both are renamed to their expression names. For
                    // example, a session at Dmm under Data gives StationGlobals.Dmm.
                    if (String.Compare(parentContainer.Name, "Data", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        parentVariableName = "StationGlobals." + sessionObject.GetLocation(parentContainer);
                    }
                    else if (String.Compare(parentContainer.Name, "FileGlobalDefaults", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        parentVariableName = "FileGlobals." + sessionObject.GetLocation(parentContainer);
                    }
                    else
                    {
                        parentVariableName = parentContainer.Name + "." + sessionObject.GetLocation(parentContainer);
                    }
                }
                // An unconfigured session is named by its path, for example Locals.Dmm {desc}. A
                // configured one leads with its alias, for example Dmm1 {Locals.Dmm - desc}.
                if (IOConfigurationFramework.IOConfigFrameworkUtil.IsIOSessionVarNotConfigured(IsAutoCreated, SweepableAttributes.Count, InstrumentType, ModelName))
                {
                    if (!isParentContainerDefined)
                    {
                        ExtendedName = ParentName + "." + sessionObject.Name + " {" + Description + "}";
                    }
                    else
                    {
                        ExtendedName = parentVariableName + " {" + Description + "}";
                    }
                }
                else
                {
                    ExtendedName = AliasName + " {" + (!isParentContainerDefined ? ParentName + "." + sessionObject.Name : parentVariableName) + " - " + Description + "}";
                }

                // For an array element, GetLocation relative to the array yields the index part.
                // An element [2] of Locals.Sessions therefore gets DisplayName Sessions[2], and
                // with no parent container its ValueExpression is Locals.Sessions[2].
                if (isSubPropertyArray)
                {
                    string sessionLocation = sessionObject.GetLocation(sessionObject.Parent);
                    DisplayName = ParentName + sessionLocation;
                    ValueExpression = !isParentContainerDefined ? sessionObject.Parent.Parent.Name + "." + DisplayName : parentVariableName;
                }
                else
                {
                    DisplayName = sessionObject.Name;
                    ValueExpression = !isParentContainerDefined ? ParentName + "." + DisplayName : parentVariableName;
                }
                // The ID is the value expression, which is the key that GetSessionChannels and
                // GetSweepableAttributes match on.
                ID = ValueExpression;
            }
        }

        /// <summary>
        /// Maps the raw name of the session's parent to the name used in expressions, in the same
        /// way as VariablesHelper.AdditemsFromContainer; it requires a non-null session object.
        /// </summary>
        internal string ParentName
        {
            get
            {
                var parentObject = mSessionObject.Parent.Name;
                switch (parentObject)
                {
                    case "FileGlobalDefaults":
                        parentObject = "FileGlobals";
                        break;
                    case "Data":
                        parentObject = "StationGlobals";
                        break;
                    default:
                        break;
                }
                return parentObject;
            }
        }
    }

    internal class SweepAttributeData
    {
        internal string DisplayName { get; }
        internal bool IsChannel { get; }
        internal string Units { get; }
        internal List<string> ChannelNames { get;}

        internal string DisplayNameWithUnits
        {
            get
            {
                // Blank or whitespace-only units give the bare name; otherwise Voltage with units
                // V gives Voltage (V).
                if (!string.IsNullOrWhiteSpace(Units))
                {
                    return DisplayName + " (" + Units + ")";
                }
                return DisplayName;
            }
        }
        internal IOConfigurationPlugin.AttributeDataType DataType { get; }

        /// <summary>
        /// Every data type except String counts as numeric, including values the enum does not
        /// name.
        /// </summary>
        internal bool IsNumericDataType => DataType != IOConfigurationPlugin.AttributeDataType.String;

        internal SweepAttributeData(NationalInstruments.TestStand.Interop.API.PropertyObject attributeObject)
        {
            this.ChannelNames = new List<string>();
            DisplayName = attributeObject.GetValString("DisplayName", 0);
            Units = attributeObject.GetValString("Units", 0);
            IsChannel = attributeObject.GetValBoolean("IsChannelBased", 0);
            // The type is stored as a number and cast through int, so any fraction is truncated
            // before the value becomes the enum.
            DataType = (IOConfigurationPlugin.AttributeDataType)(int)attributeObject.GetValNumber("Type", 0);
            PropertyObject channelNamesObject = attributeObject.GetPropertyObject("ChannelNames", 0);
            int numOfChannelNames = channelNamesObject.GetNumElements();
            var tempChannelNames = new List<string>(numOfChannelNames);
            // Channel names are read by offset, which keeps their stored order.
            for (int i = 0; i < numOfChannelNames; i++)
            {
                string channelName = channelNamesObject.GetValStringByOffset(i, 0);
                tempChannelNames.Add(channelName);
            }
            ChannelNames = tempChannelNames;
        }
    }
}
