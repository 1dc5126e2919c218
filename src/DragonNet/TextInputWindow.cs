/*
 * Presents a cell as a single text element that covers the whole cell rectangle. The static helper
 * paints, title-tips and sizes cells under the fixed kDgnEditBase id. The constructor always
 * creates the matching DgnText from the unchanged create data, so ActiveControl can read it
 * without a null check.
 */
using NationalInstruments.TestStand.Interop.API;
using System.Windows.Forms;

namespace DragonNet
{
	/// <summary>
	/// Summary description for dgninputwindow.
	/// </summary>
	public class TextInputWindow : InputWindow
	{
		//===============================================
		//
		//TIWHelper implementation:
		private static TextInputWindowHelper sTIWHelper = new TextInputWindowHelper();
		private DgnText m_text;

		//===========================================
		// TIWHelper implementation
		private class TextInputWindowHelper : MessageSink
		{
			internal override void Render(TIWDrawState drawState)
			{
				DgnText.Render(drawState, ElementId.kDgnEditBase, null);
			}

			internal override void TitleTip(TIWTitleTip tt)
			{
				// pImw is null when the window is not a TextInputWindow, and then no text element
				// is passed.
				TextInputWindow pImw = (tt.wnd as TextInputWindow);
				DgnText.TitleTip(tt, ElementId.kDgnEditBase, (pImw == null) ? null : pImw.m_text);
			}

			internal override void IdealWidth(ref TIWIdealWidth iw)
			{
				DgnText.IdealWidth(ref iw, ElementId.kDgnEditBase);
			}

			internal override void ElementInformation(ref ElementInfoArgs args)
			{
				args.ctlId = ElementId.kDgnEditBase;
			}
		};

		//===============================================
		public TextInputWindow(TIWCreate create, TIWEditorArgs args) :
			base (create)
		{
			// Construct the text as a TIWCreate with no margins
			m_text = new DgnText(this, create, args, ElementId.kDgnEditBase);
            Add(m_text);
		}

        public override Control CreateElement(ElementId id)
        {
           // This must match the id given to DgnText in the constructor so that element receives a
           // TextBox; other ids fall back to the base, which returns null.
           if (id == ElementId.kDgnEditBase)
                return new TextBox();
            else
                return base.CreateElement(id);
        }
        public override Control ActiveControl
        {
            get
            {
                return m_text.ActiveControl;
            }
        }

		public static IWMessageSink GetSink()
		{
			return sTIWHelper;
		}


	}
}
