using System;

namespace DragonNet
{
    /// <summary>
    /// EM_ACTIVE and NotActive are the other spellings of True and False.
    /// </summary>
    public enum EditMode
    {
        True,
        False,
        Revert,
        EM_ACTIVE = True,
        NotActive = False
    }

    public enum ElementId
    {
        /// <summary>
        /// Element ids are grouped in ranges of ten, with Base and Last as inclusive bounds. For
        /// example, buttons are 20 through 29, so kDgnButton1 is 21. Ids from 40 upward name single
        /// elements.
        /// </summary>
        kDgnNone = 0,
        kDgnEditBase = 1,
        kDgnEditLast = 9,
        kDgnImageBase = 10,
        kDgnImageLast = 19,
        kDgnButtonBase = 20,
        kDgnButtonLast = 29,
        kDgnComboBase = 30,
        kDgnComboLast = 39,
        kDgnItem0 = 40,
        kDgnCheck0 = 41,
        kDgnRadio0 = 42,
        kDgnComboLb0 = 43,
        kDgnComboButton0 = 44,
        kDgnLabel0 = 45,
        kDgnImageLabel0 = 46,
        kDgnImageText0 = 47,
        kDgnLabelBtn0 = 48,
        kDgnImageImageText0 = 49,
        kDgnMultiImageTextButton0 = 50,
        kDgnSlash = 51,
        /// <summary>
        /// These are aliases of the range bases, so they compare equal to them and share their
        /// value when converted to strings.
        /// </summary>
        kDgnEdit0 = kDgnEditBase,
        kDgnEdit1 = kDgnEditBase,
        kDgnEdit9 = kDgnEditLast,
        kDgnImage0 = kDgnImageBase,
        kDgnImage1 = kDgnImageBase + 1,
        kDgnButton0 = kDgnButtonBase,
        kDgnButton1 = kDgnButtonBase + 1,
        kDgnButton2 = kDgnButtonBase + 2,
        kDgnCombo0 = kDgnComboBase,
        kDgnCombo9 = kDgnComboLast,
        kDgnComboBase9 = kDgnComboLast
    }

    public enum EventType
    {
        ButtonDown,
        ButtonClick,
        IconClick
    }

    public enum InsertionType
    {
        kNone,
        kInsertAbove,
        kInsertAt,
        kInsertBelow
    }

    public enum PEChildCreatePolicy
    {
        CC_POLICY_ONDEMAND,
        CC_POLICY_ATONCE
    }

    /// <summary>
    /// Draw flags combine bitwise; for example, PLUS | LAST is 9.
    /// </summary>
    [Flags]
    public enum PEPropertyDrawFlags
    {
        DRAWFLAG_NONE = 0,
        DRAWFLAG_PLUS = 1,
        DRAWFLAG_MINUS = 2,
        DRAWFLAG_FIRST = 4,
        DRAWFLAG_LAST = 8,
        DRAWFLAG_SUB = 16,
        DRAWFLAG_TREE = 32,
        DRAWFLAG_EXPANDEDPROPERTY = DRAWFLAG_MINUS,
        DRAWFLAG_COLLAPSEDPROPERTY = DRAWFLAG_PLUS,
        /// <summary>
        /// Both expander states: clearing it draws a non-leaf row without its plus or minus box.
        /// </summary>
        expandIndicator = DRAWFLAG_PLUS | DRAWFLAG_MINUS
    }

    /// <summary>
    /// This is backed by ushort, so any new flag must stay at or below 0x8000.
    /// </summary>
    [Flags]
    public enum RowOptionFlags : ushort
    {
        NoOptions = 0,
        SpanAllColumns = 1,
        UseTextWidthAsColumnWidth = 2
    }

    public enum SelectionChangeContext
    {
        Other,
        Multiple,
        ClearAll,
        SelectAll,
        RangeSelection,
        SingleSelection,
        IncrementalSelection,
        DecrementalSelection
    }

    /// <summary>
    /// Options combine bitwise; for example, Rebuild | ObjectDeleted is 5.
    /// </summary>
    [Flags]
    public enum StateChangeOptions
    {
        None = 0,
        Rebuild = 1,
        RebuildAll = 2,
        ObjectDeleted = 4,
        DestroyWindows = 8
    }

    /// <summary>
    /// Placement and output kind of a cell's elements, passed as the counts of a TIWElementArgs.
    /// </summary>
    public enum HorizAlignEnum
    {
        Align_Middle = 1
    }

    public enum VertAlignEnum
    {
        Align_Middle = 1
    }

    public enum TIWOutputEnum
    {
        Output_Name = 0,
        Output_Picture = 1
    }

    public enum ValueContext
    {
        EditValue = 0,
        RenderValue = 1,
        ToolTipValue = 2,
        /// <summary>
        /// This is an alias of ToolTipValue (2), so a switch cannot use both names as case labels.
        /// </summary>
        ToolTipValue_Normal = ToolTipValue,
        ToolTipValue_ShowAtCursor = 3,
        /// <summary>
        /// The value as drawn in the grid's cell: other spellings of RenderValue.
        /// </summary>
        ValueInGrid = RenderValue,
        DrawingValue = RenderValue,
        DisplayValue_SubItem = RenderValue,
        /// <summary>
        /// Contexts that the grid never sets itself; callers ask for them when they need the bare
        /// item, its source name, or the text of a drop list entry.
        /// </summary>
        ItemValue = 4,
        SourceName = 5,
        ListValue = 6,
        DisplayValue_GroupItem = 8
    }
}
