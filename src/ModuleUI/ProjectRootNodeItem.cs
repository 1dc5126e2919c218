/*
 * Root tree node of kind Project for a module's LabVIEW NXG project. The constructor fetches the
 * project reference from the module once, and the node shows that project's name.
 */
namespace ModuleUI
{
	using NationalInstruments.TestStand.Interop.API;
	using NationalInstruments.TestStand.Interop.AdapterAPI;

	internal class ProjectRootNodeItem : BaseNodeItem
	{
		LabVIEWNXGModule mLabVIEWNXGModule;
		LabVIEWNXGProject mProject;
		LabVIEWNXGProjectItems mProjectItems;
		Engine mEngine;
		public override INodeItems NodeItems
		{
			get
			{
				return GetNodeItems();
			}
		}

		private INodeItems GetNodeItems()
		{
			// Each read of NodeItems asks the project for its items again and returns a new
			// ProjectNodeItems, replacing the previously stored collection.
			mProjectItems =  mProject.GetProjectItems( );
			return new ProjectNodeItems(mProjectItems, mEngine);
		}

		public override BLVNodeItemType GetNodeItemType( )
		{
			return BLVNodeItemType.Project;
		}

		public override string GetDisplayName( )
		{
			return mProject.Name;
		}

		internal ProjectRootNodeItem( LabVIEWNXGModule module, Engine engine )
		{
			mLabVIEWNXGModule = module;
			mProject = mLabVIEWNXGModule.GetProjectReference( );
			mEngine = engine;
		}

		private ProjectRootNodeItem( )
		{
		}
	}
}
