/*
 * Presents a LabVIEW NXG project item collection as a node collection, wrapping each requested
 * item in a new ProjectNodeItem that shares the engine.
 */
namespace ModuleUI
{
	using NationalInstruments.TestStand.Interop.API;
	using NationalInstruments.TestStand.Interop.AdapterAPI;

	internal class ProjectNodeItems : INodeItems
	{
		LabVIEWNXGProjectItems mProjectItems;
		private readonly Engine mEngine;
		public ProjectNodeItems( LabVIEWNXGProjectItems projectItems, Engine engine )
		{
			mProjectItems = projectItems;
			mEngine = engine;
		}

		private ProjectNodeItems( )
		{
		}

		public int Count
		{
			get
			{
				// A null collection behaves as empty: Count is 0 and GetItem returns null.
				return mProjectItems != null ? mProjectItems.Count : 0;
			}
		}

		public INodeItem GetItem( int index )
		{
			if ( mProjectItems != null )
			{
				LabVIEWNXGProjectItem projectItem = mProjectItems.Item( index );
				// GetItem also returns null when the collection yields no item at that index.
				if ( projectItem != null )
				{
					return new ProjectNodeItem( projectItem, mEngine );
				}
			}
			return null;
		}
	}
}
