/*
 * Presents a cell as one image followed by an editable text element. The static helper paints and
 * measures cells through the static GetImageRect and GetTextRect, and the constructor uses the
 * same functions to place the live DgnImage and DgnText, so both share one layout. The text
 * element is created only when the property enables it; otherwise ActiveControl is null and the
 * window holds only its image.
 */
using NationalInstruments.TestStand.Interop.API;
using System.Drawing;
using System.Windows.Forms;

namespace DragonNet
{
	/// <summary>
	/// Summary description for dgninputwindow.
	/// </summary>
	public class IconTextInputWindow : InputWindow
	{
		//===============================================
		//
		//TIWHelper implementation:
		private static IconTextInputWindowHelper sHelper = new IconTextInputWindowHelper();

		protected struct TId
		{
			public readonly ElementId id;
			public readonly ElementId image;
			public readonly ElementId text;

			public TId(ElementId _id, ElementId _image, ElementId _text)
			{
				id = _id; image = _image; text = _text;
			}
		};
		/// <summary>
		/// Ids used by both the static helper and the instances, so rendering and element creation
		/// agree on which id is the image and which is the text.
		/// </summary>
		protected static TId m_TId = new TId(ElementId.kDgnImageText0, ElementId.kDgnImageBase, ElementId.kDgnEditBase);
		private DgnImage m_img;
		private DgnText m_txt;

		//====================================
		private class IconTextInputWindowHelper : MessageSink
		{
			internal override void Render(TIWDrawState drawState)
			{
				// The cell rectangle is saved because GetImageRect changes it in place; it is
				// restored before the text rectangle is computed.
				Rectangle origRect = drawState.rc;

				// Draw the image
				TIWDrawState copyTIWDrawState = new TIWDrawState(drawState);
				IconTextInputWindow.GetImageRect(ref copyTIWDrawState.rc);
				DgnImage.Render(copyTIWDrawState, IconTextInputWindow.m_TId.image);

				// Draw the text
				copyTIWDrawState.rc = origRect;
				IconTextInputWindow.GetTextRect(ref copyTIWDrawState.rc);
				DgnText.Render(copyTIWDrawState, IconTextInputWindow.m_TId.text, null);
			}

			internal override void TitleTip(TIWTitleTip tt)
			{
				IconTextInputWindow.GetTextRect(ref tt.rc);
				IconTextInputWindow pImw = (tt.wnd as IconTextInputWindow);			// We're not making calls on pImw
				// A null element is passed when the window is not this type.
				DgnText.TitleTip(tt, IconTextInputWindow.m_TId.text, (pImw == null) ? null : pImw.m_txt);
			}

			internal override void IdealWidth(ref TIWIdealWidth iw)
			{
				DgnImage.IdealWidth(ref iw, IconTextInputWindow.m_TId.image);
				DgnText.IdealWidth(ref iw, IconTextInputWindow.m_TId.text);
			}

			internal override void ElementInformation(ref ElementInfoArgs args)
			{
				args.ctlId = IconTextInputWindow.m_TId.id;
			}
		};
		//===============================================
		public IconTextInputWindow(TIWCreate create, TIWEditorArgs args) : base(create)
		{
			// The image simply gets the image rect
			TIWCreate copyCreate = new TIWCreate(create);
			GetImageRect(ref copyCreate.rcInput);
			m_img = new DgnImage(this, copyCreate, m_TId.image);
            Add(m_img);

			// The text has everything left, except the image rcInput
            if (create.pProp.GetEnabled(new TIWEnabledAttributes(create, m_TId.text)))
            {
                // A fresh copy of create is taken because copyCreate.rcInput already holds the
                // image rectangle.
                copyCreate = new TIWCreate(create);
                GetTextRect(ref copyCreate.rcInput);
                m_txt = new DgnText(this, copyCreate, args, m_TId.text);
                Add(m_txt);
            }
		}
        public override Control CreateElement(ElementId id)
        {
            // Only the text id gets a TextBox; every other id falls back to the base, which
            // returns null.
            if (id == m_TId.text)
                        return new TextBox();
            else
                return base.CreateElement(id);
        }
        public override Control ActiveControl
        {
            get
            {
                // Returns null when the text element was not created because the property disabled it.
                return (m_txt == null) ? null : m_txt.ActiveControl;
            }
        }

		//===============================================
		public static IWMessageSink GetSink()
		{
			return sHelper;
		}

		//===============================================
		//static methods
		public static void GetImageRect(ref Rectangle rcCell)
		{
			DgnImage.GetImageRect(ref rcCell);
		}

		//====================================
		public static void GetTextRect(ref Rectangle rcCell)
		{
			// The text rect comes straight from the label rect with no extra offset, unlike the
			// two-image window, which shifts its text past an image width.
			DgnImageLabel.GetLabelRect(ref rcCell);
		}
	}
}
