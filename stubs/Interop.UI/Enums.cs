// Stand-in for the engine's UI controls library (can't be had here): the enumerations of its
// namespace. Several spellings of one value are each given, with that value.
namespace NationalInstruments.TestStand.Interop.UI
{
	public enum ErrorCheck
	{
		ErrorCheck_None = 0, ERROR_CHECK_NONE = 0, eNoErrorCheck = 0, NoErrorCheck = 0, NONE = 0, No = 0, Disabled = 0,
		CheckSyntaxOnly = 1, RuntimeSyntax = 1,
		eSyntaxAndTypeErrorCheck = 2, ErrorCheck_EachReference = 2, ERROR_CHECK_NEW = 2, ErrorCheck = 2, Warn = 2,
		ExprPath = 2, ErrorCheckPath = 2,
	}

	public enum ErrorCheckConstants
	{
		// A flag added to an ErrorCheck value: the expression must also give a value of the required types.
		ErrorCheck_ExpectValueForRequiredType = 0x100,
	}

	public enum ExpressionEditStyles
	{
		EditStyle_TextBox = 0, ExpressionEditStyle_Edit = 0, eTextBox = 0, kExpressionEditNormal = 0,
		EditStyle_ComboBox = 1, ExpressionEditStyle_ComboBox = 1, eComboBox = 1, eComboBoxStyle = 1,
		ExpressionEditStyle_EditCombo = 1, EditCombo = 1, kExpressionEditComboBoxWithItems = 1,
		ExpressionEditStylesComboBoxTextBox = 1,
		// A drop-down list of the values of an enumeration type.
		EEN_FROM_ENUM_TYPE = 2,
	}

	public enum SpecifyExpressionEditButton
	{
		SpecifyExpressionEditButton_ByIndex = 0,
		SpecifyExpressionEditButton_ByKind = 1,
		SpecifyExpressionEditButton_ByStyle = 2, SpecifyExpressionEditButton_ByType = 2,
	}

	public enum ExpressionEditButtonStyles
	{
		// No names are used: 1 opens the expression browser, 2 evaluates the text, 4 shows the Icon.
	}

	public enum BooleanOrPreference
	{
		BOOLEAN_OR_PREFERENCE_FALSE = 0, No = 0,
		BOOLEAN_OR_PREFERENCE_AFTER_USER_INPUT = 2,
	}

	// The dlgOptions of the expression browser opened from an expression edit.
	public enum BrowseExprDlgOptionBits
	{
		BROWSE_EXPR_NONE = 0, BROWSE_EXPR_READONLY = 1,
	}

	public enum ScrollBars
	{
		SCROLLBARS_NONE = 0, SCROLLBARS_HORIZ = 1, SCROLLBARS_VERT = 2, SCROLLBARS_BOTH = 3,
	}

	// What a QueryShutdown handler of the application manager answers; no names are used.
	public enum QueryShutdownOptions
	{
	}

	public enum ContextChangedReasons
	{
		TS_ContextChangedFocus = 1,
	}

	public enum EdgeStyles
	{
		EDGE_STYLE_UI = 0, EE_HALF_SUNKEN_EDGE_STYLE = 1,
	}

	public enum CaptionSources
	{
		CaptionText_FileState = 1, CaptionText_Suffix = 2, CaptionText_Suffix_FileState = 3,
	}

	public enum TextTypes
	{
		TextTypeExpression = 0, TextTypeString = 1,
	}
}
