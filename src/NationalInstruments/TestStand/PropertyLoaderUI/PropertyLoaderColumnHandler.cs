using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// This class handles the group column
    /// </summary>
    class GroupColumn : VariablesViewColumn
    {
        public GroupColumn(string name, int width, bool inPlaceEditable, int index)
            : base(name, width, inPlaceEditable, index)
        {

        }

        /// <summary>
        /// Creates an editor for the variable.
        /// </summary>
        /// <param name="data">
        /// The node corresponding to the variable being edited.
        /// </param>
        /// <param name="createStruct">
        /// The structure from which the editor should be built.
        /// </param>
        /// <returns>
        /// An InputWindow control.
        /// </returns>
        public override DragonNet.InputWindow CreateInputWindow(VariablesViewData data, DragonNet.TIWCreate createStruct)
        {
            // The text editor is created only for rows that GetInputWindow allows. IsEditable
            // still returns false, so the cell stays read-only.
            if (GetInputWindow(data) == InputWindowType.TextInputWindow)
            {
                // The middle argument turns on IVariant binding for the text editor.
                DragonNet.TIWEditorArgs extraArgs = new DragonNet.TIWEditorArgs(false, true /*enable IVariant binding*/, false);
                return new VariablesViewTextInputWindow(data.VariablesViewControl.Engine, createStruct, extraArgs);
            }
            return base.CreateInputWindow(data, createStruct);
        }
        /// <summary>
        /// Returns True if the variable is editable.
        /// </summary>
        /// <param name="data">
        /// The VariablesViewData node corresponding to the variable being checked for editability.
        /// </param>
        /// <returns>
        /// True if the variable is editable.
        /// </returns>
        public override bool IsEditable(VariablesViewData data)
        {
            // The group column is always read-only, whatever the row.
            return false;
        }

        /// <summary>
        /// Retrieves drawing attributes for a column.
        /// </summary>
        /// <param name="data">
        /// Contains a reference to the node corresponding to the cell being drawn.
        /// </param>
        /// <param name="textAttr">
        /// Contains the drawing attributes that have been applied so far. Modify to determine how the cell will be drawn.
        /// </param>
        public override void GetTextAttributes(VariablesViewData data, DragonNet.TIWTextAttributes textAttr)
        {
            // Insertion lines are drawn in italics. Regular is set explicitly in the other case so
            // a reused attribute object does not carry italics over to other rows.
            if (data.IsInsertionLine)
            {
                textAttr.fStyle = FontStyle.Italic;
            }
            else
            {
                textAttr.fStyle = FontStyle.Regular;
            }
        }

        /// <summary>
        /// Returns the type of input window (Dragon) used to edit this variable
        /// </summary>
        /// <param name="data">
        /// The VariablesViewData node corresponding to the variable being checked for editability.
        /// </param>
        /// <returns>
        /// An InputWindowType object indicating the input window type to use when editing.
        /// </returns>
        public override InputWindowType GetInputWindow(VariablesViewData data)
        {
            // Insertion lines get no editor. Group-name rows get none either, unless the object
            // behind them is a Step. Non-object rows are excluded in the next branch.
            if (data.IsInsertionLine || (data.IsGroupName && !(data.PropertyObject.GetPropertyObject("", 0) is Step)))
            {
                return InputWindowType.None;
            }
            else if (!data.IsObject)
            {
                return InputWindowType.None;
            }
            else
            {
                return InputWindowType.TextInputWindow;
            }
        }

        /// <summary>
        /// Retrieves the value of a Step or GroupName as a string.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="args">
        /// Specifies the value context.
        /// </param>
        /// <returns>
        /// A string containing the value or empty if the property does not have an associated string value.
        /// </returns>
        public override string GetStringValue(VariablesViewData data, DragonNet.TIWValueArgs args)
        {
            // A row with no property object shows an empty group, and the cache is not queried.
            if (data.PropertyObject == null)
            {
                return "";
            }

            // The group text comes from the view's cache. The column assumes it belongs to a
            // PropertyLoaderVariablesView, since the cast result is used without a check.
            return ((this.VariablesView as PropertyLoaderVariablesView).mCache.GetGroupString(data.PropertyObject));
        }

        /// <summary>
        /// Generates and returns a sorting string for the given property.
        /// </summary>
        public override string GetSortString(PropertyObject obj)
        {
            // A null property sorts as the empty string, ahead of any named group.
            if (obj == null)
            {
                return "";
            }
            return ((this.VariablesView as PropertyLoaderVariablesView).mCache.GetGroupString(obj));
        }

        /// <summary>
        /// Retrieves the value of a Step or GroupName as an integer.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="args">
        /// Contains the value context.
        /// </param>
        /// <returns>
        /// An integer containing the value of the property, or zero if it was not a numeric property.
        /// </returns>
        public override long GetNumericValue(VariablesViewData data, DragonNet.TIWValueArgs args)
        {
            // The group column has no numeric value, so it always returns 0.
            return 0;
        }

        /// <summary>
        /// Retrieves an object containing the value of a Step or a GroupName.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="args">
        /// Contains the value context.
        /// </param>
        /// <returns>
        /// An object containing the value of the property, or null if it was not an object property.
        /// </returns>
        public override object GetObjectValue(VariablesViewData data, DragonNet.TIWValueArgs args)
        {
            return null;
        }

        /// <summary>
        /// Sets the value of a Step or GroupName using a string.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="str">
        /// The string containing the property value.
        /// </param>
        /// <param name="args">
        /// Specifies the value context.
        /// </param>
        /// <returns>
        /// True if successful, false if the value was out of range or of the wrong type.
        /// </returns>
        public override bool SetStringValue(VariablesViewData data, string str, DragonNet.TIWValueArgs args)
        {
            // All setters return false, so edits to the group column are always refused.
            return false;
        }

        /// <summary>
        /// Sets the value of a Step or GroupName using an integer.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="dwValue">
        /// An integer containing the property value.
        /// </param>
        /// <param name="args">
        /// Specifies the value context.
        /// </param>
        /// <returns>
        /// True if successful, false if the value was out of range or of the wrong type.
        /// </returns>
        public override bool SetNumericValue(VariablesViewData data, long dwValue, DragonNet.TIWValueArgs args)
        {
            return false;
        }

        /// <summary>
        /// Sets the value of a Step or GroupName using an object.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="itemData">
        /// An object containing the property value.
        /// </param>
        /// <param name="args">
        /// Specifies the value context.
        /// </param>
        /// <returns>
        /// True if successful, false if the value was out of range or of the wrong type.
        /// </returns>
        public override bool SetObjectValue(VariablesViewData data, object itemData, DragonNet.TIWValueArgs args)
        {
            return false;
        }
    }

    /// <summary>
    /// This class handles alias column
    /// </summary>
    class AliasColumn : VariablesViewColumn
    {
        private PropertyLoaderVariablesView mVariablesView;
        public AliasColumn(PropertyLoaderVariablesView variablesView, string name, int width, bool inPlaceEditable, int index)
            : base(name, width, inPlaceEditable, index)
        {
            mVariablesView = variablesView;

        }

        /// <summary>
        /// Returns the type of input window (Dragon) used to edit this variable
        /// </summary>
        /// <param name="data">
        /// The VariablesViewData node corresponding to the variable being checked for editability.
        /// </param>
        /// <returns>
        /// An InputWindowType object indicating the input window type to use when editing.
        /// </returns>
        public override InputWindowType GetInputWindow(VariablesViewData data)
        {
            // This is the same rule as the group column: insertion lines, non-Step group names and
            // non-object rows get no editor.
            if (data.IsInsertionLine || (data.IsGroupName && !(data.PropertyObject.GetPropertyObject("", 0) is Step)))
            {
                return InputWindowType.None;
            }
            else if (!data.IsObject)
            {
                return InputWindowType.None;
            }
            else
            {
                return InputWindowType.TextInputWindow;
            }
        }

        /// <summary>
        /// Creates an editor for the variable.
        /// </summary>
        /// <param name="data">
        /// The node corresponding to the variable being edited.
        /// </param>
        /// <param name="createStruct">
        /// The structure from which the editor should be built.
        /// </param>
        /// <returns>
        /// An InputWindow control.
        /// </returns>
        public override DragonNet.InputWindow CreateInputWindow(VariablesViewData data, DragonNet.TIWCreate createStruct)
        {
            DragonNet.InputWindow inputWindow;
            if (GetInputWindow(data) == InputWindowType.TextInputWindow)
            {
                DragonNet.TIWEditorArgs extraArgs = new DragonNet.TIWEditorArgs(false, true /*enable IVariant binding*/, false);
                inputWindow = new VariablesViewTextInputWindow(data.VariablesViewControl.Engine, createStruct, extraArgs);
                // The value is committed when focus leaves the editor's active control. The
                // handler reads the text from it as a TextBoxEx.
                inputWindow.ActiveControl.Leave += new EventHandler(LeaveEvent);
            }
            else
            {
                inputWindow = base.CreateInputWindow(data, createStruct);
            }


            return inputWindow;
        }

        /// <summary>
        /// This event restricts the renaming all the rows with the same value in the Alias Name column when all rows share the same value.
        /// The option will only renames one row value in the Alias Name even when all rows of the Alias Name share the same value.
        /// </summary>
        private void LeaveEvent(object sender, EventArgs e)
        {
            // The alias is committed only when exactly one row is selected. This keeps a single
            // edit from being applied to every row that shares the same alias value.
            if (mVariablesView.SelectedRows.IsAnyRowSelected && mVariablesView.SelectedRows.Count == 1)
            {
                foreach (int index in mVariablesView.SelectedRows)
                {
                    // Row data is cast to PropertyLoaderVariableData, and IsRenameable is read
                    // without a null check. Every row in this view is therefore expected to be of
                    // that type.
                    PropertyLoaderVariableData data = mVariablesView.WndPropertyPanel.GetRowData(index) as PropertyLoaderVariableData;

                    if (data.IsRenameable)
                    {
                        // Passing null args is accepted here because SetStringValue never reads
                        // args.
                        SetStringValue(data, (sender as TextBoxEx).Text, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns True if the variable is editable.
        /// </summary>
        /// <param name="data">
        /// The VariablesViewData node corresponding to the variable being checked for editability.
        /// </param>
        /// <returns>
        /// True if the variable is editable.
        /// </returns>
        public override bool IsEditable(VariablesViewData data)
        {
            // Only properties the cache says can take an alias are editable. A null PropertyObject
            // short-circuits before the cache is queried.
            return (data.PropertyObject != null && mVariablesView.mCache.CanGiveAliasName(data.PropertyObject));
        }

        /// <summary>
        /// Retrieves the value of a Step and a GroupName as an integer.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="args">
        /// Contains the value context.
        /// </param>
        /// <returns>
        /// An integer containing the value of the property, or zero if it was not a numeric property.
        /// </returns>
        public override long GetNumericValue(VariablesViewData data, DragonNet.TIWValueArgs args)
        {
            return 0;
        }

        /// <summary>
        /// Retrieves an object containing the value of a Step and a GroupName.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="args">
        /// Contains the value context.
        /// </param>
        /// <returns>
        /// An object containing the value of the property, or null if it was not an object property.
        /// </returns>
        public override object GetObjectValue(VariablesViewData data, DragonNet.TIWValueArgs args)
        {
            return null;
        }

        /// <summary>
        /// Generates and returns a sorting string for the given property.  
        /// </summary>
        public override string GetSortString(PropertyObject obj)
        {
            // Properties that cannot take an alias sort as the empty string, so they group
            // together.
            if (mVariablesView.mCache.CanGiveAliasName(obj))
            {
                return mVariablesView.mCache.GetAliasName(obj);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Retrieves the value of a Step and a GroupName as a string.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="args">
        /// Specifies the value context.
        /// </param>
        /// <returns>
        /// A string containing the value or empty if the property does not have an associated string value.
        /// </returns>
        public override string GetStringValue(VariablesViewData data, DragonNet.TIWValueArgs args)
        {
            if (data.PropertyObject == null)
            {
                return string.Empty;
            }

            if (mVariablesView.mCache.CanGiveAliasName(data.PropertyObject))
            {
                // A non-default value context gets the alias wrapped in double quotes. For
                // example, the alias Volt becomes "Volt" (with the quotes), while the default
                // context returns Volt as is.
                if (args.ValueContext != default(DragonNet.ValueContext))
                {
                    return "\"" + mVariablesView.mCache.GetAliasName(data.PropertyObject) + "\"";
                }
                return mVariablesView.mCache.GetAliasName(data.PropertyObject);
            }

            return string.Empty;
        }

        /// <summary>
        /// Sets the value of a Step and a GroupName using an integer.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="dwValue">
        /// An integer containing the property value.
        /// </param>
        /// <param name="args">
        /// Specifies the value context.
        /// </param>
        /// <returns>
        /// True if successful, false if the value was out of range or of the wrong type.
        /// </returns>
        public override bool SetNumericValue(VariablesViewData data, long dwValue, DragonNet.TIWValueArgs args)
        {
            // Numeric and object writes are reported as successful but never change the alias.
            // Only SetStringValue stores a name.
            return true;
        }

        /// <summary>
        /// Sets the value of a Step and a GroupName using an object.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="itemData">
        /// An object containing the property value.
        /// </param>
        /// <param name="args">
        /// Specifies the value context.
        /// </param>
        /// <returns>
        /// True if successful, false if the value was out of range or of the wrong type.
        /// </returns>
        public override bool SetObjectValue(VariablesViewData data, object itemData, DragonNet.TIWValueArgs args)
        {
            return true;
        }

        /// <summary>
        /// Sets the value of a Step and a GroupName using a string.
        /// </summary>
        /// <param name="data">
        /// An object corresponding to the property being retrieved.
        /// </param>
        /// <param name="str">
        /// The string containing the property value.
        /// </param>
        /// <param name="args">
        /// Specifies the value context.
        /// </param>
        /// <returns>
        /// True if successful, false if the value was out of range or of the wrong type.
        /// </returns>
        public override bool SetStringValue(VariablesViewData data, string str, DragonNet.TIWValueArgs args)
        {
            // Check to see if the alias Name contain any restricted characters
            if (str.IndexOfAny(".<>[]{}'\"".ToCharArray()) != -1)
            {
                const string contextMenu = "IMPORT_EXPORT_TOOL";
                const string key = "ALIAS_NAMES_INVALID";
                string message = MiscUtil.RString(mVariablesView.Engine, contextMenu, key);
                TSMessageBox.Show(mVariablesView.Engine, message, MiscUtil.RString(mVariablesView.Engine, "PROPERTY_LOADER_ERROR_PROVIDER", "ERROR"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                mVariablesView.Refresh();
                // Returns true even though the name is rejected, so the grid treats the edit as
                // handled. Refresh then redraws the cell with the cached alias, discarding the
                // typed text.
                return true;
            }

            string locationLookUp = string.Empty;
            // The lookup key depends on the active view. It is built from the property's location
            // relative to RootPropertyObject.
            // ActualNames and the default view use the property-loader lookup string, and any
            // other view uses the generic alias lookup.
            if (mVariablesView.mCache.SelectedView != ViewOptions.AliasNames)
            {
                if (mVariablesView.mCache.SelectedView == ViewOptions.ActualNames || mVariablesView.mCache.SelectedView == default(ViewOptions))
                {
                    locationLookUp = mVariablesView.mCache.GetPropertyLoaderLookUpString(data.PropertyObject.GetLocation(mVariablesView.mCache.RootPropertyObject));
                }
                else
                {
                    locationLookUp = mVariablesView.mCache.CreateGenericAliasLookUp(data.PropertyObject.GetLocation(mVariablesView.mCache.RootPropertyObject));
                }
            }
            else
            {
                locationLookUp = mVariablesView.mCache.CreateGenericAliasLookUp(data.PropertyObject.GetLocation(mVariablesView.mCache.RootPropertyObject));
            }

            // A name counts as taken only when some entry already holds it under a different key.
            // Re-entering the alias a property already has matches its own key/value pair and
            // passes, and an empty or null name skips this check.
            if (!string.IsNullOrEmpty(str) && mVariablesView.mCache.AliasObjects.ContainsValue(str) &&
                !mVariablesView.mCache.AliasObjects.Contains(new KeyValuePair<string, string>(locationLookUp, str)))
            {
                const string contextMenu = "IMPORT_EXPORT_TOOL";
                const string key = "ALIAS_NAME_ALREADY_ASSIGNED";

                // The owner is found with a case-insensitive match, while ContainsValue above
                // compares with the dictionary's value comparer. That comparer can differ, so
                // otherProp may come back null when only the case differs.
                string otherProp = mVariablesView.mCache.AliasObjects.FirstOrDefault(x => MiscUtil.StringEqualsIgnoreCase(x.Value, str)).Key;

                string format = String.Format(MiscUtil.RString(mVariablesView.Engine, contextMenu, key), str, otherProp);
                TSMessageBox.Show(mVariablesView.Engine, format, MiscUtil.RString(mVariablesView.Engine, "PROPERTY_LOADER_ERROR_PROVIDER", "ERROR"),
                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                mVariablesView.Refresh();

                // As with the restricted-character case, the edit is reported as handled and
                // Refresh restores the existing alias, leaving the cache unchanged.
                return true;
            }

            // The alias is stored under locationLookUp.
            if (data.PropertyObject != null && str != null)
            {
                mVariablesView.mCache.SetAliasName(locationLookUp, str);
            }
            return true;
        }
    }
}
