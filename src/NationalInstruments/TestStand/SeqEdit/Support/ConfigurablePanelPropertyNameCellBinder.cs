using NationalInstruments.TestStand.TSUtils;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Label cell for a property name showing one image; double-clicking can select the matching
	/// tree node.
	/// </summary>
	internal class ConfigurablePanelPropertyNameCellBinder : VariableImageLabelButtonPropertyPanelCellBinder
	{
		private string mLookup;
		private bool mDoubleClickToSelectTreeNode;
		private int mImageIndex;
		internal delegate void SelectNodeInTree(string lookup);

		public ConfigurablePanelPropertyNameCellBinder(string label, string lookupString, int imageIndex, bool allowDoubleClick)
			: base(label)
		{
			mLookup = lookupString;
			mImageIndex = imageIndex;
			mDoubleClickToSelectTreeNode = allowDoubleClick;
		}

		/// <summary>
		/// If a single click selects a tree node, you can't double click to steal it back, because the first click
		/// goes as a single click to the tree node, and then clicks again to the panel.
		/// </summary>
		public bool AllowDoubleClick
		{
			get
			{
				return mDoubleClickToSelectTreeNode;
			}
		}

		public string LookupString
		{
			get
			{
				return mLookup;
			}
		}

		public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
		{
			// The element layout is reset before every create and message, since the base may
			// replace Elements between calls.
			Elements = new DragonNet.TIWElementArgs(1, 1, 0);
			return base.CreateInputWindow(createStruct, propertySource);
		}

		public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
		{
			Elements = new DragonNet.TIWElementArgs(1, 1, 0);
			base.MessageItem(ref msg, propertySource);
		}

		public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
		{
			args.ImageList = TSImages.ImageList;

			// Only the base image element gets an index; other elements show no image.
			if (args.ControlID == DragonNet.ElementId.kDgnImageBase)
				args.ImageIndices.Add(mImageIndex);
		}
	}
}
