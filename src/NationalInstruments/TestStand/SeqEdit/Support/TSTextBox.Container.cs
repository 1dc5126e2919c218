using System;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;


namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Event data for a change in the visibility of a text box.
    /// </summary>
    public class VisibilityChangedEventArgs : EventArgs
    {
        public bool IsVisible { get; }
        public VisibilityChangedEventArgs(bool isVisible)
        {
            IsVisible = isVisible;
        }
    }

    public class TSTextBoxContainer : AddCustomBorderContainer
    {
		//==============================================================================
        // Public Interface
		//==============================================================================
		public override Control ChildControl
		{
			get
			{
				return base.ChildControl;
			}
			// Only a real change of child swaps handlers; setting the same control again leaves
			// exactly one subscription.
			set
			{
				// Remove visibility updated handler from previous control
				if (this.ChildControl != value)
				{
					// Unhooking the old text box first stops a replaced child from still toggling
					// this container's visibility.
					TSTextBox prevCtrl = this.ChildControl as TSTextBox;
					if (prevCtrl != null)
						prevCtrl.VisibilityChanged -= OnTextBoxVisibilityChanged;

					// Set new control
					base.ChildControl = value;

					// Add visibility updated handler to new control
					TSTextBox newCtrl = this.ChildControl as TSTextBox;
					// A child that is not a TSTextBox gets no handler, so the container's
					// visibility stays under its own control.
					if (newCtrl != null)
						newCtrl.VisibilityChanged += OnTextBoxVisibilityChanged;
				}
			}
		}

		//==============================================================================
        // Private Interface
		//==============================================================================
		private void OnTextBoxVisibilityChanged(object sender, VisibilityChangedEventArgs e)
		{
			// The container shows and hides along with its text box, so its border never stays on
			// screen around a hidden box.
			Visible = e.IsVisible;
		}
	}
}
