/*
 * Extends SplitContainer with a splitter position expressed as a fraction of the split dimension.
 * It also implements ISupportsGotoChild, recording which of the two panels a child path starts in
 * and resolving that record back to a panel.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Expanded container that implements ISupportsGotoChild
	/// </summary>
	public class TSSplitContainer : SplitContainer, ISupportsGotoChild
	{
		private System.ComponentModel.IContainer components = null;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double SplitterRatio
		{ 
			get 
			{
				// Orientation 0 is Horizontal, where the distance is measured along Height. For
				// example, Height 400 with distance 100 gives 0.25, and setting 0.5 on a vertical
				// split of width 300 gives 150.
				var dimension = (int)this.Orientation == 0 ? this.Height : this.Width;
				return (double)this.SplitterDistance / (double)dimension;
			}
			set
			{
				var dimension = (int)this.Orientation == 0 ? this.Height : this.Width;
				this.SplitterDistance = (int)((double)dimension * value);
			}
		}

		#region ISupportsGotoChild Members

		public object GetChildLocation(Stack childControls)
		{
			// The location is a bool that is true for Panel1, and Peek throws if the stack is
			// empty.
			return childControls.Peek() as SplitterPanel == this.Panel1;
		}

		public Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
		{
			return (bool)childLocation ? (Component)Panel1 : (Component)Panel2;
		}
		#endregion

		/// <seealso cref="Control.Dispose"/>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			// 
			// TSSplitContainer
			// 
		}
	}
}
