/*
 * Tree node of kind Target that only returns the display name given to its constructor; the
 * private constructor leaves it empty.
 */
namespace ModuleUI
{
	using NationalInstruments.TestStand.Interop.API;

	internal class TargetPCNodeItem : BaseNodeItem
	{
		private string mDisplayName = string.Empty;
		internal TargetPCNodeItem( string displayName )
		{
			mDisplayName = displayName;
		}

		private TargetPCNodeItem( )
		{
		}

		public override string GetDisplayName( )
		{
			return mDisplayName;
		}

		public override BLVNodeItemType GetNodeItemType( )
		{
			return BLVNodeItemType.Target;
		}
	}
}
