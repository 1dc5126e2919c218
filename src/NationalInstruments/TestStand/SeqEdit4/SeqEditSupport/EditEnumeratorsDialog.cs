using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    public class EditEnumeratorsDialog : Form
    {
        #region Private Constants

        private const string TestStandAttributePath = "TestStand";
        private const string TestStandEnumAttributePath = "TestStand.Enum";

        // Attribute name used to control whether an Integer type is a Flags enum type so that values displayed must 
        // be powers of 2 and the Numeric format is forced to Hexadecimal.
        private const string EnumIsFlagsTypeAttribute = "TestStand.Enum.IsFlags";
        // Attribute used to control whether or not an Enum type requires the value to match one of the valid enumerator values.
        private const string EnumIsStrictTypeAttribute = "TestStand.Enum.IsStrict";

        // Column indices
        private const int NameColumnIndex = 0;
        private const int ValueColumnIndex = 1;
        private const int DeleteColumnIndex = 2;

        #endregion

        #region Private Variables

        // The data used to initialize the dialog.
        private VariablesViewData m_enumData;
        // The PropertyObject that represents the enum we are editing.
        private PropertyObject m_obj = null;
        // The TestStand engine.
        private Engine m_engine = null;
        // The original string value if m_obj contains a valid enum, typically the enumerator name but could
        // also be "<Invalid>", "<NaN>", etc.
        private string m_originalValString;
        // The m_obj representation
        private PropertyRepresentations m_representation;
        // A list of the enum items sorted by value to mimic the order of the enumerators in the type.
        private List<EnumItem> m_originalItems;
        // A list of the currently edited enum item values in the same order as the grid shows them.
        private List<EnumItem> m_items;
        // The EnumItem for the enum value being edited.
        private EnumItem m_itemInEdit = null;
        // The row index of the enum item being edited.
        private int m_rowInEdit = -1;
        // The value of the Flags checkbox.
        private bool m_isFlags = false;
        // The value of the Strict checkbox.
        private bool m_isStrict = true;
        // Converter that can convert stings like hex to float.
        private TestStandNumberConverter m_numberConverter;
        // The file of the type being edited, to increase change count if OK.
        private PropertyObjectFile m_file = null;

        private System.ComponentModel.IContainer components = null;
        private EditEnumeratorsDataGridView enumeratorsView;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label dialogDescription;
        private System.Windows.Forms.CheckBox isFlagsCheckBox;
        private System.Windows.Forms.CheckBox isStrictCheckBox;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn enumeratorColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueColumn;
        private System.Windows.Forms.DataGridViewButtonColumn deleteColumn;
        #endregion

        #region Constructor

        public EditEnumeratorsDialog(VariablesViewData data)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_file = data.File;
            m_enumData = data;
            m_obj = data.PropertyObject;
            m_engine = data.VariablesViewControl.Engine;
            // The current value string is read only when the object holds a valid enumerator.
            // Otherwise it is left null.
            if (m_obj.EnumIsValid())
                m_originalValString = m_obj.GetValString("", 128);
            else
                m_originalValString = null;
            m_representation = m_obj.Type.Representation;
            
            // Build initial lists and sort by value.
            m_originalItems = new List<EnumItem>();
            // Enumerators are read in their stored order and then sorted by value, so the grid
            // opens in ascending value order, which matches the glyph set below.
            var enumerators = PropertyObjectUtilities.ToArray(m_obj.Enumerators);
            for (int i = 0; i < enumerators.Length; i++)
            {
                var name = enumerators[i].GetValString("", 128);
                var item = new EnumItem(name, name, m_representation);
                switch (m_representation)
                {
                    case PropertyRepresentations.PropertyObjectRepFloat64:
                        item.SetFloat64(enumerators[i].GetValNumber("", 64));
                        break;
                    case PropertyRepresentations.PropertyObjectRepInt64:
                        item.SetInt64(enumerators[i].GetValInteger64("", 64));
                        break;
                    case PropertyRepresentations.PropertyObjectRepUInt64:
                        item.SetUInt64(enumerators[i].GetValUnsignedInteger64("", 64));
                        break;
                }
                m_originalItems.Add(item);
            }
            switch (m_representation)
            {
                case PropertyRepresentations.PropertyObjectRepFloat64:
                    m_originalItems = m_originalItems.OrderBy(x => x.GetFloat64()).ToList();
                    break;
                case PropertyRepresentations.PropertyObjectRepInt64:
                    m_originalItems = m_originalItems.OrderBy(x => x.GetInt64()).ToList();
                    break;
                case PropertyRepresentations.PropertyObjectRepUInt64:
                    m_originalItems = m_originalItems.OrderBy(x => x.GetUInt64()).ToList();
                    break;
            }

            enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection =
                SortOrder.Ascending;
            enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection =
                SortOrder.None;

            m_numberConverter = new TestStandNumberConverter(m_engine);

            m_items = new List<EnumItem>(m_originalItems.ToList());
            // Set the row count so the last row is always the new value row.  This is because the grid has multi-select
            // set to false and turning this on would allow users to select the new value row which we can't prevent otherwise.
            enumeratorsView.RowCount = m_items.Count + 1;

            // The root node IsFlags and IsStrict settings come from the type attributes.  This allows one instance of a type
            // to have the checkboxes in some other state until OK or Apply is done.  The attributes are not written until
            // the dialog box is accepted.
            if (m_obj.IsTypeDefinition && m_obj.IsRootTypeDefinition && m_obj.HasTypeAttributes)
            {
                m_isFlags = GetEnumAttribute(EnumIsFlagsTypeAttribute, m_isFlags);
                m_isStrict = GetEnumAttribute(EnumIsStrictTypeAttribute, m_isStrict);
            }

            isFlagsCheckBox.Checked = m_isFlags;
            isStrictCheckBox.Checked = m_isStrict;

            MiscUtil.Translate(m_engine, "EDIT_ENUMERATORS_DLG", this);
            okButton.Text = MiscUtil.RString(m_engine, "COMMON_DLG", "OK_BTN_LABEL");
            cancelButton.Text = MiscUtil.RString(m_engine, "COMMON_DLG", "CANCEL_BTN_LABEL");
            mHelpButton.Text = MiscUtil.RString(m_engine, "COMMON_DLG", "HELP_BTN_LABEL");
            foreach (DataGridViewColumn col in enumeratorsView.Columns)
            {
                col.HeaderText = MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", col.HeaderText);
            }

            // A missing or unconvertible icon is ignored, and the form keeps its default icon.
            try
            {
                this.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["ni_enum.ico"]);
            }
            catch { }
        }

        #endregion

        #region Event Handlers

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Each stored row is validated in grid order. The first row with an error is shown,
            // and focus moves to it for correction without anything being written.
            foreach (DataGridViewRow currentRow in enumeratorsView.Rows)
            {
                if (currentRow.Index == enumeratorsView.Rows.Count - 1)
                {
                    // Skip the new value row
                    continue;
                }

                if (!string.IsNullOrEmpty(currentRow.ErrorText))
                {
                    MessageBox.Show(currentRow.ErrorText, MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "ERROR_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    enumeratorsView.CurrentCell = currentRow.Cells[NameColumnIndex];
                    enumeratorsView.BeginEdit(true);
                    return;
                }

                // A Flags enum can't accept floating point values.  We test here rather than handling
                // when the value is pushed because mentioning the conflict with flags in a dialog box
                // works better than apparently ignoring your input.
                if (isFlagsCheckBox.Checked && m_representation == PropertyRepresentations.PropertyObjectRepFloat64
                    && !m_numberConverter.FitsIn32IntegerBits(currentRow.Cells[1].Value.ToString()))
                {
                    MessageBox.Show(MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "INVALID_FLOAT_64_FOR_FLAGS_ENUM"), MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "ERROR_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    enumeratorsView.CurrentCell = currentRow.Cells[ValueColumnIndex];
                    enumeratorsView.BeginEdit(true);
                    return;
                }
            }

            // Turn EnumItems into PropertyObjects
            PropertyObject enumsObj = m_engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, true, "", 0);
            enumsObj.SetNumElements(m_items.Count, 0);
            for (int i = 0; i < m_items.Count; i++)
            {
                PropertyObject enumInfoObj = enumsObj.GetPropertyObjectByOffset(i, 0);
                enumInfoObj.SetValString("EnumeratorName", 1, m_items[i].Name);
                enumInfoObj.SetValString("OldEnumeratorName", 1, m_items[i].OriginalName);
                switch (m_representation)
                {
                    case PropertyRepresentations.PropertyObjectRepFloat64:
                        enumInfoObj.SetValNumber("EnumeratorValue", 1, m_items[i].GetFloat64());
                        break;
                    case PropertyRepresentations.PropertyObjectRepInt64:
                        enumInfoObj.SetValInteger64("EnumeratorValue", 1, m_items[i].GetInt64());
                        break;
                    case PropertyRepresentations.PropertyObjectRepUInt64:
                        enumInfoObj.SetValUnsignedInteger64("EnumeratorValue", 1, m_items[i].GetUInt64());
                        break;
                }
            }

            // The Flags and Strict attributes are written only here, so the checkboxes do not
            // affect the type until OK is pressed.
            enumsObj.Attributes.SetValBoolean(EnumIsFlagsTypeAttribute, 1, isFlagsCheckBox.Checked);
            enumsObj.Attributes.SetValBoolean(EnumIsStrictTypeAttribute, 1, isStrictCheckBox.Checked);

            bool success = m_obj.UpdateEnumerators(enumsObj);

            // The change count is raised only when the update reports success, but the dialog
            // still closes with OK either way.
            if (success)
                m_file.IncChangeCount();

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The new row takes the index just before the trailing new-value row, matching the slot
        /// that RowValidated will append.
        /// </summary>
        private void enumeratorsView_NewRowNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // Next editable row is just one less with the new value row added.
            SetItemInEdit(new EnumItem(m_representation), enumeratorsView.Rows.Count - 1);
        }

        private void enumeratorsView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // This handler fills in the name and value for the new row before it is edited.
            // Failures are swallowed, leaving whatever defaults were already assigned.
            try
            {
                e.Row.Cells[NameColumnIndex].Value = string.Empty;
                e.Row.Cells[ValueColumnIndex].Value = 0;

                // The first row has no previous row to derive from, so it keeps the value 0.
                if (e.Row.Index == 0)
                {
                    return;
                }

                if (isFlagsCheckBox.Checked)
                {
                    // Flags values should be a power of 2
                    // Take the previous value in the list and round it up to the next power of 2
                    ulong valueUInt64 = 0;

                    // In all cases, we get the value from the row as an unsigned int since that is needed for
                    // bit-setting purposes and then always set the row's value and the item's value as the proper type.
                    
                    switch (m_representation)
                    {
                        case PropertyRepresentations.PropertyObjectRepFloat64:
                            // We round double up to preserve the bits while making sure negative numbers become large
                            // positive values.
                            double valueDouble = (double)enumeratorsView[ValueColumnIndex, e.Row.Index - 1].Value;
                            // A negative double is converted through a signed 64-bit integer, so
                            // its two's-complement bits become a large unsigned value before
                            // rounding. Example: -1.0 becomes 0xFFFFFFFFFFFFFFFF. Convert.ToUInt64
                            // would throw for a negative value.
                            if (valueDouble < 0)
                                valueUInt64 = (ulong)Convert.ToInt64(valueDouble);
                            else
                                valueUInt64 = Convert.ToUInt64(valueDouble);
                            break;
                        case PropertyRepresentations.PropertyObjectRepInt64:
                            // The unboxing casts require the cell to hold exactly the boxed type
                            // for the representation (double, long or ulong). Any other boxed type
                            // throws, the catch below swallows it, and the row keeps the name ""
                            // and value 0 set above.
                            valueUInt64 = (ulong)(long)enumeratorsView[ValueColumnIndex, e.Row.Index - 1].Value;
                            break;
                        case PropertyRepresentations.PropertyObjectRepUInt64:
                            valueUInt64 = (ulong)enumeratorsView[ValueColumnIndex, e.Row.Index - 1].Value;
                            break;
                    }

                    // Round up to the next power of two: smear the highest set bit into every
                    // lower bit, then add one. Example: previous value 5 (101b) becomes 111b, plus
                    // one gives 8. An exact power of two also moves up, so 4 gives 8, and 0 stays
                    // 0 through the shifts and becomes 1.
                    valueUInt64 |= valueUInt64 >> 1;
                    valueUInt64 |= valueUInt64 >> 2;
                    valueUInt64 |= valueUInt64 >> 4;
                    valueUInt64 |= valueUInt64 >> 8;
                    valueUInt64 |= valueUInt64 >> 16;
                    valueUInt64 |= valueUInt64 >> 32;
                    // When the highest bit of a 64-bit value is set, every bit ends up set and
                    // this addition wraps around to 0, so the suggested default for the new row is
                    // 0.
                    valueUInt64 += 1;

                    switch (m_representation)
                    {
                        case PropertyRepresentations.PropertyObjectRepFloat64:
                            // The Float64 result is cut to 32 bits before conversion, so any bits
                            // above bit 31 are dropped; a rounded value of 2^32 becomes 0.0. This
                            // keeps the default inside the 32-bit integer range that flags values
                            // must fit in for Float64 types.
                            e.Row.Cells[ValueColumnIndex].Value = (double)(uint)valueUInt64;
                            break;
                        case PropertyRepresentations.PropertyObjectRepInt64:
                            e.Row.Cells[ValueColumnIndex].Value = (long)valueUInt64;
                            break;
                        case PropertyRepresentations.PropertyObjectRepUInt64:
                            e.Row.Cells[ValueColumnIndex].Value = valueUInt64;
                            break;
                    }
                }
                // Enums are incremented from the previous item.
                else
                {
                    switch (m_representation)
                    {
                        case PropertyRepresentations.PropertyObjectRepFloat64:
                            double valueDouble = (double)enumeratorsView[ValueColumnIndex, e.Row.Index - 1].Value;
                            e.Row.Cells[ValueColumnIndex].Value = valueDouble + 1;
                            break;
                        case PropertyRepresentations.PropertyObjectRepInt64:
                            long valueInt64 = (long)enumeratorsView[ValueColumnIndex, e.Row.Index - 1].Value;
                            // Plain enums suggest the previous row's value plus one. For Int64 the
                            // addition is unchecked by default, so long.MaxValue wraps to
                            // long.MinValue, and ulong.MaxValue wraps to 0.
                            e.Row.Cells[ValueColumnIndex].Value = valueInt64 + 1;
                            break;
                        case PropertyRepresentations.PropertyObjectRepUInt64:
                            ulong valueUInt64 = (ulong)enumeratorsView[ValueColumnIndex, e.Row.Index - 1].Value;
                            e.Row.Cells[ValueColumnIndex].Value = valueUInt64 + 1;
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        private void enumeratorsView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                // The trailing new-value row has no item, so its cells stay empty.
                if (e.RowIndex == enumeratorsView.Rows.Count - 1)
                {
                    // This is the new value row.
                    return;
                }

                EnumItem item = GetEnumFromRow(e.RowIndex);
                if (item == null)
                    return;

                if (e.ColumnIndex == NameColumnIndex)
                {
                    e.Value = item.Name;
                }
                else if (e.ColumnIndex == ValueColumnIndex)
                {
                    // Invalid entries show the raw text that was typed instead of the parsed
                    // number.
                    if (item.InvalidValueSet)
                    {
                        e.Value = item.InvalidValue;
                    }
                    else
                    {
                        switch (m_representation)
                        {
                            case PropertyRepresentations.PropertyObjectRepFloat64:
                                e.Value = item.GetFloat64();
                                break;
                            case PropertyRepresentations.PropertyObjectRepInt64:
                                e.Value = item.GetInt64();
                                break;
                            case PropertyRepresentations.PropertyObjectRepUInt64:
                                e.Value = item.GetUInt64();
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void enumeratorsView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.ColumnIndex == DeleteColumnIndex)
            {
                e.ToolTipText = MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "TOOL_TIP_TEXT_FOR_DELETE_COLUMN");
            }
        }

        /// <summary>
        /// The grid is in virtual mode, so every committed cell edit arrives here. Edits go into
        /// m_itemInEdit, a copy of the row's item. m_items is only updated from RowValidated or
        /// when sorting, so a cancelled row edit leaves the list untouched.
        /// </summary>
        private void enumeratorsView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            bool valueIsValid = true;

            if (e.RowIndex < m_items.Count)
            {
                // CellValuePushed happens even when the value is unchanged.  Only update the item if there really
                // is a change.
                if (m_itemInEdit == null)
                {
                    // The copy starts with the existing name, original name, value and error
                    // flags. Pushing only one column then leaves the other column's current
                    // contents intact instead of resetting them.
                    SetItemInEdit(new EnumItem(m_items[e.RowIndex].Name, m_items[e.RowIndex].OriginalName, m_representation), e.RowIndex);
                    // Don't bother to check for errors as we are simply using the current value.
                    try
                    {
                        switch (m_representation)
                        {
                            case PropertyRepresentations.PropertyObjectRepFloat64:
                                m_itemInEdit.SetFloat64(m_items[e.RowIndex].GetFloat64());
                                break;
                            case PropertyRepresentations.PropertyObjectRepInt64:
                                m_itemInEdit.SetInt64(m_items[e.RowIndex].GetInt64());
                                break;
                            case PropertyRepresentations.PropertyObjectRepUInt64:
                                m_itemInEdit.SetUInt64(m_items[e.RowIndex].GetUInt64());
                                break;
                        }
                    }
                    catch
                    {
                    }
                    // Copy Invalid Name or Value state.
                    m_itemInEdit.NameIsDuplicate = m_items[e.RowIndex].NameIsDuplicate;
                    m_itemInEdit.NameIsInvalid = m_items[e.RowIndex].NameIsInvalid;
                    m_itemInEdit.InvalidValueSet = m_items[e.RowIndex].InvalidValueSet;
                    if (m_itemInEdit.InvalidValueSet)
                        m_itemInEdit.InvalidValue = m_items[e.RowIndex].InvalidValue;
                }
            }
            else
            {
                if (m_itemInEdit == null)
                {
                    // Rows at or past m_items.Count are the row being added, which starts from an
                    // empty item.
                    SetItemInEdit(new EnumItem(m_representation), e.RowIndex);
                }
            }
            switch (e.ColumnIndex)
            {
                case NameColumnIndex:
                    // When the grid pushes a non-string value, "as string" gives null, so the
                    // item's name becomes null.
                    m_itemInEdit.Name = e.Value as string;
                    break;
                case ValueColumnIndex:
                    string enteredValueAsString = e.Value != null ? e.Value.ToString() : "";
                    switch (m_representation)
                    {
                        case PropertyRepresentations.PropertyObjectRepFloat64:
                            {
                                double valueDouble;
                                // The parsed value is stored even when parsing fails, because the
                                // out value is always assigned. The raw text is kept in
                                // InvalidValue so that the grid keeps showing what the user typed.
                                valueIsValid = m_numberConverter.StringToNumber(enteredValueAsString, out valueDouble, false);
                                // The Flags checkbox can invalidate an enumerator value that was perfectly valid before it was checked.  This
                                // test is done to catch the problem before it is too late for the user to gracefully remedy.
                                if (valueIsValid && isFlagsCheckBox.Checked)
                                {
                                    // For Float64 types, flags values must also fit in 32 integer
                                    // bits. A number that parses correctly is still marked invalid
                                    // here when the Flags box is checked.
                                    valueIsValid = m_numberConverter.FitsIn32IntegerBits(enteredValueAsString);
                                }
                                m_itemInEdit.SetFloat64(valueDouble);
                            }
                            break;
                        case PropertyRepresentations.PropertyObjectRepInt64:
                            {
                                long valueInt64;
                                valueIsValid = m_numberConverter.StringToInt64(enteredValueAsString, out valueInt64, false);
                                m_itemInEdit.SetInt64(valueInt64);
                            }
                            break;
                        case PropertyRepresentations.PropertyObjectRepUInt64:
                            {
                                ulong valueUInt64;
                                valueIsValid = m_numberConverter.StringToUInt64(enteredValueAsString, out valueUInt64, false);
                                m_itemInEdit.SetUInt64(valueUInt64);
                            }
                            break;
                    }
                    if (valueIsValid)
                    {
                        m_itemInEdit.InvalidValueSet = false;
                    }
                    else
                    {
                        m_itemInEdit.InvalidValue = enteredValueAsString;
                        m_itemInEdit.InvalidValueSet = true;
                    }
                    // The error text is refreshed right away so the row marker reflects the new
                    // value before the row is validated.
                    UpdateRowErrorText(enumeratorsView.Rows[e.RowIndex]);
                    break;
            }
        }

        private void enumeratorsView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // An edited cell is shown in black while editing, overriding any error colour until
            // UpdateRowErrorText runs again.
            enumeratorsView[e.ColumnIndex, e.RowIndex].Style.ForeColor =
                enumeratorsView[e.ColumnIndex, e.RowIndex].Style.SelectionForeColor = System.Drawing.Color.Black;
        }

        private void enumeratorsView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            UpdateRowErrorText(enumeratorsView.Rows[e.RowIndex]);
        }

        private void enumeratorsView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                if (e.ColumnIndex == ValueColumnIndex)
                {
                    EnumItem item = GetEnumFromRow(e.RowIndex);
                    // Only valid values are reformatted with the object's numeric format. Invalid
                    // text and the new row are left as they are.
                    if (item == null || item.InvalidValueSet)
                        return;
                    // Values are output in the numeric format of the object.  Invalid values are left as the
                    // string that was entered.
                    switch (m_representation)
                    {
                        case PropertyRepresentations.PropertyObjectRepFloat64:
                            e.Value = m_numberConverter.NumberToString((double)e.Value, m_obj.NumericFormat, false);
                            break;
                        case PropertyRepresentations.PropertyObjectRepInt64:
                            e.Value = m_numberConverter.Int64ToString((Int64)e.Value, m_obj.NumericFormat, false);
                            break;
                        case PropertyRepresentations.PropertyObjectRepUInt64:
                            e.Value = m_numberConverter.UInt64ToString((UInt64)e.Value, m_obj.NumericFormat, false);
                            break;
                    }
                }
            }
        }

        private void enumeratorsView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if ((e.ColumnIndex == DeleteColumnIndex) && (e.RowIndex >= 0))
            {
                // Every stored row gets a delete icon inset 3 pixels on each side. The new-value
                // row gets only its background, so it offers no delete.
                if (e.RowIndex != enumeratorsView.Rows.Count - 1)
                {
                    int x = 3, y = 3;
                    Rectangle newRect = new Rectangle(e.CellBounds.Left + x,
                        e.CellBounds.Top + y, e.CellBounds.Width - (2 * x),
                        e.CellBounds.Height - (2 * y));
                    e.Paint(e.CellBounds, DataGridViewPaintParts.All);

                    // The delete icon is converted from the image list on every paint of a delete
                    // cell.
                    var deleteImageIcon = TSImages.ImageToIcon(TSImages.ImageList.Images["delete.ico"]);
                    e.Graphics.DrawIcon(deleteImageIcon, newRect);
                }
                else
                {
                    e.PaintBackground(e.CellBounds, false);
                }
                e.Handled = true;
            }
        }

        private void enumeratorsView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Perform the Delete action if the delete column link was clicked.
            if (e.ColumnIndex == DeleteColumnIndex
                    && e.RowIndex != enumeratorsView.Rows.Count - 1)
            {
                // The grid row is removed first, and m_items only when the row maps to a stored
                // item. A pending new row has no entry in m_items, so there is nothing to remove
                // for it.
                enumeratorsView.Rows.RemoveAt(e.RowIndex);
                // The row being edited may be the one deleted, and removing it shifts later rows,
                // so the edit state and the duplicate-name flags are both recomputed after
                // removal.
                if (e.RowIndex < m_items.Count)
                    m_items.RemoveAt(e.RowIndex);
                // It is possible that the delete was on the row being edited, so clear the edit.
                ClearItemInEdit();
                // Just in case there was a duplicate, update the invalid name stuff.
                CheckInvalidNames();

                // When only the trailing new-value row is left, a fresh edit item is armed for row
                // 0 and its value is seeded with 0 so the grid has a row to edit.
                if (enumeratorsView.Rows.Count == 1)
                {
                    SetItemInEdit(new EnumItem(m_representation), enumeratorsView.Rows.Count - 1);
                    enumeratorsView.Rows[0].Cells[ValueColumnIndex].Value = 0;
                }
            }
        }

        private void enumeratorsView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == NameColumnIndex)
            {
                CheckInvalidNames();
            }
        }

        private void enumeratorsView_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            // To support changes to row ordering and adding and deleting rows, just update the items list with the EnumItem for
            // the edited row after every change.  This happens every time we commit a cell on a row that is not really being added,
            // but since we only need to do it after they are changed, we test to see if there really is a change first.  The
            // alternative to this is catching the added/deleted/moved events and performing the same action there, which is doable
            // but more complex.  The downside is replacing items all the time instead of just when needed, but they are small and
            // there is often fewer than a handful, so the overhead should be identical either way.
            if (e.RowIndex >= m_items.Count && e.RowIndex != enumeratorsView.Rows.Count - 1)
            {
                // m_itemInEdit is assumed to be set here by NewRowNeeded or CellValuePushed. If it
                // were null, a null entry would be appended, and the later GetFloat64, GetInt64 or
                // Name accesses would fail on it.
                m_items.Add(m_itemInEdit);
            }
            else if (m_itemInEdit != null)
            {
                if (e.RowIndex < m_items.Count)
                    m_items[e.RowIndex] = m_itemInEdit;
            }
            ClearItemInEdit();
        }

        private void enumeratorsView_CancelRowEdit(object sender, QuestionEventArgs e)
        {
            // The delete column's button cell can't be programmatically edited, so check if it is the new row and the delete column, and all columns are empty.
            // This is the case where you click delete on a new row before adding an item there.
            if (m_rowInEdit == enumeratorsView.Rows.Count - 2 && m_rowInEdit == m_items.Count)
            {
                // We already shifted the new row when we started the edit, so fix here.
                SetItemInEdit(new EnumItem(m_representation), m_items.Count);
            }
            else
            {
                ClearItemInEdit();
            }
        }

        private void enumeratorsView_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == NameColumnIndex)
            {
                // Don't wait until validated to check Names, necessarily, since renaming one
                // enumerator from one valid value to another could cause invalid.
                CheckInvalidNames();
            }
        }

        private void enumeratorsView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (m_items.Count() == 0)
            {
                // Nothing to sort
                return;
            }

            string activeEnumeratorName = null;
            // Any open cell edit is committed first, so that the pending item can be folded into
            // m_items before the list is reordered.
            enumeratorsView.EndEdit();
            // If m_rowInEdit equals m_items.Count, the edit is on an unsaved new row. That row is
            // left out of the sort and no row is reselected.
            if (m_rowInEdit != m_items.Count())
            {
                if (m_rowInEdit != -1)
                {
                    // The edited copy replaces the stored item and its name is remembered so the
                    // same enumerator can be reselected after sorting.
                    m_items[m_rowInEdit] = m_itemInEdit;
                    activeEnumeratorName = m_items[m_rowInEdit].Name;
                    ClearItemInEdit();
                }
                else
                {
                    // Not editing any row; sort and select the same item.
                    activeEnumeratorName =
                        m_items[enumeratorsView.CurrentCell.RowIndex].Name;
                }
            }
            if (e.ColumnIndex == NameColumnIndex)
            {
                if (enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection !=
                    SortOrder.Ascending)
                {
                    // Clicking a header that is not already ascending sorts it ascending, and
                    // clicking it again toggles it to descending. The other column's sort glyph is
                    // cleared so only one column shows a sort direction.
                    m_items = m_items.OrderBy(x => x.Name).ToList();
                    enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection =
                        SortOrder.Ascending;
                }
                else
                {
                    m_items = m_items.OrderByDescending(x => x.Name).ToList();
                    enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection =
                        SortOrder.Descending;
                }
                enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection =
                    SortOrder.None;
            }
            else if (e.ColumnIndex == ValueColumnIndex)
            {
                switch (m_representation)
                {
                    case PropertyRepresentations.PropertyObjectRepFloat64:
                        if (enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection !=
                            SortOrder.Ascending)
                        {
                            m_items = m_items.OrderBy(x => x.GetFloat64()).ToList();
                        }
                        else
                        {
                            m_items = m_items.OrderByDescending(x => x.GetFloat64()).ToList();
                        }
                        break;
                    case PropertyRepresentations.PropertyObjectRepInt64:
                        if (enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection !=
                            SortOrder.Ascending)
                        {
                            m_items = m_items.OrderBy(x => x.GetInt64()).ToList();
                        }
                        else
                        {
                            m_items = m_items.OrderByDescending(x => x.GetInt64()).ToList();
                        }
                        break;
                    case PropertyRepresentations.PropertyObjectRepUInt64:
                        if (enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection !=
                            SortOrder.Ascending)
                        {
                            m_items = m_items.OrderBy(x => x.GetUInt64()).ToList();
                        }
                        else
                        {
                            m_items = m_items.OrderByDescending(x => x.GetUInt64()).ToList();
                        }
                        break;
                }

                if (enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection !=
                    SortOrder.Ascending)
                {
                    enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection =
                        SortOrder.Ascending;
                }
                else
                {
                    enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection =
                        SortOrder.Descending;
                }
                enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection =
                    SortOrder.None;
            }
            if (activeEnumeratorName != null)
            {
                // The name lookup assumes names are unique. With duplicates, the first match is
                // selected. If no name matches, FindIndex returns -1, and the indexer throws.
                enumeratorsView.CurrentCell = enumeratorsView[NameColumnIndex, m_items.FindIndex(x => x.Name == activeEnumeratorName)];
            }
            enumeratorsView.BeginEdit(true);
            // Error text and colours are per row, so they are recomputed after the reorder to
            // follow their items to their new rows.
            foreach (DataGridViewRow currentRow in enumeratorsView.Rows)
            {
                if (currentRow.Index == enumeratorsView.Rows.Count - 1)
                {
                    // Skip the new value row
                    continue;
                }
                UpdateRowErrorText(currentRow);
            }
            enumeratorsView.Refresh();
        }

        private void CheckInvalidValuesAfterFlagsChange()
        {
            if (m_items == null || m_items.Count == 0)
            {
                return;
            }

            // Only Float64 values can become invalid because of the Flags setting. For Int64 and
            // UInt64 the Flags box does not change which values are valid.
            if (m_representation != PropertyRepresentations.PropertyObjectRepFloat64)
            {
                return;
            }
            foreach (DataGridViewRow currentRow in enumeratorsView.Rows)
            {
                if (currentRow.Index == enumeratorsView.Rows.Count - 1)
                {
                    // Skip the new value row
                    continue;
                }
                EnumItem item = GetEnumFromRow(currentRow.Index);
                if (item == null)
                    continue;
                if (isFlagsCheckBox.Checked)
                {
                    if (!item.InvalidValueSet)
                    {
                        // This is likely a previously valid value that needs to be checked that it is still valid.
                        if (!m_numberConverter.FitsIn32IntegerBits(item.GetFloat64().ToString()))
                        {
                            item.InvalidValue = item.GetFloat64().ToString();
                            item.InvalidValueSet = true;
                            UpdateRowErrorText(currentRow);
                        }
                    }
                }
                else
                {
                    if (item.InvalidValueSet)
                    {
                        // This is likely a value that was invalid only because of the flags flag, so make sure it is valid again and restore.
                        double value;
                        // On unchecking Flags, the saved text is parsed again. Only values that
                        // now parse cleanly are restored, so text that was invalid for other
                        // reasons stays flagged.
                        bool isValid = m_numberConverter.StringToNumber(item.InvalidValue, out value, false);
                        item.SetFloat64(value);
                        if (isValid)
                        {
                            item.InvalidValueSet = false;
                            UpdateRowErrorText(currentRow);
                        }
                    }
                }
            }
        }

        private void CheckInvalidNames()
        {
            // The first pass counts every name shown in the grid, treating null as "". The second
            // pass flags each row whose name appears more than once. The grid's cell values are
            // read rather than m_items, so uncommitted edits are counted.
            Dictionary<string, int> namesToCountMap = new Dictionary<string, int>();
            if (m_items == null || m_items.Count == 0)
            {
                return;
            }

            string rowName;
            foreach (DataGridViewRow currentRow in enumeratorsView.Rows)
            {
                if (currentRow.Index == enumeratorsView.Rows.Count - 1)
                {
                    // Skip the new value row
                    continue;
                }
                if (currentRow.Cells[NameColumnIndex].Value != null)
                    rowName = currentRow.Cells[NameColumnIndex].Value.ToString();
                else
                    rowName = String.Empty;
                if (!namesToCountMap.ContainsKey(rowName))
                {
                    namesToCountMap[rowName] = 1;
                }
                else
                {
                    namesToCountMap[rowName]++;
                }
            }

            foreach (DataGridViewRow currentRow in enumeratorsView.Rows)
            {
                if (currentRow.Index == enumeratorsView.Rows.Count - 1)
                {
                    // Skip the new value row
                    continue;
                }

                EnumItem item = GetEnumFromRow(currentRow.Index);
                if (item == null)
                    continue;

                if (enumeratorsView[NameColumnIndex, currentRow.Index].Value != null)
                    rowName = enumeratorsView[NameColumnIndex, currentRow.Index].Value.ToString();
                else
                    rowName = String.Empty;
                if (namesToCountMap.ContainsKey(rowName) && namesToCountMap[rowName] > 1)
                {
                    item.NameIsDuplicate = true;
                }
                else
                {
                    item.NameIsDuplicate = false;
                }
                // The identifier rule is enforced only for flags enums. Plain enums accept any
                // name apart from duplicates.
                if (!isFlagsCheckBox.Checked || MiscUtil.IsValidIdentifier(rowName))
                {
                    item.NameIsInvalid = false;
                }
                else
                {
                    item.NameIsInvalid = true;
                }
                UpdateRowErrorText(currentRow);    
            }
        }

        private void UpdateRowErrorText(DataGridViewRow row)
        {
            // Revert to error text being empty each time it is updated
            string errorText = string.Empty;

            EnumItem item = GetEnumFromRow(row.Index);
            if (item == null)
                return;

            // A duplicate name takes priority over an invalid name for the message. A value error,
            // checked after this, replaces either one, so a row shows only one message.
            if (item.NameIsDuplicate)
            {
                errorText = MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "DUPLICATE_ENUMERATOR_NAMES_NOT_ALLOWED");
                row.Cells[NameColumnIndex].Style.ForeColor = row.Cells[NameColumnIndex].Style.SelectionForeColor = UITheme.ErrorTextForegroundColor;
            }
            else if (item.NameIsInvalid)
            {
                errorText = MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "INVALID_NAME");
                row.Cells[NameColumnIndex].Style.ForeColor = row.Cells[NameColumnIndex].Style.SelectionForeColor = UITheme.ErrorTextForegroundColor;
            }
            else
            {
                row.Cells[NameColumnIndex].Style.ForeColor = row.Cells[NameColumnIndex].Style.SelectionForeColor = System.Drawing.Color.Black;
            }

            if (item.InvalidValueSet)
            {
                switch (m_representation)
                {
                    case PropertyRepresentations.PropertyObjectRepFloat64:
                        if (isFlagsCheckBox.Checked)
                            errorText = MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "INVALID_FLOAT_64_FOR_FLAGS_ENUM");
                        else
                            errorText = MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "INVALID_FLOAT_64");
                        break;
                    case PropertyRepresentations.PropertyObjectRepInt64:
                        errorText = MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "INVALID_INT_64");
                        break;
                    case PropertyRepresentations.PropertyObjectRepUInt64:
                        errorText = MiscUtil.RString(m_engine, "EDIT_ENUMERATORS_DLG", "INVALID_UINT_64");
                        break;
                }
                row.Cells[ValueColumnIndex].Style.ForeColor = row.Cells[ValueColumnIndex].Style.SelectionForeColor = System.Drawing.Color.Red;
            }
            else
            {
                row.Cells[ValueColumnIndex].Style.ForeColor = row.Cells[ValueColumnIndex].Style.SelectionForeColor = System.Drawing.Color.Black;
            }

            row.ErrorText = errorText;
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DoHelp();
        }

        private void EditEnumeratorsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            hlpevent.Handled = true;
            DoHelp();
        }

        private void DoHelp()
        {
            TSHelpManager.DisplayHelpTopic(m_engine, 512);
        }

        // The Flags checkbox has the side effect of invalidating previously valid enum values that are not powers of 2.  The enum editing
        // dialog needs to alert the user to this conflict.
        private void isFlagsCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            // Names are re-checked because the Flags setting turns the identifier rule on or off.
            CheckInvalidNames();
            CheckInvalidValuesAfterFlagsChange();
        }

        // When the selected cell moves, it causes an edit which needs to be turned off if possible.
        // The underlying cause of this is the Delete column which has a button cell and so cannot be
        // edited at all.  So the grid treats a click on that column as selecting the cell but not calling
        // an edit, therefore there is no way to edit rows using that column.  In order to avoid multiple scenarios
        // which cause the edit pristine state to not be turned off in case the cells are editable, we simply end
        // the edit whenever we lose focus.
        private void enumeratorsView_Leave(object sender, EventArgs e)
        {
            // Ending the edit and reopening it without selecting text returns the grid to a clean
            // editing state when focus leaves.
            enumeratorsView.EndEdit();
            enumeratorsView.BeginEdit(false);
        }

        // Only the name and value columns are editable, so manage the cursor manually so only those columns show
        // the I-Beam.
        private void enumeratorsView_MouseMove(object sender, MouseEventArgs e)
        {
            var hit = enumeratorsView.HitTest(e.X, e.Y);
            if ((hit.ColumnIndex == NameColumnIndex || hit.ColumnIndex == ValueColumnIndex) && hit.RowIndex >= 0)
            {
                enumeratorsView.Cursor = Cursors.IBeam;
            }
            else
            {
                enumeratorsView.Cursor = Cursors.Arrow;
            }
        }
        #endregion

        #region Private Functions
        // Functions to simply the process of adding or editing a row which can cause temporary values that should not
        // show up in some other row or get lost.  All row code should go through these functions.
        private void ClearItemInEdit()
        {
            // Passing null and -1 means no row is being edited. GetEnumFromRow then serves every
            // row from m_items.
            SetItemInEdit(null, -1);
        }

        private void SetItemInEdit(EnumItem item, int row)
        {
            m_itemInEdit = item;
            m_rowInEdit = row;
        }

        private bool GetEnumAttribute(string attribute, bool defaultValue)
        {
            // A missing attribute falls back to the default passed in.
            if (m_obj.TypeAttributes.Exists(attribute, 0))
            {
                return m_obj.TypeAttributes.GetValBoolean(attribute, 0);
            }
            return defaultValue;
        }

        private EnumItem GetEnumFromRow(int rowIndex)
        {
            // The row being edited is served from the edit copy, so the grid shows in-progress
            // values instead of the stored item.
            if (rowIndex == m_rowInEdit)
                return m_itemInEdit;
            // This returns null for the new-value row and for an empty list, and callers skip such
            // rows.
            if (m_items == null || m_items.Count == 0 || rowIndex >= m_items.Count)
                return null;
            return m_items[rowIndex];
        }
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.dialogDescription = new System.Windows.Forms.Label();
            this.isFlagsCheckBox = new System.Windows.Forms.CheckBox();
            this.isStrictCheckBox = new System.Windows.Forms.CheckBox();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.enumeratorsView = new NationalInstruments.TestStand.SeqEdit4.SeqEditSupport.EditEnumeratorsDataGridView();
            this.enumeratorColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deleteColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.enumeratorsView)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(407, 325);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "CANCEL";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(326, 325);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // dialogDescription
            // 
            this.dialogDescription.AutoSize = true;
            this.dialogDescription.Location = new System.Drawing.Point(13, 13);
            this.dialogDescription.Name = "dialogDescription";
            this.dialogDescription.Size = new System.Drawing.Size(229, 13);
            this.dialogDescription.TabIndex = 0;
            this.dialogDescription.Text = "EDIT_ENUMERATORS_DLG_DESCRIPTION";
            // 
            // isFlagsCheckBox
            // 
            this.isFlagsCheckBox.AutoSize = true;
            this.isFlagsCheckBox.CausesValidation = false;
            this.isFlagsCheckBox.Location = new System.Drawing.Point(16, 41);
            this.isFlagsCheckBox.Name = "isFlagsCheckBox";
            this.isFlagsCheckBox.Size = new System.Drawing.Size(169, 17);
            this.isFlagsCheckBox.TabIndex = 1;
            this.isFlagsCheckBox.Text = "FLAGS_CHECK_BOX_LABEL";
            this.isFlagsCheckBox.UseVisualStyleBackColor = true;
            this.isFlagsCheckBox.CheckStateChanged += new System.EventHandler(this.isFlagsCheckBox_CheckStateChanged);
            // 
            // isStrictCheckBox
            // 
            this.isStrictCheckBox.AutoSize = true;
            this.isStrictCheckBox.CausesValidation = false;
            this.isStrictCheckBox.Location = new System.Drawing.Point(195, 41);
            this.isStrictCheckBox.Name = "isStrictCheckBox";
            this.isStrictCheckBox.Size = new System.Drawing.Size(174, 17);
            this.isStrictCheckBox.TabIndex = 2;
            this.isStrictCheckBox.Text = "STRICT_CHECK_BOX_LABEL";
            this.isStrictCheckBox.UseVisualStyleBackColor = true;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(16, 325);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 6;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // enumeratorsView
            // 
            this.enumeratorsView.AllowDrop = true;
            this.enumeratorsView.AllowUserToResizeRows = false;
            this.enumeratorsView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.enumeratorsView.BackgroundColor = System.Drawing.Color.White;
            this.enumeratorsView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.enumeratorsView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.enumeratorColumn,
            this.valueColumn,
            this.deleteColumn});
            this.enumeratorsView.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.enumeratorsView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.enumeratorsView.Location = new System.Drawing.Point(16, 74);
            this.enumeratorsView.MultiSelect = false;
            this.enumeratorsView.Name = "enumeratorsView";
            this.enumeratorsView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.enumeratorsView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.enumeratorsView.Size = new System.Drawing.Size(466, 230);
            this.enumeratorsView.TabIndex = 3;
            this.enumeratorsView.VirtualMode = true;
            this.enumeratorsView.CancelRowEdit += new System.Windows.Forms.QuestionEventHandler(this.enumeratorsView_CancelRowEdit);
            this.enumeratorsView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.enumeratorsView_CellBeginEdit);
            this.enumeratorsView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.enumeratorsView_CellContentClick);
            this.enumeratorsView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.enumeratorsView_CellEndEdit);
            this.enumeratorsView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.enumeratorsView_CellFormatting);
            this.enumeratorsView.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.enumeratorsView_CellLeave);
            this.enumeratorsView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.enumeratorsView_CellPainting);
            this.enumeratorsView.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.enumeratorsView_CellToolTipTextNeeded);
            this.enumeratorsView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.enumeratorsView_CellValueChanged);
            this.enumeratorsView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.enumeratorsView_CellValueNeeded);
            this.enumeratorsView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.enumeratorsView_CellValuePushed);
            this.enumeratorsView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.enumeratorsView_ColumnHeaderMouseClick);
            this.enumeratorsView.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.enumeratorsView_DefaultValuesNeeded);
            this.enumeratorsView.NewRowNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.enumeratorsView_NewRowNeeded);
            this.enumeratorsView.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.enumeratorsView_RowValidated);
            this.enumeratorsView.Leave += new System.EventHandler(this.enumeratorsView_Leave);
            this.enumeratorsView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.enumeratorsView_MouseMove);
            // 
            // enumeratorColumn
            // 
            this.enumeratorColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.enumeratorColumn.HeaderText = "ENUMERATOR_COLUMN_HEADER";
            this.enumeratorColumn.Name = "enumeratorColumn";
            this.enumeratorColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // valueColumn
            // 
            this.valueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.valueColumn.HeaderText = "VALUE_COLUMN_HEADER";
            this.valueColumn.Name = "valueColumn";
            this.valueColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // deleteColumn
            // 
            this.deleteColumn.HeaderText = "";
            this.deleteColumn.Name = "deleteColumn";
            this.deleteColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.deleteColumn.Width = 25;
            // 
            // EditEnumeratorsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(494, 361);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.isStrictCheckBox);
            this.Controls.Add(this.isFlagsCheckBox);
            this.Controls.Add(this.dialogDescription);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.enumeratorsView);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "EditEnumeratorsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EDIT_ENUMERATORS_DLG_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditEnumeratorsDialog_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.enumeratorsView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
