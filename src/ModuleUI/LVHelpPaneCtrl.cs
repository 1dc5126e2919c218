/*
 * Shows a step's LabVIEW help picture with its description text wrapped beneath it in a scrollable
 * pane, or a centered status message when there is no picture. RefreshControlValue reads the
 * description and sets status flags from the selected steps. CreatePicture then composes an
 * off-screen bitmap, and SizeScrollBars sizes the scroll ranges to that bitmap. The picture box's
 * Paint handler draws the bitmap shifted by the scroll values. Clicking a terminal or label
 * rectangle selects that parameter, blinks an inverted highlight on a 500 ms timer, and raises
 * ParameterSelected. Initialize must run first, because CreatePicture returns early until a font
 * is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
	/// <summary>
	/// Summary description for LVHelpPaneCtrl.
	/// </summary>
	public class LVHelpPaneCtrl : UserControl
	{
		//delegate
		public delegate void ParameterSelectedDelegate(int index);

		/// <summary>
		/// Raised with an index into the terminal rectangles when a click hits a parameter; if
		/// nobody subscribes, the click still starts the highlight.
		/// </summary>
		[field:CategoryAttribute("Action"),
		DescriptionAttribute("Raised when the picture is used to select a parameter")]
		public event ParameterSelectedDelegate ParameterSelected;


		#region Private data
		/// <summary>
		/// Label rectangles in original-picture coordinates, indexed in parallel with
		/// mTerminalRects; the click handler reads it at every terminal index, so it must be at
		/// least as long.
		/// </summary>
		private Rectangle[] mLabelRects;
		private System.Drawing.Rectangle[] mTerminalRects;
		private System.Windows.Forms.Timer mBlinkTimer;
		/// <summary>
		/// Index of the highlighted terminal rectangle; -1 means none.
		/// </summary>
		private int mSelectedIndex = -1;
		private Bitmap mOriginalHelpPicture = null;
		/// <summary>
		/// Composed bitmap that is actually painted: the help picture plus its text, or a status
		/// message; rebuilt by CreatePicture.
		/// </summary>
		private Bitmap mVIHelpPictureToDraw = null;
		protected Font mFontToUse = null;
		protected string mDescriptionText = "";
		protected string mNoDescriptionPresent = "";
		protected string mLoadingVIInformationDescription = "";
		protected string mMultipleStepsSelectedDescription = "";
		protected string mPictureNotAvailableDescription = "";
		protected string mNoVISelectedDescription = "";
		private string mNoMemberSelectedDescription = "";
		protected string mPropertyNodeSelectedDescription = "";
		protected bool mLoadingVIInformation = false;
		protected bool mMultipleStepsSelected = false;
		protected bool mNoVISelected = false;
		private bool mNoMemberSelected = false;
		protected bool mPropertyNodeSelected = false;
		private bool mParamSelected = false; // a param on the imagemap is selected.
		/// <summary>
		/// Size of the composed bitmap, set by CreatePicture and read by SizeScrollBars for the
		/// scroll maxima.
		/// </summary>
		private int mImageHeight = 0;
		private int mImageWidth = 0;
		private  System.Windows.Forms.PictureBox mLVHelpPicture;
		private System.Windows.Forms.HScrollBar mHorizontalScrollbar;
		private System.Windows.Forms.VScrollBar mVerticalScrollBar;
		private bool mDrawResizeRectangle;

		protected IPropertySpecifier mDescriptionPropertySpecifier = null;
		private System.ComponentModel.IContainer components;

		#endregion
		#region Public Interface
		/// <summary>
		/// This is used by the undocked view to draw a size grip.
		/// </summary>
		public bool DrawResizeRectangle
		{
			get
			{
				return mDrawResizeRectangle;
			}
			set
			{
				mDrawResizeRectangle = value;
			}
		}

		public System.Drawing.Bitmap HelpImage
		{
			set
			{
				// Resets selection, blinking and scroll position for the new image. The composed
				// bitmap is cleared but not rebuilt here, so nothing shows until CreatePicture
				// runs, as LoadingVIInformation and RefreshControlValue do.
				mOriginalHelpPicture = value;
				mVIHelpPictureToDraw = null;
				mSelectedIndex = -1;
				mBlinkTimer.Enabled = false;
				mParamSelected = false; 
				mHorizontalScrollbar.Value = 0;
				mVerticalScrollBar.Value = 0;
				SizeScrollBars();
			}
		}
		public System.Drawing.Rectangle[] LabelRects
		{
			set
			{
				mLabelRects = value;
			}
		}

		public System.Drawing.Rectangle[] TerminalRects
		{
			set
			{
				// New rectangles may not match the old selection index, so the selection is
				// dropped.
				mTerminalRects = value;
				mParamSelected = false;
				mSelectedIndex = -1;
			}
		}

		public bool LoadingVIInformation
		{
			get
			{
				return mLoadingVIInformation;
			}
			set
			{
				// Clearing the picture pushes CreatePicture into its text branch, where the
				// loading message wins when this flag is true.
				mLoadingVIInformation = value;
				HelpImage = null;
				CreatePicture();
			}
		}
		/// <summary>
		/// A virtual method that redraws the control
		/// </summary>
		/// <param name="selectedSteps">The selected steps</param>
		public virtual void RefreshControlValue(StepCollection selectedSteps)
		{
			// Defaults to the no-description text; the step's description is read only when a help
			// picture is present.
			mDescriptionText = mNoDescriptionPresent;
			if(mOriginalHelpPicture != null)
			{
				((PropertySource)selectedSteps).GetPropertyAccessor(mDescriptionPropertySpecifier).TryGetValue(out mDescriptionText);
			}
			// Call-type flags are evaluated only for a single step, so they are cleared first to
			// drop values left from a previous selection.
			mMultipleStepsSelected = (selectedSteps.Count > 1);
			mNoVISelected = false;
			mNoMemberSelected = false;
			mPropertyNodeSelected = false;
			if(!mMultipleStepsSelected)
			{
				SetCallTypeFlags(selectedSteps);
			}
			// CreatePicture must run first, because it sets mImageWidth and mImageHeight, which
			// SizeScrollBars reads.
			CreatePicture();
			SizeScrollBars();

		}

		/// <summary>
		/// Acts only when the steps' modules are a LabVIEW module collection; otherwise every flag
		/// stays false.
		/// </summary>
		protected virtual void SetCallTypeFlags(StepCollection selectedSteps)
		{
			if(selectedSteps.Modules is LabVIEWModuleCollection)
			{
				LabVIEWModuleCollection moduleCol = (LabVIEWModuleCollection)selectedSteps.Modules;
                object viCallTypeValue = null;
				LabVIEWCallTypes viCallType = 0;
                moduleCol.CallTypeAccessor.TryGetValue(out viCallType);
			
                // A call type of zero with an empty VI path means no VI is chosen; a static VI
                // reference with an empty call name means no member is chosen; the property
                // variant sets the property-node flag.
                if (viCallType == 0)
				{
                    viCallTypeValue = moduleCol.VIPathAccessor.Value;
					// Null and empty values both count as not set.
					if((viCallTypeValue == null ? String.Empty : viCallTypeValue.ToString()).Length <= 0)
						mNoVISelected = true;
				}
                else if (viCallType == LabVIEWCallTypes.StaticVIRef)
				{
                    viCallTypeValue = moduleCol.CallNameAccessor.Value;
					if((viCallTypeValue == null ? String.Empty : viCallTypeValue.ToString()).Length <= 0)
						mNoMemberSelected = true;
				}
				else if (viCallType == LabVIEWCallTypes.StaticVIRef_Property)
					mPropertyNodeSelected = true;
			}
		}

		/// <summary>
		/// Choice order: the property-node message, then the picture with its description, then the
		/// loading, multiple-steps, no-VI and no-member messages, and finally
		/// picture-not-available. Nothing happens before Initialize supplies a font.
		/// </summary>
		protected void CreatePicture()
		{
			if (mFontToUse == null)
				return;
 
			if(mPropertyNodeSelected)
			{
				CreatePictureWithGivenText(mPropertyNodeSelectedDescription);
			}
			else 
				if(mOriginalHelpPicture != null)
				{
					Graphics tmpGr = Graphics.FromImage(mOriginalHelpPicture);
					Font fontToUse = mFontToUse;
					// Bold marks a real description; it is compared with the same no-description
					// text that the specifier returns for empty values.
					if(mDescriptionText != mNoDescriptionPresent)
					{
						fontToUse = new Font(mFontToUse, FontStyle.Bold);
					}

					// The layout width is at least the visible width minus the vertical bar, and
					// the picture gets 5 px for its left offset. Example: control 240, bar 16
					// gives 224; a 300 px picture gives 305.
					int minPictureWidth = this.Width - mVerticalScrollBar.Width;
					int picWidthWitOffset = mOriginalHelpPicture.Width + 5;
					this.mImageWidth = (picWidthWitOffset > minPictureWidth)? picWidthWitOffset : minPictureWidth;
					Size textSize = new Size(mImageWidth, this.Height - mHorizontalScrollbar.Height);
					textSize = TextRenderer.MeasureText(tmpGr, mDescriptionText, fontToUse, textSize,
						TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);

					// The text starts 15 px below the picture's height at x=1; the picture itself
					// is drawn at y=5, so the gap is 10 px.
					Rectangle boundingBox = new Rectangle(1, mOriginalHelpPicture.Height + 15, textSize.Width, textSize.Height);
					// Example: a 100 px picture and 40 px of text give a height of 155.
					this.mImageHeight = mOriginalHelpPicture.Height + 15 + textSize.Height;
					// The final width is the larger of picture+5 and the measured text, so it can
					// fall below the visible width when both are narrow.
					this.mImageWidth = ( picWidthWitOffset > textSize.Width) ? picWidthWitOffset : textSize.Width;
					mVIHelpPictureToDraw = new Bitmap(mImageWidth, mImageHeight);
					Graphics tmp = Graphics.FromImage(mVIHelpPictureToDraw);
					// This 5 px offset is the same one FixRectPosition adds to the terminal and
					// label rectangles.
					tmp.DrawImage(mOriginalHelpPicture,
						5,
						5);
					TextRenderer.DrawText(tmp, mDescriptionText, fontToUse, boundingBox,
						SystemColors.WindowText, Color.White,
						TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);

				}
				else
				{
					if(mLoadingVIInformation)
					{
						CreatePictureWithGivenText(mLoadingVIInformationDescription);
					}
					else 
						if(mMultipleStepsSelected)
					{
						CreatePictureWithGivenText(mMultipleStepsSelectedDescription);
					}
						else if (mNoVISelected)
					{
						CreatePictureWithGivenText(mNoVISelectedDescription);
					}
						else if (mNoMemberSelected)
					{
						CreatePictureWithGivenText(mNoMemberSelectedDescription);
					}
						else
					{
						CreatePictureWithGivenText(mPictureNotAvailableDescription);
					}


				}
		}

		/// <summary>
		/// Draws the message in 12 pt bold of the pane's font family, centered in the control. The
		/// 1x1 bitmap exists only to provide a Graphics object for measuring. The bitmap runs from
		/// the origin to the text's far corner, so the blank margin is included.
		/// </summary>
		private void CreatePictureWithGivenText(string textToDraw)
		{
			Bitmap tmpBitmap = new Bitmap(1, 1);
			Graphics tmpGr = Graphics.FromImage(tmpBitmap);
			Font stringFont = new Font(this.mFontToUse.FontFamily, 12, FontStyle.Bold);
			this.mImageWidth = this.Width;
			Size textSize = new Size(mImageWidth, this.Height - mHorizontalScrollbar.Height);	
			textSize = TextRenderer.MeasureText(tmpGr, textToDraw, stringFont, textSize,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);
			
			// Example: width 240 and text 200 wide gives hLoc 20; text wider than the control is
			// clamped to 1.
			int hLoc = (mImageWidth - textSize.Width)/2;
			if(hLoc < 0)
				hLoc = 1;
			int vLoc = ((this.Height - textSize.Height)/2) ;
			if(vLoc < 0)
				vLoc = 1;
			Rectangle textRect = new Rectangle(hLoc, vLoc, textSize.Width, textSize.Height);
			this.mImageHeight = vLoc + textSize.Height;
			this.mImageWidth = hLoc + textSize.Width;
			mVIHelpPictureToDraw = new Bitmap(mImageWidth, mImageHeight);
			Graphics tempGraphics = Graphics.FromImage(mVIHelpPictureToDraw);
			tempGraphics.DrawImage(tmpBitmap,1,1);



			TextRenderer.DrawText(tempGraphics, textToDraw, stringFont, textRect, 
				SystemColors.WindowText, Color.White,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);

		}


		/// <summary>
		/// Ignores a missing array or an out-of-range index; otherwise it selects, turns the
		/// highlight on, starts blinking and repaints.
		/// </summary>
		public void SetBlinkingRect(int index)
		{
			if (mTerminalRects == null || index < 0 || index >= mTerminalRects.Length)
				return;
			mSelectedIndex = index;
			mParamSelected = true;
			mBlinkTimer.Enabled = true;
			mLVHelpPicture.Invalidate();
		}
		#endregion  //Public interface

		#region Private helpers
		/// <summary>
		/// Inverts the pixels through GDI InvertRect on the Graphics' device context; the HDC is
		/// released afterwards, because GDI+ drawing on g is blocked while it is held.
		/// </summary>
		private static void CallInvertRect(System.Drawing.Rectangle rect, System.Drawing.Graphics g )
		{
			IntPtr rectHandle = g.GetHdc();
			Win32Interop.RECT invertRect;
			invertRect.Bottom = rect.Bottom;
			invertRect.Left = rect.Left;
			invertRect.Top = rect.Top;
			invertRect.Right = rect.Right;
			Win32Interop.WindowsFunction.InvertRect(new System.Runtime.InteropServices.HandleRef(g, rectHandle) , ref invertRect);
			g.ReleaseHdc(rectHandle);
		}
		/// <summary>
		/// Maps original-picture coordinates into the picture box by adding the 5 px draw offset
		/// and subtracting the scroll position. Example: X 50 with a horizontal scroll of 20 gives
		/// 35.
		/// </summary>
		private Rectangle FixRectPosition(Rectangle rect)
		{
			if (mOriginalHelpPicture != null)
			{
				Rectangle returnRect = rect;
				returnRect.X = rect.X + 5 - mHorizontalScrollbar.Value;
				returnRect.Y = rect.Y + 5 - mVerticalScrollBar.Value;
				return returnRect;
			}
			else
			{
				return rect;
			}
		}

		/// <summary>
		/// Each maximum is the image size plus the other bar's thickness, and LargeChange is one
		/// visible page. A bar shows when its maximum reaches a page. Example: 305 px wide plus 16
		/// gives 321, which is at least 240, so the bar is visible.
		/// </summary>
		protected void SizeScrollBars()
		{
			mHorizontalScrollbar.Minimum = 0;
			mVerticalScrollBar.Minimum = 0;
			bool horizontalVisible, verticalVisible;
			if (mOriginalHelpPicture != null)
			{
				mHorizontalScrollbar.Maximum = this.mImageWidth + mVerticalScrollBar.Width;
				mVerticalScrollBar.Maximum = this.mImageHeight + mHorizontalScrollbar.Height;
				mHorizontalScrollbar.SmallChange = Math.Max(1, this.ClientRectangle.Width/100);
				mHorizontalScrollbar.LargeChange = Math.Max(1, this.ClientRectangle.Width);
				mVerticalScrollBar.LargeChange = Math.Max(1, this.ClientRectangle.Height);
				horizontalVisible = (mHorizontalScrollbar.Maximum >= mHorizontalScrollbar.LargeChange);
				verticalVisible = (mVerticalScrollBar.Maximum >= mVerticalScrollBar.LargeChange);
			}
			else
			{
				// Status messages have no help picture, so both bars are hidden and nothing
				// scrolls.
				mHorizontalScrollbar.Maximum = 10;
				mVerticalScrollBar.Maximum = 10;
				horizontalVisible = false;
				verticalVisible = false;
			}
			mHorizontalScrollbar.Visible = horizontalVisible;
			mVerticalScrollBar.Visible = verticalVisible;
			int hSBHeight = horizontalVisible ? mHorizontalScrollbar.Height : 0;
			int vSBWidth = verticalVisible ? mVerticalScrollBar.Width : 0;
			// The bars sit on the bottom and right edges; each is shortened by the other's
			// thickness only when that one is visible, which leaves the corner square painted in
			// the Paint handler.
			mHorizontalScrollbar.SetBounds(0, this.ClientRectangle.Height - mHorizontalScrollbar.Height, this.ClientRectangle.Width - vSBWidth, mHorizontalScrollbar.Height);
			mVerticalScrollBar.SetBounds(this.ClientRectangle.Right - mVerticalScrollBar.Width, 0, mVerticalScrollBar.Width, this.ClientRectangle.Height - hSBHeight);
			mLVHelpPicture.Invalidate();
		}
		#endregion Private helpers

		public LVHelpPaneCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
 
 		}
 
 		/// <summary> 
 		/// Clean up any resources being used.
 		/// </summary>
 		protected override void Dispose( bool disposing )
 		{
 			// Disposes the composed bitmap; the bitmap passed through HelpImage is not disposed
 			// here.
 			if( disposing )
 			{
 				if(components != null)
 					components.Dispose();
				
				if(this.mVIHelpPictureToDraw != null)
				{
					mVIHelpPictureToDraw.Dispose();
				}
 			}
 			base.Dispose( disposing );
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
			// The Padding(1) set in InitializeComponent keeps the docked picture box inside this
			// one-pixel border.
			ControlPaint.DrawBorder(e.Graphics,this.ClientRectangle, UITheme.GridLineColor, ButtonBorderStyle.Solid);
		}

		/// <summary>
		/// Loads the status texts from the STEP_MODULE_LABVIEW_SETTINGS table. The specifier gets
		/// the no-description text, so empty descriptions come back as exactly the string
		/// CreatePicture tests.
		/// </summary>
		public virtual void Initialize(ITranslator translator, Font fontToUse)
		{
			mFontToUse = fontToUse;
			mNoDescriptionPresent = translator.Translate("NO_DESCRIPTION", "STEP_MODULE_LABVIEW_SETTINGS");
			mLoadingVIInformationDescription = translator.Translate("LOADING_VI_INFORMATION", "STEP_MODULE_LABVIEW_SETTINGS");
			mMultipleStepsSelectedDescription = translator.Translate("MULTIPLE_STEPS_SELECTED", "STEP_MODULE_LABVIEW_SETTINGS");
			mPictureNotAvailableDescription = translator.Translate("PICTURE_NOT_AVAILABLE", "STEP_MODULE_LABVIEW_SETTINGS");
			mNoVISelectedDescription = translator.Translate("NO_VI_SELECTED", "STEP_MODULE_LABVIEW_SETTINGS");
			mNoMemberSelectedDescription = translator.Translate("NO_MEMBER_SELECTED", "STEP_MODULE_LABVIEW_SETTINGS");
			mPropertyNodeSelectedDescription = translator.Translate("PROPERTY_NODE_SELECTED", "STEP_MODULE_LABVIEW_SETTINGS");
			mDescriptionPropertySpecifier = new VIDescriptionPropertySpecifier(mNoDescriptionPresent);
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mBlinkTimer = new System.Windows.Forms.Timer(this.components);
			this.mLVHelpPicture = new System.Windows.Forms.PictureBox();
			this.mHorizontalScrollbar = new System.Windows.Forms.HScrollBar();
			this.mVerticalScrollBar = new System.Windows.Forms.VScrollBar();
			((System.ComponentModel.ISupportInitialize)(this.mLVHelpPicture)).BeginInit();
			this.SuspendLayout();
			// 
			// mBlinkTimer
			// 
			this.mBlinkTimer.Interval = 500;
			this.mBlinkTimer.Tick += new System.EventHandler(this.mBlinkTimer_Tick);
			// 
			// mLVHelpPicture
			// 
			this.mLVHelpPicture.BackColor = System.Drawing.Color.White;
			this.mLVHelpPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.mLVHelpPicture.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mLVHelpPicture.ErrorImage = null;
			this.mLVHelpPicture.InitialImage = null;
			this.mLVHelpPicture.Location = new System.Drawing.Point(0, 0);
			this.mLVHelpPicture.Name = "mLVHelpPicture";
			this.mLVHelpPicture.Size = new System.Drawing.Size(240, 264);
			this.mLVHelpPicture.TabIndex = 3;
			this.mLVHelpPicture.TabStop = false;
			this.mLVHelpPicture.Click += new System.EventHandler(this.mLVHelpPicture_Click);
			this.mLVHelpPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.mLVHelpPicture_Paint);
			// 
			// mHorizontalScrollbar
			// 
			this.mHorizontalScrollbar.Location = new System.Drawing.Point(0, 246);
			this.mHorizontalScrollbar.Name = "mHorizontalScrollbar";
			this.mHorizontalScrollbar.Size = new System.Drawing.Size(240, 16);
			this.mHorizontalScrollbar.TabIndex = 4;
			this.mHorizontalScrollbar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.mHorizontalScrollbar_Scroll);
			// 
			// mVerticalScrollBar
			// 
			this.mVerticalScrollBar.Location = new System.Drawing.Point(220, 0);
			this.mVerticalScrollBar.Name = "mVerticalScrollBar";
			this.mVerticalScrollBar.Size = new System.Drawing.Size(16, 247);
			this.mVerticalScrollBar.TabIndex = 5;
			this.mVerticalScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.mVerticalScrollBar_Scroll);
			// 
			// LVHelpPaneCtrl
			// 
			this.Controls.Add(this.mVerticalScrollBar);
			this.Controls.Add(this.mHorizontalScrollbar);
			this.Controls.Add(this.mLVHelpPicture);
			this.Name = "LVHelpPaneCtrl";
			this.Padding = new System.Windows.Forms.Padding(1);
			this.Size = new System.Drawing.Size(240, 264);
			this.SizeChanged += new System.EventHandler(this.LVHelpPaneCtrl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.mLVHelpPicture)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Blinking Timer Support

		/// <summary>
		/// Flipping the flag each 500 ms tick makes the inversion appear and disappear; the timer
		/// runs until a new HelpImage stops it.
		/// </summary>
		private void mBlinkTimer_Tick(object sender, System.EventArgs e)
		{
			mParamSelected = !mParamSelected;
			mLVHelpPicture.Invalidate();
		}

		#endregion
		/// <summary>
		/// Right and Bottom count as inside, unlike Rectangle.Contains.
		/// </summary>
		private static bool IsPointInRect(Rectangle rect, Point point)
		{
			return (point.X >= rect.Left)
				&& (point.X <= rect.Right)
				&& (point.Y >= rect.Top)
				&& (point.Y <= rect.Bottom);
		}

		/// <summary>
		/// Compares the screen cursor position with each rectangle converted to screen coordinates
		/// and shifted by the draw offset and scroll. The first hit wins. With a picture set,
		/// mTerminalRects must be assigned.
		/// </summary>
		private void mLVHelpPicture_Click(object sender, System.EventArgs e)
		{
			//Check the TerminalRect rather than LabelRect

			if (mOriginalHelpPicture != null)
			{
				for (int i=0; i < mTerminalRects.Length; i++)
				{
					// A hit on either the terminal or its label selects the parameter.
					if (IsPointInRect(FixRectPosition(mLVHelpPicture.RectangleToScreen(mTerminalRects[i])), Cursor.Position) ||
						IsPointInRect(FixRectPosition(mLVHelpPicture.RectangleToScreen(mLabelRects[i])), Cursor.Position))
					{
						SetBlinkingRect(i);
						if (ParameterSelected != null)
						{
							ParameterSelected(i);
							return;
						}
						else
							break;
					}
				}
			}
		}

		/// <summary>
		/// Clears to white, draws the composed bitmap offset by the negated scroll values, overlays
		/// the blinking inversion, then fills the corner between the two visible bars.
		/// </summary>
		private void mLVHelpPicture_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(Color.White);
			if (mVIHelpPictureToDraw != null)
			{
				g.DrawImageUnscaled(mVIHelpPictureToDraw, -mHorizontalScrollbar.Value, -mVerticalScrollBar.Value,
					mVIHelpPictureToDraw.Width, mVIHelpPictureToDraw.Height);
			}
			// mParamSelected alternates with each tick, so the inversion is drawn only on every
			// other repaint.
			if (mParamSelected && (mSelectedIndex > -1) && (mSelectedIndex < mTerminalRects.Length) && (mOriginalHelpPicture != null))
			{
				CallInvertRect(FixRectPosition(mTerminalRects[mSelectedIndex]), g);
			}
			if(mHorizontalScrollbar.Visible && mVerticalScrollBar.Visible)
			{
				int rectLeft = mVerticalScrollBar.Left;
				int rectTop = mHorizontalScrollbar.Top;
				int rectWidth = mVerticalScrollBar.Width;
				int rectHeight = mHorizontalScrollbar.Height;
				Rectangle corner = new Rectangle(rectLeft, rectTop, rectWidth, rectHeight);
				g.FillRectangle(SystemBrushes.ButtonFace, corner); // button color
				if(DrawResizeRectangle)
				{
					int gripSize = 2;
					Rectangle boxRect = new Rectangle(0, 0, gripSize, gripSize);
					// Row boxY holds boxY dots, 0+1+2+3 = 6 in all, making a triangle toward the
					// bottom-right. Each dot is a white square with a shadow square 1 px up and to
					// the left.
					for(int boxY = 0; boxY < 4; boxY++)
					{
						for(int boxX = boxY; boxX > 0; boxX--)
						{
							// Example: for a 16 px corner the step is 4, so boxX=1 gives X =
							// left+12, and boxY=3 gives Y = top+12.
							boxRect.X = rectLeft + corner.Width - boxX * (corner.Width / 4) + (gripSize / 2) - 1;
							boxRect.Y = rectTop + boxY * (corner.Height / 4) + (gripSize / 2) - 1;
							g.FillRectangle(System.Drawing.Brushes.White, boxRect);
							boxRect.X -= gripSize/2;
							boxRect.Y -= gripSize/2;
							g.FillRectangle(SystemBrushes.ButtonShadow, boxRect);
						}
					}
				}
			}
		}
		/// <summary>
		/// The scroll offset is read from Value at paint time, so a repaint is enough.
		/// </summary>
		private void mVerticalScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			mLVHelpPicture.Invalidate();
		}
		private void mHorizontalScrollbar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			mLVHelpPicture.Invalidate();
		}

		/// <summary>
		/// Pulls the scroll values back after a resize, then rebuilds the picture and bars for the
		/// new size. The bar sizes are still those of the old layout.
		/// </summary>
		private void LVHelpPaneCtrl_SizeChanged(object sender, System.EventArgs e)
		{
			//Keep the scroll bar values within the picture bounds by
			//shifting things over so that the scroll bar is
			//stuck on the bounds.
			int newScrollBarValue = mHorizontalScrollbar.Value;
			if (newScrollBarValue > 0)
			{
				// Example: value 50, bar 224 wide, new client width 260 gives a difference of 36,
				// which is below 50, so the value becomes 14; a difference of 50 or more resets it
				// to 0.
				int difference = this.ClientRectangle.Width - mHorizontalScrollbar.Width;
				if (Math.Abs(difference) < newScrollBarValue)
				{
					if (difference < 0)
					{
						newScrollBarValue += difference; //amount to scroll left fixed size
					}
					else
					{
						newScrollBarValue -= difference;
                    }
				}
				else
					newScrollBarValue = 0;
				mHorizontalScrollbar.Value = newScrollBarValue;
			}
			newScrollBarValue = mVerticalScrollBar.Value;
			if (newScrollBarValue > 0)
			{
				int difference = this.ClientRectangle.Height - mVerticalScrollBar.Height;
				if (Math.Abs(difference) < newScrollBarValue)
				{
					if (difference < 0)
					{
						newScrollBarValue += difference;
					}
					else
						newScrollBarValue -= difference;
				}
				else
					newScrollBarValue = 0;
				mVerticalScrollBar.Value = newScrollBarValue;
			}
			// The picture is rebuilt because its width depends on the control's width.
			CreatePicture();
			SizeScrollBars();
		}
	}
}
