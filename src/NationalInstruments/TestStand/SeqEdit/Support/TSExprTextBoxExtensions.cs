/*
 * Adds extension methods that put a custom image on a TSExprTextBox button. The image is taken
 * either by name from the shared TSImages image list or directly, and is converted to an OLE icon
 * before the button style is changed.
 */
using System.Windows.Forms;
using System.Drawing;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public static class TSExprTextBoxExtensions
	{
		private const ExpressionEditButtonStyles TSImageButtonStyle = (ExpressionEditButtonStyles)4;

		public static void SetCustomIcon(this TSExprTextBox expressionTextBox, string imageName, int indexOrKind = 1000)
		=> SetCustomIcon(expressionTextBox, TSUtils.TSImages.ImageList.Images[imageName], indexOrKind);


		public static void SetCustomIcon(this TSExprTextBox expressionTextBox, Image customImage, int indexOrKind = 1000)
		{
			// The button is looked up by kind rather than by position, and when none matches, the
			// method returns without changing anything.
			var button = expressionTextBox.Buttons.GetItem(indexOrKind, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByKind);
			if (button != null)
			{
				button.Icon = Win32Interop.WindowsFunction.ImageToOleIcon(customImage);
				button.Style = TSImageButtonStyle;
			}
		}
	}
}
