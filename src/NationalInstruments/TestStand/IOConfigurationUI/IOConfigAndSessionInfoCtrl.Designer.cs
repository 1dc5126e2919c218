using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using System.Collections.Generic;
using System.Linq;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.IOConfigurationPlugin;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    public class IOConfigAndSessionInfoCtrl : UserControl
    {
        #region fields

        bool _mDisplayChannelBasedAttrLast;
        Translator _mTranslator;
        private IContainer components;

        #endregion

        #region Controls

        WndPropertyPanel mAttrInfoCtrl;
        TSTextBox mDescTextBox;
        TSTextBoxContainer mDescTextBoxContainer;
        ToolTip mToolTip;

        #endregion

        #region Constructors and Finalizer

        public IOConfigAndSessionInfoCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region  Methods

        public void Initialize(Engine engine)
        {
            _mTranslator = new Translator(engine, "IO_SESSION_ATTR_CTRL");
            _mDisplayChannelBasedAttrLast = false;
            Resize += OnControlResized;
            InitializeAttributesInfo();
            ResizeColumns();
        }

        internal void Cleanup()
        {
            _mTranslator = null;
        }

        private void OnControlResized(object sender, EventArgs e)
        {
            ResizeColumns();
        }

        private void InitializeAttributesInfo()
        {
            mAttrInfoCtrl.Columns.Add(_mTranslator.Translate("ATTRIBUTE_NAME"), 10, false, (int)AttributeInfoColumnIDs.AttrName);
            mAttrInfoCtrl.Columns.Add(_mTranslator.Translate("CURRENT_VALUE"), 10, false, (int)AttributeInfoColumnIDs.CurrentValue);
            mAttrInfoCtrl.Refresh();
        }

        private void ResizeColumns()
        {
            const int numberOfColumn = 5;
            int width = (mAttrInfoCtrl.Width - numberOfColumn * 4) / numberOfColumn;
            mAttrInfoCtrl.Columns[0].Width = width * 3;
            mAttrInfoCtrl.Columns[1].Width = width * 2;
        }

        public void RefreshContents(object rootObj)
        {
            if (rootObj == null)
            {
                mAttrInfoCtrl.RootObject = null;
                mDescTextBox.Lines = new string[0];
                CurrentMode = DisplayMode.IOSessionDesc;
            }
            else if (rootObj is IOSessionInfo)
            {
                IEnumerable<AttributeInfo> allAttributes = ((IOSessionInfo)rootObj).AllAttributes.Values.AsEnumerable();
                mAttrInfoCtrl.RootObject = new AttributesListRootData(allAttributes, _mDisplayChannelBasedAttrLast);
                mDescTextBox.Text = ((IOSessionInfo)rootObj).GetDescription(IOConfigFrameworkUtil.DescriptionType.Short);
                CurrentMode = DisplayMode.IOSessionDesc;
            }
            else if (rootObj is IOSessionAccessor)
            {
                IOAttributesCollection allAttributes = ((IOSessionAccessor)rootObj).AllAttributesCollection;
                mAttrInfoCtrl.RootObject = new AttributesListRootData(allAttributes, _mDisplayChannelBasedAttrLast);
                mDescTextBox.Text = ((IOSessionAccessor)rootObj).GetDescription();
                CurrentMode = DisplayMode.IOSessionDesc;
            }
            else if (rootObj is IOConfigurationAccessor)
            {
                mDescTextBox.Text = ((IOConfigurationAccessor)rootObj).GetSummary();
                CurrentMode = DisplayMode.IOConfigDesc;
            }
            else
            {
                mAttrInfoCtrl.RootObject = null;
                CurrentMode = DisplayMode.IOSessionDesc;
            }
            mAttrInfoCtrl.Refresh();
        }

        private DisplayMode CurrentMode
        {
            set
            {
                if (value == DisplayMode.IOConfigDesc)
                {
                    mDescTextBox.Multiline = true;
                    mDescTextBoxContainer.Dock = DockStyle.Fill;
                }
                else
                {
                    mDescTextBox.Multiline = false;
                    mDescTextBoxContainer.Dock = DockStyle.None;
                    mDescTextBoxContainer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                }
                mDescTextBoxContainer.Width = mAttrInfoCtrl.Width;
            }
        }

        private void mDescTextBox_MouseEnter(object sender, EventArgs e)
        {
            if (TextRenderer.MeasureText(mDescTextBox.Text, mDescTextBox.Font).Width > mDescTextBox.Width
              && !mDescTextBox.Multiline)
            {
                mToolTip.SetToolTip(mDescTextBox, mDescTextBox.Text);
            }
        }

        private void mDescTextBox_MouseLeave(object sender, EventArgs e)
        {
            mToolTip.RemoveAll();
        }

        public Component GotoChildControl(object childLocation)
        {
            if (childLocation is PropertyObjectPartDescriptor)
                return mAttrInfoCtrl;
            return null;
        }

        #endregion

        #region Enums

        private enum DisplayMode
        {
            IOConfigDesc,
            IOSessionDesc
        }

        #endregion

        #region Classes

        /// <summary>
        /// This is an implementation of the data classes in DragonNet for use in the main control. 
        /// </summary>
        private class AttributesListRootData : Data
        {
            Dictionary<string, ChannelDisplayData> _mChannelBasedData;
            List<AttributeDisplayData> _mNonChannelBasedAttrsList;
            readonly bool _mDisplayChannelBasedAttrLast;

            internal AttributesListRootData(IEnumerable<AttributeInfo> allAttributes, bool displayChannelBasedAttrLast)
            {
                _mDisplayChannelBasedAttrLast = displayChannelBasedAttrLast;
                BuildUpAttributesInfoData(allAttributes);
            }

            internal AttributesListRootData(IOAttributesCollection allAttributes, bool displayChannelBasedAttrLast)
            {
                _mDisplayChannelBasedAttrLast = displayChannelBasedAttrLast;
                BuildUpAttributesInfoData(allAttributes);
            }

            private void BuildUpAttributesInfoData(IOAttributesCollection allAttributes)
            {
                _mChannelBasedData = new Dictionary<string, ChannelDisplayData>();
                _mNonChannelBasedAttrsList = new List<AttributeDisplayData>();
                int attrCollectionCount = allAttributes.Count;
                for (int i = 0; i < attrCollectionCount; i++)
                {
                    IOAttributeAccessor attributeAccessor = IOAttributeAccessor.GetPropertySourceAsIOAttributeAccessor(allAttributes[i]);
                    if (attributeAccessor.IsChannelBased)
                    {
                        string channelName = attributeAccessor.ChannelName;
                        if (!_mChannelBasedData.ContainsKey(channelName))
                        {
                            _mChannelBasedData.Add(channelName, new ChannelDisplayData(channelName));
                        }
                        _mChannelBasedData[channelName].AddAttributeInfo(attributeAccessor.Name, attributeAccessor.CurrentValue);
                    }
                    else
                    {
                        _mNonChannelBasedAttrsList.Add(new AttributeDisplayData(attributeAccessor.Name, attributeAccessor.CurrentValue));
                    }
                }
            }

            private void BuildUpAttributesInfoData(IEnumerable<AttributeInfo> allAttributes)
            {
                _mChannelBasedData = new Dictionary<string, ChannelDisplayData>();
                _mNonChannelBasedAttrsList = new List<AttributeDisplayData>();
                foreach (AttributeInfo attributeInfo in allAttributes)
                {
                    if (attributeInfo.Attribute.IsChannelBased)
                    {
                        string channelName = attributeInfo.Attribute.ChannelName;
                        if (!_mChannelBasedData.ContainsKey(channelName))
                        {
                            _mChannelBasedData.Add(channelName, new ChannelDisplayData(channelName));
                        }
                        _mChannelBasedData[channelName].AddAttributeInfo(attributeInfo.Attribute.DisplayName, attributeInfo.Attribute.CurrentValue);
                    }
                    else
                    {
                        IAttribute attribute = attributeInfo.Attribute;
                        _mNonChannelBasedAttrsList.Add(new AttributeDisplayData(attribute.DisplayName, attribute.CurrentValue));
                    }
                }
            }

            public override Data CreateChildData(int num)
            {
                Data childData;
                if (!_mDisplayChannelBasedAttrLast)
                {
                    if (num < _mChannelBasedData.Count)
                    {
                        childData = new ChannelInfoRowData(_mChannelBasedData.ElementAt(num).Value);
                    }
                    else
                    {
                        childData = new AttributeInfoData(_mNonChannelBasedAttrsList.ElementAt(num - _mChannelBasedData.Count));
                    }
                }
                else
                {
                    if (num < _mNonChannelBasedAttrsList.Count)
                    {
                        childData = new AttributeInfoData(_mNonChannelBasedAttrsList.ElementAt(num));
                    }
                    else
                    {
                        childData = new ChannelInfoRowData(_mChannelBasedData.ElementAt(num - _mNonChannelBasedAttrsList.Count).Value);
                    }
                }
                return childData;
            }

            public override int GetNumChildren()
            {
                return _mChannelBasedData.Count + _mNonChannelBasedAttrsList.Count;
            }

            public override void MessageItem(ref TIWMsg msg)
            {
                TextInputWindow.GetSink().Message(ref msg);
            }
        }

        /// <summary>
        /// A channel based attribute group data to display in the UI.
        /// </summary>
        private class ChannelInfoRowData : Data
        {
            readonly ChannelDisplayData _mChannelDisplayData;

            public ChannelInfoRowData(ChannelDisplayData channelDisplayData)
            {
                _mChannelDisplayData = channelDisplayData;
            }

            public override RowOptionFlags RowOptions => RowOptionFlags.SpanAllColumns;

            public override Data CreateChildData(int num)
            {
                return new AttributeInfoData(_mChannelDisplayData.ChannelBasedAttributes.ElementAt(num));
            }

            public override int GetNumChildren()
            {
                return _mChannelDisplayData.ChannelBasedAttributes.Count;
            }

            public override void MessageItem(ref TIWMsg msg)
            {
                TextInputWindow.GetSink().Message(ref msg);
            }

            public override string GetStringValue(TIWValueArgs args)
            {
                return _mChannelDisplayData.ChannelName;
            }
        }

        /// <summary>
        /// A single attribute data to display in UI
        /// </summary>
        private class AttributeInfoData : Data
        {
            readonly AttributeDisplayData _mAttributeDisplayData;

            public AttributeInfoData(AttributeDisplayData attributeDisplayData)
            {
                _mAttributeDisplayData = attributeDisplayData;
            }

            public override Data CreateChildData(int num)
            {
                return null;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override void MessageItem(ref TIWMsg msg)
            {
                TextInputWindow.GetSink().Message(ref msg);
            }

            public override string GetStringValue(TIWValueArgs args)
            {
                switch ((AttributeInfoColumnIDs)args.columnId)
                {
                    case AttributeInfoColumnIDs.AttrName:
                        return _mAttributeDisplayData.DisplayName;
                    case AttributeInfoColumnIDs.CurrentValue:
                        return _mAttributeDisplayData.CurrentValue;
                    default:
                        return string.Empty;
                }
            }
        }

        private class ChannelDisplayData
        {
            internal readonly string ChannelName;
            internal readonly List<AttributeDisplayData> ChannelBasedAttributes;

            internal ChannelDisplayData(string channelName)
            {
                ChannelName = channelName;
                ChannelBasedAttributes = new List<AttributeDisplayData>();
            }

            internal void AddAttributeInfo(string attrName, string currentValue)
            {
                ChannelBasedAttributes.Add(new AttributeDisplayData(attrName, currentValue));
            }
        }

        private class AttributeDisplayData
        {
            internal string DisplayName { get; }

            internal string CurrentValue { get; }

            public AttributeDisplayData(string displayName, string currentValue)
            {
                DisplayName = displayName;
                CurrentValue = currentValue;
            }
        }

        #endregion

        #region Definitions

        private enum AttributeInfoColumnIDs
        {
            AttrName,
            CurrentValue
        }

        #endregion

        #region Boilerplate

        #region Constructors and Finalizers

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            mToolTip = new ToolTip(components);
            mDescTextBox = new TSTextBox();
            mDescTextBoxContainer = new TSTextBoxContainer();
            mAttrInfoCtrl = new WndPropertyPanel();
            SuspendLayout();
            //
            // mDescTextBox
            //
            mDescTextBox.HighlightNonDefaultValues = false;
            mDescTextBox.Location = new Point(0, 0);
            mDescTextBox.MaxLength = 0;
            mDescTextBox.Name = "mDescTextBox";
            mDescTextBox.ReadOnly = true;
            mDescTextBox.ScrollBars = ScrollBars.Both;
            mDescTextBox.TabIndex = 1;
            mDescTextBox.WordWrap = false;
            mDescTextBox.MouseEnter += mDescTextBox_MouseEnter;
            mDescTextBox.MouseLeave += mDescTextBox_MouseLeave;
            //
            // mDescTextBoxContainer
            //
            mDescTextBoxContainer.Location = new Point(0, 0);
            mDescTextBoxContainer.Name = "mDescTextBoxContainer";
            mDescTextBoxContainer.Size = new Size(405, 20);
            mDescTextBoxContainer.TabIndex = 1;
            mDescTextBoxContainer.ChildControl = mDescTextBox;
            //
            // mAttrInfoCtrl
            //
            mAttrInfoCtrl.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right;
            mAttrInfoCtrl.AutomaticStateHandling = false;
            mAttrInfoCtrl.BackColor = SystemColors.Window;
            mAttrInfoCtrl.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            mAttrInfoCtrl.Location = new Point(0, 24);
            mAttrInfoCtrl.Name = "mAttrInfoCtrl";
            mAttrInfoCtrl.ScrollPosition = new Point(0, 0);
            mAttrInfoCtrl.Size = new Size(405, 212);
            mAttrInfoCtrl.TabIndex = 2;
            //
            // IOConfigAndSessionInfoCtrl
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(mDescTextBoxContainer);
            Controls.Add(mAttrInfoCtrl);
            Name = "IOConfigAndSessionInfoCtrl";
            Size = new Size(405, 236);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion

        #endregion
    }
}
