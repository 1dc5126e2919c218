/*
 * Provides a double-buffered group box that redraws on resize, accepts transparent back colors,
 * and translates its caption when it is initialized as a TestStand control.
 */
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Custom group box with double buffered painting and auto-translation
	/// </summary>
	public class TSGroupBox : GroupBox, ITestStandControl
	{
		public TSGroupBox() : base()
		{
			DoubleBuffered = true;
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		#region ITestStandControl Members

		public void Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			Text = translator.Translate(Text);
		}

		/// <summary>
		/// The group box holds no TestStand references, so there is nothing to release.
		/// </summary>
		public void ReleaseTestStandReferences()
		{
		}
		#endregion ITestStandControl Members
	}
}
