/*
 * Menu item drawn by its owner that holds an icon and a file background color for that drawing;
 * the item owns the icon and disposes it together with itself.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FileDifferUI {
    public partial class DifferDifferencesControl {
        public partial class IconMenuItem : MenuItem {
            private const int MENU_PADDING = 2;
            private Icon mIcon;
            /// <summary>
            /// Color.Empty means no file color has been assigned.
            /// </summary>
            private Color mFileBGColor = Color.Empty;

            public IconMenuItem(string text, System.EventHandler onClick)
                : base(text, onClick) {
                // OwnerDraw makes Windows Forms raise MeasureItem and DrawItem for this item
                // instead of drawing it natively.
                OwnerDraw = true;
            }

            protected override void Dispose(bool disposing) {
                // The icon is released only on explicit disposal, and base disposal runs even if
                // releasing the icon throws.
                try {
                    if (disposing) {
                        if (mIcon != null) {
                            mIcon.Dispose();
                        }
                    }
                }
                finally {
                    base.Dispose(disposing);
                }
            }

            public Icon Icon {
                set { mIcon = value; }
                get { return mIcon; }
            }

            public Color FileBGColor {
                set { mFileBGColor = value; }
                get { return mFileBGColor; }
            }
        }
    }
}
