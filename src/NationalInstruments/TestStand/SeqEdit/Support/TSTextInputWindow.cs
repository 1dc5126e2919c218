/*
 * Subclasses several input windows and overrides CreateElement. The override returns TestStand
 * text box, combo box, check box or expression text box controls for chosen element IDs. Every
 * other element ID is still created by the base window.
 */
using DragonNet;
using NationalInstruments.TestStand.TSDotNetControls;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class TSTextInputWindow : TextInputWindowEx
    {
        public TSTextInputWindow(TIWCreate create, TIWEditorArgs args) : base(create, args)
        {
        }

        public override Control CreateElement(ElementId id)
        {
            return (ElementId.kDgnEditBase == id) ? new TSTextBox() : base.CreateElement(id);
        }
    }

    public class TSVariableTextInputWindow : VariableTextInputWindowEx
    {
        public TSVariableTextInputWindow(TIWCreate create, TIWElementArgs elements) : base(create, elements)
        {
        }

        public TSVariableTextInputWindow(TIWCreate create, TIWEditorArgs args, TIWElementArgs elements)
            : base(create, args, elements)
        {
        }

       

        public override Control CreateElement(ElementId id)
        {
            // Any ID whose enum value lies from kDgnEdit1 through kDgnEdit9, inclusive, becomes a
            // TSTextBox.
            return ((ElementId.kDgnEdit1 <= id) && (ElementId.kDgnEdit9 >= id)) ? new TSTextBox() : base.CreateElement(id); ;
        }

    }

    public class TSComboBoxInputWindow : ComboBoxInputWindowEx
    {
        public TSComboBoxInputWindow(TIWCreate create, TIWDropListArgs dlArgs) : base(create, dlArgs)
        {
        }

        public override Control CreateElement(ElementId id)
        {
            return (ElementId.kDgnComboBase == id) ? new TSComboBox() : base.CreateElement(id); ;
        }
    }

    public class TSVariableComboBoxInputWindow : VariableComboBoxInputWindowEx
    {
        public TSVariableComboBoxInputWindow(TIWCreate create, TIWDropListArgs args, TIWElementArgs elements)
            : base(create, args, elements)
        {
        }

        public override Control CreateElement(ElementId id)
        {
            // Any ID whose enum value lies from kDgnCombo0 through kDgnCombo9, inclusive, becomes
            // a TSComboBox.
            return ((ElementId.kDgnCombo0 <= id) && (ElementId.kDgnCombo9 >= id)) ? new TSComboBox() : base.CreateElement(id); 
        }
    }


    public class TSCheckBoxInputWindow : CheckBoxInputWindow
    {
        public TSCheckBoxInputWindow(TIWCreate create) : base(create)
        {
        }
        
        public override Control CreateElement(ElementId id)
        {
            // Only kDgnCheck0 is replaced, by a TSCheckBox created with AutoSize turned off.
            return (ElementId.kDgnCheck0 == id) ? new TSCheckBox { AutoSize = false } : base.CreateElement(id);
        }
      
    }

    public class TSExpressionTextBoxInputWindow : VariableExpressionTextInputWindowEx
    {
        public TSExpressionTextBoxInputWindow(TIWCreate create, TIWExpressionEditArgs args, TIWElementArgs elements)
            : base(create, args, elements)
        {
        }

        public override Control CreateElement(ElementId id)
        {
            // Edit elements in the kDgnEdit1 through kDgnEdit9 range become expression text boxes
            // instead of plain ones.
            return ((ElementId.kDgnEdit1 <= id) && (ElementId.kDgnEdit9 >= id)) ? new TSExprTextBox() : base.CreateElement(id);
        }
    }
}
