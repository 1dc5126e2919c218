/*
 * Wraps one LabVIEW NXG project item as a tree node. Path, qualified name, help description and
 * target are read straight from the wrapped item each time they are asked for. The item's type is
 * mapped to a node kind. The engine is kept only to fetch the help image.
 */
namespace ModuleUI
{
	using NationalInstruments.TestStand.Interop.API;
	using NationalInstruments.TestStand.Interop.AdapterAPI;
	using System;
	using System.Drawing;
	using System.Linq;

	internal class ProjectNodeItem : BaseNodeItem
	{
		LabVIEWNXGProjectItem mLabVIEWNXGProjectItem;
		Engine mEngine;
		public ProjectNodeItem( LabVIEWNXGProjectItem LabVIEWNXGProjectItem, Engine engine )
		{
			mLabVIEWNXGProjectItem = LabVIEWNXGProjectItem;
			mEngine = engine;
		}

		private ProjectNodeItem( )
		{
		}

		public override string GetPath( )
		{
			return mLabVIEWNXGProjectItem.Path;
		}

		public override BLVNodeItemType GetNodeItemType( )
		{
			// VirtualInstrument is the starting value, so any item type other than the two handled
			// cases is shown as a virtual instrument.
			BLVNodeItemType type = BLVNodeItemType.VirtualInstrument;
			switch ( mLabVIEWNXGProjectItem.Type )
			{
				case LabVIEWNXGProjectItemTypes.LabVIEWNXGProjectItemType_CodeModule:
					type = BLVNodeItemType.Component;
					break;
				case LabVIEWNXGProjectItemTypes.LabVIEWNXGProjectItemType_VirtualInstrument:
					type = BLVNodeItemType.VirtualInstrument;
					break;
			}
			return type;
		}

		public override string GetQualifiedName( )
		{
			return mLabVIEWNXGProjectItem.ModuleQualifiedName;
		}

		public override string GetDisplayName( )
		{
			string qualifiedName = mLabVIEWNXGProjectItem.ModuleQualifiedName;
			// Only the text after the last colon is shown. For example, "a:b:c" splits into three
			// parts and returns "c", while a name without a colon is returned whole.
			if ( qualifiedName.Contains( ':' ) )
			{
				string[] names = qualifiedName.Split( ':' );
				return names[ names.Length - 1 ];
			}
			return qualifiedName;
		}

		public override Bitmap GetHelpImage( )
		{
			return StepLabVIEWNXGModuleSettingsCtrl.GetTemporaryGVIImage( mEngine );
		}

		public override string GetHelpDescription( )
		{
			return mLabVIEWNXGProjectItem.HelpDescription;
		}

		public override string GetTarget( )
		{
			return mLabVIEWNXGProjectItem.TargetName;
		}
	}
}
