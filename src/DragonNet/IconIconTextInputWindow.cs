/*
 * Presents a cell as two images side by side followed by an editable text element. A single static
 * helper sink draws, title-tips and sizes cells through the static GetImageRect and GetTextRect
 * functions, so it needs no instance. The constructor uses the same functions to place the live
 * elements, which keeps the painted layout and the edited layout aligned. The text element exists
 * only when the property reports it enabled, and ActiveControl and CreateElement reach it through
 * the shared text id.
 */
using NationalInstruments.TestStand.Interop.API;
using System.Drawing;
using System.Windows.Forms;

namespace DragonNet
{
	/// <summary>
	/// Summary description for dgninputwindow.
	/// </summary>
	public class IconIconTextInputWindow : InputWindow
	{
		//===============================================
		//
		//TIWHelper implementation:
		private static IconIconTextInputWindowHelper sIconIconHelper = new IconIconTextInputWindowHelper();

		protected struct TId
		{
			public readonly ElementId id;
			public readonly ElementId image0;
			public readonly ElementId image1;
			public readonly ElementId text;
			
			public TId(ElementId _id, ElementId _image0, ElementId _image1, ElementId _text)
			{
				id = _id; image0 = _image0; image1 = _image1; text = _text;
			}
		};
		/// <summary>
		/// Ids shared by the static helper and every instance; the two images need distinct ids so
		/// that each one is rendered and created as its own element.
		/// </summary>
		protected static TId m_TId = new TId(ElementId.kDgnImageImageText0, ElementId.kDgnImageBase, ElementId.kDgnImage1, ElementId.kDgnEditBase);

		private DgnImage m_img0;
		private DgnImage m_img1;
		private DgnText m_text;

		//====================================
		private class IconIconTextInputWindowHelper : MessageSink
		{
			internal override void Render(TIWDrawState drawState)
			{
				// Draw the image
				TIWDrawState copyTIWDrawState = new TIWDrawState(drawState);
				IconIconTextInputWindow.GetImageRect(ref copyTIWDrawState.rc, 0);
				DgnImage.Render(copyTIWDrawState, IconIconTextInputWindow.m_TId.image0);

				// Shifting by one image width puts the second image directly to the right of the
				// first, the same slot GetImageRect gives for index 1.
				copyTIWDrawState.rc.X += copyTIWDrawState.rc.Width;
				DgnImage.Render(copyTIWDrawState, IconIconTextInputWindow.m_TId.image1);

				// Draw the text
				copyTIWDrawState = drawState;
				// The text rectangle is derived from the incoming drawState rather than from the
				// shifted image rectangle.
				IconIconTextInputWindow.GetTextRect(ref copyTIWDrawState.rc);
				DgnText.Render(copyTIWDrawState, IconIconTextInputWindow.m_TId.text, null);
			}

			internal override void TitleTip(TIWTitleTip tt)
			{
				IconIconTextInputWindow.GetTextRect(ref tt.rc);
				// pImw is null when the window is not this type, and in that case no text element
				// is passed.
				IconIconTextInputWindow pImw = (tt.wnd as IconIconTextInputWindow);			// We're not making calls on pImw
				DgnText.TitleTip(tt, IconIconTextInputWindow.m_TId.text, (pImw == null) ? null : pImw.m_text);
			}

			internal override void IdealWidth(ref TIWIdealWidth iw)
			{
				DgnImage.IdealWidth(ref iw, IconIconTextInputWindow.m_TId.image0);
				DgnImage.IdealWidth(ref iw, IconIconTextInputWindow.m_TId.image1);
				DgnText.IdealWidth(ref iw, IconIconTextInputWindow.m_TId.text);
			}

			internal override void ElementInformation(ref ElementInfoArgs args)
			{
				args.ctlId = IconIconTextInputWindow.m_TId.id;
			}
		};
		//===============================================
		public IconIconTextInputWindow(TIWCreate create, TIWEditorArgs args) : base(create)
		{
			// To do inputwindow child rectangles, copy the create struct
			TIWCreate copyCreate = new TIWCreate(create);

			// The image simply gets the image rect
			GetImageRect(ref copyCreate.rcInput, 0);
			m_img0 = new DgnImage(this, copyCreate, m_TId.image0);
            Add(m_img0);

			// The image simply gets the image rect
			copyCreate.rcInput = create.rcInput;
			// rcInput is reset first because GetImageRect changes the rectangle in place; without
			// the reset, the second image would be offset from the first image's rectangle instead
			// of from the cell.
			GetImageRect(ref copyCreate.rcInput, 1);
			m_img1 = new DgnImage(this, copyCreate, m_TId.image1);
            Add(m_img1);

			// The text has everything left, except the image rcInput
            if (create.pProp.GetEnabled(new TIWEnabledAttributes(create, m_TId.text)))
            {
                copyCreate.rcInput = create.rcInput;
                GetTextRect(ref copyCreate.rcInput);
                m_text = new DgnText(this, copyCreate, args, m_TId.text);
                Add(m_text);
            }
		}
        public override Control CreateElement(ElementId id)
        {
            if (id == m_TId.text)
                return new TextBox();
            else
                return base.CreateElement(id);
        }
        public override Control ActiveControl
        {
            get
            {
                return (m_text == null) ? null : m_text.ActiveControl;
            }
        }
//===============================================
		public static IWMessageSink GetSink()
		{
			return sIconIconHelper;
		}

		//===============================================
		//static methods
		public static void GetImageRect(ref Rectangle rcCell, int imageIndexFromLeft)
		{
			DgnImage.GetImageRect(ref rcCell);
			// For example, an image rect at X=100 that is 16 wide moves to X=116 for index 1.
			rcCell.X += imageIndexFromLeft * rcCell.Width;
		}

		//===============================================
		public static void GetTextRect(ref Rectangle rcCell)
		{
			Rectangle copyrcCell = rcCell;
			DgnImageLabel.GetLabelRect(ref rcCell);

			// Subtract off the image rect
			DgnImage.GetImageRect(ref copyrcCell);
			// The label rect is moved right and narrowed by one image width: a label at X=120 and
			// 200 wide, with 16-wide images, becomes X=136 and 184 wide.
			rcCell.X += copyrcCell.Width;
			rcCell.Width -= copyrcCell.Width;
		}
	}
}
