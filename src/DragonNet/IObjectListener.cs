using NationalInstruments.TestStand.Interop.API;

namespace DragonNet
{
	/// <summary>
	/// Root-object listener for the object list editor. Row and column indexes are passed as they
	/// are, with no object lookup.
	/// </summary>
	internal interface IObjectListener
	{
        // Called by the host application to notify of changes
        // Called if they set themselves as the RootObject
        // Use to forward along RootObject state changes to all IObjectViewers
        void ObjectStateChanged(Data pData, StateChangeOptions options);
	
        // Column / Row are not dependent on any object, and their meaning is implicitly known
        void InvalidateProperty(int iRow, int iCol);
        void InvalidateColumn(int iCol);
		void Invalidate();

        /// <summary>
        /// True while a state change has been signalled but not yet forwarded to the viewers.
        /// </summary>
        bool ObjectStateChangePending { get; }

        Data RootObject{ get; set; }
    }
}
