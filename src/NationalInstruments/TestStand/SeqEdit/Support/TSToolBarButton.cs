/*
 * A toolbar button that carries a text description of its command for the Undo/Redo menu, and
 * reports itself to the undo system through IUndoControl. The undo location is built from the
 * button itself, and the button reports no separate redo location.
 */
using System.ComponentModel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class TSToolBarButton : System.Windows.Forms.ToolBarButton, IUndoControl
	{
		//==============================================================================
        // Public Interface
		//==============================================================================
		private string mCommandDescription;
		[
			Category("TestStand"),
			Browsable(true),
			DefaultValue(null),
			Description("Text to describe the command associated with control. " +
				"This text is displayed in the Undo/Redo menu item.")
		]
		public string CommandDescription
		{
			get { return mCommandDescription; }
			set { mCommandDescription = value; }
		}

        /// <summary>
        /// Always false, so callers use only the undo location. A subclass that overrides this to
        /// return true should also override GetRedoLocation, which returns null here.
        /// </summary>
        public virtual bool HasDistinctRedoLocation
        {
           get { return false; }
        }

        public virtual LocationSpec GetUndoLocation()
        {
           return new LocationSpec(this);
        }

        public virtual LocationSpec GetRedoLocation()
        {
           return null;
        }

        //==============================================================================
		// IUndoControl Interface definition
		//==============================================================================
		string IUndoControl.CommandDescription
		{
			// Explicit interface member that forwards to the public property, so both the
			// designer-visible setter and IUndoControl read the same field.
			get { return CommandDescription; }
		}
    }
}
