using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using System.Drawing;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Data class for displaying unmapped argument as a PropertyPanel row with a child for each
    /// unmapped argument value.
    /// </summary>
    public class UnmappedArgumentRowData : PropertyArrayData
    {
        private bool mIsFirstUnmappedArgument;
        private UnmappedArgumentValue mUnmappedArgument;
        private ParameterArrayPropertyPanelManagerBase mParameterPanelManager;
        private string mClearButtonToolTip;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnmappedArgumentRowData"/> class.
        /// </summary>
        /// <param name="unmappedArgument">TestStand UnmappedArgumentValue object</param>
        /// <param name="isFirstUnmappedArgument">Specifies if this unmapped argument is the first one in it's unmapped arguments group.</param>
        /// <param name="parameterPanelManager"><see cref="ParameterArrayPropertyPanelManagerBase"/></param>
        public UnmappedArgumentRowData(UnmappedArgumentValue unmappedArgument, bool isFirstUnmappedArgument,
            ParameterArrayPropertyPanelManagerBase parameterPanelManager)
        {
            mUnmappedArgument = unmappedArgument;
            mIsFirstUnmappedArgument = isFirstUnmappedArgument;
            mParameterPanelManager = parameterPanelManager;
            // Translated once here, since the tooltip text does not change per row.
            mClearButtonToolTip = parameterPanelManager.PropertyPanelControl.Translator.Translate("CLEAR_UNMAPPED_ARGUMENTS_TOOLTIP", "PROPERTY_PANEL");
        }

        /// <summary>
        /// Overriden to return the ondemand policy so that we don't retrieve and create data for all of our rows
        /// unless we need to.
        /// </summary>
        public override PEChildCreatePolicy GetChildCreationPolicy()
        {
            // Child rows are created only when the row is expanded.
            return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
        }

        /// <summary>
        /// Overriden to return input windows for our editable columns.
        /// </summary>
        /// <param name="createStruct">Context information about the requested InputWindow.</param>
        public override InputWindow CreateInputWindow(TIWCreate createStruct)
        {
            // Only the first row in a group gets a name cell with a button, which is the clear
            // badge.
            if (mIsFirstUnmappedArgument && IsUnmappedColumn(createStruct.ColumnID, UnmappedArgumentValueProperty.Name))
                return new TSVariableTextInputWindow(createStruct, new TIWElementArgs(0, 1, 1));
            else if (IsUnmappedColumn(createStruct.ColumnID, UnmappedArgumentValueProperty.Value))
                return new TSTextInputWindow(createStruct, new TIWEditorArgs(false, false));
            return null;
        }

        /// <summary>
        /// Overriden to properly handle messages for our input window.
        /// </summary>
        /// <param name="msg">The message being handled.</param>
        public override void MessageItem(ref TIWMsg msg)
        {
            // The choice of sink must follow CreateInputWindow exactly, with the same element
            // arguments.
            if (mIsFirstUnmappedArgument && IsUnmappedColumn(msg.ColumnID, UnmappedArgumentValueProperty.Name))
                VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(0, 1, 1));
            else
                TextInputWindow.GetSink().Message(ref msg);
        }

        private bool IsUnmappedColumn(int columnID, UnmappedArgumentValueProperty property)
        {
            // Throws if the manager's column table has no entry for the property.
            return mParameterPanelManager.UnmappedArgumentsColumnTable[property] == columnID;
        }

        /// <summary>
        /// Overriden to return the image to display in the clear badge button on the top-left row of unmapped arguments.
        /// </summary>
        /// <param name="args">Specifies all the argumetns for an image request.</param>
        public override void GetImages(TIWImageArgs args)
        {
            if (args.ControlID == ElementId.kDgnButtonBase)
            {
                args.ImageList = mParameterPanelManager.PropertyPanelControl.ImageList;
                // Uses the first image of the panel's image list for the badge.
                args.ImageIndices.Add(0);
            }
        }

        /// <summary>
        /// Overridden to set the strikeout and color attributes of unmapped arguments.
        /// </summary>
        /// <param name="textAttr">Context information of the requested value.</param>
        public override void GetTextAttributes(TIWTextAttributes textAttr)
        {
            // The name text is struck out but the badge button is not; every cell uses the error
            // color.
            if (IsUnmappedColumn(textAttr.ColumnID, UnmappedArgumentValueProperty.Name) && textAttr.ControlID != ElementId.kDgnButtonBase)
                textAttr.fStyle = FontStyle.Strikeout;
            textAttr.color = UITheme.ErrorTextForegroundColor;
        }

        /// <summary>
        /// Overriden to respond to events on our clear badge button on the first unmapped argument row.
        /// </summary>
        /// <param name="iwEvent">Information about the event.</param>
        public override void InputWindowEvent(TIWEvent iwEvent)
        {
            // Clicking the badge clears all unmapped arguments through the manager.
            if (iwEvent.ControlID == ElementId.kDgnButtonBase && iwEvent.Event == EventType.ButtonClick)
                mParameterPanelManager.ClearUnmappedArguments();
        }

        /// <summary>
        /// Overriden to make all our cells read-only.  Otherwise we would have to create an instance of BasicValueObject to represent editable
        /// unmapped parameters, get a pointer to the instance, set the required properties for the instance, and return the instance from
        /// GetValue/SetValue calls.  This is unnecessary since we currently only display unmapped arguments.
        /// </summary>
        /// <param name="columnID">Index of the column.</param>
        public override bool GetReadOnly(int columnID)
        {
            return true;
        }

        /// <summary>
        /// Overriden to return the string to display in the cell or a tooltip.
        /// </summary>
        /// <param name="args">Context information of the requested value.</param>
        public override string GetStringValue(TIWValueArgs args)
        {
            string text = string.Empty;
            // The tooltip is shown only for the badge, and the request is switched so it appears
            // at the cursor.
            if (args.ValueContext == ValueContext.ToolTipValue && args.ControlID == ElementId.kDgnButtonBase)
            {
                // Only display tooltip for first unmapped argument which has a clear badge button.
                args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
                text = mClearButtonToolTip;
            }
            else if (IsUnmappedColumn(args.ColumnID, UnmappedArgumentValueProperty.Name))
            {
                text = mUnmappedArgument.Name;
            }
            else if (IsUnmappedColumn(args.ColumnID, UnmappedArgumentValueProperty.Value))
            {
                text = mUnmappedArgument.ValueExpr;
            }
            else if (IsUnmappedColumn(args.ColumnID, UnmappedArgumentValueProperty.Type))
            {
                text = mUnmappedArgument.TypeName;
            }
            // Any column not matched returns an empty string.
            return text;
        }

        /// <summary>
        /// Overriden to return the number of child rows for nested unmapped values.
        /// </summary>
        public override int GetNumChildren()
        {
            return mUnmappedArgument.UnmappedArgumentValues.Count;
        }

        /// <summary>
        /// Overriden to create a <see cref="UnmappedArgumentRowData"/> for the child row at the specified index.
        /// </summary>
        /// <param name="index">Index of the child row.</param>
        public override Data CreateChildData(int index)
        {
            // Child rows never show the clear badge, because the first-argument flag is false.
            return new UnmappedArgumentRowData(mUnmappedArgument.UnmappedArgumentValues[index], false, mParameterPanelManager);
        }
    }
}
