/*
 * A text cell with a configurable number of left images, right images and right buttons. Either
 * constructor builds a MultiImageTextButton around one text element, adds it, and records in
 * mTextBounds the area left for text, which TextBounds exposes. The text element is a DgnLabel or
 * an editable DgnText chosen by TextItemType, or else one supplied by the caller. The shared
 * static helper forwards all text-element messages to the DgnText handlers.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DragonNet
{
    public class VariableTextInputWindow : VariableInputWindowBase
    {
        // For inserting variables
        private Rectangle mTextBounds;
        public override Rectangle TextBounds { get { return mTextBounds; } }

        public enum TextItemType
        {
            Label = 0,
            TextBox
        }

        public VariableTextInputWindow(TIWCreate create, TIWEditorArgs args, TIWElementArgs elements, TextItemType itemType)
            : base(create)
        {
            // Label builds a DgnLabel on kDgnLabel0; TextBox builds a DgnText on kDgnEditBase with
            // the editor options from args.
            switch (itemType)
            {
                case TextItemType.Label:
                    m_multiImageTxtBtn = new MultiImageTextButton(this, create, new DgnLabel(ElementId.kDgnLabel0), elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount);
                    break;
                case TextItemType.TextBox:
                    m_multiImageTxtBtn = new MultiImageTextButton(this, create, new DgnText(args, ElementId.kDgnEditBase), elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount);
                    break;
            }

            Add(m_multiImageTxtBtn);

            // This runs after the element is created and added, and it uses the same counts that
            // were given to the MultiImageTextButton.
            InitializeRectangle(create, elements);
        }

        /// For BooleanVariableText values
        public VariableTextInputWindow(TIWCreate create, TIWElementArgs elements, DgnUIElem itemElement)
            : base(create)
        {
            m_multiImageTxtBtn = new MultiImageTextButton(this, create, itemElement, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount);
            Add(m_multiImageTxtBtn);

            InitializeRectangle(create, elements);
        }

        private void InitializeRectangle(TIWCreate create, TIWElementArgs elements)
        {
            // The full input rect is copied and then passed by ref to GetElementRects, which may
            // adjust it; the left and right rects it also returns are not stored.
            mTextBounds = new Rectangle(create.rcInput.Location, create.rcInput.Size);

            Rectangle rcLeft, rcRight;
            MultiImageTextButton.GetElementRects(ref mTextBounds, out rcLeft, out rcRight, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount);
        }

        public override System.Windows.Forms.Control CreateElement(ElementId id)
        {
            // Ids from kDgnLabel0 through kDgnSlash and from kDgnEditBase through kDgnEditLast all
            // get a plain TextBox, so labels and editors use the same control type.
            if ((ElementId.kDgnLabel0 <= id && id <= ElementId.kDgnSlash) || (ElementId.kDgnEditBase <= id && id <= ElementId.kDgnEditLast)) return (new System.Windows.Forms.TextBox());

            return base.CreateElement(id);
        }

        private static VariableInputWindowHelper sMultiTextWindowHelper = new VariableInputWindowHelper(new MultiImageTextButton.RenderTextElement(DgnText.Render),
                                                                                                        new MultiImageTextButton.TitleTipTextElement(DgnText.TitleTip),
                                                                                                        new MultiImageTextButton.IdealWidthTextElement(DgnText.IdealWidth),
                                                                                                        new MultiImageTextButton.InformationTextElement(DgnText.ElementInformation),
                                                                                                        new MultiImageTextButton.MouseChangeTextElement(DgnText.MouseChange));
        public static IWMessageSink GetSink()
        {
            return sMultiTextWindowHelper;
        }
    }
}
