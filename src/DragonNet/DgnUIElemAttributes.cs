using System.Collections.Generic;
using System;
using  System.Drawing;

namespace DragonNet
{
   /// <summary>
   /// Base class for all Column Value UIElements attribute interfaces like
   /// TIWImageArgs, TIWValueArgs etc..
   /// </summary>
   /// <remarks>
   /// The general pattern is to create a row nn Column (value) derived from  InputWindow.
   /// These define how the row/column cell will rendering
   /// when the TestStand user is viewing or editing that cell. In the TIW the
   /// DrawState pdc argument provides the device context, DrawState rc provides the bounding
   /// rectangle of the cell.
   /// </remarks>
   public class TIWBase
   {
      public InputWindow wnd;
      public ElementId ctlId;
      public  int columnId;

      /// <summary>
      /// Copies the column, window and element id.
      /// </summary>
      public TIWBase(TIWBase _base)
         : this(_base.columnId, _base.wnd, _base.ctlId)
      {
      }

      /// <summary>
      /// No window and kDgnNone, for use where there is no live cell window.
      /// </summary>
      public TIWBase(int _columnId)
         : this(_columnId, null, ElementId.kDgnNone)
      {
      }

      public TIWBase(int _columnId, InputWindow _wnd, ElementId _ctlId)
      {
         columnId = _columnId;
         wnd = _wnd;
         ctlId = _ctlId;
      }

      /// <summary>
      /// wnd must be non-null, because its Column is read.
      /// </summary>
      public TIWBase(InputWindow wnd)
      {
         this.wnd = wnd;
         this.columnId = wnd.Column;
         this.ctlId = ElementId.kDgnNone;
      }

      /// <summary>
      /// The InputWindow that corresponds to this ColumnValue Cell.
      ///
      /// <remarks>
      /// InputWindows define the callbacks most likely to be used when working with .Net based Value UIElements
      /// </remarks>
      /// </summary>
      public InputWindow InputWindow
      {
         get { return wnd; }
      }

      public ElementId ControlID
      {
         get { return ctlId; }
      }
      public int ColumnID
      {
         get { return columnId; }
      }
   }

   /// <summary>
   /// Derived from TIWBase, drawing and interaction attributes suitable for implementing any
   /// call back that requires use of and ValueContext
   /// </summary>
   public class TIWValueArgs : TIWBase
   {
      private ValueContext context;

      public TIWValueArgs(int columnId)
         : base(columnId)
      {
         context = ValueContext.EditValue;
      }

      public TIWValueArgs(InputWindow wnd)
         : base(wnd)
      {
         context = ValueContext.EditValue;
      }

      /// <summary>
      /// Goes through the copying base constructor. A TIWCreate has no window and kDgnNone, so
      /// those carry over.
      /// </summary>
      public TIWValueArgs(TIWCreate pBase)
         : base(pBase)
      {
         context = ValueContext.EditValue;
      }

      internal TIWValueArgs(TIWMsg msg, ElementId ctlId, ValueContext valContext)
         : base(msg.columnId, msg.wnd, ctlId)
      {
         context = valContext;
      }

      public ValueContext ValueContext
      {
         get { return context; }
         set { context = value; }
      }

   };

   /// <summary>
   /// A class to hold the attributes needed for the Get/SetImage methods in the
   /// user InputWindow object.
   /// </summary>
   public class TIWImageArgs : TIWValueArgs
   {
      public TIWImageArgs(TIWMsg msg, ElementId ctlId)
         : base(msg, ctlId, ValueContext.RenderValue)
      {
      }

      /// <summary>
      /// A property containing the ImageList like object that the user UIElemenet should use to find
      /// Image objects
      /// </summary>
      public System.Windows.Forms.ImageList ImageList
      {
         get { return mImages; }
         set { mImages = value; }
      }

      /// <summary>
      /// A property containing a list of integer indices, one for each image
      /// that the user UIElement should use to find Image objects in the
      /// ImageList.
      /// </summary>
      public List<int> ImageIndices
      {
         // Created on first read, so callers can add to the list without a null check.
         get
         {
            if (mIndices == null)
            {
               mIndices = new  List<int>();
            }

            return mIndices;
         }
      }

      /// <summary>
      /// Convenience function to return the Image object corresponding to the
      /// first index.
      /// </summary>
      /// <remarks>
      /// When rendering an image button, an image for the current value is
      /// always the first image drawn. Subsequent index can be used to draw ok
      /// or cancel images etc..
      /// </remarks>
      public Image GetFirstImage()
      {
         Image img = (Image) null;
         try
         {
            // Returns null when no ImageList is set or no index is given. Reading ImageIndices
            // creates the index list when no caller has read it yet.
            if (mImages != null && ImageIndices.Count > 0)
            {
               // Get an image from the ImageList setup in the User's UIElement
               img = mImages.Images[mIndices[0]];
            }
         }
         catch (ArgumentException)
         {
            // fall back on a system icon
            img = SystemIcons.Error.ToBitmap();
         }

         return (img);
      }

      private System.Windows.Forms.ImageList mImages;
      private List<int> mIndices;
   };

   /// <summary>
   /// Attributes for the Get/SetContextMenu methods in the user InputWindow
   /// </summary>
   public class TIWMenuAttributes : TIWBase
   {
      public System.Windows.Forms.ContextMenu menu;

      internal TIWMenuAttributes(int columnId, System.Windows.Forms.ContextMenu pMenu)
         : base(columnId)
      {
         menu = pMenu;
      }
   };

   /// <summary>
   /// Attributes used to get/set display text.
   /// Pass Data from msg to wnd to get display text...
   /// </summary>
   public class TIWTextAttributes : TIWBase
   {
      public Data pData;
      public Color color;
      public FontStyle fStyle;
      public System.Windows.Forms.TextFormatFlags flags;
      public bool AddUnderline;
      public Color UnderlineColor;
      public int IndentationLevel;

      /// <summary>
      /// The window is always null here. Style defaults to regular and the text flags to Default.
      /// </summary>
      internal TIWTextAttributes(int columnId, ElementId controlId, Data pData, Color color)
         : base(columnId, null, controlId)
      {
         this.pData = pData;
         this.color = color;

         this.fStyle  = FontStyle.Regular;
         this.flags   = System.Windows.Forms.TextFormatFlags.Default;
      }
   };

   /// <summary>
   /// Attributes used to get/set if a UI element is enabled or not.
   /// </summary>
   public class TIWEnabledAttributes : TIWBase
   {
      internal bool bEnabled;

      /// <summary>
      /// Copies the cell context, then targets uiElem. It is enabled unless changed afterwards.
      /// </summary>
      internal TIWEnabledAttributes(TIWBase iwAttributes, ElementId uiElem)
         : base(iwAttributes)
      {
         ctlId = uiElem;
         bEnabled = true;
      }

      public bool Enabled
      {
         get { return bEnabled; }
      }
   };

   /// <summary>
   /// TIWCreate indicates a window was just created.
   /// </summary>
   public class  TIWCreate : TIWBase
   {
      public Data pProp;     /// the Value data object, take care not to 'collect' this!
      public int cyDiff;
      public Rectangle rcInput;
      internal IWindowParent pParent;

      internal TIWCreate(Data pProp, IWindowParent pPanel, int columnId, Rectangle rcInput, int cyDiff)
         : base(columnId)
      {
         this.rcInput = rcInput;
         this.cyDiff = cyDiff;
         this.pProp = pProp;
         pParent = pPanel;
      }

      /// <summary>
      /// The window and element id are not copied. They become null and kDgnNone.
      /// </summary>
      internal TIWCreate( TIWCreate _create)
         : base(_create.columnId)
      {
         rcInput = _create.rcInput;
         cyDiff  = _create.cyDiff;
         pProp   = _create.pProp;
         pParent = _create.pParent;
      }
   };

   /// <summary>
   /// ValueGetData_Params - To get and set the our public managed code types as a VARIANT of VT_DISPATCH.
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(true)]
   public class ValuePair  : NationalInstruments.TestStand.Interop.Controls.TSComboBoxItemClass
   {
      public object Data
      {
         get { return Value; }
      }

      public string Name
      {
         get { return Text; }
      }

      public override  string ToString()
      {
         return  Text;
      }

      public ValuePair(string _name, object _data)
      {
         Text = _name;
         Value = _data;
         // A self reference, so item data always yields this pair.
         ItemData = this;
      }
   }

    public class TIWDropListArgs : IDisposable
   {
      public ValuePair[] pValuePairs;

      public TIWDropListArgs(ValuePair[] pvp)
      {
         pValuePairs = pvp;
      }

      /// <summary>
      /// Only drops the array reference. Nothing else is released.
      /// </summary>
      public void Dispose()
      {
         pValuePairs = null;
      }
   };

   /// <summary>
   /// For TIWUIElementEdit messages, let derived classes define the editor specifics.
   /// </summary>
   public class TIWEditorArgs
   {
      /// <summary>
      /// Shared instance. It is not read-only, so any change made to it affects every user.
      /// </summary>
      static public TIWEditorArgs Default = new TIWEditorArgs(false, false, false);

      public bool bSecondClickEdit;
      public bool bMultiline;
      public bool bPopup;
      public ElementId id;
      /// <summary>
      /// The editor shows the value but does not change it, and the text is emptied when editing starts.
      /// </summary>
      public bool bReadOnly;
      public bool bClearOnEditStart;

      public TIWEditorArgs(bool bSecondClickEdit = false, bool bMultiline = false, bool bPopup = false, bool readOnly = false, bool clearOnEditStart = false)
         : this(bSecondClickEdit, bMultiline, bPopup, ElementId.kDgnNone)
      {
         bReadOnly = readOnly;
         bClearOnEditStart = clearOnEditStart;
      }

      public TIWEditorArgs(bool bSecondClickEdit, bool bMultiline)
         : this(bSecondClickEdit, bMultiline, false, ElementId.kDgnNone)
      {
      }

      public TIWEditorArgs(bool bSecondClickEdit, bool bMultiline, bool bPopup)
         : this(bSecondClickEdit, bMultiline, bPopup, ElementId.kDgnNone)
      {
      }

      internal TIWEditorArgs(bool bSecondClickEdit, bool bMultiline, bool bPopup, ElementId id)
      {
         this.bSecondClickEdit = bSecondClickEdit;
         this.bMultiline       = bMultiline;
         this.bPopup           = bPopup;
         this.id               = id;
      }
   };

   /// <summary>
   /// For any m_TID.id namspaced Value type with a variable number of Left/Right/Text/Button
   /// elements set their count in these args.
   /// </summary>
   public class TIWElementArgs
   {
      public short mLeftImageCount = 0;
      public short mTextCount = 0;
      public short mRightImageCount = 0;
      public short mRightButtonCount = 0;

      public TIWElementArgs(short numImages, short numTexts, short numButtons)
      {
         mLeftImageCount = numImages;
         mTextCount = numTexts;
         // The three-count form always has no right images.
         mRightImageCount = 0;
         mRightButtonCount = numButtons;
      }

      public TIWElementArgs(short numLeftImages, short numTexts, short numRightImages, short numButtons)
      {
         mLeftImageCount = numLeftImages;
         mTextCount = numTexts;
         mRightImageCount = numRightImages;
         mRightButtonCount = numButtons;
      }

      /// <summary>
      /// 1 left image, 1 text, 0 right images, 1 button. It is a shared, writable instance.
      /// </summary>
      static public TIWElementArgs Default = new TIWElementArgs(1, 1, 1);
   };

   public class InsertionAttributes
   {
      private System.Windows.Forms.IDataObject mDataObject;

      internal InsertionAttributes(System.Windows.Forms.IDataObject dataSource)
      {
         mDataObject = dataSource;
      }

      public System.Windows.Forms.IDataObject DataObject
      {
         get { return mDataObject; }
      }
   };

   /// <summary>
   /// TIWMsg indicates a window needs updating.
   /// </summary>
   public class TIWMsg : TIWBase
   {
      private MsgType mMessage;

      internal TIWMsg(MsgType message, int columnID, InputWindow window)
         : base(columnID, window, ElementId.kDgnNone)
      {
         mMessage = message;
      }

      /// <summary>
      /// Writable, so a message object can be retyped and reused.
      /// </summary>
      public MsgType Msg
      { get { return mMessage; }
        set { this.mMessage = value; }
      }
   };

   /// <summary>
   /// Render message. rc is the area to draw in, and handlers may narrow it temporarily.
   /// </summary>
   public class TIWDrawState : TIWMsg
   {
      internal FontSet       fontSet;
      internal Rectangle     rc;
      internal Rectangle     rcFocus;
      internal Data          pData;          /// do not delete this is the td cell data object, caveat not 'collect'-ing this dude!
      internal Graphics      pdc;
      internal Color         bgColor;
      internal int           cyDiff;

      internal bool          bHilite;             // Whether or not this is the hilited in the ThumbView (is the 'current' cell). We have used to make selected cells appear different in the past
      internal bool          bCtlHasFocus;        // Whether or not this control has currently has user focus
      internal bool          bCtlIsReadOnly;
      internal bool          bCellHasFocus;
      internal bool          bCellEnabled;

      internal bool bUseHatchBrush;
      internal System.Drawing.Drawing2D.HatchStyle hatchStyle;

      internal Point mousePoint;

      /// <summary>
      /// Contructor
      /// </summary>
      internal TIWDrawState(    int _columnId
                              , InputWindow _wnd
                              , FontSet fontSet
                              , Rectangle rc
                              , Data pData
                              , Graphics pdc
                              , Color bgColor
                              , int diff
                              , bool bHilite
                              , bool bCtlHasFocus
                              , bool bCtlIsReadOnly
                              , bool bCellHasFocus
                              , bool bCellEnabled
                              , bool bUseHatchBrush
                              , System.Drawing.Drawing2D.HatchStyle hatchStyle
                              , Point mousePoint
                              )
          : base(MsgType.Render, _columnId, _wnd)
      {
         this.pdc      = pdc;
         this.rc       = rc;
         // The focus rectangle starts equal to rc.
         this.rcFocus  = rc;
         this.pData    = pData;
         this.cyDiff   = diff;
         this.bHilite  = bHilite;
         this.fontSet  = fontSet;
         this.bgColor  = bgColor;

         this.bCtlHasFocus = bCtlHasFocus;
         this.bCtlIsReadOnly = bCtlIsReadOnly;
         this.bCellHasFocus = bCellHasFocus;
         this.bCellEnabled = bCellEnabled;
         this.bUseHatchBrush = bUseHatchBrush;
         this.hatchStyle = hatchStyle;
         this.mousePoint = mousePoint;
      }

      /// <summary>
      /// Contructor: Note that every MessageSinc.Message can be called after the window is closed due
      /// to queued messages. We need to be sure not to de-reference null pointers. Since calls for
      /// Message(ref msg,,) have a reference to wnd, we can safely get a reference to the window
      /// and check for null before continuing, see described calls below...
      /// </summary>
      internal TIWDrawState(TIWDrawState _ds)
          : base(MsgType.Render, _ds.columnId, _ds.wnd)
      {
         this.pdc      = _ds.pdc;
         this.rc       = _ds.rc;
         // rcFocus is taken from the source's rc, not its rcFocus, so any narrowed focus rectangle
         // is not copied.
         this.rcFocus  = _ds.rc;
         this.pData    = _ds.pData;
         this.cyDiff   = _ds.cyDiff;
         this.bHilite  = _ds.bHilite;
         this.fontSet  = _ds.fontSet;
         this.bgColor  = _ds.bgColor;

         this.bCtlHasFocus = _ds.bCtlHasFocus;
         this.bCtlIsReadOnly = _ds.bCtlIsReadOnly;
         this.bCellHasFocus = _ds.bCellHasFocus;
         this.bCellEnabled = _ds.bCellEnabled;
         this.bUseHatchBrush = _ds.bUseHatchBrush;
         this.hatchStyle = _ds.hatchStyle;
         this.mousePoint = _ds.mousePoint;
      }
   };
}
