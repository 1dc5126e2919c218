/*
 * Shows each variable's type in a variables-view column and lets the user replace that type. The
 * view calls GetInputWindow to choose a row's editor, and rows that qualify get a
 * label-with-button window. A left click on that button rebuilds the control's shared temporary
 * context menu with replace-with items and shows it at the click point. GetStringValue supplies
 * the type text, with a pass-by-reference or pass-by-value suffix for parameters, and also the
 * button's tooltip.
 */
using System;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System.Drawing;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TypeColumn : VariablesViewColumn
    {
        public TypeColumn(string name, int width, bool inPlaceEditable, int index) 
            : base(name, width, inPlaceEditable, index)
        {
        }

        /// <summary>
        /// Builds the label-button window only for rows that GetInputWindow classifies that way;
        /// every other row gets the base column's window.
        /// </summary>
        public override InputWindow CreateInputWindow(VariablesViewData data, TIWCreate createStruct)
        {
            if (GetInputWindow(data) == InputWindowType.LabelButtonInputWindow)
                return new LabelButtonInputWindow(createStruct);
            else
                return base.CreateInputWindow(data, createStruct);
        }

        public override void  InputWindowEvent(VariablesViewData data, TIWEvent iwEvent)
        {
            // Left clicks on the button open the menu, and other events or buttons do nothing; the
            // click's event data is read as mouse arguments.
            if ((iwEvent.Event == EventType.ButtonClick) && 
                ((iwEvent.EventData as MouseEventArgs).Button == MouseButtons.Left))
            {
                // The menu lives on the shared control, so any earlier menu is disposed and
                // cleared before a new one takes its place.
                if (data.VariablesViewControl.TemporaryContextMenu != null)
                {
                    data.VariablesViewControl.TemporaryContextMenu.Dispose();
                    data.VariablesViewControl.TemporaryContextMenu = null;
                }
                data.VariablesViewControl.TemporaryContextMenu = new ContextMenu();

                // build context menu items
                data.BuildReplaceWithMenu(data.VariablesViewControl.TemporaryContextMenu);

                // The click coordinates become the point passed with the control to
                // ShowTemporaryContextMenu.
                Point p = new Point((iwEvent.EventData as MouseEventArgs).X, (iwEvent.EventData as MouseEventArgs).Y);
                MiscUtil.ShowTemporaryContextMenu(data.VariablesViewControl.TemporaryContextMenu, data.VariablesViewControl, p);
            }
        }

        public override void GetImages(VariablesViewData data, TIWImageArgs args)
        {
            args.ImageList = TSImages.ImageList;
            // The chevron image is looked up by key in the shared image list, and IndexOfKey gives
            // -1 if the key is absent.
            args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\DownChevron.ico"));
        }

        /// <summary>
        /// Editable rows get the button unless they are array elements. An element whose array has
        /// a known base type gets None. An element whose base type is unknown gets the button,
        /// unless the parent array has an element prototype.
        /// </summary>
        public override InputWindowType GetInputWindow(VariablesViewData data) 
        {
            PropertyValueTypes baseType = PropertyValueTypes.PropValType_Unknown;
            bool isArrayElementPrototype = false;
            bool isArrayElement = false;
            {
                
                if (data.PropertyObject != null && MiscUtil.IsArrayElement(data.PropertyObject))
                {
                    isArrayElement = true;
                    string junkString; int junkInt; string junkString2;
                    // Only the base element type is kept from the parent array's dimensions, and
                    // the other outputs are discarded.
                    data.PropertyObject.Parent.GetDimensions("", 0, 
                        out junkString, out junkString2, out junkInt, 
                        out baseType);

                    if ((baseType == PropertyValueTypes.PropValType_Unknown) && 
                        (data.PropertyObject.Parent.ArrayElementPrototype != null))
                    {
                        isArrayElementPrototype = true;
                    }
                }
            }

            if (IsEditable(data) && !isArrayElementPrototype)
            {
                if (!isArrayElement || (baseType == PropertyValueTypes.PropValType_Unknown))
                    return InputWindowType.LabelButtonInputWindow;
            }
            return InputWindowType.None;
        }

        public override bool IsEditable(VariablesViewData data)
        {
            // A row's type can be changed only if it is both editable and deletable; if either
            // flag is false, the button is hidden.
            return data.IsEditable && data.IsDeletable;
        }

        public override string GetStringValue(VariablesViewData data, TIWValueArgs args) 
        {
            // The button asks for tooltip text, which is a localized change-type string shown at
            // the cursor.
            if (args.ControlID == ElementId.kDgnButtonBase) 
            {
                args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
                return MiscUtil.RString(data.VariablesViewControl.Engine,
                    "VARIABLES_VIEW_CONTROL", "CHANGE_TYPE");
            }

            if (data.IsInsertionLine)
                return "";
            // Group rows show an empty type, except those named Step or ThisContext.
            if (data.IsGroupName && data.PropertyObject.Name != "Step" && data.PropertyObject.Name != "ThisContext")
                return "";

            string typeName = data.PropertyObject.GetTypeDisplayString("", 0);
            if (!data.IsInsertionLine && 
                MiscUtil.IsParametersObject(data.PropertyObject.Parent))
            {
                // For children of a parameters object, the PassByReference flag bit picks which
                // localized suffix is appended in parentheses.
                if ((data.PropertyObject.GetFlags("", 0) & (int)PropFlags.PropFlags_PassByReference) != 0)
                {
                    typeName = typeName + " (" + 
                        MiscUtil.RString(data.VariablesViewControl.Engine,
                            "VARIABLES_VIEW_CONTROL", "PASSED_BY_REFERENCE") + ")";
                }
                else
                {
                    typeName = typeName + " (" +
                        MiscUtil.RString(data.VariablesViewControl.Engine,
                            "VARIABLES_VIEW_CONTROL", "PASSED_BY_VALUE") + ")";
                }
            }
            return typeName;
        }

        public override string GetSortString(PropertyObject obj)
        {
            // Sorting uses the bare type display string, so the parameter pass-mode suffix never
            // affects the order.
            return obj.Type.DisplayString;
        }

        public override long GetNumericValue(VariablesViewData data, TIWValueArgs args) 
        {
            return 0;
        }
        
        public override object GetObjectValue(VariablesViewData data, TIWValueArgs args) 
        {
            return null;
        }



        /// <summary>
        /// This column cannot edit values, so every setter reports failure; type changes go through
        /// the replace-with menu instead.
        /// </summary>
        public override bool SetStringValue(VariablesViewData data, string str, TIWValueArgs args) 
        {
            return false;
        }

        public override bool SetNumericValue(VariablesViewData data, long dwValue, TIWValueArgs args) 
        {
            return false;
        }

        public override bool SetObjectValue(VariablesViewData data, object itemData, TIWValueArgs args)
        {
            return false;
        }
    }
}
