using DragonNet.Utils;
using NationalInstruments.TestStand.SeqEdit.Support;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DragonNet
{
	/// <summary>
	/// This class is the base class for all DGN input windows.  This class
	/// provides implementation that is shared by all inputwindows.  The derived classes provide
	/// code that is specific to that input window.
	/// </summary>
	public abstract class InputWindow : DgnUIParent
	{
        private HighlightInputWindowControl mHighlightInputWindowControl = null;
		protected bool mEditModeFrozen;
		protected Data mProperty;			// The property object this input window represents
		protected int mColumn;
		protected EditMode mEditMode;
        protected Rectangle mBounds;        // The input window bounds
        protected PreventDelete mDisposer;
		internal IWindowParent mWindowParent;

		public delegate void EditModeChangedEventHandler(InputWindow sender);
		public event EditModeChangedEventHandler EditModeChanged;

        /// <summary>
        /// mDisposer starts with a use count of 1, owned by this window. Dispose releases it, and
        /// the window is really disposed once every AutoDisposer scope has also ended.
        /// </summary>
        protected InputWindow(TIWCreate createData)
        {
            mEditModeFrozen = false;
            mProperty = createData.pProp;
            mColumn = createData.columnId;
            mEditMode = EditMode.False;
            mWindowParent = createData.pParent;
            mBounds = createData.rcInput;
            mDisposer = new PreventDelete(this);

        }

		public override void Destroy()
		{
			mEditModeFrozen = false;
			// The AutoDisposer scope keeps the window alive while edit mode is cleared and
			// children are destroyed, even if a handler releases the last outside reference.
			using (AutoDisposer)
			{
				SetEditMode(EditMode.False);
				base.Destroy();
			}
		}

        public override void Dispose()
        {
            mDisposer.Dispose();
            DisposeHighlightInputWindowControl();
        }

        /// <summary>
        /// Called with true from PreventDelete when the count reaches zero. That path calls
        /// base.Dispose instead of releasing the count again.
        /// </summary>
        protected void Dispose(bool bFinalize)
        {
            if (bFinalize == true)
                base.Dispose();
            else
                mDisposer.Dispose();
            DisposeHighlightInputWindowControl();
        }

		private void DisposeHighlightInputWindowControl()
        {
			if (mHighlightInputWindowControl != null)
				mHighlightInputWindowControl.Dispose();
            mHighlightInputWindowControl = null;
		}

		public override void Redraw(bool bUpdate)
		{
			mWindowParent.InvalidateWindow(Column, bUpdate);
		}

		public override bool UpdateValue(ElementId idSender)
		{
			using (AutoDisposer)
			{
				// Stops at the first element that fails, so later elements are not committed.
				foreach (DgnUIElem e in mUIElements)
				{
					if (e.UpdateValue(idSender) == false)
						return false;
				}
			}
			return true;
		}

		public override  void OnInputWindowEvent(DgnUIElem sender, EventType msg, object data)
		{
			GetProperty().InputWindowEvent(new TIWEvent(this, sender.GetId(), msg, data));
		}

		public override InputWindow GetInputWindow()
		{
			return this;
		}

        public Control ControlToHighlight
        {
            get
            {
                if (ActiveControl != null)
                    return ActiveControl;
                if (mHighlightInputWindowControl == null)
                {
                    mHighlightInputWindowControl = new HighlightInputWindowControl();
                    mHighlightInputWindowControl.Bounds = mBounds;
                    mHighlightInputWindowControl.Parent = GetParent().Control;
                }
                return mHighlightInputWindowControl;
            }
        }

		public virtual Control CreateElement(ElementId id)
		{
			return null;
		}

		internal bool DelayedUpdateValue(ElementId idSender)
		{
			return UpdateValue(idSender);
		}

		public EditMode GetEditMode()
        {
			return mEditMode;
		}

		public bool SetEditMode(EditMode newMode)
		{
			bool bSucceeded = true;
			if (newMode != mEditMode)
			{
				EditMode oldMode = mEditMode;
				// The new mode is set before handlers run, so they see it through GetEditMode. It
				// is restored if any handler fails.
				mEditMode = newMode;
				OnEditModeChanging(new EditModeChangeArgs(newMode), ref bSucceeded);
				if (bSucceeded == false)
				{
					mEditMode = oldMode;	// Revert to old mode
				}
				else if (EditModeChanged != null)
				{
					EditModeChanged(this);
				}
			}
			return bSucceeded;
		}

		internal override void OnEditModeChanging(EditModeChangeArgs args, ref bool bSucceeded)
		{
			// Inside an AutoFreezeEditMode scope, every change fails and the mode stays as it is.
			if ( mEditModeFrozen)
			{	// Trying to change the edit mode while freezing it so fail
				bSucceeded = false;
				return;
			}
			using (AutoDisposer)
			{
				base.OnEditModeChanging(args, ref bSucceeded);
				if (bSucceeded)
				{
					mWindowParent.WindowEditModeChanged(args);
				}
			}
		}
        /// <summary>
        /// Moves the window by the change in x and change in y
        /// </summary>
        /// <param name="xChange">The amount the window moved horizontally</param>
        /// <param name="yChange">The amount the window has moved vertically</param>
        public override void Move(int xChange, int yChange)
        {
            mBounds.Offset(xChange, yChange);
            if (mHighlightInputWindowControl != null)
                mHighlightInputWindowControl.Bounds = mBounds;
            base.Move(xChange, yChange);
        }

		public Data GetProperty()
        {
			return mProperty;
		}

		internal IWindowParent GetParent()
        {
			return mWindowParent;
		}

		internal void EnsureVisible()
        {
			mWindowParent.EnsureVisible();
		}

		public int Column
		{
			set
			{
				mColumn = value;
			}
			get
			{
				return mColumn;
			}
		}
		public bool ReadOnly
		{
			get
			{
				using (AutoDisposer)
				{
					return mWindowParent.ReadOnly || GetProperty().GetReadOnly(mColumn);
				}
			}
		}

		public bool SelectionChanged
		{
			get
			{
				using (AutoDisposer)
				{
					return mWindowParent.SelectionChanged;
				}
			}
		}

		public bool ColumnHasFocus
		{
			get
			{
				using (AutoDisposer)
				{
					return mWindowParent.ColumnHasFocus(Column);
				}
			}
		}
		protected delegate void AutoUpdateValueDelegate(ElementId idSender, PreventDelete pThis);

        /// Something that will autodispose parent window and element windows of the passed in window
        /// and allow access to the window object while preventing disposal
		protected PreventDelete AutoDisposer
		{
            get
            {
                return mDisposer.ObtainReference();
            }
		}
     	/// <summary>
     	/// Reference count that defers disposing the window. Each ObtainReference needs a matching
     	/// Dispose, and the count reaching 0 calls InputWindow.Dispose(true) once.
     	/// </summary>
     	protected class PreventDelete : IDisposable
		{
			private long mUseCount;                     // When goes to zero then delete the window
			private InputWindow mWindow;                     // The window controlled by the object

			// Regular constructor
			public PreventDelete(InputWindow window)
			{
				mWindow = window;
				mUseCount = 1;
			}

			// IDisposable implementation
			public void Dispose()
			{
				ReleaseReference();
			}

			public PreventDelete ObtainReference()
			{
				mUseCount++;
				return this;
			}

			public void ReleaseReference()
			{
				--mUseCount;
				if (mUseCount == 0)
				{
					// General reminder: don't do any member access after destroying self
					mWindow.Dispose(true);
					mWindow = null;
				}
			}

		}

		/// <summary>
		/// Freezes edit mode for the length of a using block. Dispose always unfreezes, even if
		/// another scope froze it too, so nested scopes do not stack.
		/// </summary>
		public class AutoFreezeEditMode : IDisposable
		{
			InputWindow mWindow;

			public AutoFreezeEditMode(InputWindow window)
			{
				if (null != window)
				{
					mWindow = window;
					mWindow.mEditModeFrozen = true;
				}
			}

			// IDisposable implementation
			public void Dispose()
			{
				if (mWindow != null)
				{
					mWindow.mEditModeFrozen = false;
					mWindow = null;
				}
			}
		
		}
	}

	/// <summary>
	/// Transparent control that stands in for an input window without an active control while it is highlighted
	/// </summary>
	internal class HighlightInputWindowControl : Control, IControlHighlightNotification
	{
		public HighlightInputWindowControl()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}

		public void BeginHighlight()
		{
			Visible = true;
		}

		public void EndHighlight()
		{
			Visible = false;
		}
	}
}
