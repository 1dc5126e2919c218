using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using Infragistics.Win;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.AxControls;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	/// <summary>
	/// Base class for all Variable View Columns  
	/// </summary>
	public abstract class VariablesViewColumn
	{
		#region Fields

		private DragonNet.HeaderManager.Column mColumn;
		private VariablesViewNet mVariablesView;
		#endregion

		#region Interface Methods

		/// <summary>
		/// Called to determine what should be shown in the input window
		/// </summary>
		public abstract InputWindowType GetInputWindow(VariablesViewData data);

		/// <summary>
		/// Called to get the cell's text value
		/// </summary>
		public abstract string GetStringValue(VariablesViewData data, DragonNet.TIWValueArgs args);

		/// <summary>
		/// Called to get the cell's numeric value
		/// </summary>
		public abstract long GetNumericValue(VariablesViewData data, DragonNet.TIWValueArgs args);

		/// <summary>
		/// Called to get the cell's "object" value
		/// </summary>
		public abstract object GetObjectValue(VariablesViewData data, DragonNet.TIWValueArgs args);

		/// <summary>
		/// Called to set the cell's text value
		/// </summary>
		public abstract bool SetStringValue(VariablesViewData data, string str, DragonNet.TIWValueArgs args);

		/// <summary>
		/// Called to set the cell's numeric value
		/// </summary>
		public abstract bool SetNumericValue(VariablesViewData data, long dwValue, DragonNet.TIWValueArgs args);

		/// <summary>
		/// Called to set the cell's "object" value
		/// </summary>
		public abstract bool SetObjectValue(VariablesViewData data, object itemData, DragonNet.TIWValueArgs args);

		/// <summary>
		/// Called to get a string used for sorting.
		/// </summary>
		public abstract string GetSortString(PropertyObject obj);

		#region Properties

		/// <summary>
		/// Returns the column.
		/// </summary>
		public virtual DragonNet.HeaderManager.Column Column
		{
			get { return	mColumn; }
			set { mColumn = value; }
		}

		/// <summary>
		/// Returns or sets the VariablesViewNet for this column.
		/// </summary>
		public VariablesViewNet VariablesView
		{
			// Not set by the constructor; it stays null until assigned.
			get { return mVariablesView; }
			set { mVariablesView = value; }
		}
		#endregion
		#endregion

		#region Constructors

		protected VariablesViewColumn (string name, int width, bool inPlaceEditable, int index)
		{
			// Every column begins with an in-place editable flag taken from the constructor; the 0
			// passed here is fixed for all columns and is not set by derived classes.
			mColumn = new DragonNet.HeaderManager.Column (name, width, 0, inPlaceEditable, index);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Called to get the text color and style
		/// </summary>
		public virtual void GetTextAttributes(VariablesViewData data, DragonNet.TIWTextAttributes textAttr)
		{
			// Insertion-line rows are drawn in italic so the placeholder row stands apart from
			// real variables; every other row is reset to Regular, because textAttr is otherwise
			// left unchanged.
			if(data.IsInsertionLine)
			{
				textAttr.fStyle = System.Drawing.FontStyle.Italic;
			} 
			else 
			{
				textAttr.fStyle = System.Drawing.FontStyle.Regular;
			}
		}

		/// <summary>
		/// Returns whether a cell is currently editable.
		/// </summary>
		public virtual bool IsEditable (VariablesViewData data)
		{
			// Cells are read-only unless a derived column overrides this.
			return	false;
		}

		/// <summary>
		/// Called to determine if any part of the cell should be disabled. 
		/// </summary>
		public virtual bool IsEnabled(VariablesViewData data, DragonNet.TIWEnabledAttributes args)
		{
			return	true;
		}

		/// <summary>
		/// Called to determine if the cell should be colored with an image.
		/// </summary>
		public virtual void GetImages(VariablesViewData data, DragonNet.TIWImageArgs args)
		{
			// Clearing the image list means the cell shows no image by default.
			args.ImageList = null;
		}

		/// <summary>
		/// Called to determine if the cell should be colored with a group image.
		/// </summary>
		public virtual int GetGroupImage (VariablesViewData data)
		{
			// Zero is the default group image for every column that does not override this.
			return	0;
		}

		/// <summary>
		/// Performs the creation of a TIW if the GetInputWindow method returns TextInputWindow.
		/// </summary>
		public virtual DragonNet.InputWindow CreateInputWindow (VariablesViewData data, DragonNet.TIWCreate createStruct)
		{
			// Only columns whose GetInputWindow reports TextInputWindow get a window here; any
			// other type returns null, so a column needing a different editor must override this
			// method.
			if(this.GetInputWindow(data) == InputWindowType.TextInputWindow) 
			{
                // Each call builds a new editor argument set with all three options off, so every
                // text input window starts with the same settings.
                DragonNet.TIWEditorArgs args = new DragonNet.TIWEditorArgs(false, false, false);
				// The engine is taken from the data's VariablesViewControl, so data must be
				// attached to a control before a window is created.
				return new VariablesViewTextInputWindow(data.VariablesViewControl.Engine, createStruct, args);
			}

			return	null;
		}

		/// <summary>
		/// Called when an input window event occurs.
		/// </summary>
		public virtual void InputWindowEvent (VariablesViewData data, DragonNet.TIWEvent iwEvent)
		{
		}
		#endregion
	}
}
