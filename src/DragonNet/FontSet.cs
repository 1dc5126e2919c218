using System.Drawing;

namespace DragonNet
{
	class FontSet
	{
		/** Down to the essentials! <CR>
		 *  The style member can be one or more of the following FontStyle enumeration members: Bold, Italic, Regular, Strikeout, or Underline. 
		 * http://msdn2.microsoft.com/en-us/library/system.drawing.fontstyle.aspx
		 * Bold
		 * Use this member to specify a bold font. 
		 * Italic
		 * Use this member to specify an italic font. 
		 * Regular
		 * Use this member to specify a normal font. 
		 * Strikeout
		 * Use this member to specify struckout text. 
		 * Underline
		 * Use this member to specify underlined text.
		 * */
		private static short kNumFontSetFonts = 16;
		private static short kDefaultFont = 0;

		// GdiPlus
		private Font[]      m_fonts		= new Font[(int) kNumFontSetFonts];

        public  FontSet(Font font)
		{
			// Set the defaultfont to the one provided
			m_fonts[(int)kDefaultFont] = font;
		}

		/// <summary>
		/// The FontStyle value is the index. Styles are flags below 16, so every combination fits
		/// the 16 slots. Slot 0 (Regular) is the given font.
		/// </summary>
		public Font GetFont(FontStyle fStyle)
		{
			// Get the FONT, creating it as needed
			int type = (int) fStyle;
			if (null == m_fonts[type])
            {
				CreateFontType(fStyle);
			}
			return m_fonts[type];
		}


		/// <summary>
		/// Every style is built from the default font, so a style set once stays cached for this
		/// FontSet.
		/// </summary>
		private void CreateFontType(FontStyle type)
		{
			// Create a font for the passed in style using the "DefaultFont"
			// Maintains attributes of previous font style
			Font baseFont;
			baseFont = m_fonts[(int)kDefaultFont];

			// Create the new font
			m_fonts[(int) type] = new Font(baseFont, type);
		}

	}

}
