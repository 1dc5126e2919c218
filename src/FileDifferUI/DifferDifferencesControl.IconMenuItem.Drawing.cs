/*
 * Owner-draws menu items that show an icon, or a small colored swatch when there is no icon, to
 * the left of the item text. OnMeasureItem and OnDrawItem both use the icon size (16 by 16 when
 * mIcon is null) and the text size from MeasureMenuText, so the space reserved and the space
 * painted follow the same layout: a 2-pixel margin, the icon, a 4-pixel gap, then the text. The
 * DifferInputWindowType enumeration is declared alongside.
 */
namespace FileDifferUI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class DifferDifferencesControl : UserControl
    {
        public partial class IconMenuItem : MenuItem
        {
            /// <summary>
            /// Measures with Control.DefaultFont, the same font OnDrawItem draws with. Only the
            /// first '&amp;' is removed, because the drawn text shows it as an underline rather
            /// than a character, so "Op&amp;en" is measured as "Open".
            /// </summary>
            private Size MeasureMenuText(Graphics g, string text)
            {
                int index = text.IndexOf('&');
                /* Do not remove the shortcut if the item starts with '&' */
                if (index > 0)
                {
                    text = text.Remove(index, 1);
                }
                return g.MeasureString(text, Control.DefaultFont).ToSize();
            }

            protected override void OnMeasureItem(MeasureItemEventArgs e)
            {
                base.OnMeasureItem(e);

                Size iconSize, textSize;
                if (mIcon != null)
                {
                    iconSize = mIcon.Size;
                }
                else
                {
                    iconSize = new Size(16, 16);
                }
                textSize = MeasureMenuText(e.Graphics, Text);


                Size checkSize = SystemInformation.MenuCheckSize;
                // Width is 2 + icon + 4 + text + 2 minus the system menu check size; with a
                // 16-pixel icon, 80-pixel text and a 13-pixel check size this gives 2 + 16 + 4 +
                // 80 + 2 - 13 = 91.
                e.ItemWidth = 2 + iconSize.Width + 4 + textSize.Width + 2 - checkSize.Width;
                // Height is the taller of text and icon plus 2 pixels above and below, so 15-pixel
                // text beside the default 16-pixel icon gives 2 + 16 + 2 = 20.
                e.ItemHeight = 2 + Math.Max(textSize.Height, iconSize.Height) + 2;
            }

            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                base.OnDrawItem(e);


                int iconLeft, textLeft, textTop;
                int itemHeight = 0;

                Size iconSize;
                if (mIcon != null)
                {
                    iconSize = mIcon.Size;
                }
                else
                {
                    iconSize = new Size(16, 16);
                }
                Size textSize = MeasureMenuText(e.Graphics, Text);


                // The layout is recomputed here from the same sizes as OnMeasureItem, and the
                // actual bounds height is used for vertical centering.
                itemHeight = e.Bounds.Bottom - e.Bounds.Top;

                bool isHighlighted = ((e.State & DrawItemState.Selected) != 0);
                bool isGrayed = ((e.State & DrawItemState.Grayed) != 0);

                Brush backBrush, textBrush;
                if (isHighlighted)
                {
                    backBrush = SystemBrushes.Highlight;
                    textBrush = SystemBrushes.HighlightText;
                }
                else
                {
                    backBrush = SystemBrushes.Menu;
                    textBrush = SystemBrushes.FromSystemColor(SystemColors.MenuText);
                }
                // Grayed overrides the text brush even when the item is highlighted; only the
                // background follows the selection state.
                if (isGrayed)
                {
                    textBrush = SystemBrushes.ControlDark;
                }

                // The background is filled first so that the text and icon painted afterwards land
                // on top of it.
                e.Graphics.FillRectangle(backBrush, e.Bounds);

                iconLeft = e.Bounds.Left + 2;
                textLeft = iconLeft + iconSize.Width + 4;
                // Text is centered vertically, and integer division rounds the offset down: a
                // 20-pixel item with 15-pixel text puts the text 2 pixels below the top.
                textTop = e.Bounds.Top + (itemHeight - textSize.Height) / 2;
                StringFormat textFormat = new StringFormat(StringFormat.GenericDefault);
                // Show turns the '&' in Text into an underline on the next character, which is why
                // MeasureMenuText leaves it out of the measured width.
                textFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                // For a grayed item that is not highlighted, and only when the menu and control
                // colors match, a light copy offset one pixel right and down is drawn under the
                // gray text, which gives an etched look.
                if (isGrayed && !isHighlighted)
                {
                    if (SystemColors.Control.ToArgb() == SystemColors.Menu.ToArgb())
                    {
                        e.Graphics.DrawString(Text, Control.DefaultFont, SystemBrushes.ControlLightLight, textLeft + 1, textTop + 1, textFormat);
                    }
                }
                e.Graphics.DrawString(Text, Control.DefaultFont, textBrush, textLeft, textTop, textFormat);

                if (mIcon != null)
                {
                    e.Graphics.DrawIcon(mIcon, e.Bounds.Left + 2, e.Bounds.Top + (itemHeight - iconSize.Height) / 2);
                }
                else if (mFileBGColor != Color.Empty)
                {
                    // With no icon, a non-empty mFileBGColor is shown as a 14 by 14 swatch 4
                    // pixels in from the left and centered against the 16-pixel default icon
                    // height. It is then outlined in the gray text color, and the brush and pen
                    // are disposed right after use.
                    Brush brush = new SolidBrush(mFileBGColor);
                    e.Graphics.FillRectangle(brush, e.Bounds.Left + 2 + 2, e.Bounds.Top + (itemHeight - iconSize.Height) / 2, 14, 14);
                    brush.Dispose();

                    Pen pen1 = new Pen(SystemColors.GrayText);
                    e.Graphics.DrawRectangle(pen1, e.Bounds.Left + 2 + 2, e.Bounds.Top + (itemHeight - iconSize.Height) / 2, 14, 14);
                    pen1.Dispose();
                }
            }
        }

        /// <summary>
        /// Members take implicit values in declaration order, starting with None as 0, so
        /// reordering them changes their numeric values.
        /// </summary>
        public enum DifferInputWindowType
        {
            None,
            TextInputWindow,
            SingleLineTextInputWindow,
            IconTextInputWindow,
            IconTextIconInputWindow,
            LabelButtonInputWindow,
            DropDownComboBoxInputWindow,
            DrowDownComboBoxButtonInputWindow,
            IconTextButtonInputWindow,
            TextButtonInputWindow
        }
    }
}
