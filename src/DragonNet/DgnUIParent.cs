/*
 * Holds an ordered list of child elements and passes lifecycle, movement, mouse, key, capture and
 * edit-mode calls down to them, while subclasses supply redraw, value update, the active control,
 * event handling and input-window lookup. Children are themselves parents, so each call recurses
 * through the whole tree in list order, and that order also decides which child wins a hit test or
 * a key press.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace DragonNet
{
	public abstract class DgnUIParent
	{
		protected List<DgnUIElem> mUIElements;

		public abstract void Redraw( bool bUpdate );
		public abstract bool UpdateValue( ElementId idSender);
		public abstract Control ActiveControl { get; }
		public abstract void OnInputWindowEvent( DgnUIElem sender, EventType msg, object data );
		public abstract InputWindow GetInputWindow();

		protected DgnUIParent()
		{
			mUIElements = new List<DgnUIElem>();
		}

		/// <summary>
		/// Disposes the children and then empties the list; Destroy below reaches the children
		/// without clearing it.
		/// </summary>
		public virtual void Dispose()
		{
			foreach ( DgnUIElem elem in mUIElements )
			{
				elem.Dispose();
			}
			
			mUIElements.Clear();
		}
		public virtual void Destroy()
		{
			foreach ( DgnUIElem elem in mUIElements )
			{
				elem.Destroy();
			}
		}

		/// <summary>
		/// Null and an element already in the list are ignored, so adding the same element twice
		/// keeps one entry.
		/// </summary>
		public void Add( DgnUIElem toAdd )
		{
			if ( toAdd != null && !mUIElements.Contains( toAdd ) )
			{
				mUIElements.Add( toAdd );
			}
		}
		public virtual DgnUIElem Remove( DgnUIElem toRemove )
		{
			if ( toRemove != null )
			{
				int idx = mUIElements.IndexOf( toRemove );
				if ( idx != -1 )
				{
					DgnUIElem removed = mUIElements[idx];
					mUIElements.RemoveAt( idx );
					return removed;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first child in list order whose rectangle holds the point, or null; where
		/// children overlap, the earlier one wins.
		/// </summary>
		protected DgnUIElem GetUIElement( Point location )
		{
			foreach ( DgnUIElem elem in mUIElements )
			{
				if ( elem.DrawRect.Contains( location ) )
				{
					return elem;
				}
			}
			return null;
		}

		public virtual void Move( int xChange, int yChange )
		{
			foreach ( DgnUIElem elem in mUIElements )
			{
				elem.Move( xChange, yChange );
			}
		}

		internal virtual void OnEditModeChanging( EditModeChangeArgs args, ref bool bSucceeded )
		{
			IEnumerator items = mUIElements.GetEnumerator();
			// Stops as soon as any child sets bSucceeded to false; if the flag comes in false, no
			// child is called.
			while ( items.MoveNext() && bSucceeded )
			{
				((DgnUIElem)items.Current).OnEditModeChanging( args, ref bSucceeded );
			}
		}
		public virtual void OnCaptureChanged( bool bCapture )
		{
			foreach ( DgnUIElem elem in mUIElements )
			{
				elem.OnCaptureChanged( bCapture );
			}
		}
		internal virtual bool ProcessMouseDown( PanelMouseEventArgs mouseArgs )
		{
			DgnUIElem elem = GetUIElement( mouseArgs.EventInformation.Location );
			return (elem != null && elem.ProcessMouseDown( mouseArgs ));
		}
		internal virtual bool ProcessMouseUp( PanelMouseEventArgs mouseArgs )
		{
			DgnUIElem elem = GetUIElement( mouseArgs.EventInformation.Location );
			return (elem != null && elem.ProcessMouseUp( mouseArgs ));
		}

		internal virtual void ProcessKeyDown( ref KeyEventArgs keyArgs )
		{
			foreach ( DgnUIElem elem in mUIElements )
			{
				elem.ProcessKeyDown( ref keyArgs );
				// The first child that marks the key handled ends the loop, so later children
				// never see it.
				if ( keyArgs.Handled )
				{
					break;
				}
			}
		}
	}
}
