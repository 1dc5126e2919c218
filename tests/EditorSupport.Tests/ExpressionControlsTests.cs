/*
 * Checks that the expression box, text box and combo box report edit commands from their selection
 * and state. One helper runs the same steps on each control: select-all is offered until all text
 * is selected, copy only once something is selected, and a disabled control offers no copy, cut or
 * paste.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSUtils;
using Xunit;

namespace EditorSupport.Tests
{
	public class ExpressionControlsTests
	{
		static void SelectAllThenDelete(Control control, IEditSupport edit)
		{
			control.Text = "Locals.Count + 1";
			Assert.True(edit.CanSelectAll());
			Assert.False(edit.CanCopy());
			edit.DoSelectAll();
			Assert.False(edit.CanSelectAll());
			Assert.True(edit.CanCopy() && edit.CanCut() && edit.CanDelete());
			// The selection is still in place here, so a false answer comes from the control being
			// disabled.
			control.Enabled = false;
			Assert.False(edit.CanCopy() || edit.CanCut() || edit.CanPaste());
		}

		[Fact]
		public void EditCommandsFollowTheSelection()
		{
			using (Form form = new Form())
			{
				var expression = new ExprTextBoxEx();
				var text = new TextBoxEx { Top = 40 };
				var combo = new ComboBoxEx { Top = 80 };
				form.Controls.Add(expression);
				form.Controls.Add(text);
				form.Controls.Add(combo);
				form.CreateControl();
				SelectAllThenDelete(expression, expression);
				SelectAllThenDelete(text, text);
				SelectAllThenDelete(combo, combo);
			}
		}
	}
}
