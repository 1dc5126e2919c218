/*
 * Tree node base for property panel rows. It records in ConsiderExpanded whether the node was last
 * expanded or collapsed, setting it after the base Expand or Collapse call. ExpandAll expands this
 * node and then recurses into each child only when ConsiderExpanded is still set and CanExpandAll
 * allows it; it returns true either way.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public abstract class PropertyArrayData : DragonNet.Data
	{
		bool mConsiderExpanded;
		
		protected PropertyArrayData ()
		{
		}

		protected PropertyArrayData (DragonNet.Data parent) : base(parent)
		{
		}

        public virtual int GetChildCount()
        {
            return GetNumChildren();
        }

		public virtual bool ConsiderExpanded
		{
			get {return mConsiderExpanded;}
			set {mConsiderExpanded = value;}
		}
		
		public override void Expand ()
		{
			base.Expand ();
			mConsiderExpanded = true;
		}
		
		public override void Collapse ()
		{
			base.Collapse ();
			mConsiderExpanded = false;
		}

        public override bool ExpandAll()
        {
            Expand();
            if (ConsiderExpanded && CanExpandAll())
            {
                int numChildren = GetNumChildren();
                for (int i = 0; i < numChildren; i++)
                    GetChild(i).ExpandAll();
            }
            return true;
        }
    }
}
