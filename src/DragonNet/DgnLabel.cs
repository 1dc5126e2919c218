/*
 * A display-only text element with no editing control; drawing, tooltip and width all go to
 * DgnText's static helpers.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;

namespace DragonNet
{
    class DgnLabel : DgnUIElem
    {
        public DgnLabel(ElementId id) : base(id) {}

        public DgnLabel(DgnUIParent p, TIWCreate create, ElementId id) : base(p, create, id) {}

        public override Control ActiveControl
        {
            get { return null; }
        }

        public static void Render(TIWDrawState ds, ElementId id, DgnLabel pLabel)
        {
            DgnText.Render(ds, id, pLabel);
        }

        public static void TitleTip(TIWTitleTip tt, ElementId id)
        {
            // Passing null means an open editor can never suppress the tip; only the mouse
            // position and the tip window decide it.
            DgnText.TitleTip(tt, id, null);
        }

        public static void IdealWidth(ref TIWIdealWidth iw, ElementId id)
        {
            DgnText.IdealWidth(ref iw, id);
        }
    }
}
