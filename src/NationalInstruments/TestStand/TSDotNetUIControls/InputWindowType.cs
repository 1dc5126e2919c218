/*
 * Window kinds run from 0 to 16 with no gaps and are not flags, so each value names exactly one
 * kind and never a combination; ComVisible(false) keeps the enum out of the COM type library.
 */
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// Kinds of input windows used for in-place editing.
    /// </summary>
    [ComVisible(false)]
    public enum InputWindowType : int
    {
        /// <summary>
        /// None (0) is also the value that an unset field of this type holds.
        /// </summary>
        None = 0,
        TextInputWindow = 1,
        SingleLineTextInputWindow = 2,
        IconTextInputWindow = 3,
        IconIconTextInputWindow = 4,
        LabelButtonInputWindow = 5,
        DropDownComboBoxInputWindow = 6,
        CheckBoxInputWindow = 7,
        IconTextButtonInputWindow = 8,
        IconTextButtonButtonInputWindow = 9,
        IconIconTextButtonInputWindow = 10,
        VariableImageTextButtonInputWindow = 11,
        ExpressionEditInputWindow = 12,
        IconExpressionEditInputWindow = 13,
        IconTextIconInputWindow = 14,
        IconTextIconButtonInputWindow = 15,
        IconTextIconButtonButtonInputWindow = 16
    }
}
