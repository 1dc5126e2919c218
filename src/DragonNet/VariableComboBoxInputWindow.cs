/*
 * A drop-down combo cell with a variable number of left images, right images and right buttons.
 * The constructor wraps a DgnDropDownCombo built from the drop list in a MultiImageTextButton
 * sized by the TIWElementArgs counts, then records the text area for TextBounds. Its shared
 * VariableInputWindowHelper is built with DgnDropDownCombo's static handlers, so messages for the
 * text part of the cell go to the combo code.
 */
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls.Ax;

namespace DragonNet
{
    public class VariableComboBoxInputWindow : VariableInputWindowBase
    {
        // For inserting variables
        private Rectangle mTextBounds;
        public override Rectangle TextBounds { get { return mTextBounds; } }

        public VariableComboBoxInputWindow(TIWCreate create, TIWDropListArgs args, TIWElementArgs elements)
            : base(create)
        {
            m_multiImageTxtBtn = new MultiImageTextButton(this, create, new DgnDropDownCombo(args), elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount);
            mTextBounds = new Rectangle(create.rcInput.Location, create.rcInput.Size);

            Rectangle rcLeft, rcRight;
            // mTextBounds starts as the full input rect and is passed by ref, so TextBounds
            // reports whatever rect GetElementRects leaves for the text after the image and button
            // counts.
            MultiImageTextButton.GetElementRects(ref mTextBounds, out rcLeft, out rcRight, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount);

            Add(m_multiImageTxtBtn);
        }

        public override Control CreateElement(ElementId id)
        {
            // Only kDgnComboBase satisfies both bounds, and it gets an AxTSComboBox.
            if (ElementId.kDgnComboBase <= id && id <= ElementId.kDgnComboBase) return (new AxTSComboBox());

            return base.CreateElement(id);
        }

        private static VariableInputWindowHelper sMultiComboWindowHelper = new VariableInputWindowHelper(new MultiImageTextButton.RenderTextElement(DgnDropDownCombo.Render),
                                                                                                         new MultiImageTextButton.TitleTipTextElement(DgnDropDownCombo.TitleTip),
                                                                                                         new MultiImageTextButton.IdealWidthTextElement(DgnDropDownCombo.IdealWidth),
                                                                                                         new MultiImageTextButton.InformationTextElement(DgnDropDownCombo.ElementInformation),
                                                                                                         new MultiImageTextButton.MouseChangeTextElement(DgnDropDownCombo.MouseChange));
        public static IWMessageSink GetSink()
        {
            return sMultiComboWindowHelper;
        }
    }
}
