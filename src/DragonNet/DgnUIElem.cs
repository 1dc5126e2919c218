/*
 * Base for the drawable pieces of a cell. Each element keeps its own rectangle and a link to its
 * parent, and because it is itself a DgnUIParent it can own child elements. Redraw, input-window
 * lookups and input-window events pass up through mUIParent until an ancestor handles them, while
 * Move and UpdateValue run down through the children. Create must have run, from the
 * three-argument constructor or by a later call, before any of these forwarding methods is used.
 * Two static helpers paint a cell's background and focus rectangle from a draw state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using DragonNet.Utils;

namespace DragonNet
{
	public abstract class DgnUIElem : DgnUIParent
	{
		#region DATA
		private DgnUIParent mUIParent;
		private Rectangle mLocation;
		protected ElementId mID;
		/// <summary>
		/// Worked out from system colours on the first hatched paint and then reused by every
		/// element; Color.Empty marks it as not yet computed.
		/// </summary>
		static private Color HatchBrushForegroundColor = Color.Empty;
		#endregion
		
		#region CONSTRUCTORS
		/// <summary>
		/// Leaves the parent unset, so the caller must call Create before the element forwards
		/// anything; the text-button container does this with its item.
		/// </summary>
		protected DgnUIElem( ElementId id )
		{
			mID = id;
		}

		protected internal DgnUIElem( DgnUIParent parent, TIWCreate create, ElementId id )
		{
			mID = id;
			Create( parent, create );
		}
		#endregion

		#region UI PARENT 'VIRTUALS'
		protected internal virtual void Create( DgnUIParent parent, TIWCreate create )
		{
			mUIParent = parent;
			mLocation = create.rcInput;
		}

		public Data GetData()
		{
			return GetInputWindow().GetProperty();
		}
		
		public int GetColumn()
		{
			return GetInputWindow().Column;
		}

		internal ElementId GetId()
		{
			return mID;
		}
		#endregion
		#region INVALIDATERECTANGLE
		/// <summary>
		/// Asks the parent to redraw with false for bUpdate; the DrawRect setter relies on this
		/// after it moves the rectangle.
		/// </summary>
		public void Invalidate()
		{
			mUIParent.Redraw( false );
		}
		#endregion

		#region PROPERITIES
		public Rectangle DrawRect
		{
			get { return mLocation; }
			set
			{
				mLocation = value;
				Invalidate();
			}
		}
		#endregion

		#region UI PARENT OVERRIDES
		
		public override void Redraw( bool bUpdate )
		{
			mUIParent.Redraw( bUpdate );
		}
		
		#endregion
		
		#region VIRTUALS
		public override InputWindow GetInputWindow()
		{
			return mUIParent.GetInputWindow();
		}
		public override void OnInputWindowEvent( DgnUIElem sender, EventType msg, object data )
		{
			mUIParent.OnInputWindowEvent( sender, msg, data );
		}
		/// <summary>
		/// Shifts this element's rectangle first, then the base call shifts every child by the same
		/// amount, so the whole subtree keeps its relative layout.
		/// </summary>
		public override void Move( int xChange, int yChange )
		{
			mLocation.Offset( xChange, yChange );
			base.Move( xChange, yChange );
		}
		#endregion

		#region INHERITED OVERRIDES
		/// <summary>
		/// Stops at the first child that returns false; with no children the result is true.
		/// </summary>
		public override bool UpdateValue( ElementId idSender )
		{
			foreach ( DgnUIElem elem in mUIElements )
			{
				if ( elem.UpdateValue( idSender ) == false )
				{
					return false;
				}
			}
			return true;
		}

		#endregion

		internal static void RenderFocusRect( TIWDrawState drawState )
		{
			// The focus rectangle is drawn only when both the cell and the control hold focus.
			if ( drawState.bCellHasFocus && drawState.bCtlHasFocus )
			{
				// On a highlighted, enabled cell the dotted rectangle uses the selected foreground
				// and background colours so it shows against the highlight fill.
				if ( drawState.bHilite && drawState.bCellEnabled )
				{
					NationalInstruments.TestStand.Interop.API.UIStyleClass style = new NationalInstruments.TestStand.Interop.API.UIStyleClass();
					ControlPaint.DrawFocusRectangle( drawState.pdc,
												   drawState.rcFocus,
												   ColorTranslator.FromWin32( style.SelectedForegroundColor ),
												   ColorTranslator.FromWin32( style.SelectedBackgroundColor ) );
				}
				else
				{
					ControlPaint.DrawFocusRectangle( drawState.pdc, drawState.rcFocus );
				}
			}
		}
		
		internal static void PaintBackground( TIWDrawState drawState )
		{
			if ( drawState.bHilite )
			{
				if ( drawState.bCtlHasFocus )
				{
					using ( Brush brush = new SolidBrush( ColorTranslator.FromWin32( new NationalInstruments.TestStand.Interop.API.UIStyleClass().SelectedBackgroundColor ) ) )
					{
						drawState.pdc.FillRectangle( brush, drawState.rc );
					}
				}
				else
				{
					// The shared system brush is used here and is not disposed.
					drawState.pdc.FillRectangle( SystemBrushes.Control, drawState.rc );
				}
			}
			else
			{
				Brush brush = null;
				if ( !drawState.bUseHatchBrush )
				{
					brush = new SolidBrush( drawState.bgColor );
				}
				else
				{
					if ( HatchBrushForegroundColor == Color.Empty )
					{
						Color	controlColor = SystemColors.Control;
						// GetHue gives 0 to 360 degrees, and two thirds of it puts hue on the same
						// 0 to 240 scale used for brightness and saturation below.
						double	foreHue = controlColor.GetHue() * (double)2 / (double)3;

						double	foreBrightness = controlColor.GetBrightness() * (double)240 * 0.9;
						Color	readOnlyColor = DgnColor.GetReadOnlyBackColor();
						double	readOnlyTextBrightness = readOnlyColor.GetBrightness() * 240;
						// Is the text color for ReadOnly not significantly different than the backgroundColor
						// then offset it.
						if ( readOnlyTextBrightness < foreBrightness + 30
							&& readOnlyTextBrightness > foreBrightness - 30 )
						{
							// Example: control brightness 0.94 gives 0.94*240*0.9, about 203. A
							// read-only brightness of 0.9 gives 216, which lies inside 173 to 233,
							// so the hatch brightness becomes max(216-70, 60) = 146.
							foreBrightness = Math.Max( readOnlyTextBrightness - 70, 60 );
						}

						HatchBrushForegroundColor = DgnColor.ConvertHBSToColor( (int)foreHue,
																				(int)foreBrightness,
																				(int)(controlColor.GetSaturation() * 240) );
					}
					brush = new HatchBrush( drawState.hatchStyle, HatchBrushForegroundColor, drawState.bgColor );
				}
				drawState.pdc.FillRectangle( brush, drawState.rc );
				// Disposed here because both branches above create a new brush.
				brush.Dispose();
			}
		}
	}
}
