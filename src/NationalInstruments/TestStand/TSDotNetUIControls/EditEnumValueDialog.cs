using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	/// <summary>
	/// This dialog in the TestStand UI Controls assembly extends Form, and
	/// it can be displayed from UIMessage based displays, by constructing it with an engine and an EnumProperty in a UIMessage
	/// handler, where engine is a NationalInstruments.TestStand.Interop.API.Engine object and EnumProperty is a 
	/// NationalInstruments.TestStand.Interop.API.PropertyObject representing an enumeration.
	/// 
	/// If you change this dialog you will need to rebuild it before your changes will take effect.  This dll is automatically built when you build
	/// the TestStand .NET sample, so simply build the .NET sample in Visual Studio to accomplish that
	/// </summary>
	public class EditEnumValueDialog : Form
	{
		#region string constants for reading enumeration type attribute data

		private const string TestStandAttributePath = "TestStand";
		private const string TestStandEnumAttributePath = "TestStand.Enum";

		#endregion

		#region Private variables

		/// <summary>
		/// Starts true so that selection changes raised while the constructor fills the grid
		/// (setting CurrentCell, selecting rows) do not write back into m_obj. It is cleared only
		/// once the text boxes hold their initial values.
		/// </summary>
		private bool m_InUserChangeIgnoreSelectionChange = true;

		#endregion

		#region string constants for the names of TypeAttributes used by TestStand to indicate various enumeration settings

		private const string EnumIsFlagsTypeAttribute = "TestStand.Enum.IsFlags";

		#endregion

		#region int constants for determining which Data Grid Column was clicked

		private const int NameColumnIndex = 0;
		private const int ValueColumnIndex = 1;

		#endregion

		#region int constants for the property options used when getting and setting values

		private const int ExactTypeValueOptions = 192;
		private const int SetStringValueOptions = 24;
		private const int SetNumericValueOptions = 152;

		#endregion

		#region Data Members
		/// <summary>
		/// A reference to the underlying enumeration PropertyObject
		/// </summary>
		PropertyObject m_obj;

		/// <summary>
		/// The representation for this enumeration.  Cached for performance.  I.E. can be Number, Int64, or UInt64
		/// </summary>
		PropertyRepresentations m_representation;

		/// <summary>
		/// A reference to the TestStand Engine for this edit session
		/// </summary>
		Engine m_engine;

		/// <summary>
		/// The enumerators contained within this enumeration.  An enumerator is a PropertyObject
		/// that has been added to this enumeration.
		/// </summary>
		PropertyObject[] m_enumerators;

		/// <summary>
		/// A converter used to convert between the various number types used inside TestStand and strings
		/// </summary>
		TestStandNumberConverter m_numberConverter;

		/// <summary>
		/// A flag to indicate the state of the enumerator text box
		/// </summary>
		private bool m_EnumStringInvalid = false;

		/// <summary>
		/// A flag to indicate the state of the value text box
		/// </summary>
		private bool m_ValueStringInvalid = false;

		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="enumObj">The enumeration PropertyObject whose value should be edited by this dialog</param>
		/// <param name="engine">A reference to the engine object for this edit session</param>
		public EditEnumValueDialog(PropertyObject enumObj, Engine engine)
		{
			InitializeComponent();

			m_obj = enumObj;
			m_representation = m_obj.Type.Representation;
			m_engine = engine;

			m_enumerators = PropertyObjectUtilities.ToArray(m_obj.Enumerators);

			m_numberConverter = new TestStandNumberConverter(engine);

			// The grid is in virtual mode. Row N always shows m_enumerators[N] through
			// CellValueNeeded, so reordering the array reorders what is displayed.
			enumeratorsView.RowCount = m_enumerators.Length; // This will create the appropriate number of virtual rows.  Specific data will be populated later

			// In a user defined enumeration there will always be a root type def and there will be an
			// attribute specifying if it is a flags type enumeration or not.  However, on built-in
			// enumerations there is no root type def and no attribute so we need to special case that.
			if (m_obj.IsRootTypeDefinition)
			{
				// Check Exists before GetValBoolean. Without the attribute the enumeration is
				// treated as single-select.
				if (m_obj.TypeAttributes.Exists(EnumIsFlagsTypeAttribute, 0) &&
					m_obj.TypeAttributes.GetValBoolean(EnumIsFlagsTypeAttribute, 0))
				{
					enumeratorsView.MultiSelect = true;
				}
			}
			else
			{
				// We can't use m_obj.TypeAttributes here because on builtin types we don't get an attribute object
				PropertyObject rootTypeDef = m_obj.GetRootTypeDefinition();
				if (rootTypeDef.TypeAttributes.Exists(EnumIsFlagsTypeAttribute, 0) &&
					rootTypeDef.TypeAttributes.GetValBoolean(EnumIsFlagsTypeAttribute, 0))
				{
					enumeratorsView.MultiSelect = true;
				}
			}


			// If we have at least one enumerated entry, set it as the currently selected cell.
			if (m_enumerators.Count() > 0)
				enumeratorsView.CurrentCell = enumeratorsView[0, 0];

			try
            {
				// Reading the current value can throw. The catch below then shows both boxes as
				// invalid, and OK is refused until the user enters something valid.
				string enumString = m_obj.GetValString("", ExactTypeValueOptions);
				SetSelectionInDataGridFromEnumarator(enumString);
				// Spaces are added for display only: "A|B" is shown as "A | B".
				enumeratorString.Text = enumString.Replace("|", " | ");

				switch (m_representation)
				{
					case PropertyRepresentations.Number:
						valueString.Text = m_numberConverter.NumberToString(m_obj.GetValNumber("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
					case PropertyRepresentations.Int64:
						valueString.Text = m_numberConverter.Int64ToString(m_obj.GetValInteger64("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
					case PropertyRepresentations.UInt64:
						valueString.Text = m_numberConverter.UInt64ToString(m_obj.GetValUnsignedInteger64("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
				}
			}
            catch
            {
				enumeratorString.Text = "";
                SetEnumStringInvalidState(true);
				valueString.Text = "";
				SetValueStringInvalidState(true);
            }

            // Retranslate all text
			enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
			enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
            // Designer texts such as "ENUM_STRING_LABEL" are resource keys that are replaced here.
            NationalInstruments.TestStand.TSUtils.MiscUtil.Translate(engine, "EDIT_ENUM_VALUE_DLG", this);
            okButton.Text = MiscUtil.RString(engine, "COMMON_DLG", "OK_BTN_LABEL");
            cancelButton.Text = MiscUtil.RString(engine, "COMMON_DLG", "CANCEL_BTN_LABEL");
			helpButton.Text = MiscUtil.RString(engine, "COMMON_DLG", "HELP_BTN_LABEL");
			foreach (DataGridViewColumn col in enumeratorsView.Columns)
            {
				// Column headers are translated one by one, using their designer text as the key.
				col.HeaderText = MiscUtil.RString(engine, "EDIT_ENUM_VALUE_DLG", col.HeaderText);
			}


            try
            {
				// A failure to load the icon is ignored, and the dialog keeps the default form
				// icon.
				Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[@"ni_enum.ico"]);
			}
			catch { }
			// Overrides the IBeam cursor set in InitializeComponent.
			enumeratorsView.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Mono's grid selects its first row as its handle is made, so the selection follows the value again once the
		/// dialog shows; from here on, grid selection changes made by the user update m_obj.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			SetSelectionInDataGridFromEnumarator(enumeratorString.Text.Replace(" | ", "|"));
			m_InUserChangeIgnoreSelectionChange = false;
			base.OnShown(e);
		}

		/// <summary>
		/// This method is Called when the user clicks the help button
		/// </summary>
		private void helpButton_Click(object sender, EventArgs e)
		{
			DoHelp();
		}

		/// <summary>
		/// This method is called when the user presses the F1 key to request help from within this dialog.
		/// </summary>
		private void EditEnumValueDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Marking the event handled keeps F1 from also reaching the parent window.
			hlpevent.Handled = true;
			DoHelp();
		}

		/// <summary>
		/// This method, in conjunction with TSHelpManager, displays the help file for this dialog that is brought up when the user presses
		/// the help button within this dialog, or presses F1 from within this dialog.  This should display the help topic [Enum Editor dialog overview].  
		/// Accomplishing this is kind of complex, because we need external help files, which is not how help in the Seqeunce Editor is normally
		/// wired up.  
		/// 
		/// First we need to obtain a numeric context id.  The numeric context ids are not defined as constants, but are kept in a .hpj file
		/// used when building the compiled help.
		/// 
		/// The source for this is TestStand/Help/API/Linked Files/Support/.NET Common Dialogs/cshtml.hpj
		/// 
		/// From there we need to parse the file looking for the topic id [Enum Editor dialog overview].  Then look to the right of it
		/// to find the numeric help context.  You can see the similar numeric contexts for the VB common dialogs in that file as well.
		/// 
		/// Finally we call TSHelpManager.DisplayHelpTopic with the numeric context to get the help displayed.
		/// </summary>
		private void DoHelp()
		{
			// The numeric help context for this dialog's topic is passed as the second argument.
			TSHelpManager.DisplayHelpTopic(m_engine, 2480);
		}


		#endregion

		#region Member Methods

		/// <summary>
		/// Display the values needed to any cell that requests it.  This method is part of setting up the virtual DataGridView
		/// in the InitializeComponent() method.
		/// </summary>
		private void enumeratorsView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (e.ColumnIndex == NameColumnIndex)
			{
				// Name column: the enumerator's own string value.
				e.Value = m_enumerators[e.RowIndex].GetValString("", ExactTypeValueOptions);
			}
			else if (e.ColumnIndex == ValueColumnIndex)
			{
				// The boxed type of e.Value depends on the representation (double, long or ulong).
				// CellFormatting casts it back to that exact type.
				switch (m_representation)
				{
					case PropertyRepresentations.Number:
						e.Value = m_enumerators[e.RowIndex].GetValNumber("", ExactTypeValueOptions);
						break;
					case PropertyRepresentations.Int64:
						e.Value = m_enumerators[e.RowIndex].GetValInteger64("", ExactTypeValueOptions);
						break;
					case PropertyRepresentations.UInt64:
						e.Value = m_enumerators[e.RowIndex].GetValUnsignedInteger64("", ExactTypeValueOptions);
						break;
				}
			}
		}

		/// <summary>
		/// In this virtual DataGridView there is only one column containing numeric data.  That data needs to be converted
		/// to a string using the TestStand rules for converting numbers to strings.  In particular this means using the
		/// NumericFormat from within the Type object for this enumeration.  This method handles that conversion.
		/// </summary>
		private void enumeratorsView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// The value column is the only column with numbers that need formatting. 
			if (e.Value != null && e.ColumnIndex == ValueColumnIndex)
			{
				// These casts must match the types supplied in CellValueNeeded. An unboxing cast
				// to any other type throws InvalidCastException.
				switch (m_representation)
				{
					case PropertyRepresentations.Number:
						e.Value = m_numberConverter.NumberToString((double)e.Value, m_obj.NumericFormat, false);
						break;
					case PropertyRepresentations.Int64:
						e.Value = m_numberConverter.Int64ToString((long)e.Value, m_obj.NumericFormat, false);
						break;
					case PropertyRepresentations.UInt64:
						e.Value = m_numberConverter.UInt64ToString((ulong)e.Value, m_obj.NumericFormat, false);
						break;
				}
			}
		}

		/// <summary>
		/// Whenever the user initiates a change to the text box containing the enumerated value, this event will fire.  This method
		/// then validates that text and attempts to set the enumerated value to match
		/// </summary>
		private void enumeratorString_UserChange(object sender, EventArgs e)
		{
			try
			{
				// Mark the text invalid first. If SetValString throws, the flag stays true and the
				// block after the catch clears the number and the grid selection.
				SetEnumStringInvalidState(true);
				m_obj.SetValString("", SetStringValueOptions, enumeratorString.Text);
				SetEnumStringInvalidState(false);

				// If they typed in a valid string, set the selection in the grid to match and update the number to match.
				SetSelectionInDataGridFromEnumarator(m_obj.GetValString("", ExactTypeValueOptions));
				switch (m_representation)
				{
					case PropertyRepresentations.Number:
						valueString.Text = m_numberConverter.NumberToString(m_obj.GetValNumber("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
					case PropertyRepresentations.Int64:
						valueString.Text = m_numberConverter.Int64ToString(m_obj.GetValInteger64("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
					case PropertyRepresentations.UInt64:
						valueString.Text = m_numberConverter.UInt64ToString(m_obj.GetValUnsignedInteger64("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
				}
				// A valid enumerator string also makes the numeric box valid, because its text has
				// just been regenerated.
				SetValueStringInvalidState(false);
			}
			catch
			{
			}

			// Clearing valueString here does not mark it invalid. Only the enumerator box blocks
			// OK in this case.
			if (m_EnumStringInvalid)
            {
				valueString.Text = "";
				SetSelectionInDataGridFromEnumarator("");
			}
		}

		/// <summary>
		/// Whenever the user initiates a change to the text box containing the numeric representation of the enumerated value, 
		/// this event will fire.  This method then validates that text and attempts to set the enumerated value to match.
		/// </summary>
		private void valueString_UserChange(object sender, EventArgs e)
		{
			try
			{
				// Mark the number invalid first. It becomes valid only when parsing succeeds and
				// the set does not throw, so text that fails to parse keeps OK refused.
				SetValueStringInvalidState(true);

				int options = SetNumericValueOptions;
				switch (m_obj.Type.Representation)
				{
					case PropertyRepresentations.Number:
						if (m_numberConverter.StringToNumber(valueString.Text, out var n, false))
						{
							m_obj.SetValNumber("", options, n);
							SetValueStringInvalidState(false);
						}
						break;
					case PropertyRepresentations.Int64:
						if (m_numberConverter.StringToInt64(valueString.Text, out var i, false))
						{
							m_obj.SetValInteger64("", options, i);
							SetValueStringInvalidState(false);
						}
						break;
					case PropertyRepresentations.UInt64:
						if (m_numberConverter.StringToUInt64(valueString.Text, out var u, false))
						{
							m_obj.SetValUnsignedInteger64("", options, u);
							SetValueStringInvalidState(false);
						}
						break;
				}

				// Refresh the enumerator text and grid only when the number was stored. Otherwise
				// they would show a value m_obj does not hold.
				if (!m_ValueStringInvalid)
                {
					string enumString = m_obj.GetValString("", ExactTypeValueOptions);
					SetSelectionInDataGridFromEnumarator(enumString);

					// Update the display in the enumString text box to match
					enumeratorString.Text = enumString.Replace("|", " | ");

					SetEnumStringInvalidState(false);
				}
			}
			catch
			{
			}

			// The enumerator text is blanked without being marked invalid. The value flag alone
			// blocks OK.
			if (m_ValueStringInvalid)
			{
				enumeratorString.Text = "";
				SetSelectionInDataGridFromEnumarator("");
			}
		}

		/// <summary>
		/// This method is called when the user clicks the OK button.  If the dataset is currently in a state where it contains a valid string
		/// then we close and set the dialog result to OK.  Otherwise we pop up a message box explaining the error and do nothing else.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// m_obj is written as the user edits. This handler only decides whether the dialog may
			// close with OK, and it shows one message per invalid box, enumerator string first.
			if (m_EnumStringInvalid)
			{
				MessageBox.Show(MiscUtil.RString(m_engine, "EDIT_ENUM_VALUE_DLG", "INVALID_STRING_VALUE"),
									MiscUtil.RString(m_engine, "EDIT_ENUM_VALUE_DLG", "ERROR_CAPTION"),
									MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (m_ValueStringInvalid)
			{
				// %1 is replaced by the typed text and %2 by the property name.
				MessageBox.Show(MiscUtil.RString(m_engine, "EDIT_ENUM_VALUE_DLG", "INVALID_NUMBER_VALUE").Replace("%1", valueString.Text).Replace("%2", m_obj.Name),
									MiscUtil.RString(m_engine, "EDIT_ENUM_VALUE_DLG", "ERROR_CAPTION"),
									MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Given a string in the format of name|name|name, this method will set the selection in the DataGridView to match the
		/// enumerators with those names.
		/// </summary>
		/// <param name="inputEnumeratorString">Input string in the format of name|name|name.  Empty string will clear the selection.</param>
		private void SetSelectionInDataGridFromEnumarator(string inputEnumeratorString)
        {
			// Save and restore the flag rather than forcing it to false. When this runs from the
			// constructor, the flag is already true and must stay true afterwards.
			bool oldValue = m_InUserChangeIgnoreSelectionChange;

            try
            {
				DataGridViewSelectedRowCollection selectedRows = enumeratorsView.SelectedRows;
				// GetValString yields names joined by '|' with no spaces, for example "A|B"
				// becomes {"A", "B"}. An empty input yields a single empty entry, which deselects
				// every row whose name differs from it.
				var enumeratorList = new List<string>(inputEnumeratorString.Split('|').ToList<string>());		   

				// remove the cells that are no longer selected
				m_InUserChangeIgnoreSelectionChange = true;

				foreach (DataGridViewRow row in selectedRows)
				{
					int index = enumeratorList.FindIndex(x => (x == (m_enumerators[row.Index].GetValString("", ExactTypeValueOptions))));

					if (index <= -1 || index >= m_enumerators.Length)
                    {
						// The flag set just above makes the handler return at once, so this
						// deselection does not rewrite m_obj halfway through a sync.
						row.Selected = false; // This causes SelectionChanged to get fired again.
					}
				}

				foreach (string s in enumeratorList)
				{
					int index = Array.FindIndex(m_enumerators, x => x.GetValString("", ExactTypeValueOptions) == s);
					if (index > -1 && index < m_enumerators.Length)
                    {
						// Rows are matched by name against m_enumerators, so this stays correct
						// after sorting has reordered the array.
						enumeratorsView.Rows[index].Selected = true;
					}
				}
			}
			finally
            {
				m_InUserChangeIgnoreSelectionChange= oldValue;
            }

		}

		/// <summary>
		/// When the selection is changed in the DataGridView, update the enumerator string to match the new selection.  This method
		/// also handles multi-select
		/// </summary>
		private void enumeratorsView_SelectionChanged(object sender, EventArgs e)
        {
			// True during construction and while SetSelectionInDataGridFromEnumarator changes the
			// selection in code. Only user-driven changes pass this point.
			if (m_InUserChangeIgnoreSelectionChange)
				return;

			DataGridViewSelectedRowCollection selectedRows = enumeratorsView.SelectedRows;
			// Names are joined with '|' in SelectedRows order, for example rows "B" and "A" give
			// "B|A". The text box then shows whatever m_obj returns after the set.
			string enumString = (selectedRows.Count > 0 ?  m_enumerators[selectedRows[0].Index].GetValString("", ExactTypeValueOptions) : "");
			foreach (DataGridViewRow row in selectedRows)
			{
				if (row != selectedRows[0])
                    enumString += "|" + m_enumerators[row.Index].GetValString("", ExactTypeValueOptions);
			}

			try
			{
				// For a single-select enumeration there is at most one selected row. For flags,
				// several names are combined into one value.
				m_obj.SetValString("", SetStringValueOptions, enumString);

				// Update the display in the enumerator string text box to match
				enumeratorString.Text = m_obj.GetValString("", ExactTypeValueOptions).Replace("|", " | ");
				SetEnumStringInvalidState(false);

				switch (m_representation)
				{
					case PropertyRepresentations.Number:
						valueString.Text = m_numberConverter.NumberToString(m_obj.GetValNumber("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
					case PropertyRepresentations.Int64:
						valueString.Text = m_numberConverter.Int64ToString(m_obj.GetValInteger64("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
					case PropertyRepresentations.UInt64:
						valueString.Text = m_numberConverter.UInt64ToString(m_obj.GetValUnsignedInteger64("", ExactTypeValueOptions), m_obj.NumericFormat, false);
						break;
				}
				SetValueStringInvalidState(false);
			}
			catch
			{
				// If the combined string is rejected, both boxes are blanked and marked invalid,
				// so OK stays refused.
				enumeratorString.Text = "";
				SetEnumStringInvalidState(true);
				valueString.Text = "";
				SetValueStringInvalidState(true);
			}
		}

		/// <summary>
		/// Set the enumeratorString text box into a valid or invalid state.  Valid is black, invalid is red.
		/// </summary>
		private void SetEnumStringInvalidState(bool invalid)
        {
			// The flag and the colour are always updated together. okButton_Click relies on the
			// flag alone.
			m_EnumStringInvalid = invalid;
			enumeratorString.ForeColor = (invalid ? Color.Red : Color.Black);
		}

		/// <summary>
		/// Set the valueString text box into a valid or invalid state.  Valid is black, invalid is red.
		/// </summary>
		private void SetValueStringInvalidState(bool invalid)
        {
			m_ValueStringInvalid = invalid;
			valueString.ForeColor = (invalid ? Color.Red : Color.Black);

		}

		/// <summary>
		/// When the user clicks a column header in the enumeratorsView DataGridView this event is fired.  This method then
		/// preforms the sorting of the DataGridView.
		/// </summary>
		private void enumeratorsView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			try
			{

				// Capture the current row by name, because sorting changes which enumerator each
				// row index refers to.
				string activeEnumeratorName = m_enumerators[enumeratorsView.CurrentCell.RowIndex].GetValString("", ExactTypeValueOptions);

				// Preserve the selection state
				DataGridViewSelectedRowCollection selectedRows = enumeratorsView.SelectedRows;
				// Selection is saved as a name string for the same reason, and it is reapplied
				// after the sort.
				string enumString = (selectedRows.Count > 0 ? m_enumerators[selectedRows[0].Index].GetValString("", ExactTypeValueOptions) : "");
				foreach (DataGridViewRow row in selectedRows)
				{
					if (row != selectedRows[0])
						enumString += "|" + m_enumerators[row.Index].GetValString("", ExactTypeValueOptions);
				}

				// figure out what the currently used sort order is
				if (e.ColumnIndex == NameColumnIndex)
				{
					// Any glyph other than Ascending sorts ascending. The first click on a column
					// therefore sorts ascending, and each later click toggles direction.
					if (enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection != SortOrder.Ascending)
					{
						// Only the array is reordered. The grid picks up the new order through
						// CellValueNeeded when it is refreshed below.
						m_enumerators = m_enumerators.OrderBy(x => x.GetValString("", ExactTypeValueOptions)).ToArray();
						enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
					}
					else
					{
						m_enumerators = m_enumerators.OrderByDescending(x => x.GetValString("", ExactTypeValueOptions)).ToArray();
						enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
					}
					// Only one column shows a glyph at a time, so the next click on the other
					// column starts ascending.
					enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
				}
				else if (e.ColumnIndex == ValueColumnIndex)
				{
					// Values are compared as their native type, so 10 sorts after 9 rather than
					// before it as it would in a text comparison.
					switch (m_representation)
					{
						case PropertyRepresentations.Number:
							if (enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection != SortOrder.Ascending)
							{
								m_enumerators = m_enumerators.OrderBy(x => x.GetValNumber("", ExactTypeValueOptions)).ToArray();
							}
							else
							{
								m_enumerators = m_enumerators.OrderByDescending(x => x.GetValNumber("", ExactTypeValueOptions)).ToArray();
							}
							break;
						case PropertyRepresentations.Int64:
							if (enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection != SortOrder.Ascending)
							{
								m_enumerators = m_enumerators.OrderBy(x => x.GetValInteger64("", ExactTypeValueOptions)).ToArray();
							}
							else
							{
								m_enumerators = m_enumerators.OrderByDescending(x => x.GetValInteger64("", ExactTypeValueOptions)).ToArray();
							}
							break;
						case PropertyRepresentations.UInt64:
							if (enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection != SortOrder.Ascending)
							{
								m_enumerators = m_enumerators.OrderBy(x => x.GetValUnsignedInteger64("", ExactTypeValueOptions)).ToArray();
							}
							else
							{
								m_enumerators = m_enumerators.OrderByDescending(x => x.GetValUnsignedInteger64("", ExactTypeValueOptions)).ToArray();
							}
							break;
					}

					// The glyph is updated after sorting, because the switch above reads the
					// previous glyph to pick the direction.
					if (enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection != SortOrder.Ascending)
					{
						enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
					}
					else
					{
						enumeratorsView.Columns[ValueColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
					}
					enumeratorsView.Columns[NameColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
				}

				bool oldIgnore = m_InUserChangeIgnoreSelectionChange;
				try
				{
					m_InUserChangeIgnoreSelectionChange = true;
					// Restore the current selected row using activeEnumeratorName
					enumeratorsView.CurrentCell = enumeratorsView[0, Array.FindIndex(m_enumerators, x => x.GetValString("", ExactTypeValueOptions) == activeEnumeratorName)];

					// Restore the selection state
					SetSelectionInDataGridFromEnumarator(enumString);
				}
				finally
				{
					m_InUserChangeIgnoreSelectionChange = oldIgnore;
				}

				// Without a refresh, the virtual rows keep showing values cached from before the
				// reorder.
				enumeratorsView.Refresh(); // Refresh the grid to reflect changes to member fields and set the sort glyph correctly.
			}
			catch { }
		}

        #endregion

        #region Windows Form Designer generated code

        // Overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			helpButton = new System.Windows.Forms.Button();
			okButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			splitContainer = new System.Windows.Forms.SplitContainer();
			enumeratorString = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
			enumeratorStringContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
			enumStringLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			valueStringLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			valueString = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
			valueStringContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
			enumeratorsView = new NationalInstruments.TestStand.SeqEdit4.SeqEditSupport.EditEnumeratorsDataGridView();
			enumeratorColumn = new DataGridViewTextBoxColumn();
			valueColumn = new DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)enumeratorsView).BeginInit();
			SuspendLayout();
			// 
			// helpButton
			// 
			helpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			helpButton.Location = new System.Drawing.Point(12, 278);
			helpButton.Name = "helpButton";
			helpButton.Size = new System.Drawing.Size(75, 23);
			helpButton.TabIndex = 9;
			helpButton.Text = "HELP";
			helpButton.UseVisualStyleBackColor = true;
			helpButton.Click += helpButton_Click;
			// 
			// okButton
			// 
			okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			okButton.Location = new System.Drawing.Point(457, 278);
			okButton.Name = "okButton";
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.TabIndex = 7;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += okButton_Click;
			// 
			// cancelButton
			// 
			cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			cancelButton.CausesValidation = false;
			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point(538, 278);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new System.Drawing.Size(75, 23);
			cancelButton.TabIndex = 8;
			cancelButton.Text = "CANCEL";
			cancelButton.UseVisualStyleBackColor = true;
			// 
			// splitContainer
			// 
			splitContainer.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			splitContainer.Location = new Point(12, 12);
			splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			splitContainer.Panel1.Controls.Add(enumeratorStringContainer);
			splitContainer.Panel1.Controls.Add(enumStringLabel);
			// 
			// splitContainer.Panel2
			// 
			splitContainer.Panel2.Controls.Add(valueStringLabel);
			splitContainer.Panel2.Controls.Add(valueStringContainer);
			splitContainer.Size = new Size(610, 65);
			splitContainer.SplitterDistance = 445;
			splitContainer.TabIndex = 3;
			splitContainer.TabStop = false;
			// 
			// enumeratorString
			// 
			enumeratorString.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			enumeratorString.DisplayString = "";
			enumeratorString.Label = enumStringLabel;
			enumeratorString.Location = new Point(3, 31);
			enumeratorString.MaxLength = 0;
			enumeratorString.Name = "enumString";
			enumeratorString.Size = new Size(439, 20);
			enumeratorString.TabIndex = 2;
			enumeratorString.UserChange += enumeratorString_UserChange;
			// 
			// enumeratorStringContainer
			// 
			enumeratorStringContainer.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			enumeratorStringContainer.ChildControl = enumeratorString;
			enumeratorStringContainer.Location = new Point(3, 31);
			enumeratorStringContainer.Name = "enumStringContainer";
			enumeratorStringContainer.Size = new Size(439, 20);
			enumeratorStringContainer.TabIndex = 2;
			// 
			// enumStringLabel
			// 
			enumStringLabel.AutoEllipsis = true;
			enumStringLabel.Location = new System.Drawing.Point(3, 11);
			enumStringLabel.Name = "enumStringLabel";
			enumStringLabel.Size = new System.Drawing.Size(125, 13);
			enumStringLabel.TabIndex = 1;
			enumStringLabel.Text = "ENUM_STRING_LABEL";
			// 
			// valueStringLabel
			// 
			valueStringLabel.AutoEllipsis = true;
			valueStringLabel.Location = new System.Drawing.Point(3, 11);
			valueStringLabel.Name = "valueStringLabel";
			valueStringLabel.Size = new System.Drawing.Size(128, 13);
			valueStringLabel.TabIndex = 4;
			valueStringLabel.Text = "VALUE_STRING_LABEL";
			// 
			// valueString
			// 
			valueString.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			valueString.DisplayString = "";
			valueString.Label = valueStringLabel;
			valueString.Location = new Point(3, 31);
			valueString.MaxLength = 0;
			valueString.Name = "valueString";
			valueString.Size = new Size(155, 20);
			valueString.TabIndex = 5;
			valueString.UserChange += valueString_UserChange;
			// 
			// valueStringContainer
			// 
			valueStringContainer.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			valueStringContainer.ChildControl = valueString;
			valueStringContainer.Location = new Point(3, 31);
			valueStringContainer.Name = "valueStringContainer";
			valueStringContainer.Size = new Size(155, 20);
			valueStringContainer.TabIndex = 5;
			// 
			// enumeratorsView
			// 
			enumeratorsView.AllowUserToAddRows = false;
			enumeratorsView.AllowUserToDeleteRows = false;
			enumeratorsView.AllowUserToResizeRows = false;
			enumeratorsView.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			enumeratorsView.BackgroundColor = Color.White;
			enumeratorsView.CausesValidation = false;
			enumeratorsView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			enumeratorsView.Columns.AddRange(new DataGridViewColumn[] { enumeratorColumn, valueColumn });
			enumeratorsView.Cursor = Cursors.IBeam;
			enumeratorsView.EditMode = DataGridViewEditMode.EditProgrammatically;
			enumeratorsView.Location = new Point(12, 83);
			enumeratorsView.MultiSelect = false;
			enumeratorsView.Name = "enumeratorsView";
			enumeratorsView.ReadOnly = true;
			enumeratorsView.RowHeadersWidth = 4;
			enumeratorsView.RowTemplate.Resizable = DataGridViewTriState.False;
			enumeratorsView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			enumeratorsView.Size = new Size(610, 180);
			enumeratorsView.StandardTab = true;
			enumeratorsView.TabIndex = 6;
			enumeratorsView.VirtualMode = true;
			enumeratorsView.CellFormatting += enumeratorsView_CellFormatting;
			enumeratorsView.CellValueNeeded += enumeratorsView_CellValueNeeded;
			enumeratorsView.ColumnHeaderMouseClick += enumeratorsView_ColumnHeaderMouseClick;
			enumeratorsView.SelectionChanged += enumeratorsView_SelectionChanged;
			// 
			// enumeratorColumn
			// 
			enumeratorColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			enumeratorColumn.FillWeight = 149.2386F;
			enumeratorColumn.HeaderText = "ENUMERATOR_COLUMN_HEADER";
			enumeratorColumn.Name = "enumeratorColumn";
			enumeratorColumn.ReadOnly = true;
			enumeratorColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// valueColumn
			// 
			valueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			valueColumn.FillWeight = 50.76142F;
			valueColumn.HeaderText = "VALUE_COLUMN_HEADER";
			valueColumn.Name = "valueColumn";
			valueColumn.ReadOnly = true;
			valueColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// EditEnumValueDialog
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size(634, 312);
			Controls.Add(splitContainer);
			Controls.Add(helpButton);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			Controls.Add(enumeratorsView);
			MinimizeBox = false;
			MinimumSize = new Size(650, 350);
			Name = "EditEnumValueDialog";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "EDIT_ENUM_VALUE_DLG_TITLE";
			HelpRequested += EditEnumValueDialog_HelpRequested;
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel1.PerformLayout();
			splitContainer.Panel2.ResumeLayout(false);
			splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
			splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)enumeratorsView).EndInit();
			ResumeLayout(false);
		}

		#endregion

		private NationalInstruments.TestStand.SeqEdit4.SeqEditSupport.EditEnumeratorsDataGridView enumeratorsView;
		private NationalInstruments.TestStand.SeqEdit.Support.TSTextBox enumeratorString;
		private NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer enumeratorStringContainer;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button helpButton;
		private NationalInstruments.TestStand.SeqEdit.Support.TSTextBox valueString;
		private NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer valueStringContainer;
		private NationalInstruments.TestStand.SeqEdit.Support.TSLabel enumStringLabel;
		private NationalInstruments.TestStand.SeqEdit.Support.TSLabel valueStringLabel;
		private System.Windows.Forms.SplitContainer splitContainer;
		private DataGridViewTextBoxColumn enumeratorColumn;
		private DataGridViewTextBoxColumn valueColumn;
	}
}
