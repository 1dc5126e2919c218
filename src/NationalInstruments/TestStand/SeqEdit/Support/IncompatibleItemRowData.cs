/*
 * A row with no children for a property panel that shows one translated message about additional
 * incompatible values, in italics. The root data appends it as an extra row. It fills only the
 * column whose ID it was given and leaves every other column empty. It creates no input window and
 * passes window messages to the text input window's sink.
 */
using System.Drawing;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class IncompatibleItemRowData : PropertyArrayData
	{
        int mFirstColumnID;
        string mIncompatibleValuesText;

        public IncompatibleItemRowData (ITranslator translator, DragonNet.Data parent, int firstColumnID) : base (parent)
        {
			mIncompatibleValuesText = translator.Translate ("ADDITIONAL_INCOMPATIBLE_VALUES", "PROPERTY_PANEL");
            mFirstColumnID = firstColumnID;
        }
		
		public virtual string IncompatibleValuesText
		{
			get {return mIncompatibleValuesText;}
		}

		public override int GetNumChildren ()
		{
			return 0;
		}
		
		public override DragonNet.Data CreateChildData (int num)
		{
			return null;
		}
		
		public override void MessageItem (ref TIWMsg msg)
		{
            TextInputWindow.GetSink().Message(ref msg);
		}

        public override string GetStringValue (TIWValueArgs args)
		{
            if (args.ColumnID == mFirstColumnID)
                return IncompatibleValuesText;
			return string.Empty;
		}

        public override void GetTextAttributes (TIWTextAttributes textAttr)
		{
			textAttr.fStyle = FontStyle.Italic;
		}

        public override InputWindow CreateInputWindow (TIWCreate createStruct)
        {
            return null;
        }
    }
}
