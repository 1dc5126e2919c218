/*
 * Shows 16-pixel icons from a data object's image list in a cell and reports left clicks on them
 * as IconClick. Render asks Data.GetImages for an image list and indices, then draws each index at
 * the same spot, either normally or grayed for a disabled cell or element. If an index is not
 * valid it draws the system error icon in their place. The other static helpers give the ideal
 * width, image rectangles and a tooltip built from the data's string value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.UI;

namespace DragonNet
{
    internal class DgnImage : DgnUIElem
    {
        /// <summary>
        /// Pixel size of each drawn image; it also sets the width added by IdealWidth and the steps
        /// used by the position helpers.
        /// </summary>
        internal const int ImageSize = 16;

        public DgnImage(DgnUIParent p, TIWCreate create, ElementId id) : base(p, create, id) { }

        public override Control ActiveControl
        {
            get { return null; }
        }

        internal override bool ProcessMouseDown(PanelMouseEventArgs mouseArgs)
        {
            if (mouseArgs.EventInformation.Button == MouseButtons.Left)
            {
                OnInputWindowEvent(this, EventType.IconClick, mouseArgs.EventInformation);
                Redraw(true);
            }

            // Always true, so default processing is suppressed for any button, not just the left
            // one.
            return true;    // Prevent default processing of entire mouse down event.
        }

        public static void Render(TIWDrawState drawState, ElementId id)
        {
            Graphics g = drawState.pdc;
            Rectangle rc = drawState.rc;

            DgnUIElem.PaintBackground(drawState);

            TIWImageArgs ia = new TIWImageArgs(drawState, id);
            drawState.pData.GetImages(ia);
            // Skips drawing when the data supplies no image list or the cell has no width, since
            // GetImageSize returns the smaller of 16 and the width.
            if (ia.ImageList != null && GetImageSize(rc) > 0)
            {
                bool badImageIndex = false;

                // Centers vertically: a cell 20 high gives (20-16)/2=2, so Y moves down 2; a cell
                // 19 high gives 1.5, which rounds up to 2.
                rc.Y += (int)Math.Ceiling((rc.Height - ImageSize) / 2.0);
                if (drawState.bCellEnabled && drawState.pData.GetEnabled(new TIWEnabledAttributes(drawState, id)))
                {
                    try
                    {
                        // Every index is drawn at the same left and top, so several indices stack
                        // on top of each other.
                        foreach (int imageIndex in ia.ImageIndices)
                        {
                            ia.ImageList.Draw(g, rc.Left, rc.Top, ImageSize, ImageSize, imageIndex);
                        }
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // A bad index ends the loop, so any later indices are not drawn.
                        badImageIndex = true;
                    }
                }
                else
                {
                    try
                    {
                        foreach (int imageIndex in ia.ImageIndices)
                        {
                            ControlPaint.DrawImageDisabled(g, ia.ImageList.Images[imageIndex],
                                rc.Left, rc.Top, drawState.bgColor);
                        }
                    }
                    catch (ArgumentException)
                    {
                        badImageIndex = true;
                    }
                }

                if (badImageIndex)
                {
                    // The error icon is scaled into the cell rectangle, after its Y has already
                    // been moved for centering.
                    g.DrawIcon(SystemIcons.Error, rc);
                }
            }
        }

        public static void IdealWidth(ref TIWIdealWidth iw, ElementId id)
        {
            // The base image id reserves 17 pixels, one more than the image, and any other id
            // reserves exactly 16.
            if (id == ElementId.kDgnImageBase)
                iw.width += 17;
            else
                iw.width += ImageSize;
        }

        public static int GetImageSize(Rectangle rc)
        {
            return Math.Min(ImageSize, rc.Width);
        }

        public static void GetImageRect(ref Rectangle rcCell)
        {
            // A cell 10 wide gives an image rectangle 10 wide, starting one pixel in from the
            // cell's left edge.
            rcCell.Width = GetImageSize(rcCell);
            rcCell.X += 1;
        }

        public static void GetImageRect(ref Rectangle rcCell, int imageIndexFromLeft)
        {
            GetImageRect(ref rcCell);
            // Example: imageIndexFromLeft=2 in a cell at least 16 wide gives X = cell X + 1 + 32.
            rcCell.X += imageIndexFromLeft * rcCell.Width;
        }

        public static Rectangle GetRightImagePosRect(Rectangle rcInput, int imageIndexFromRight)
        {
            Rectangle rc = rcInput;

            // Example: rcInput X=0, Width=100, imageIndexFromRight=0 gives X=84 and Width=16, the
            // last 16 pixels of the cell.
            rc.X = rc.Right - (imageIndexFromRight + 1) * ImageSize;
            rc.Width = rcInput.Right - rc.Left - imageIndexFromRight * ImageSize;

            rc.X = Math.Max(rc.Left, rcInput.Left);

            return rc;
        }

        public static void TitleTip(TIWTitleTip titleTip, ElementId id)
        {
            // The tip stays hidden unless a tip window exists and the data returns a non-empty
            // string.
            titleTip.bShow = false;
            if (titleTip.pTitleTip != null)
            {
                TIWValueArgs args = new TIWValueArgs(titleTip, id, ValueContext.ToolTipValue);
                string s = titleTip.pData.GetStringValue(args);
                titleTip.pTitleTip.Font = titleTip.pFontSet.GetFont(FontStyle.Regular);
                // The data can switch args.ValueContext to ToolTipValue_ShowAtCursor during
                // GetStringValue to ask for the tip at the cursor.
                titleTip.bShowAtCursor = args.ValueContext == ValueContext.ToolTipValue_ShowAtCursor;
                titleTip.bForceShow = true;
                titleTip.pTipText = s;
                titleTip.bShow = !string.IsNullOrEmpty(s);
            }
        }
    }
}
