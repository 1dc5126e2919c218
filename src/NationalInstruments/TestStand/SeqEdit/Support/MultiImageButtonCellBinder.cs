using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	//===============================================================================================
	/// <summary>
	///  This class binds a cell that displays an image plus text on the left side.
	///  A cell containing a drop-down button provides the right (much like a ComboBox) to if a 
	/// menu is displayed, else a normal MultiImageButtonCell
	/// </summary>
	//===============================================================================================
	public class MultiImageButtonCellBinder : PropertyPanelCellBinder
	{
		//-------------------------------------------------------------------------------------------
		/// <summary> Constructor</summary>
		/// <param name="propertySpecifier">Specifier</param>
		/// <param name="commandDescription">Command description</param>
		//-------------------------------------------------------------------------------------------
		public MultiImageButtonCellBinder(IPropertySpecifier propertySpecifier, string commandDescription)
			: base(propertySpecifier, commandDescription)
		{
			// Left and right image counts are overridden just after construction, giving no left
			// images and one right image, which is the drop-down button.
			mElements = new DragonNet.TIWElementArgs((short)1, (short)0, (short)1);
            mElements.mLeftImageCount = 0;
            mElements.mRightImageCount = 1;
            // The menu starts empty and is filled only through AddItemsInContextMenu.
            mContextMenu = new ContextMenuStrip();
		}
		
		//-------------------------------------------------------------------------------------------
		/// <summary> The input window args</summary>
		//-------------------------------------------------------------------------------------------
		public DragonNet.TIWElementArgs Elements
		{
			get {return mElements;}
			set {mElements = value;}
		}
		/*-------------------------------------------------------------------------------------------
        /// <summary> Overridden message item</summary>
        /// <param name="msg">The message</param>
        /// <param name="propertySource">The property spec</param> 
        -------------------------------------------------------------------------------------------*/
		public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
		{
			MultiImageButtonWindow.GetSink().Message(ref msg, mElements);
		}
		
		/*-------------------------------------------------------------------------------------------
        /// <summary>
        /// Createss the Multi images for the buttons that is being accessed.
        /// The createStruct passes the location information for the buttons
        /// to be created.
        /// </summary>
        /// <param name="createStruct">Create args</param>
        /// <param name="propertySource">The property spec</param> 
        /// <returns>The created window.</returns>
        //-------------------------------------------------------------------------------------------*/
		public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
		{
			return CreateMultiImageButtonWindow(createStruct, mElements);
		}
		
		/*-------------------------------------------------------------------------------------------
        /// <summary>
        /// Get the context Menu strip if required will be used in case of Goto button  
        /// </summary>
        /// <returns>Menu strip for the context menu</returns>
        //-------------------------------------------------------------------------------------------*/
        public ContextMenuStrip GetContextMenu()
        {
            return mContextMenu;
        }
		
        /*-------------------------------------------------------------------------------------------
        /// <summary>
        /// Adds Menu Items to the context Menu.
        /// </summary>
        /// <param name="items">items to be added in the context menu</param>
        //-------------------------------------------------------------------------------------------*/
		public virtual void AddItemsInContextMenu(object[] items)
		{
			// Every item must be a ToolStripMenuItem, or the foreach cast throws; items are
			// appended, and duplicates are not checked.
			foreach (ToolStripMenuItem t in items)
            {
                mContextMenu.Items.Add(t);
            }
        }
        #region member variables

		private TIWElementArgs mElements;
		private ContextMenuStrip mContextMenu;

		#endregion
	}
}
