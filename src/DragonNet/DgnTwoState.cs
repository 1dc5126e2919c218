using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace DragonNet
{
	public enum ToggleState
	{
		Off = 0,
		On = 1
	}

	/// <summary>
	/// A cell element with two states, read from and written to the row's Data as a numeric value
	/// (0 is off, anything else on).
	/// </summary>
	abstract class DgnTwoState : DgnUIElem
	{
		private const int GlyphSize = 13;

		/// <summary>
		/// The input window's check box for the element, if it makes one. It is not shown (the
		/// glyph is drawn); on rows whose controls write the property themselves, toggling sets it.
		/// </summary>
		private readonly CheckBox mCheckBox;

		protected DgnTwoState(DgnUIParent p, TIWCreate create, ElementId id) : base(p, create, id)
		{
			mCheckBox = p.GetInputWindow().CreateElement(id) as CheckBox;
			if (mCheckBox != null)
				mCheckBox.Visible = false;
		}

		public override Control ActiveControl
		{
			get { return mCheckBox; }
		}

		public override void Dispose()
		{
			if (mCheckBox != null)
				mCheckBox.Dispose();
			base.Dispose();
		}

		public static ToggleState GetState(Data data, TIWValueArgs args)
		{
			return data.GetNumericValue(args) != 0 ? ToggleState.On : ToggleState.Off;
		}

		/// <summary>
		/// The glyph square, at the left of the cell and centred vertically.
		/// </summary>
		public static Rectangle GetDrawRect(Rectangle rcCell)
		{
			return new Rectangle(rcCell.Left + 2, rcCell.Top + (rcCell.Height - GlyphSize) / 2, GlyphSize, GlyphSize);
		}

		public static void IdealWidth(ref TIWIdealWidth iw)
		{
			iw.width += GlyphSize + 4;
		}

		/// <summary>
		/// Flips the state unless the cell is read-only or disabled; the Data may refuse the value.
		/// </summary>
		protected void Toggle()
		{
			InputWindow window = GetInputWindow();
			Data data = GetData();
			if (window.ReadOnly || !data.GetEnabled(new TIWEnabledAttributes(new TIWBase(window), mID)))
				return;
			TIWValueArgs args = new TIWValueArgs(window);
			args.ctlId = mID;
			ToggleState state = GetState(data, args);
			if (mCheckBox != null && data.ControlsSetPropertiesDirectly)
				mCheckBox.Checked = state != ToggleState.On;
			else
				data.SetNumericValue(args, state == ToggleState.On ? 0 : 1);
			Redraw(true);
		}

		internal override bool ProcessMouseDown(PanelMouseEventArgs mouseArgs)
		{
			if (mouseArgs.EventInformation.Button == MouseButtons.Left && GetDrawRect(DrawRect).Contains(mouseArgs.EventInformation.Location))
			{
				Toggle();
				return true;
			}
			return false;
		}

		internal override void ProcessKeyDown(ref KeyEventArgs keyArgs)
		{
			if (keyArgs.KeyCode == Keys.Space && keyArgs.Modifiers == Keys.None)
			{
				Toggle();
				keyArgs.Handled = true;
			}
		}
	}

	class DgnCheck : DgnTwoState
	{
		public DgnCheck(DgnUIParent p, TIWCreate create, ElementId id) : base(p, create, id)
		{
		}

		public static void Render(TIWDrawState drawState, ElementId id, DgnTwoState pThis)
		{
			DgnUIElem.PaintBackground(drawState);
			bool on = GetState(drawState.pData, new TIWValueArgs(drawState, id, ValueContext.RenderValue)) == ToggleState.On;
			bool enabled = drawState.bCellEnabled && drawState.pData.GetEnabled(new TIWEnabledAttributes(drawState, id));
			CheckBoxState state = on ? (enabled ? CheckBoxState.CheckedNormal : CheckBoxState.CheckedDisabled)
				: (enabled ? CheckBoxState.UncheckedNormal : CheckBoxState.UncheckedDisabled);
			CheckBoxRenderer.DrawCheckBox(drawState.pdc, GetDrawRect(drawState.rc).Location, state);
			DgnUIElem.RenderFocusRect(drawState);
		}

		public static void TitleTip(TIWTitleTip tt, ElementId id)
		{
			DgnImage.TitleTip(tt, id);
		}
	}
}
