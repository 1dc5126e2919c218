/*
 * Wraps one check box as an InputWindow cell. The constructor creates one DgnCheck element and
 * registers it with Add, and CreateElement supplies the Windows Forms CheckBox for it. A shared
 * static MessageSink answers draw, width, hit-test and tooltip messages by forwarding them to the
 * static DgnCheck and DgnTwoState routines, and it gets the window from each message.
 */
using System;
using System.Windows.Forms;

namespace DragonNet
{
    public class CheckBoxInputWindow : InputWindow
    {
        private DgnTwoState m_check;

        public CheckBoxInputWindow(TIWCreate create)
            : base(create)
        {
            m_check = new DgnCheck(this, create, ElementId.kDgnCheck0);
            Add(m_check);
        }

        public override Control CreateElement(ElementId id)
        {
            // Only kDgnCheck0 gets a CheckBox; any other id falls back to the base factory.
            if (id == ElementId.kDgnCheck0)
            {
                return new CheckBox();
            }

            return base.CreateElement(id);
        }

        public override Control ActiveControl
        {
            get
            {
                return m_check.ActiveControl;
            }
        }

        #region CheckInputWindow Helper

        class CheckInputWindowHelper : MessageSink
        {
            internal override void Render(TIWDrawState drawState)
            {
                // The as-cast yields null when wnd is not a CheckBoxInputWindow, and
                // DgnCheck.Render then receives a null element.
                CheckBoxInputWindow boolWnd = (drawState.wnd as CheckBoxInputWindow);
                DgnCheck.Render(drawState, ElementId.kDgnCheck0, boolWnd == null ? null : boolWnd.m_check);
            }

            internal override void IdealWidth(ref TIWIdealWidth iw)
            {
                DgnTwoState.IdealWidth(ref iw);
            }

            internal override void ElementInformation(ref ElementInfoArgs args)
            {
                // A point inside the check box rect derived from the cell rect reports kDgnCheck0,
                // and a point anywhere else reports kDgnNone.
                if (DgnTwoState.GetDrawRect(args.DrawRect).Contains(args.MouseLocation))
                {
                    args.ctlId = ElementId.kDgnCheck0;

                    return;
                }

                args.ctlId = ElementId.kDgnNone;
            }

            internal override void TitleTip(TIWTitleTip tt)
            {
                DgnCheck.TitleTip(tt, ElementId.kDgnCheck0);
            }
        }

        static CheckInputWindowHelper sCheckHelper = new CheckInputWindowHelper();
        public static IWMessageSink GetSink()
        {
            return (sCheckHelper);
        }
        #endregion
    }
}
