/*
 * Presents a cell as a drop-down combo. The constructor builds one DgnDropDownCombo from the
 * create args and the item list in TIWDropListArgs, then adds it to the window. CreateElement puts
 * a TestStand AxTSComboBox in place of the combo's base element. One static MessageSink sends
 * render, tooltip, width, hit-test and mouse messages to the static DgnDropDownCombo handlers,
 * keyed by DgnDropDownCombo.m_TId.id. Each window's data reaches those handlers only through the
 * wnd field of the message.
 */
using NationalInstruments.TestStand.Interop.Controls.Ax;
using NationalInstruments.TestStand.Interop.API;

namespace DragonNet
{
    public class DropDownComboBoxInputWindow : InputWindow
    {
        private DgnDropDownCombo m_ddc;

        public DropDownComboBoxInputWindow(TIWCreate create, TIWDropListArgs dlArgs)
            : base(create)
        {
            m_ddc = new DgnDropDownCombo(this, create, dlArgs);
            Add(m_ddc);
        }

        public override System.Windows.Forms.Control CreateElement(ElementId id)
        {
            if (id == ElementId.kDgnComboBase)
            {   // replace the default button (DgnTextButton) with a TSComboBox
                // note that even though the item we're creating  is still classed as a button,
                // the same button is used to change the colour of the cell, etc..
                return new AxTSComboBox();
            }

            return base.CreateElement(id);
        }

        public override System.Windows.Forms.Control ActiveControl
        {
            get { return m_ddc.ActiveControl; }
        }

        class DropDownComboBoxInputWindowHelper : MessageSink
        {
            internal override void Render(TIWDrawState drawState)
            {
                // If wnd is not this window type, the cast gives null and the element passed on is
                // null too; TitleTip and MouseChange below follow the same pattern.
                DropDownComboBoxInputWindow inputWindow = (drawState.wnd as DropDownComboBoxInputWindow);
                DgnDropDownCombo.Render(drawState, DgnDropDownCombo.m_TId.id, inputWindow == null ? null : inputWindow.m_ddc);
            }

            internal override void TitleTip(TIWTitleTip tt)
            {
                DropDownComboBoxInputWindow inputWindow = (tt.wnd as DropDownComboBoxInputWindow);
                DgnDropDownCombo.TitleTip(tt, DgnDropDownCombo.m_TId.id, inputWindow == null ? null : inputWindow.m_ddc);
            }

            internal override void IdealWidth(ref TIWIdealWidth iw)
            {
                // Width and hit-testing need no window instance, so only the message and the
                // element id are passed.
                DgnDropDownCombo.IdealWidth(ref iw, DgnDropDownCombo.m_TId.id);
            }

            internal override void ElementInformation(ref ElementInfoArgs args)
            {
                DgnDropDownCombo.ElementInformation(ref args, DgnDropDownCombo.m_TId.id);
            }

            internal override void MouseChange(MouseChangeArgs changeArgs, TIWElementArgs description)
            {
                DropDownComboBoxInputWindow ddcWindow = (changeArgs.wnd as DropDownComboBoxInputWindow);
                DgnDropDownCombo.MouseChange(changeArgs, ddcWindow == null ? null : ddcWindow.m_ddc);
            }
        }


        /// <summary>
        /// One sink object serves every DropDownComboBoxInputWindow, and GetSink hands out that
        /// same instance.
        /// </summary>
        static DropDownComboBoxInputWindowHelper sHelper = new DropDownComboBoxInputWindowHelper();
        public static IWMessageSink GetSink()
        {
            return (sHelper);
        }
    }
}
