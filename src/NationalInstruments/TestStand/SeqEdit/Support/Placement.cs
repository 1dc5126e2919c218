using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Enumerates the possible positions for aligning a textbox slack to a control
	/// or an arbitrary point. For example, AlignmentAboveBottomLeft refers to 
	/// positioning a textbox's bottom left corner above a control's bottom left corner.
	/// 
	/// For all of the ControlXXXX enumerants, you must pass a control into
	/// the control parameter of the TextBoxAlignmentHelper's AlignToPoint
	/// method.
	/// 
	/// For AlignmentModPoint, You must pass a Point into the control parameter of
	/// AlignToPoint.
	/// 
	/// For AlignmentCustom, the x and y values in the AlignmentHelper's reference point
	/// parameter are added to the textbox's location as the textbox's position is calculated.
	/// 
	/// Ex: You're going to use a TextBoxAlignmentHelper to move a textbox slack to
	/// be centered over a tree view item. You created the TextBoxAlignmentHelper with
	/// AlignmentCenteredOver, a Point 0,0, and this class as the textbox to move.
	/// 
	/// You would make the following call:
	/// public void ShowExpandTextBoxForTreeNode(ITreeNode treeNode)
	/// {
	///  // create a helper:
	///  TextBoxAlignmentHelper currentHelper = new TextBoxAlignmentHelper(AlignmentCenteredOver, new Point(0,0), this);
	///  // cause the textbox to be aligned to the center of a treeNode:
	///  currentHelper.AlignToPoint(treeNode);
	/// }
	/// </summary>
	public enum Placement : int
	{
		/// <summary>
		/// Each Control enumerant requires a control argument, not a Point, when AlignToPoint is
		/// called.
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		AboveBottomLeft,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		AboveTopCenter,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		AboveTopLeft,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		AboveTopRight,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		BelowBottomLeft,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		BelowBottomRight,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		BelowBottomCenter,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		CenteredOver,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		LeftOfBottomLeft,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		LeftOfCenterLeft,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		LeftOfCenterRight,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		LeftOfTopLeft,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		LeftOfTopRight,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		RightOfBottomRight,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		RightOfCenterLeft,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		RightOfCenterRight,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		RightOfTopLeft,
		
		[SuppressMessage( "Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "control" )]
		RightOfTopRight,
		
		/// <summary>
		/// Alignment is made to a point rather than to a control.
		/// </summary>
		MousePoint,
		
		/// <summary>
		/// The reference point's x and y values are added to the text box location.
		/// </summary>
		Custom,
		
		/// <summary>
		/// This is an alias with the same value as BelowBottomLeft, so switch statements can't use
		/// both labels.
		/// </summary>
		Default = BelowBottomLeft
	}
}
