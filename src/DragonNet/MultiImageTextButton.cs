/*
 * Extends the image-and-button row with a central item element that fills the space
 * GetElementRects leaves between the left images and the right side. The caller supplies the
 * item's behaviour: the constructor takes an element that is already built, and the static Render,
 * TitleTip, IdealWidth, ElementInformation and MouseChange take delegates that handle the item's
 * id. Those static methods work from the counts in TIWElementArgs with an optional instance and
 * share the constructor's layout and id numbering. Image ids follow the images base with the right
 * images after the left ones, and button ids follow the button base.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DragonNet
{
	internal class MultiImageTextButton : DgnUIElem
	{
		public struct TId
		{
			public readonly ElementId id;
			public readonly ElementId images;
			public readonly ElementId item;
			public readonly ElementId buttons;
			public TId( ElementId _id, ElementId _images, ElementId _item, ElementId _buttons )
			{
				id = _id;
				images = _images;
				item = _item;
				buttons = _buttons;
			}
		}
		
		/// <summary>
		/// These delegate types let the caller draw, measure, tip, hit-test and route mouse changes
		/// for the item. The element they receive is null when there is no instance or no item.
		/// </summary>
		internal delegate void MouseChangeTextElement( MouseChangeArgs args, DgnUIElem item );
		public delegate void RenderTextElement( TIWDrawState drawState, ElementId id, DgnUIElem pText );
		public delegate void TitleTipTextElement( TIWTitleTip titleTip, ElementId id, DgnUIElem pText );
		public delegate void IdealWidthTextElement( ref TIWIdealWidth idealWidth, ElementId id );
		internal delegate void InformationTextElement( ref ElementInfoArgs args, ElementId id );

		private static MultiImageTextButton.TId m_TId = new TId(	ElementId.kDgnMultiImageTextButton0,
																	ElementId.kDgnImageBase,
																	ElementId.kDgnItem0,
																	ElementId.kDgnButtonBase );

		// Properties
		protected DgnImage[]					m_images;
		/// <summary>
		/// Stays null when the item is disabled at construction.
		/// </summary>
		protected DgnUIElem						m_item;
		protected DgnButton[]					m_buttons;
		
		// Constructor
		public MultiImageTextButton( DgnUIParent p, TIWCreate create, DgnUIElem item, int leftImageCount, int rightImageCount, int buttonCount ) : base( p, create, m_TId.id )
		{
			// Create the images
			TIWCreate c = new TIWCreate( create );
			m_images = new DgnImage[leftImageCount + rightImageCount];
			DgnImage.GetImageRect( ref c.rcInput );
			for ( int i = 0; i < leftImageCount; i++ )
			{
				m_images[i] = new DgnImage( p, c, m_TId.images + i );
				Add( m_images[i] );
				c.rcInput.X = c.rcInput.Right;
			}
		
			// Create the item
			if ( create.pProp.GetEnabled( new TIWEnabledAttributes( create, m_TId.item ) ) )
			{
				c.rcInput = create.rcInput;
				Rectangle rightImagesRect, buttonsRect;
				GetElementRects( ref c.rcInput, out rightImagesRect, out buttonsRect, leftImageCount, rightImageCount, buttonCount );
				item.Create( p, c );
				m_item = item;
				Add( m_item ); 
			} 
			
			// Create the right images
			Rectangle rightButtonsRect = DgnButton.GetRightButtonPosRect( create.rcInput, buttonCount - 1 );
			if ( rightImageCount > 0 )
			{
				c.rcInput = create.rcInput;
				// Removes the full button strip from the cell width before placing the right
				// images; if nothing is left, no right images are made.
				c.rcInput.Width -= (rightButtonsRect.Width * buttonCount);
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
					// Buttons get this container as their parent, while the images and the item
					// get p.
					m_buttons[i] = new DgnButton( this, c, m_TId.buttons + i );
					Add( m_buttons[i] );
				}
				c.rcInput.X = c.rcInput.Right;
			}
		}

		public override System.Windows.Forms.Control ActiveControl
		{
			// A disabled item was never created, so there is no control.
			get { return m_item == null ? null : m_item.ActiveControl; }
		}
		
		/// <summary>
		/// Shrinks rcCell in place to the item's area. Example: a cell from 0 to 200 with left
		/// images ending at 32, a button strip from 160 and two 16-wide right images placed before
		/// it from 128 becomes X 32, width 96. With no room left, the width is 0.
		/// </summary>
		static public void GetElementRects( ref Rectangle rcCell, out Rectangle rightImagesRect, out Rectangle buttonsRect, int leftImageCount, int rightImageCount, int buttonCount )
		{
			rightImagesRect = new Rectangle();
			Rectangle	leftImagesRect = rcCell;
			
			// Get the left images rectangle.
			DgnImage.GetImageRect( ref leftImagesRect, leftImageCount - 1 );
			buttonsRect = DgnButton.GetRightButtonPosRect( rcCell, buttonCount - 1 );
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
		
		static private void ValidateButtonCount( ref TIWElementArgs elements, MultiImageTextButton pThis )
		{
			if ( pThis != null )
			{
				// Clamps the count to the allocated button array so the later indexing by i or by
				// control id stays in range.
				elements.mRightButtonCount = (short)Math.Min( elements.mRightButtonCount, pThis.m_buttons.Length );
			}
		}

		static public void Render( TIWDrawState ds, TIWElementArgs elements, MultiImageTextButton.RenderTextElement drawItemHandler, MultiImageTextButton pThis )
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
			// The item gets its own copy of the draw state, narrowed by GetElementRects, while
			// leftDS is reused for the images and buttons.
			TIWDrawState itemDS = new TIWDrawState( ds );
			GetElementRects( ref itemDS.rc, out rightImagesRect, out buttonsRect, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount );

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
			// The item is drawn last, after the images and buttons.
			drawItemHandler( itemDS, m_TId.item, pThis == null ? null : pThis.m_item );
		}
		
		public static void TitleTip( TIWTitleTip tt, TIWElementArgs elements, MultiImageTextButton.TitleTipTextElement itemTitleTipHandler, MultiImageTextButton pThis )
		{
			ValidateButtonCount( ref elements, pThis );
			Rectangle rightImagesRect, buttonsRect;
			Rectangle origRc = tt.rc;
			GetElementRects( ref tt.rc, out rightImagesRect, out buttonsRect, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount );

			// What are we hitting?
			if ( tt.rc.Contains( tt.mouse ) )
			{
				itemTitleTipHandler( tt, m_TId.item, pThis == null ? null : pThis.m_item );
				return;
			}
			else if ( rightImagesRect.Contains( tt.mouse ) )
			{
				int imageWidth = DgnImage.GetImageSize( origRc );
				if ( imageWidth > 0 )
				{
					int imageIdx = (tt.mouse.X - rightImagesRect.Left) / imageWidth;
					if ( imageIdx < elements.mRightImageCount )
					{
						// Column imageIdx counted from the left maps to position rightImageCount -
						// imageIdx - 1 counted from the right.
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
		
		public static void IdealWidth( ref TIWIdealWidth iw, TIWElementArgs elements, MultiImageTextButton.IdealWidthTextElement itemIdealWidthHandler )
		{
			for ( int i = 0; i < elements.mLeftImageCount; i++ )
			{
				DgnImage.IdealWidth( ref iw, m_TId.images + i );
			}
			
			// The item is measured between the left and right images, matching its place in the
			// row.
			itemIdealWidthHandler( ref iw, m_TId.item );
		
			for ( int i = 0; i < elements.mRightImageCount; i++ )
			{
				DgnImage.IdealWidth( ref iw, m_TId.images + i + elements.mLeftImageCount );
			}
			
			iw.width += DgnButton.GetButtonWidth( iw.rc ) * elements.mRightButtonCount;
		}
		
		internal static void ElementInformation( ref ElementInfoArgs args, TIWElementArgs elements, MultiImageTextButton.InformationTextElement elemInfoHandler )
		{
			Rectangle rightImagesRect, buttonsRect;
			Rectangle origRc = args.DrawRect;
			GetElementRects( ref args.DrawRect, out rightImagesRect, out buttonsRect, elements.mLeftImageCount, elements.mRightImageCount, elements.mRightButtonCount );
			
			// A point in the item's area goes to the caller's handler, which is left to set the
			// id.
			if ( args.DrawRect.Contains( args.MouseLocation ) )
			{
				elemInfoHandler( ref args, m_TId.item );
				return;
			}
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
			// Falls back to the whole control's id when nothing more specific was hit.
			args.ctlId = m_TId.id;
		}

		internal static void MouseChange( MouseChangeArgs args, TIWElementArgs elements, MultiImageTextButton.MouseChangeTextElement mouseChangeHandler, MultiImageTextButton thisWindow )
		{
			// Limit the number of elements
			ValidateButtonCount( ref elements, thisWindow );

			// A button
			if ( args.ControlID >= m_TId.buttons && args.ControlID < m_TId.buttons + elements.mRightButtonCount )
			{
				DgnButton.MouseChange( args, thisWindow == null ? null : thisWindow.m_buttons[args.ControlID - m_TId.buttons] );
			}
			// An item
			else if ( args.ControlID != m_TId.id )
			{
				mouseChangeHandler( args, thisWindow == null ? null : thisWindow.m_item );
			}
		}
	};
}
