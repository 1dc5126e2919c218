/*
 * Specializes several DragonNet input windows so that their CreateElement factories return this
 * library's extended controls (TextBoxEx, ComboBoxEx or ExprTextBoxEx) for the edit or combo
 * element ids, and leave every other id to the base window. The expression variant also passes its
 * base a DgnExpressionEdit built from TIWExpressionEditArgs, whose Context and Style fields carry
 * the property object and the edit style. GetSink maps that style to the message sink of the
 * matching text or combo window.
 */
using DragonNet;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.Controls.Ax;

namespace NationalInstruments.TestStand.TSDotNetControls
{
	/// <summary>
	/// A text input window that uses the extended text box.
	/// </summary>
	public class TextInputWindowEx : DragonNet.TextInputWindow
	{
        public TextInputWindowEx(TIWCreate create, TIWEditorArgs args) : base(create, args)
        {
        }

        public override System.Windows.Forms.Control CreateElement(ElementId id)
        {
            // Only the single kDgnEditBase id is replaced here, unlike the variable windows, which
            // replace a range.
            if (id == ElementId.kDgnEditBase)
            {
                return new TextBoxEx();
            }
            return base.CreateElement(id);
        }
	}

	/// <summary>
	/// A variable text input window that uses extended text boxes.
	/// </summary>
	public class VariableTextInputWindowEx : DragonNet.VariableTextInputWindow
    {
        /// <summary>
        /// Without editor args this form uses TIWEditorArgs.Default and Label text items, while the
        /// overload below takes editor args and uses TextBox text items.
        /// </summary>
        public VariableTextInputWindowEx(TIWCreate create, TIWElementArgs elements) : base(create, TIWEditorArgs.Default, elements, VariableTextInputWindow.TextItemType.Label)
        {
        }

        public VariableTextInputWindowEx(TIWCreate create, TIWEditorArgs args, TIWElementArgs elements) : base(create, args, elements, VariableTextInputWindow.TextItemType.TextBox)
        {
        }

        public override System.Windows.Forms.Control CreateElement(ElementId id)
        {
            // The inclusive range kDgnEditBase through kDgnEditBase + 8 covers nine ids, and each
            // gets a new TextBoxEx.
            if (id >= ElementId.kDgnEditBase && id <= ElementId.kDgnEditBase + 8)
            {
                return new TextBoxEx();
            }
            return base.CreateElement(id);
        }
    }

	public class ComboBoxInputWindowEx : DragonNet.DropDownComboBoxInputWindow
    {
        public ComboBoxInputWindowEx(TIWCreate create, TIWDropListArgs dlArgs) : base(create, dlArgs)
        {
        }

        public override System.Windows.Forms.Control CreateElement(ElementId id)
        {
            if (id == ElementId.kDgnComboBase)
            {
                // Only kDgnComboBase gets a ComboBoxEx; the base window builds every other id.
                return new ComboBoxEx();
            }
            return base.CreateElement(id);
        }
    }

	/// <summary>
	/// A variable combo box input window that uses extended combo boxes.
	/// </summary>
	public class VariableComboBoxInputWindowEx : DragonNet.VariableComboBoxInputWindow
    {
        public VariableComboBoxInputWindowEx(TIWCreate create, TIWDropListArgs args, TIWElementArgs elements) : base(create, args, elements)
        {
        }

        public override System.Windows.Forms.Control CreateElement(ElementId id)
        {
            // The inclusive range kDgnComboBase through kDgnComboBase9 each gets a new ComboBoxEx.
            if (id >= ElementId.kDgnComboBase && id <= ElementId.kDgnComboBase9)
            {
                return new ComboBoxEx();
            }
            return base.CreateElement(id);
        }
    }

    public class VariableExpressionTextInputWindowEx : VariableTextInputWindow
    {
        /// <summary>
        /// The edit element handed to the base is bound to kDgnEditBase and built from the
        /// expression args.
        /// </summary>
        public VariableExpressionTextInputWindowEx(TIWCreate create, TIWExpressionEditArgs args, TIWElementArgs elements)
            : base(create, elements, new DgnExpressionEdit(args, ElementId.kDgnEditBase))
        {
        }

        public override System.Windows.Forms.Control CreateElement(ElementId id)
        {
            // Uses the same nine-id range as VariableTextInputWindowEx but builds ExprTextBoxEx
            // controls.
            if (id >= ElementId.kDgnEditBase && id <= ElementId.kDgnEditBase + 8)
            {
                return new ExprTextBoxEx();
            }
            return base.CreateElement(id);
        }

        public static IWMessageSink GetSink(TIWExpressionEditArgs args)
        {
            // Only the TextBox and ComboBox styles have a sink; any other style falls through to
            // null, so callers must handle a null sink.
            switch (args.Style)
            {
                case NationalInstruments.TestStand.Interop.UI.ExpressionEditStyles.EditStyle_TextBox:
                    return VariableTextInputWindow.GetSink();

                case NationalInstruments.TestStand.Interop.UI.ExpressionEditStyles.EditStyle_ComboBox:
                    return VariableComboBoxInputWindow.GetSink();
            }
            return null;
        }

    }

    #region TIW Arg Types 

    public class TIWExpressionEditArgs : TIWEditorArgs
    {
        public NationalInstruments.TestStand.Interop.API.PropertyObject Context;
        public NationalInstruments.TestStand.Interop.UI.ExpressionEditStyles Style;

        public TIWExpressionEditArgs(NationalInstruments.TestStand.Interop.API.PropertyObject context, bool bSecondClickEdit, bool bMultiline)
            : base(bSecondClickEdit, bMultiline)
        {
            Context = context;
            // This constructor defaults Style to EditStyle_TextBox, which GetSink maps to the
            // variable text window's sink.
            Style = NationalInstruments.TestStand.Interop.UI.ExpressionEditStyles.EditStyle_TextBox;
        }

        public TIWExpressionEditArgs(NationalInstruments.TestStand.Interop.API.PropertyObject context,
            NationalInstruments.TestStand.Interop.UI.ExpressionEditStyles style, bool bSecondClickEdit, bool bMultiline)
            : base(bSecondClickEdit, bMultiline)
        {
            Context = context;
            Style = style;
        }
    }

    #endregion
}
