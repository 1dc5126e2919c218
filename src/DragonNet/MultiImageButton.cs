/*
 * Lays out a cell as a row: left images start at the left edge, the buttons sit against the right
 * edge, and the right images end where the button strip begins. The constructor builds child image
 * and button elements at those positions. The static Render, TitleTip, IdealWidth,
 * ElementInformation and MouseChange repeat the same geometry from the counts in TIWElementArgs
 * and take the instance as an optional last argument, so they also work when none exists. Image
 * ids count up from the images base with the left ones first, and button ids count up from the
 * button base from left to right.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DragonNet
{
	internal class MultiImageButton : DgnUIElem
	{
		public struct TId
		{
			public readonly ElementId id;
			public readonly ElementId images;
			public readonly ElementId buttons;
			public TId( ElementId _id, ElementId _images, ElementId _buttons )
			{
				id = _id;
				images = _images;
				buttons = _buttons;
			}
		}
		
		/// <summary>
		/// Base ids shared by every instance and by the static methods.
		/// </summary>
		private static MultiImageButton.TId m_TId = new TId(	ElementId.kDgnMultiImageTextButton0,
																ElementId.kDgnImageBase,
																ElementId.kDgnButtonBase );

		// Properties
		protected DgnImage[]					m_images;
		protected DgnButton[]					m_buttons;
		
		// Constructor
		public MultiImageButton( DgnUIParent p, TIWCreate create, int leftImageCount, int rightImageCount, int buttonCount ) : base( p, create, m_TId.id )
		{
			// Create the images
			TIWCreate c = new TIWCreate( create );
			// One array covers both groups: left images at indices 0 to leftImageCount-1 and right
			// images after them.
			m_images = new DgnImage[leftImageCount + rightImageCount];
			DgnImage.GetImageRect( ref c.rcInput );
			for ( int i = 0; i < leftImageCount; i++ )
			{
				m_images[i] = new DgnImage( p, c, m_TId.images + i );
				Add( m_images[i] );
				// Each image starts at the previous one's right edge.
				c.rcInput.X = c.rcInput.Right;
			}
		
			// Create the right images
			Rectangle rightButtonsRect = DgnButton.GetRightButtonPosRect( create.rcInput, buttonCount - 1 );
			if ( rightImageCount > 0 )
			{
				c.rcInput = create.rcInput;
				// Reserves the button strip. The rectangle from GetRightButtonPosRect is one
				// button wide, so multiplying it by buttonCount gives the whole strip.
				c.rcInput.Width -= (rightButtonsRect.Width * buttonCount);
				// If the buttons fill the cell, no right images are made and their slots in
				// m_images stay null.
				if ( c.rcInput.Width > 0 )
				{
					c.rcInput = DgnImage.GetRightImagePosRect( c.rcInput, rightImageCount - 1 );
					for ( int i = 0; i < rightImageCount; ++i )
					{
						m_images[i + leftImageCount] = new DgnImage( p, c, m_TId.images + i + leftImageCount );
						Add( m_images[i + leftImageCount] );
						c.rcInput.X = c.rcInput.Right;
					}
				}
			}
			
			// Create buttons
			m_buttons = new DgnButton[buttonCount];
			c.rcInput = rightButtonsRect;
			for ( int i = 0; i < buttonCount; ++i )
			{
				// A disabled button leaves a null slot, but the position still advances so later
				// buttons keep their place.
				if ( create.pProp.GetEnabled( new TIWEnabledAttributes( create, m_TId.buttons + i ) ) )
				{
					m_buttons[i] = new DgnButton( this, c, m_TId.buttons + i );
					Add( m_buttons[i] );
				}
				c.rcInput.X = c.rcInput.Right;
			}
		}

		public override System.Windows.Forms.Control ActiveControl
		{
			get { return null; }
		}
		
		/// <summary>
		/// Narrows rcCell in place to the gap between the left images and whatever begins the right
		/// side, and returns the right-image and button strips. Example: a cell from 0 to 200 whose
		/// left images end at 32, with a button strip from 160 and no right images, becomes X 32,
		/// width 128. The width is floored at 0 when the two sides overlap.
		/// </summary>
		static public void GetElementRects( ref Rectangle rcCell, out Rectangle rightImagesRect, out Rectangle buttonsRect, int leftImageCount, int rightImageCount, int buttonCount )
		{
			rightImagesRect = new Rectangle();
			Rectangle	leftImagesRect = rcCell;
			
			// Get the left images rectangle.
			DgnImage.GetImageRect( ref leftImagesRect, leftImageCount - 1 );
			buttonsRect = DgnButton.GetRightButtonPosRect( rcCell, buttonCount - 1 );
			// Widens the single-button rectangle to the full strip, whose Left then marks where
			// the strip begins.
			buttonsRect.Width *= buttonCount;

			// We need to figure out the right edge of the right images rect
			int rightEdge = buttonsRect.Left;
			if ( rightImageCount > 0 )
			{
				Rectangle rect = rcCell;
				rect.Width -= buttonsRect.Width;
				if ( rect.Width > 0 )
				{
					rightImagesRect = DgnImage.GetRightImagePosRect( rect, rightImageCount - 1 );
					rightImagesRect.Width *= rightImageCount;
					rightEdge = rightImagesRect.Left;
				}
			}
			rcCell.X = leftImagesRect.Right;
			rcCell.Width = Math.Max( 0, rightEdge - rcCell.Left );
		}
		
		static private void ValidateButtonCount( ref TIWElementArgs elements, MultiImageButton pThis )
		{
			if ( pThis != null )
			{
				// Clamps the requested count to the buttons actually allocated, so m_buttons is
				// never indexed past its end; with no instance the count is left as given.
				elements.mRightButtonCount = (short)Math.Min( elements.mRightButtonCount, pThis.m_buttons.Length );
			}
		}

		static public void Render( TIWDrawState ds, TIWElementArgs elements, MultiImageButton pThis )
		{
			ValidateButtonCount( ref elements, pThis );
			TIWDrawState	leftDS = new TIWDrawState( ds );
			Rectangle rightImagesRect, buttonsRect;

			// Render the left image
			DgnImage.GetImageRect( ref leftDS.rc );
			for ( int i = 0; i < elements.mLeftImageCount; ++i )
			{
				DgnImage.Render( leftDS, m_TId.images + i );
				leftDS.rc.X = leftDS.rc.Right;
			}
			GetElementRects( ref new TIWDrawState( ds ).rc, out rightImagesRect, out buttonsRect, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount );

			// Draw the right images
			Rectangle buttonRect = DgnButtonBase.GetRightButtonPosRect( ds.rc, elements.mRightButtonCount - 1 );
			if ( elements.mRightImageCount > 0 )
			{
				leftDS.rc = ds.rc;
				leftDS.rc.Width -= (buttonRect.Width * elements.mRightButtonCount);
				if ( leftDS.rc.Width > 0 )
				{
					leftDS.rc = DgnImage.GetRightImagePosRect( leftDS.rc, elements.mRightImageCount - 1 );
					for ( int i = 0; i < elements.mRightImageCount; ++i )
					{
						DgnImage.Render( leftDS, m_TId.images + i + elements.mLeftImageCount );
						leftDS.rc.X = leftDS.rc.Right;
					}
				}
			}
			
			// Render the buttons
			leftDS.rc = buttonRect;
			for ( int i = 0; i < elements.mRightButtonCount; i++ )
			{
				DgnButton.Render( leftDS, m_TId.buttons + i, pThis != null ? pThis.m_buttons[i] : null );
				leftDS.rc.X = leftDS.rc.Right;
			}
		}
		
		public static void TitleTip( TIWTitleTip tt, TIWElementArgs elements, MultiImageButton pThis )
		{
			ValidateButtonCount( ref elements, pThis );
			Rectangle rightImagesRect, buttonsRect;
			Rectangle origRc = tt.rc;
			GetElementRects( ref tt.rc, out rightImagesRect, out buttonsRect, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount );

			// What are we hitting?
			if ( rightImagesRect.Contains( tt.mouse ) )
			{
				int imageWidth = DgnImage.GetImageSize( origRc );
				if ( imageWidth > 0 )
				{
					// Integer division picks the column counted from the left; a point in leftover
					// space past the last full image gives an index that the next check rejects.
					int imageIdx = (tt.mouse.X - rightImagesRect.Left) / imageWidth;
					if ( imageIdx < elements.mRightImageCount )
					{
						// Positions are counted from the right, so column imageIdx maps to
						// rightImageCount - imageIdx - 1; with 3 images the leftmost column 0
						// becomes position 2.
						tt.rc = DgnImage.GetRightImagePosRect( rightImagesRect, elements.mRightImageCount - imageIdx - 1 );
						if ( tt.rc.Contains( tt.mouse ) )
						{
							DgnImage.TitleTip( tt, m_TId.images + imageIdx + elements.mLeftImageCount );
							return;
						}
					}
				}
			}
			else if ( buttonsRect.Contains( tt.mouse ) )
			{
				int buttonWidth = DgnButton.GetButtonWidth( origRc );
				if ( buttonWidth > 0 )
				{
					// Example: strip Left 100, buttons 20 wide and mouse X 145 give index 2, which
					// with 3 buttons maps to position 0 from the right.
					int btnIdx = (tt.mouse.X - buttonsRect.Left) / buttonWidth;
					if ( btnIdx < elements.mRightButtonCount )
					{
						tt.rc = DgnButton.GetRightButtonPosRect( origRc, elements.mRightButtonCount - btnIdx - 1 );
						if ( tt.rc.Contains( tt.mouse ) )
						{
							DgnButton.TitleTip( tt, m_TId.buttons + btnIdx, pThis == null ? null : pThis.m_buttons[btnIdx] );
						}
					}
				}
			}
		}

		public static void IdealWidth( ref TIWIdealWidth iw, TIWElementArgs elements )
		{
			for ( int i = 0; i < elements.mLeftImageCount; i++ )
			{
				DgnImage.IdealWidth( ref iw, m_TId.images + i );
			}
		
			for ( int i = 0; i < elements.mRightImageCount; i++ )
			{
				DgnImage.IdealWidth( ref iw, m_TId.images + i + elements.mLeftImageCount );
			}
			
			// Buttons add their fixed width times the count instead of measuring each button.
			iw.width += DgnButton.GetButtonWidth( iw.rc ) * elements.mRightButtonCount;
		}
		
		internal static void ElementInformation( ref ElementInfoArgs args, TIWElementArgs elements )
		{
			Rectangle rightImagesRect, buttonsRect;
			Rectangle origRc = args.DrawRect;
			GetElementRects( ref args.DrawRect, out rightImagesRect, out buttonsRect, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount );
			
			// Click in the right images ?
			if ( rightImagesRect.Contains( args.MouseLocation ) )
			{
				int imageWidth = DgnImage.GetImageSize( origRc );
				if ( imageWidth > 0 )
				{
					int imageIdx = (args.MouseLocation.X - rightImagesRect.Left) / imageWidth;
					if ( imageIdx < elements.mRightImageCount )
					{
						// The id comes from the images base; right image ids continue after the
						// left ones.
						args.ctlId = m_TId.images + imageIdx + elements.mLeftImageCount;
						return;
					}
				}
			}
			else if ( buttonsRect.Contains( args.MouseLocation ) )
			{
				int buttonWidth = DgnButton.GetButtonWidth( origRc );
				if ( buttonWidth > 0 )
				{
					int btnIdx = (args.MouseLocation.X - buttonsRect.Left) / buttonWidth;
					if ( btnIdx < elements.mRightButtonCount )
					{
						args.ctlId = m_TId.buttons + btnIdx;
						return;
					}
				}
			}
			// Any point outside the right images and buttons, the left images included, reports
			// the whole control's id.
			args.ctlId = m_TId.id;
		}

		internal static void MouseChange( MouseChangeArgs args, TIWElementArgs elements, MultiImageButton thisWindow )
		{
			// Limit the number of elements
			ValidateButtonCount( ref elements, thisWindow );

			// A button
			if ( args.ControlID >= m_TId.buttons && args.ControlID < m_TId.buttons + elements.mRightButtonCount )
			{
				// The control id minus the button base is the index into m_buttons; ids outside
				// the clamped button range are ignored.
				DgnButton.MouseChange( args, thisWindow == null ? null : thisWindow.m_buttons[args.ControlID - m_TId.buttons] );
			}
		}
	};
}
