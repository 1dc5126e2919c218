using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Specializes the UserControl to include a custom border,
	/// allows for a child control to be added
	/// </summary>    
	public class AddCustomBorderContainer : UserControl
	{
		// BackColor is handled specially to handle
		// differences in painting the background color into the child
		// control when the border is turned off in the child control
		private Color mCurrentBackColor;
		private Control mControl;
		/// <summary>
		/// The child sits inset from the top-left by this amount. UpdateControlBounds also keeps a
		/// fixed 3-pixel margin on the right and bottom for the drawn border.
		/// </summary>
		private Point mChildLocation = new Point(3, 3);

		public virtual Control ChildControl
		{
			get { return mControl; }
			// Setting null detaches the current child and attaches nothing. The new
			// child's BackColor is then copied to the container, which pushes it back to the child
			// through the BackColor override.
			set
			{
				if (mControl != value)
				{
					if (mControl != null)
					{
                        mControl.BackColorChanged -= OnControlBackColorChanged;
                        mControl.EnabledChanged -= OnControlEnabledChanged;
                        Controls.Remove(mControl);
					}

					mControl = value;
					if (mControl == null)
						return;

                    mControl.BackColorChanged += OnControlBackColorChanged;
                    mControl.EnabledChanged += OnControlEnabledChanged;

                    // The child's own border is removed so that only the single line drawn in
                    // OnPaint shows. Controls with no BorderStyle property of the BorderStyle type
                    // are left alone.
                    SetBorderStyleToNoneIfExists(mControl);

                    UpdateControlBounds();

					Controls.Add(mControl);
                    BackColor = mControl.BackColor;
				}
			}
		}

		public Point ChildLocation
		{
			get
			{
				return mChildLocation;
			}
			set
			{
				if (mChildLocation != value)
				{
					mChildLocation = value;
					UpdateControlBounds();
				}
			}
		}

        private void SetBorderStyleToNoneIfExists(Control control)
        {
            var property = control.GetType().GetProperty("BorderStyle");
            if (property?.PropertyType == typeof(BorderStyle))
            {
                property.SetValue(control, BorderStyle.None);
            }
        }

		private void OnControlBackColorChanged(object sender, EventArgs e)
		{
			// Writes to base.BackColor so the override does not push the color back to the child
			// and raise this event again.
			base.BackColor = ChildControl.BackColor;
		}

		private void OnControlEnabledChanged(object sender, EventArgs e)
		{
			if (ChildControl.Enabled)
				base.BackColor = mCurrentBackColor;
			else
				base.BackColor = SystemColors.Control;
		}

		private void UpdateControlBounds()
		{
			if (ChildControl != null)
			{
				// Example: with a container 100 by 50 and the location at (3,3), the child is 94
				// by 44. A container smaller than 6 pixels gives a negative size.
				Size s = new Size(Width - mChildLocation.X - 3, Height - mChildLocation.Y - 3);
				ChildControl.Bounds = new Rectangle(mChildLocation, s);
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				mCurrentBackColor = value;
				if (ChildControl != null)
					ChildControl.BackColor = value;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateControlBounds();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder(e.Graphics, ClientRectangle, UITheme.GridLineColor, ButtonBorderStyle.Solid);
		}
	}
}
