/*
 * Shows a borderless popup, kept out of the taskbar, with a message, a severity icon and a close
 * button, placed next to a control or at the mouse. The caller sets Message, MessageType,
 * Placement and timing before showing. OnLoad then picks the icon and computes the screen
 * position; OnShown hooks the owner's Move and VisibleChanged events and starts the auto-close
 * timer; OnClosed unhooks them. The popup closes on timeout, Escape, the close button or when the
 * owner is hidden, and it follows the owner as it moves. Hovering over the content pauses the
 * timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using Button = System.Windows.Forms.Button;
using Clipboard = System.Windows.Forms.Clipboard;
using Label = System.Windows.Forms.Label;
using TableLayoutPanel = System.Windows.Forms.TableLayoutPanel;
using Timer = System.Windows.Forms.Timer;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class ToastMessageControl : Form
	{
		private readonly Timer mCloseFormTimer;
		/// <summary>
		/// Owner position at the last move, the baseline for shifting the popup by the same amount.
		/// </summary>
		private Point mOwnerWindowTopLeft;
		/// <summary>
		/// Auto-close delay in milliseconds; zero or less turns auto-close off.
		/// </summary>
		private int mTimeToWaitBeforeAutomaticallyClosing = 5000;

		public ToastMessageControl(Control relativeTo)
		{
			InitializeComponent();

			RelativeTo = relativeTo;

			// Default placement is directly under the reference control, with left edges aligned.
			Placement = Placement.BelowBottomLeft;

			// Adding the timer to components ties its disposal to the form's Dispose.
			mCloseFormTimer = new Timer(components);
			mCloseFormTimer.Interval = mTimeToWaitBeforeAutomaticallyClosing;
			mCloseFormTimer.Tick += OnCloseFormTimerTick;

			mTableLayoutPanel.MouseEnter += OnTableLayoutPanelMouseEnter;
			mTableLayoutPanel.MouseLeave += OnTableLayoutPanelMouseLeave;
		}

		public string Message
		{
			get => mMessageLabel.Text;
			set => mMessageLabel.Text = value;
		}

		public MessageType MessageType { get; set; }

		public Placement Placement { get; set; }

		public Control RelativeTo { get; }

		public int CustomLeft { get; set; }

		public int CustomTop { get; set; }

		/// <summary>
		/// A non-positive value disables auto-close but leaves the timer interval untouched,
		/// because a Windows Forms timer rejects an interval below 1.
		/// </summary>
		public int TimeToWaitBeforeClosing
		{
			get => mTimeToWaitBeforeAutomaticallyClosing;
			set
			{
				mTimeToWaitBeforeAutomaticallyClosing = value;
				if (mTimeToWaitBeforeAutomaticallyClosing > 0)
					mCloseFormTimer.Interval = mTimeToWaitBeforeAutomaticallyClosing;
			}
		}

		/// <summary>
		/// Icon and position are set here rather than in the constructor, so the properties the
		/// caller assigns after construction are used.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			SetIcon();
			PlacePopup();
		}

		/// <summary>
		/// Any MessageType other than the three handled gets no image, so the picture column is
		/// hidden.
		/// </summary>
		private void SetIcon()
		{
			switch (MessageType)
			{
				case MessageType.Information:
					mPictureBox.BackColor = UITheme.InformationColor;
					mPictureBox.Image = TSImages.ImageList.Images[@"NI_Analyzer\SeverityInformation.ico"];
					break;
				case MessageType.Error:
					mPictureBox.BackColor = UITheme.ErrorColor;
					mPictureBox.Image = TSImages.ImageList.Images[@"NI_Analyzer\SeverityError.ico"];
					break;
				case MessageType.Warning:
					mPictureBox.BackColor = UITheme.WarningColor;
					mPictureBox.Image = TSImages.ImageList.Images[@"NI_Analyzer\SeverityWarning.ico"];
					break;
				default:
					mPictureBox.BackColor = UITheme.InformationColor;
					mPictureBox.Image = null;
					break;
			}

			mPictureBox.Visible = mPictureBox.Image != null;
		}

		/// <summary>
		/// Ctrl+C must be pressed with Control alone; with Shift or Alt added, nothing is copied.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape)
			{
				Close();
				return;
			}
			if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
			{
				Clipboard.SetText(Message);
			}
		}

		private void OnTableLayoutPanelMouseEnter(object sender, EventArgs e)
		{
			mCloseFormTimer.Stop();
		}

		/// <summary>
		/// Moving from the panel onto one of its child controls also raises MouseLeave. The cursor
		/// test keeps the timer stopped in that case and restarts it only once the cursor is really
		/// outside.
		/// </summary>
		private void OnTableLayoutPanelMouseLeave(object sender, EventArgs e)
		{
			var point = mTableLayoutPanel.PointToClient(Cursor.Position);
			if (!mTableLayoutPanel.Bounds.Contains(point) && mTimeToWaitBeforeAutomaticallyClosing > 0)
			{
				mCloseFormTimer.Start();
			}
		}

		/// <summary>
		/// Unhooking keeps the closed popup from reacting to later owner moves or visibility
		/// changes.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (Owner != null)
			{
				Owner.Move -= OnOwnerMove;
				Owner.VisibleChanged -= OnOwnerVisibleChanged;
				mOwnerWindowTopLeft = Point.Empty;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.DarkGray, ButtonBorderStyle.Solid);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (Owner != null)
			{
				mOwnerWindowTopLeft = new Point(Owner.Left, Owner.Top);
				Owner.Move += OnOwnerMove;
				Owner.VisibleChanged += OnOwnerVisibleChanged;
			}
			if (mTimeToWaitBeforeAutomaticallyClosing > 0)
				mCloseFormTimer.Start();
		}

		/// <summary>
		/// Hiding the owner closes the popup rather than leaving it floating on its own.
		/// </summary>
		private void OnOwnerVisibleChanged(object sender, EventArgs e)
		{
			if (!Owner.Visible)
				Close();
		}

		/// <summary>
		/// Shifts by the owner's displacement. An owner moving from (100, 50) to (130, 40) moves
		/// the popup 30 right and 10 up.
		/// </summary>
		private void OnOwnerMove(object sender, EventArgs e)
		{
			if (Owner != null)
			{
				var ownerTopLeft = new Point(Owner.Left, Owner.Top);
				Left += ownerTopLeft.X - mOwnerWindowTopLeft.X;
				Top += ownerTopLeft.Y - mOwnerWindowTopLeft.Y;
				mOwnerWindowTopLeft = ownerTopLeft;
			}
		}

		private void OnCloseFormTimerTick(object sender, EventArgs e)
		{
			mCloseFormTimer.Stop();
			Close();
		}

		private void OnCloseButtonClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Builds the reference rectangle in screen coordinates. A child control is converted with
		/// PointToScreen, while a top-level control already has screen coordinates in Location.
		/// Without a reference control, the popup goes to the mouse. Offsets are added to the
		/// rectangle's top-left. For BelowBottomCenter with a 200×30 control at (400, 300) and a
		/// 185×60 popup, x = (200 − 185) / 2 = 7 and y = 30, giving (407, 330).
		/// </summary>
		private void PlacePopup()
		{
			var xOffset = 0;
			var yOffset = 0;
			var relativeToRectangle = Rectangle.Empty;
			var placement = Placement;

			if (RelativeTo != null)
			{
				if (RelativeTo.Parent != null)
				{
					var controlTopLeft = RelativeTo.PointToScreen(new Point(0, 0));
					relativeToRectangle = new Rectangle(controlTopLeft, RelativeTo.Size);
				}
				else
					relativeToRectangle = new Rectangle(RelativeTo.Location, RelativeTo.Size);
			}
			else
				placement = Placement.MousePoint;

			Point topLeft;
			if (placement == Placement.MousePoint)
				topLeft = new Point(Cursor.Position.X, Cursor.Position.Y);
			else
			{
				switch (placement)
				{
					case Placement.AboveBottomLeft:
						yOffset = relativeToRectangle.Height - Height;
						break;

					case Placement.AboveTopCenter:
						xOffset = (relativeToRectangle.Width - Width) / 2;
						yOffset = -Height;
						break;

					case Placement.AboveTopLeft:
						yOffset = -Height;
						break;

					case Placement.AboveTopRight:
						xOffset = relativeToRectangle.Width - Width;
						yOffset = -Height;
						break;

					case Placement.BelowBottomLeft:
						yOffset = relativeToRectangle.Height;
						break;

					case Placement.BelowBottomRight:
						xOffset = relativeToRectangle.Width - Width;
						yOffset = relativeToRectangle.Height;
						break;

					case Placement.BelowBottomCenter:
						xOffset = (relativeToRectangle.Width - Width) / 2;
						yOffset = relativeToRectangle.Height;
						break;

					case Placement.CenteredOver:
						xOffset = (relativeToRectangle.Width - Width) / 2;
						yOffset = (relativeToRectangle.Height - Height) / 2;
						break;

					case Placement.LeftOfBottomLeft:
						xOffset = -Width;
						yOffset = relativeToRectangle.Height - Height;
						break;

					case Placement.LeftOfCenterLeft:
						xOffset = -Width;
						yOffset = (relativeToRectangle.Height - Height) / 2;
						break;

					case Placement.LeftOfCenterRight:
						xOffset = relativeToRectangle.Width - Width;
						yOffset = -Height / 2;
						break;

					case Placement.LeftOfTopLeft:
						xOffset = -Width;
						break;

					case Placement.LeftOfTopRight:
						xOffset = relativeToRectangle.Width - Width;
						break;

					case Placement.RightOfBottomRight:
						xOffset = relativeToRectangle.Width;
						yOffset = relativeToRectangle.Height - Height;
						break;
					case Placement.RightOfCenterLeft:
						yOffset = -Height / 2;
						break;

					case Placement.RightOfCenterRight:
						xOffset = relativeToRectangle.Width;
						yOffset = (relativeToRectangle.Height - Height) / 2;
						break;

					case Placement.RightOfTopLeft:
						break;
					case Placement.RightOfTopRight:
						xOffset = relativeToRectangle.Width;
						break;
					case Placement.MousePoint:
					case Placement.Custom:
					// Custom and any unlisted value place the popup CustomLeft pixels right of the
					// reference's right edge and CustomTop pixels below its top.
					default:
						xOffset = relativeToRectangle.Width + CustomLeft;
						yOffset = CustomTop;
						break;
				}
				topLeft = new Point(relativeToRectangle.X + xOffset, relativeToRectangle.Y + yOffset);
			}

			Bounds = new Rectangle(topLeft, Size);
			MakeSureItIsVisible();
		}

		/// <summary>
		/// Clamps the popup into the working area of the screen showing the reference control, or
		/// the popup itself. Right and bottom are checked last, so a popup larger than the area
		/// ends up aligned to the right or bottom edge. Example: with the working area's right edge
		/// at 1920, a popup at Left 1800 with Width 185 has Right 1985, past the edge, so Left
		/// becomes 1735.
		/// </summary>
		private void MakeSureItIsVisible()
		{
			var screen = Screen.FromControl(RelativeTo ?? this);

			if (Bounds.Left < screen.WorkingArea.Left)
				Left = screen.WorkingArea.Left;
			if (Bounds.Top < screen.WorkingArea.Top)
				Top = screen.WorkingArea.Top;
			if (Bounds.Right > screen.WorkingArea.Right)
				Left = screen.WorkingArea.Right - Width;
			if (Bounds.Bottom > screen.WorkingArea.Bottom)
				Top = screen.WorkingArea.Bottom - Height;
		}

		#region Windows Form Designer generated code

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private IContainer components = null;

		private TSButton mCloseButton;
		private PictureBox mPictureBox;
		private Label mMessageLabel;
		private TableLayoutPanel mTableLayoutPanel;

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// This also disposes the auto-close timer, which lives in components.
			if (disposing)
			{
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			mPictureBox = new PictureBox();
			mMessageLabel = new Label();
			mCloseButton = new TSButton();
			mTableLayoutPanel = new TableLayoutPanel();
			((ISupportInitialize) mPictureBox).BeginInit();
			mTableLayoutPanel.SuspendLayout();
			SuspendLayout();
			// 
			// mPictureBox
			// 
			mPictureBox.Dock = DockStyle.Fill;
			mPictureBox.Location = new Point(1, 1);
			mPictureBox.Margin = new Padding(1, 1, 0, 1);
			mPictureBox.Name = "mPictureBox";
			mPictureBox.Size = new Size(48, 58);
			mPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			mPictureBox.TabIndex = 2;
			mPictureBox.TabStop = false;
			// 
			// mMessageLabel
			// 
			mMessageLabel.AutoSize = true;
			mMessageLabel.BackColor = Color.Transparent;
			mMessageLabel.Location = new Point(54, 21);
			mMessageLabel.Margin = new Padding(5, 21, 3, 20);
			mMessageLabel.Name = "mMessageLabel";
			mMessageLabel.Size = new Size(71, 13);
			mMessageLabel.TabIndex = 8;
			mMessageLabel.Text = "<MESSAGE>";
			// 
			// mCloseButton
			// 
			mCloseButton.FlatAppearance.BorderColor = Color.FromArgb(22, 22, 23);
			mCloseButton.FlatAppearance.BorderSize = 0;
			mCloseButton.FlatAppearance.MouseOverBackColor = Color.FromArgb(229, 246, 245);
			mCloseButton.FlatStyle = FlatStyle.Flat;
			mCloseButton.Location = new Point(164, 1);
			mCloseButton.Margin = new Padding(1);
			mCloseButton.Name = "mCloseButton";
			mCloseButton.Size = new Size(20, 20);
			mCloseButton.TabIndex = 1;
			mCloseButton.TabStop = false;
			mCloseButton.Text = "X";
			mCloseButton.UseVisualStyleBackColor = true;
			mCloseButton.Click += OnCloseButtonClick;
			// 
			// mTableLayoutPanel
			// 
			mTableLayoutPanel.AutoSize = true;
			mTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			mTableLayoutPanel.BackColor = Color.Transparent;
			mTableLayoutPanel.ColumnCount = 3;
			mTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			mTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			mTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 22F));
			mTableLayoutPanel.Controls.Add(mPictureBox, 0, 0);
			mTableLayoutPanel.Controls.Add(mMessageLabel, 1, 0);
			mTableLayoutPanel.Controls.Add(mCloseButton, 2, 0);
			mTableLayoutPanel.Dock = DockStyle.Fill;
			mTableLayoutPanel.Location = new Point(0, 0);
			mTableLayoutPanel.Name = "mTableLayoutPanel";
			mTableLayoutPanel.RowCount = 1;
			mTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			mTableLayoutPanel.Size = new Size(185, 60);
			mTableLayoutPanel.TabIndex = 9;
			// 
			// ToastMessageControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			BackColor = SystemColors.ControlLightLight;
			ClientSize = new Size(185, 60);
			Controls.Add(mTableLayoutPanel);
			FormBorderStyle = FormBorderStyle.None;
			MinimizeBox = false;
			MinimumSize = new Size(0, 60);
			Name = "ToastMessageControl";
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.Manual;
			Text = "ToastMessageControl";
			((ISupportInitialize) mPictureBox).EndInit();
			mTableLayoutPanel.ResumeLayout(false);
			mTableLayoutPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
