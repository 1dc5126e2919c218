/*
 * Hosts a modal editor for an I/O session property object. Initialize stores the live object,
 * clones an unchanged snapshot, translates the form and binds a two-column property grid whose
 * rows come from the nested data classes. Those rows read and write the object's SessionData
 * subproperties directly, so edits land on the live object while the dialog is open. After
 * ShowDialog returns, DisplayDialog compares the live object with the snapshot; when the
 * instrument type changed, it rebuilds the sweepable attribute list through a plugin. An Advanced
 * button opens a menu for the attributes and flags dialogs, and Cleanup must run last to detach
 * the grid and drop references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSUtils;
using IOConfigFramework = NationalInstruments.TestStand.IOConfigurationFramework;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    /// <summary>
    /// Dialog used to display the IO Session information for modifying instrument attributes or
    /// editing attributes of the target IO Session.
    /// </summary>
    public class EditSessionInfoDialog : Form
    {
        /// <summary>
        /// Column identifiers passed to the grid when columns are added; Key is 0 and Value is 1,
        /// which is why the row classes test the column id against the literal 1 for the value
        /// column.
        /// </summary>
        private enum ColumnIDs
        {
            Key,
            /// <summary>
            /// Column represinting the Property Value control.
            /// </summary>
            Value
        }
        /// <summary>
        /// Untranslated keys used both to look up menu captions and as item tags, so the click
        /// handler can tell the items apart whatever the display language.
        /// </summary>
        private const string EditAttrs = "EDIT_ATTRIBUTES";
        private const string EditFlags = "EDIT_FLAGS";
        /// <summary>
        /// Menu item indices that hold only because InitializeContextMenu adds the attributes item
        /// first and the flags item second to an empty menu.
        /// </summary>
        private const int EditAttrsContextMenuPosition = 0;
        private const int EditFlagsContextMenuPosition = 1;

        #region Class members

        /// <summary>
        /// Live session object, edited in place by the grid rows and by the attributes and flags
        /// dialogs.
        /// </summary>
        private PropertyObject _mRootObj = null;
        /// <summary>
        /// Snapshot cloned in Initialize; IsModified and PopulateSweepableAttributes compare the
        /// live object against it.
        /// </summary>
        private PropertyObject _mOriginalRootObj;
        private Engine Engine { get; set; }

        private Translator Translator { get; set; }

        private System.ComponentModel.IContainer components = null;
        private TSButton mHelpButton;
        private TSButton mOKButton;
        private TSButton mCancelButton;
        private TSButton mEditAttributesButton;
        private TSPanel mPanel;
        private DragonNet.WndPropertyPanel mSessionInfoControl;
        private System.Windows.Forms.ContextMenuStrip mAdvancedContextMenu;
        #endregion
        #region constructors
        public EditSessionInfoDialog()
        {
            InitializeComponent();
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Initialize the Edit IO Session Dialog instance with the Property Value model
        /// and initialize the Property Value control using this model.
        /// </summary>
        /// <param name="rootObj">Session Info Model Property Object.</param>
        /// <param name="engine">Object which implements the Engine interface</param>
        internal void Initialize(PropertyObject rootObj, Engine engine)
        {
            _mRootObj = rootObj;
            // The clone must be taken before the grid is bound, otherwise the snapshot could
            // already hold edits and IsModified would miss them.
            _mOriginalRootObj = rootObj.Clone("", PropertyOptions.PropOption_NoOptions);
            Engine = engine;
            // The translator is created before the grid and menu setup below because both look up
            // their captions through it.
            Translator = new Translator(Engine, "EDIT_IO_SESSION_DIALOG");
            Translator.Translate(this);
            InitializeSessionPropertiesControl();
            InitializeContextMenu();

        }

        /// <summary>
        /// Cleanup method which clears the members from memory.
        /// </summary>
        internal void Cleanup()
        {
            // Focus is moved to the first cell and in-place editor windows are destroyed before
            // the root data is detached and cleared.
            mSessionInfoControl.SetFocusCell(0, 0);
            mSessionInfoControl.DestroyInputWindows();
            ((SessionInfoRootData)mSessionInfoControl.RootObject)?.Cleanup();
            mSessionInfoControl.RootObject = null;
            _mOriginalRootObj = null;
            _mRootObj = null;
            Translator = null;
            if (Engine != null)
            {
                // Runs while Engine is still assigned, since the reference is cleared right after.
                Engine.DoDotNetGarbageCollection(1);
                Engine = null;
            }
        }

        /// <summary>
        /// True when the live object no longer equals the clone from Initialize, so it also
        /// reflects changes made through the attributes and flags dialogs.
        /// </summary>
        private bool IsModified
        {
            get
            {
                return !_mOriginalRootObj.IsEqualTo(_mRootObj, 0);
            }
        }

        /// <summary>
        /// Displays the dialog and returns boolean depending on whether the dialog was modified or not
        /// </summary>
        internal bool DisplayDialog()
        {
            // Edits go straight into the live object, so the result below depends only on the
            // comparison with the snapshot and not on whether OK or Cancel closed the dialog.
            ShowDialog();
            if (IsModified)
            {
                PopulateSweepableAttributes();
            }
            // IsModified is evaluated again here, after PopulateSweepableAttributes may have
            // rewritten the sweepable attribute array.
            return (IsModified);
        }

        /// <summary>
        /// Rebuilds SessionData.SweepableAttributes for a new instrument type. Nothing happens
        /// unless the type string changed, ignoring case; for example, "X" to "x" counts as
        /// unchanged. It also stops, leaving the existing array as it is, when the new type equals
        /// the translated custom-panel text or when no plugin is obtained.
        /// </summary>
        private void PopulateSweepableAttributes()
        {
            var originalInstrType = _mOriginalRootObj.GetValString("Attributes.SessionData.SessionInfo.InstrumentType", PropertyOptions.PropOption_NoOptions);
            var newInstrType = _mRootObj.GetValString("Attributes.SessionData.SessionInfo.InstrumentType", PropertyOptions.PropOption_NoOptions);
            if (!MiscUtil.StringEqualsIgnoreCase(originalInstrType, newInstrType))
            {
                //don't continue if user has literally saved as Custom Panel
                if (MiscUtil.StringEqualsIgnoreCase(newInstrType, Translator.Translate("CUSTOM_PANEL")))
                    return;
                // Filled by PopulateAttributesInformation below; its enumeration order decides the
                // order of the rebuilt array.
                Dictionary<string, IOConfigFramework.AttributeInfo> sweepableAttributesInfo = new Dictionary<string, IOConfigFramework.AttributeInfo>();

                // The plugin id is read from the snapshot rather than the live object, so an id
                // changed during editing is not used for the lookup.
                string pluginId = _mOriginalRootObj.GetValString("Attributes.SessionData.PluginId", PropertyOptions.PropOption_NoOptions);
                IOConfigFramework.IIOConfigurationPluginInternal itf;
                // An empty or missing id falls back to the editor plugin obtained from the engine.
                if (string.IsNullOrEmpty(pluginId))
                {
                    itf = IOConfigFramework.IOConfigFrameworkHelper.GetInstrumentStudioEditorPlugin(Engine);
                }
                else
                {
                    string errorMessage;
                    // The error message is discarded; the check below returns early whenever no
                    // plugin was obtained.
                    IOConfigFramework.IOConfigFrameworkHelper.TryGetPluginById(Engine, pluginId, out itf, out errorMessage);
                }
                if (itf == null)
                    return;

                // The index is read as a number and cast to ulong, which truncates a fractional
                // value; for example, 2.9 becomes 2.
                ulong index = (ulong)_mRootObj.GetValNumber("Attributes.SessionData.Index", PropertyOptions.PropOption_NoOptions);
                string modelName = _mRootObj.GetValString("Attributes.SessionData.SessionInfo.ModelName", PropertyOptions.PropOption_NoOptions);
                // The serialized session data is stored as a string and converted to UTF-8 bytes
                // before it is handed to the plugin helper.
                string serializedData = _mRootObj.GetValString("Attributes.SessionData.SerializedData", PropertyOptions.PropOption_NoOptions);

                // The new instrument type and the current model name from the live object select
                // which attributes are sweepable.
                var sweepableAttributes = itf.GetSweepableAttributes(newInstrType, modelName);
                IOConfigFramework.IOConfigFrameworkUtil.PopulateAttributesInformation(
                    itf, index, Encoding.UTF8.GetBytes(serializedData), sweepableAttributes, sweepableAttributesInfo, newInstrType, modelName);

                // Existing elements are deleted first so entries from the previous instrument type
                // do not survive; the guard skips the delete when the array is already empty.
                var sweepableAttributesPropObj = _mRootObj.Attributes.GetPropertyObject("SessionData.SweepableAttributes", PropertyOptions.PropOption_NoOptions);
                var numAttr = sweepableAttributesPropObj.GetNumElements();
                if (numAttr > 0)
                    sweepableAttributesPropObj.DeleteElements(0, numAttr, PropertyOptions.PropOption_NoOptions);
                int i = 0;
                // Each entry is converted to a property object and placed at offset 0, 1, 2 and so
                // on, in dictionary order.
                foreach (KeyValuePair<string, IOConfigFramework.AttributeInfo> attrInfo in sweepableAttributesInfo)
                {
                    var attrPropObj = attrInfo.Value.ToPropertyObject(Engine);
                    sweepableAttributesPropObj.SetPropertyObjectByOffset(i++, 1, attrPropObj);
                }
            }

        }
        #endregion

        #region private methods
        /// <summary>
        /// Initialize the context menu to hold all the supported tabs.
        /// </summary>
        private void InitializeContextMenu()
        {
            // Each caption is added and then tagged by position, so the menu must be empty when
            // this runs.
            mAdvancedContextMenu.Items.Add(Translator.Translate(EditAttrs));
            mAdvancedContextMenu.Items[EditAttrsContextMenuPosition].Tag = EditAttrs;
            mAdvancedContextMenu.Items.Add(Translator.Translate(EditFlags));
            mAdvancedContextMenu.Items[EditFlagsContextMenuPosition].Tag = EditFlags;
        }

        /// <summary>
        /// Called once during the initialization of the host dialog to setup the initial form of
        /// the Property Value Control
        /// </summary>
        private void InitializeSessionPropertiesControl()
        {
            // Each column takes half the control width minus one pixel; for example, a
            // 418-pixel-wide control gives two 208-pixel columns.
            mSessionInfoControl.Columns.Add(Translator.Translate("PROPERY_COLUMN_NAME"), mSessionInfoControl.Width / 2 - 1, false, (int)ColumnIDs.Key);
            mSessionInfoControl.Columns.Add(Translator.Translate("VALUE_COLUMN_NAME"), mSessionInfoControl.Width / 2 - 1, true, (int)ColumnIDs.Value);
            // The grid's root is the SessionData subobject, so row paths such as
            // "SessionInfo.LogicalName" resolve relative to it.
            mSessionInfoControl.RootObject = new SessionInfoRootData(this, _mRootObj.Attributes.GetPropertyObject("SessionData", PropertyOptions.PropOption_NoOptions));
            mSessionInfoControl.Refresh();

        }

        /// <summary>
        /// Advanced button listener which pops up the context menu.
        /// </summary>
        private void mEditAttributesButton_Click(object sender, EventArgs e)
        {
            // The sender is cast to Button, so this handler works only when attached to a button
            // control.
            Button b = (Button)sender;
            // The button's bottom-left corner is converted to screen coordinates so the menu opens
            // just below the button.
            Point p = new Point(0, b.Height);
            p = b.PointToScreen(p);
            mAdvancedContextMenu.Show(p);
        }

        /// <summary>
        /// Ok button listener which closes the dialog.
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            // Closes any open in-place editor windows before the form closes; the button's
            // DialogResult of OK supplies the result.
            mSessionInfoControl.DestroyInputWindows();
            this.Close();
        }

        /// <summary>
        /// Listener for the context menu's item clicked.
        /// </summary>
        private void mAdvancedContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItem selectedItem = e.ClickedItem;
            //dismiss the context menu
            mAdvancedContextMenu.Hide();
            // Tags hold untranslated keys, so the comparison is against EditAttrs directly; any
            // other item is treated as the flags item.
            if (selectedItem.Tag.Equals(EditAttrs))
            {
                // The attributes dialog works on the live object, so changes made there count
                // toward IsModified.
                _mRootObj.DisplayAttributesDialog("", null, PropertyOptions.PropOption_NoOptions);
            }
            else
            {
                int rootFlags = 0;
                int mask = ~0;
                int overriddenFlags = 0;

                // Both mask and rootFlags start from the object's current flags, so the XOR below
                // leaves rootFlags at zero; for example, flags 0x6 give mask 0x6 and rootFlags 0x6
                // ^ 0x6 = 0.
                mask &= _mRootObj.GetFlags("", PropertyOptions.PropOption_NoOptions);

                rootFlags |= _mRootObj.GetFlags("", PropertyOptions.PropOption_NoOptions);

                // Override flags come from the type definition only when the object has one;
                // otherwise they stay 0.
                PropertyObject typeDef = _mRootObj.GetTypeDefinition(string.Empty, PropertyOptions.PropOption_NoOptions);
                if (typeDef != null)
                    overriddenFlags |= typeDef.GetInstanceOverrideFlags("", PropertyOptions.PropOption_NoOptions);
                rootFlags ^= mask;
                // The using block disposes the flags dialog once it has closed.
                using (NationalInstruments.TestStand.TSUtils.FlagsDialog flagsDlg = new NationalInstruments.TestStand.TSUtils.FlagsDialog(Engine, 
                    mask, rootFlags, overriddenFlags, false))
                {

                    if (flagsDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        int rootFlagsOnly = flagsDlg.Modified ? _mRootObj.GetFlags("", PropertyOptions.PropOption_NoOptions) : rootFlags;
                        if (flagsDlg.Modified)
                        {
                            // The new value starts from the object's current flags, adds
                            // FlagsToSet and then removes FlagsToClear, so a bit named in both
                            // ends up cleared; for example, current 0x1, set 0x6 and clear 0x2
                            // give 0x7 and then 0x5.
                            rootFlagsOnly |= flagsDlg.FlagsToSet;
                            rootFlagsOnly &= ~flagsDlg.FlagsToClear;                            
                            _mRootObj.SetFlags("", PropertyOptions.PropOption_NoOptions, rootFlagsOnly);
                        }
                    }
                }
            }
        }

        private void EditSessionInfoDialog_HelpRequested(object sender, HelpEventArgs helpEvent)
        {
            ShowHelp();
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Both the HelpRequested event and the Help button route here, so the topic is chosen in
        /// one place.
        /// </summary>
        private void ShowHelp()
        {
            TSHelpManager.DisplayHelpTopic(Engine, 9724);
        }
        #endregion

        /// <summary>
        /// Identifies which SessionInfo property a grid row shows; it decides the row's label, its
        /// editor type and whether its value can be set.
        /// </summary>
        private enum SessionInfoRowType
        {
            AliasName,
            InstrumentType,
            ModelName,
            Location,
            ChannelName,
        }
        /// <summary>
        /// Root data object which holds the properties and types to be displayed as the root.
        /// </summary>
        private class SessionInfoRootData : DragonNet.Data
        {
            #region class members

            /// <summary>
            /// Back-reference to the dialog; Translator and Engine are read through it, so they can
            /// be reached only until the dialog's Cleanup clears them.
            /// </summary>
            private EditSessionInfoDialog _mParent = null;
            internal Translator Translator { get { return _mParent.Translator; } }

            internal PropertyObject RootPropertyObject { get; private set; }

            internal Engine Engine
            {
                get { return _mParent.Engine; }
            }

            #endregion
            #region constructor
            /// <summary>
            /// Holds the parent rather than copies of its translator and engine, so each access
            /// reads the dialog's current values.
            /// </summary>
            public SessionInfoRootData(EditSessionInfoDialog parent, PropertyObject rootObj)
            {
                _mParent = parent;
                RootPropertyObject = rootObj;
            }

            #endregion
            #region overridden methods
            /// <summary>
            /// Gets the number of rows displayed which are of type SessionInfoModel.
            /// </summary>
            public override int GetNumChildren()
            {
                // The row count is 4 when SessionInfo.ChannelList holds an empty string and 5
                // otherwise; the channel row is index 4, so it is dropped from the end without
                // leaving a gap.
                int numChildren = string.IsNullOrEmpty(RootPropertyObject.GetPropertyObject("SessionInfo.ChannelList", PropertyOptions.PropOption_NoOptions).GetValString("", 0)) ? 4 : 5;
                return numChildren;
            }
            
            /// <summary>
            /// Messages at the root level go to the plain text input sink.
            /// </summary>
            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                DragonNet.TextInputWindow.GetSink().Message(ref msg);
            }

            /// <summary>
            /// Creates the ChildData objects for the 5 property values.
            /// </summary>
            /// <param name="num">Index at which the data ChildData object needs to be created.</param>
            public override DragonNet.Data CreateChildData(int num)
            {
                // Maps a row index to its property path and row type; indices outside 0 to 4
                // return null.
                DragonNet.Data data = null;
                switch (num)
                {
                    case 0:
                        data = new SessionInfoData(this, "SessionInfo.LogicalName", SessionInfoRowType.AliasName);
                        break;
                    case 1:
                        data = new SessionInfoData(this, "SessionInfo.InstrumentType", SessionInfoRowType.InstrumentType);
                        break;
                    case 2:
                        data = new SessionInfoData(this, "SessionInfo.ModelName", SessionInfoRowType.ModelName);
                        break;
                    case 3:
                        data = new SessionInfoData(this, "SessionInfo.Location", SessionInfoRowType.Location);
                        break;
                    case 4:
                        data = new SessionInfoData(this, "SessionInfo.ChannelList", SessionInfoRowType.ChannelName);
                        break;
                }
                return data;
            }
            #endregion
            #region internal methods

            /// <summary>
            /// Clears the data from memory.
            /// </summary>
            internal void Cleanup()
            {
                // Called from the dialog's Cleanup before the grid's root object is set to null.
                _mParent = null;
                RootPropertyObject = null;
            }
            #endregion
        }

        /// <summary>
        /// SessionInfoData which holds individual string property values.
        /// </summary>
        private class SessionInfoData : DragonNet.Data
            {
                #region class members

                /// <summary>
                /// Shared root data, this row's path relative to the SessionData object, and the
                /// row kind, all fixed at construction.
                /// </summary>
                readonly SessionInfoRootData _mRootData = null;
                readonly string _mLookup = null;
                readonly SessionInfoRowType _mType;

                #endregion

                #region constructor
                public SessionInfoData(SessionInfoRootData rootData, string lookupString, SessionInfoRowType rowType)
                {
                    _mRootData = rootData;
                    _mLookup = lookupString;
                    _mType = rowType;
                }
            #endregion
            #region overriden methods
            /// <summary>
            /// Signals whether this rootdata has child.
            /// </summary>
            /// <param name="num">NA</param>
            public override DragonNet.Data CreateChildData(int num)
            {
                // Rows are leaves: no child data is created, and GetNumChildren reports 0.
                return null;
            }

            /// <summary>
            /// Gets the number of children held by this SessionInfo data.
            /// </summary>
            public override int GetNumChildren()
            {
                return 0;
            }
                /// <summary>
                /// This will determine the type of control based on the Type referenced to this data item.
                /// </summary>
                public override void MessageItem(ref DragonNet.TIWMsg msg)
                {
                    // Column 1 is the value column. Text rows use the variable text sink and the
                    // instrument type row uses the combo box sink, while the channel row gets no
                    // handling in this column; the key column goes to the plain text sink.
                    if (msg.ColumnID == 1)
                    {
                        switch (_mType)
                        {
                            case SessionInfoRowType.AliasName:
                            case SessionInfoRowType.ModelName:
                            case SessionInfoRowType.Location:
                                DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs(0, 1, 0));
                                break;
                            case SessionInfoRowType.InstrumentType:
                                DragonNet.VariableComboBoxInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs(0, 1, 0));
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        DragonNet.TextInputWindow.GetSink().Message(ref msg);
                    }
                }
                public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
                {
                    // Only the value column gets an editor from here; the channel row and the key
                    // column fall through to null.
                    if (createStruct.ColumnID == 1)
                    {
                        switch (_mType)
                        {
                            case SessionInfoRowType.AliasName:
                            case SessionInfoRowType.ModelName:
                            case SessionInfoRowType.Location:
                                VariableTextInputWindowEx tiw1 = new VariableTextInputWindowEx(createStruct, new DragonNet.TIWEditorArgs(false, false), new DragonNet.TIWElementArgs(0, 1, 0));
                                return tiw1;
                            case SessionInfoRowType.InstrumentType:
                                // The instrument type is edited in an expression text box in combo
                                // style. It is set to a single line, with no variable prefixing,
                                // no error checking and no empty value, and five translated
                                // choices are added to its list.
                                VariableExpressionTextInputWindowEx tiw = new VariableExpressionTextInputWindowEx(createStruct, new TIWExpressionEditArgs(null, ExpressionEditStyles.EditCombo, false, false), new DragonNet.TIWElementArgs(0, 1, 0));
                                ExprTextBoxEx oExprTxtBox = tiw.ActiveControl as ExprTextBoxEx;
                                oExprTxtBox.AutomaticallyPrefixVariables = BooleanOrPreference.BOOLEAN_OR_PREFERENCE_FALSE;
                                oExprTxtBox.AllowEmpty = false;
                                oExprTxtBox.ErrorCheck = ErrorCheck.ErrorCheck_None;
                                oExprTxtBox.Multiline = false;
                                var niScope = _mRootData.Translator.Translate("NI_SCOPE");
                                var niDcpower = _mRootData.Translator.Translate("NI_DCPOWER");
                                var niDmm = _mRootData.Translator.Translate("NI_DMM");
                                var niFgen = _mRootData.Translator.Translate("NI_FGEN");
                                var customPanel = _mRootData.Translator.Translate("CUSTOM_PANEL");

                                // Because the choices are translated text,
                                // PopulateSweepableAttributes compares the new type against the
                                // same translated custom-panel string.
                                oExprTxtBox.ComboBoxItems.Insert(-1, niScope, niScope, null);
                                oExprTxtBox.ComboBoxItems.Insert(-1, niDcpower, niDcpower, null);
                                oExprTxtBox.ComboBoxItems.Insert(-1, niDmm, niDmm, null);
                                oExprTxtBox.ComboBoxItems.Insert(-1, niFgen, niFgen, null);
                                oExprTxtBox.ComboBoxItems.Insert(-1, customPanel, customPanel, null);
                                return tiw;
                            default:
                                break;
                        }
                    }
                    return null;
                }

                /// <summary>
                /// Get the name for the 5 possible Session Info rows, else it is viewed
                /// as a Text field.
                /// </summary>
                public override string GetStringValue(DragonNet.TIWValueArgs args)
                {
                    string returnString;
                    // Column 0 returns the translated label for the row kind; every other column
                    // returns the property value read from the root object at this row's path.
                    switch (args.columnId)
                    {
                        case 0:
                            switch (_mType)
                            {
                                case SessionInfoRowType.AliasName:
                                    returnString = _mRootData.Translator.Translate("ALIAS_NAME");
                                    break;
                                case SessionInfoRowType.ChannelName:
                                    returnString = _mRootData.Translator.Translate("CHANNEL_NAME");
                                    break;
                                case SessionInfoRowType.Location:
                                    returnString = _mRootData.Translator.Translate("LOCATION");
                                    break;
                                case SessionInfoRowType.InstrumentType:
                                    returnString = _mRootData.Translator.Translate("INSTRUMENT_TYPE");
                                    break;
                                case SessionInfoRowType.ModelName:
                                    returnString = _mRootData.Translator.Translate("MODEL_NAME");
                                    break;
                                default:
                                    returnString = string.Empty;
                                    break;
                            }
                            break;
                        default:
                            returnString = this._mRootData.RootPropertyObject.GetValString(_mLookup, PropertyOptions.PropOption_NoOptions);
                            break;
                    }

                    return returnString;
                }

                public override bool SetStringValue(DragonNet.TIWValueArgs args, string str)
                {
                    // Only the first four row kinds accept values in the value column. Blank or
                    // whitespace text is rejected with a localized error and false, leaving the
                    // property unchanged; the channel row and the key column fall through to the
                    // base implementation.
                    var isModifyingValue = (args.columnId == (int)ColumnIDs.Value);
                    if ((_mType == SessionInfoRowType.AliasName ||
                                _mType == SessionInfoRowType.InstrumentType ||
                                _mType == SessionInfoRowType.ModelName ||
                                _mType == SessionInfoRowType.Location) && isModifyingValue)
                    {
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            // The value is written directly to the live object, which is what
                            // later makes IsModified true.
                            _mRootData.RootPropertyObject.SetValString(_mLookup, PropertyOptions.PropOption_NoOptions, str);
                            return true;
                        }   
                        else
                        {
                            var errorMessage = IOConfigFramework.IOConfigFrameworkUtil.GetLocalizedErrorMessage(_mRootData.Engine, "INSTR_NAME_CANNOT_BE_EMPTY");
                            IOConfigUIHelper.DisplayErrorMessage(_mRootData.Engine, errorMessage);
                            return false;
                        }
                }
                return base.SetStringValue(args, str);
            }

            #endregion
        }

        #region windows form designer component
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu created with it in InitializeComponent, so
            // disposing the container also disposes that menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mHelpButton = new TSButton();
            this.mOKButton = new TSButton();
            this.mCancelButton = new TSButton();
            this.mEditAttributesButton = new TSButton();
            this.mPanel = new TSPanel();
            this.mSessionInfoControl = new DragonNet.WndPropertyPanel();
            this.mAdvancedContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(7, 211);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 4;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(270, 211);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 2;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            this.mCancelButton.Location = new System.Drawing.Point(351, 211);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 3;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mEditAttributesButton
            // 
            this.mEditAttributesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mEditAttributesButton.FlatAppearance.BorderSize = 1;
            this.mEditAttributesButton.Location = new System.Drawing.Point(7, 166);
            this.mEditAttributesButton.Name = "mEditAttributesButton";
            this.mEditAttributesButton.Size = new System.Drawing.Size(75, 23);
            this.mEditAttributesButton.TabIndex = 1;
            this.mEditAttributesButton.Text = "ADVANCED";
            this.mEditAttributesButton.UseVisualStyleBackColor = true;
            this.mEditAttributesButton.Click += new System.EventHandler(this.mEditAttributesButton_Click);
            // 
            // mPanel
            // 
            this.mPanel.BackColor = System.Drawing.SystemColors.Control;
            this.mPanel.Controls.Add(this.mCancelButton);
            this.mPanel.Controls.Add(this.mSessionInfoControl);
            this.mPanel.Controls.Add(this.mOKButton);
            this.mPanel.Controls.Add(this.mEditAttributesButton);
            this.mPanel.Controls.Add(this.mHelpButton);
            this.mPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPanel.Location = new System.Drawing.Point(0, 0);
            this.mPanel.Name = "mPanel";
            this.mPanel.Size = new System.Drawing.Size(433, 241);
            this.mPanel.TabIndex = 8;
            // 
            // mSessionInfoControl
            // 
            this.mSessionInfoControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSessionInfoControl.AutomaticStateHandling = false;
            this.mSessionInfoControl.BackColor = System.Drawing.SystemColors.Window;
            this.mSessionInfoControl.GridLines = true;
            this.mSessionInfoControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mSessionInfoControl.HierarchicalView = false;
            this.mSessionInfoControl.Location = new System.Drawing.Point(8, 8);
            this.mSessionInfoControl.Name = "mSessionInfoControl";
            this.mSessionInfoControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mSessionInfoControl.Size = new System.Drawing.Size(418, 156);
            this.mSessionInfoControl.TabIndex = 0;
            // 
            // mAdvancedContextMenu
            // 
            this.mAdvancedContextMenu.Name = "mAdvancedContextMenu";
            this.mAdvancedContextMenu.Size = new System.Drawing.Size(61, 4);
            this.mAdvancedContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.mAdvancedContextMenu_ItemClicked);
            // 
            // EditSessionInfoDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(433, 241);
            this.Controls.Add(this.mPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditSessionInfoDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SESSION_INFORMATION";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditSessionInfoDialog_HelpRequested);
            this.mPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
