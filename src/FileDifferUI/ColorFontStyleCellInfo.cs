/*
 * Holds one cell's background color, foreground color and font style as plain settable values.
 * Whatever a constructor is not given comes from the system window colors and a regular font, so
 * the no-argument form looks like ordinary window text.
 */
using System.Drawing;

namespace FileDifferUI
{
    //-----------------------------------------------------------------
    public class ColorFontStyleCellInfo
    {
        private Color mBGColor;
        private Color mFGColor;
        private FontStyle mFontStyle;

        public Color BGColor
        {
            get { return mBGColor;  }
            set { mBGColor = value; }
        }

        public Color FGColor
        {
            get { return mFGColor;  }
            set { mFGColor = value; }
        }

        public FontStyle FontStyle
        {
            get { return mFontStyle;  }
            set { mFontStyle = value; }
        }

        public ColorFontStyleCellInfo()
        {
            mFGColor = SystemColors.WindowText;
            mBGColor = SystemColors.Window;
            mFontStyle = FontStyle.Regular;
        }

        /// <summary>
        /// Only the background falls back to SystemColors.Window here, so cells differ from plain
        /// text by color and style alone.
        /// </summary>
        public ColorFontStyleCellInfo(Color fgColor, FontStyle fontStyle)       
        {
            mBGColor = SystemColors.Window;
            mFGColor = fgColor;
            mFontStyle = fontStyle;
        }

        public ColorFontStyleCellInfo(Color bgColor, Color fgColor, FontStyle fontStyle)
        {
            mBGColor = bgColor;
            mFGColor = fgColor;
            mFontStyle = fontStyle;
        }
    }
}
