/*
 * Lays out a cell as a text label with one button at its right edge. The constructor asks the data
 * object, through GetEnabled, whether each part is enabled and creates only those parts, so either
 * element field can stay null. The static sink splits the cell rect into the button rect from
 * GetRightButtonPosRect and the label rect from GetLabelRect, then forwards each part to DgnLabel
 * or DgnButton.
 */
using System;
using System.Drawing;

namespace DragonNet
{
    public class LabelButtonInputWindow : InputWindow
    {
        protected struct TId
        {
            public readonly ElementId id;
            public readonly ElementId lbl;
            public readonly ElementId btn;

            public TId(ElementId _id, ElementId _lbl, ElementId _btn)
            {
                id = _id;
                lbl = _lbl;
                btn = _btn;
            }
        }

        /// <summary>
        /// Shared element ids: id names the whole cell, lbl the label and btn the button.
        /// </summary>
        protected static TId m_TId = new TId(ElementId.kDgnLabelBtn0, ElementId.kDgnLabel0, ElementId.kDgnButtonBase);
        private DgnLabel m_lbl;
        private DgnButton m_btn;

        public LabelButtonInputWindow(TIWCreate create)
            : base(create)
        {
            // This working copy of the create args has its rcInput narrowed for the label, which
            // leaves create.rcInput intact for placing the button.
            TIWCreate ow = new TIWCreate(create);

            if (create.pProp.GetEnabled(new TIWEnabledAttributes(create, m_TId.lbl)))
            {
                GetLabelRect(ref ow.rcInput);
                m_lbl = new DgnLabel(this, ow, m_TId.lbl);

                Add(m_lbl);
            }

            if (create.pProp.GetEnabled(new TIWEnabledAttributes(create, m_TId.btn)))
            {
                // The button position comes from the original create.rcInput, not from the
                // label-narrowed ow.rcInput.
                ow.rcInput = DgnButtonBase.GetRightButtonPosRect(create.rcInput, 0);
                m_btn = new DgnButton(this, ow, m_TId.btn);

                Add(m_btn);
            }
        }
        class LabelButtonInputWindowHelper : MessageSink
        {
            internal override void Render(TIWDrawState drawState)
            {
                Rectangle rcTemp = drawState.rc;
                LabelButtonInputWindow liw = (drawState.wnd as LabelButtonInputWindow);

                // The button is drawn first in its right-hand rect. rc is then restored from
                // rcTemp, because computing the label rect from the button rect would give the
                // wrong area.
                drawState.rc = DgnButtonBase.GetRightButtonPosRect(rcTemp, 0);
                DgnButton.Render(drawState, m_TId.btn, liw == null ? null : liw.m_btn);

                drawState.rc = rcTemp;
                GetLabelRect(ref drawState.rc);
                DgnLabel.Render(drawState, m_TId.lbl, liw == null ? null : liw.m_lbl);
            }

            internal override void TitleTip(TIWTitleTip tt)
            {
                Rectangle rc = tt.rc;

                // The label area is tested first and wins. Otherwise the button rect is rebuilt
                // from the saved cell rect, since tt.rc now holds the label rect. A mouse outside
                // both areas gets no tip.
                GetLabelRect(ref tt.rc);

                if (tt.rc.Contains(tt.mouse))
                {
                    DgnLabel.TitleTip(tt, m_TId.lbl);

                    return;
                }

                tt.rc = DgnButtonBase.GetRightButtonPosRect(rc, 0);

                if (tt.rc.Contains(tt.mouse))
                {
                    LabelButtonInputWindow liw = (tt.wnd as LabelButtonInputWindow);
                    DgnButton.TitleTip(tt, m_TId.btn, liw == null ? null : liw.m_btn);
                }
            }

            // Overrides IWMessageSink::IdealWidth() to provide the width of the cell if truncated.
            internal override void IdealWidth(ref TIWIdealWidth iw)
            {
                DgnLabel.IdealWidth(ref iw, m_TId.lbl);
                // Ideal width is the label's width plus one button width; for example, a 120 pixel
                // label and a 20 pixel button give 140.
                iw.width += DgnButtonBase.GetButtonWidth(iw.rc);
            }

            // Determines what the mouse is over within the cell.
            internal override void ElementInformation(ref ElementInfoArgs args)
            {
                if (DgnButtonBase.GetRightButtonPosRect(args.DrawRect, 0).Contains(args.MouseLocation))
                {
                    args.ctlId = m_TId.btn;

                    return;
                }

                // Anything outside the button, the label included, reports the whole-cell id
                // rather than lbl.
                args.ctlId = m_TId.id;
            }

            // Handles the clicking of the contained button.
            internal override void MouseChange(MouseChangeArgs changeArgs, TIWElementArgs description)
            {
                // Only clicks on the button are forwarded, and mouse changes elsewhere in the cell
                // are ignored.
                if (changeArgs.ctlId == m_TId.btn)
                {
                    LabelButtonInputWindow liw = (changeArgs.wnd as LabelButtonInputWindow);
                    DgnButtonBase.MouseChange(changeArgs, liw == null ? null : liw.m_btn);
                }
            }
        }

        static LabelButtonInputWindowHelper sBIWHelper = new LabelButtonInputWindowHelper();
        public static IWMessageSink GetSink()
        {
            return (sBIWHelper);
        }

        public override System.Windows.Forms.Control ActiveControl
        {
            /// There is no ActiveControl for a LabelButtonInputWindow as its components are only a Label and Button
            get { return null; }
        }

        public static void GetLabelRect(ref System.Drawing.Rectangle rcCell)
        {
            DgnTextButton.GetTextRect(ref rcCell);
        }
    }
}
