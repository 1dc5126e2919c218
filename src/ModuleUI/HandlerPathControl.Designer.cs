using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
public class HandlerPathControl : PathControl
{
    private string[] mHandlerTypes;
    private IContainer components;

    public HandlerPathControl() : base()
    {
        mHandlerTypes = null;
        AbsolutePathChanged += new AbsolutePathChangedDelegate(HandlerPathControl_AbsolutePathChanged);
        RelativePathChanged += new RelativePathChangedDelegate(HandlerPathControl_RelativePathChanged);
    }

    private void SetTextBoxVisibility()
    {
        mTextBox.Visible = ContainsValidAbsolutePath || mTextBox.Text == "";
    }

    private void HandlerPathControl_RelativePathChanged()
    {
        SetTextBoxVisibility();
    }

    private void HandlerPathControl_AbsolutePathChanged()
    {
        SetTextBoxVisibility();
    }

    public void SetCustomList(string[] handlerTypes)
    {
        mHandlerTypes = handlerTypes;
        mComboBoxItemsValid = false;
    }

    protected override void CalcCustomListIfNecessary()
    {
        if (mHandlerTypes != null)
        {
            mCustomList.AddRange(mHandlerTypes);
            mComboBoxItemsValid = false;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(HandlerPathControl));
        ((ISupportInitialize)mComboBox).BeginInit();
        SuspendLayout();
        mComboBox.OcxState = (AxHost.State)resources.GetObject("mComboBox.OcxState");
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Name = "HandlerPathControl";
        ((ISupportInitialize)mComboBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
}
