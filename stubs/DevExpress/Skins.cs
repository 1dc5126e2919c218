// Stand-in for the commercial suite's skins and look-and-feel (DevExpress.Skins, .Skins.Info, .LookAndFeel,
// .LookAndFeel.Design; can't be had here): skins are registered and chosen by name only; the one skin element the
// code reads, "CheckBox", is a strip of check box images drawn with the system's check box painter.
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins.Info;
using DevExpress.Utils;

namespace DevExpress.Skins
{
	public class SkinManager
	{
		public static SkinManager Default { get; } = new SkinManager();
		internal readonly List<string> SkinNames = new List<string>();
		public void RegisterSkin(SkinBlobXmlCreator creator) { SkinNames.Add(creator.SkinName); }
	}

	public class SkinImage
	{
		readonly ImageCollection mImages;
		internal SkinImage(ImageCollection images) { mImages = images; }
		public ImageCollection GetImages() { return mImages; }
	}

	public class SkinElement
	{
		internal SkinElement(SkinImage image, SkinImage glyph) { Image = image; Glyph = glyph; }
		public SkinImage Image { get; }
		public SkinImage Glyph { get; }
	}

	public class Skin
	{
		public SkinElement this[string name] => name == "CheckBox" ? new SkinElement(new SkinImage(CheckBoxImages()), null) : null;

		/// <summary>Unchecked, checked and mixed, each as normal, hot, pressed and disabled.</summary>
		static ImageCollection CheckBoxImages()
		{
			var images = new ImageCollection();
			foreach (ButtonState check in new[] { ButtonState.Normal, ButtonState.Checked, ButtonState.Checked })
			{
				bool mixed = images.Images.Count == 8;
				foreach (ButtonState state in new[] { ButtonState.Normal, ButtonState.Normal, ButtonState.Pushed, ButtonState.Inactive })
				{
					var bitmap = new Bitmap(13, 13);
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						if (mixed)
							ControlPaint.DrawMixedCheckBox(g, 0, 0, 13, 13, check | state | ButtonState.Flat);
						else
							ControlPaint.DrawCheckBox(g, 0, 0, 13, 13, check | state | ButtonState.Flat);
					}
					images.Images.Add(bitmap);
				}
			}
			return images;
		}
	}

	public static class EditorsSkins
	{
		public static Skin GetSkin(UserLookAndFeel lookAndFeel) { return new Skin(); }
	}
}

namespace DevExpress.Skins.Info
{
	public class SkinBlobXmlCreator
	{
		public SkinBlobXmlCreator(string skinName, string resourcePath, Assembly assembly, string baseSkinName) { SkinName = skinName; }
		public string SkinName { get; }
	}
}

namespace DevExpress.LookAndFeel
{
	public class UserLookAndFeel
	{
		public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
		internal string SkinName { get; private set; }
		public void SetSkinStyle(string skinName) { SkinName = skinName; }
	}
}

namespace DevExpress.LookAndFeel.Design
{
	public static class ApplicationSettingsHelper
	{
		/// <summary>Runs the caller's skin registration; there are no stored look-and-feel settings to load here.</summary>
		public static void LoadSettings(MethodInvoker registerSkins) { registerSkins?.Invoke(); }
	}
}
