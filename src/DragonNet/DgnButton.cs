using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace DragonNet
{
	/// <summary>
	/// A push button at the right of a cell. It shows the first image the row's Data gives for its
	/// id, or "..." when there is none; a click raises a ButtonClick input window event.
	/// </summary>
	class DgnButton : DgnButtonBase
	{
		public DgnButton(DgnUIParent p, TIWCreate create, ElementId id) : base(p, create, id)
		{
		}

		public static void Render(TIWDrawState drawState, ElementId id, DgnButton pThis)
		{
			bool enabled = drawState.bCellEnabled && !drawState.bCtlIsReadOnly
				&& drawState.pData.GetEnabled(new TIWEnabledAttributes(drawState, id));
			PushButtonState state = !enabled ? PushButtonState.Disabled
				: (pThis != null && pThis.IsPressed) ? PushButtonState.Pressed : PushButtonState.Normal;
			TIWImageArgs images = new TIWImageArgs(drawState, id);
			drawState.pData.GetImages(images);
			Image image = images.GetFirstImage();
			if (image != null)
				ButtonRenderer.DrawButton(drawState.pdc, drawState.rc, image, Rectangle.Inflate(drawState.rc, -2, -2), false, state);
			else
				ButtonRenderer.DrawButton(drawState.pdc, drawState.rc, "...", drawState.fontSet.GetFont(FontStyle.Regular), false, state);
		}

		public static void TitleTip(TIWTitleTip tt, ElementId id, DgnButton pThis)
		{
			DgnImage.TitleTip(tt, id);
		}
	}

	/// <summary>
	/// Layout of a label followed by a button: the text gets the cell less the button.
	/// </summary>
	static class DgnTextButton
	{
		public static void GetTextRect(ref Rectangle rcCell)
		{
			rcCell.Width = Math.Max(0, rcCell.Width - DgnButtonBase.GetButtonWidth(rcCell));
		}
	}

	/// <summary>
	/// Layout of an image followed by a label: the text starts after the image.
	/// </summary>
	static class DgnImageLabel
	{
		public static void GetLabelRect(ref Rectangle rcCell)
		{
			int imageWidth = DgnImage.GetImageSize(rcCell) + 2;
			rcCell.X += imageWidth;
			rcCell.Width = Math.Max(0, rcCell.Width - imageWidth);
		}
	}
}
