using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using DragonNet; // Required to edit Text Input Windows
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
/// <summary>
/// An expression cell that can add a third, file-browse button. Subclasses decide per property
/// source whether it appears and how the value is read and written.
/// </summary>
internal abstract class ExtendedExpressionTextBoxPropertyPanelCellBinder : ExprTextBoxPropertyPanelCellBinder
{
    /// <summary>
    /// With three buttons, file browse takes the base slot, variable browse moves to button 1 and
    /// the expression check moves to button 2.
    /// </summary>
    private const int NumberOfButtons = 3;

    private TIWElementArgs mElements;

    internal abstract bool IsFileBrowseSupported(IPropertySource propertySource);

    internal abstract IEditManager GetEditManager();

    internal abstract void SetParameterValue(IPropertySource propertySource, string parameterValue);

    internal abstract string GetParameterValue(IPropertySource propertySource);

    public ExtendedExpressionTextBoxPropertyPanelCellBinder(IPropertySpecifier propertySpecifier,
        string commandDescription) : base(propertySpecifier, commandDescription)
    {
    }

    public virtual TIWElementArgs Elements
    {
        get => mElements;
        set => mElements = value;
    }

    #region Button Click Methods

    /// <summary>
    /// Displays the Open file dialog
    /// </summary>
    /// <param name="inputWindow">TabelWindow showing the context menu.</param>
    /// <param name="propertySource">PropertySource of the PropertyPanel.</param>
    /// <param name="button">The hit button control.</param>
    private void BrowseForFile(PropertyPanelCellButton button, IPropertySource propertySource,
        InputWindow inputWindow)
    {
        string[] selectedFiles, absolutePaths;

        // The current value, without surrounding quotes, seeds the dialog's initial path.
        var initialPath = GetParameterValue(propertySource);
        initialPath = initialPath.TrimStart('"');
        initialPath = initialPath.TrimEnd('"');
        // The dialog mode depends on whether the current value is rooted; the numbers are passed
        // to the engine as they stand.
        var options = InternalPath.IsPathRooted(initialPath) ? 2 : 4;

        var win32Flags = 4100;

        object fileFilterIndex = Type.Missing;
        object dialogOptions = Type.Missing;

        // Nothing changes when the dialog is cancelled, and no edit is begun.
        if (Panel.TestStandData.Engine.DisplayFileDialog(Panel.Translator.Translate("OPEN", "STEP_MODULE_LVNXG_SETTINGS"),
                string.Empty, initialPath, out selectedFiles, out absolutePaths, options, string.Empty, win32Flags,
                string.Empty, Type.Missing, ref fileFilterIndex, ref dialogOptions))
        {
            button.CommandDescription = Panel.Translator.Translate("CHANGE_VALUE", "STEP_MODULE_LVNXG_SETTINGS");
            // Only the first selected file is used, and it is stored quoted so the value stays a
            // string expression.
            if (GetEditManager().BeginEdit(button))
            {
                var quotedPath = $"\"{selectedFiles[0]}\"";
                SetParameterValue(propertySource, quotedPath);

                // Refreshes the open text box so it shows the new value without waiting for
                // another update.
                if (inputWindow.ActiveControl is TSExprTextBox exprBox) exprBox.RefreshControlValue();
            }

            // EndEdit runs even when BeginEdit returns false.
            GetEditManager().EndEdit();
        }
    }

    #endregion Button Click Methods

    #region InputWindow Overrides

    /// <summary>
    /// Calls the VariableTextInputWindow per-Win32 calls.
    /// </summary>
    /// <param name="propertySource">The property source containing the selected object(s).
    /// User should not modify directly</param>
    /// <returns>TIWElementArgs object with information on the contol.</returns>
    public override TIWElementArgs GetElements(IPropertySource propertySource)
    {
        // Asks for three buttons only when file browse is supported for this source.
        return new TIWElementArgs(0, 1, GetNumberOfButtons(propertySource));
    }

    protected override short GetNumberOfButtons(IPropertySource propertySource)
    {
        if (IsFileBrowseSupported(propertySource))
            return NumberOfButtons;
        return base.GetNumberOfButtons(propertySource);
    }

    /// <summary>
    /// Called by VariableTextInputWindow.MessageItem object - Sets the menu item.
    /// </summary>
    /// <param name="msg">The message sent to the VariableTextInputWindow.</param>
    /// <param name="propertySource">The property source containing the selected object(s).
    /// User should not modify directly</param>
    public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
    {
        // The three-button layout sends its own element arguments, which are kept in Elements;
        // otherwise the base layout applies.
        if (GetNumberOfButtons(propertySource) == NumberOfButtons)
        {
            Elements = new TIWElementArgs(0, 1, NumberOfButtons);
            VariableTextInputWindow.GetSink().Message(ref msg, Elements);
        }
        else
        {
            base.MessageItem(ref msg, propertySource);
        }
    }

    /// <summary>
    /// With three buttons the variable browse sits on button 1 instead of the base slot.
    /// </summary>
    protected override bool IsBrowseButton(ElementId elementId, IPropertySource propertySource)
    {
        if (GetNumberOfButtons(propertySource) == NumberOfButtons)
            return elementId == ElementId.kDgnButton1;
        return elementId == ElementId.kDgnButtonBase;
    }

    protected override bool IsCheckExprButton(ElementId elementId, IPropertySource propertySource)
    {
        if (GetNumberOfButtons(propertySource) == NumberOfButtons)
            return elementId == ElementId.kDgnButton2;
        return elementId == ElementId.kDgnButton1;
    }

    /// <summary>
    /// Only the three-button layout has a file-browse button, in the base slot.
    /// </summary>
    protected virtual bool IsFileBrowseButton(ElementId elementId, IPropertySource propertySource)
    {
        if (GetNumberOfButtons(propertySource) == NumberOfButtons) return elementId == ElementId.kDgnButtonBase;
        return false;
    }

    /// <summary>
    /// Called by VariableTextInputWindow.MessageItem object - Gets the button images and sets the button images.
    /// </summary>
    /// <param name="args">The argument representing the images.</param>
    /// <param name="propertySource">The property source containing the selected object(s).
    /// User should not modify directly</param>
    public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
    {
        // Uses the standard browse icon from the shared image list.
        if (IsFileBrowseButton(args.ctlId, propertySource))
        {
            args.ImageList = TSImages.ImageList;
            args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\ni_Browse.ico"));
        }
        else
        {
            base.GetImages(args, propertySource);
        }
    }

    protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
    {
        if (IsFileBrowseButton(buttonId, propertySource))
            return PropertyPanelControl.Translator.Translate("BROWSE", "EXPRESSION_EDIT_BUTTON");
        return base.GetButtonToolTip(buttonId, propertySource);
    }

    /// <summary>
    /// Handles all the clicks on the buttons. Performs all browse logic if any browse button is clicked. Shows a check expression error if the check expression button is clicked.
    /// </summary>
    /// <param name="inputWindow">The input window to display the button in.</param>
    /// <param name="propertySource">The property source containing the selected object(s).
    /// User should not modify directly</param>
    /// <param name="rowData">The row data to set; see the documentation for DragonNet.Data for more information.</param>
    /// <param name="button">the PropertyPanelCellButton structure returned from GetRect.</param>
    /// <param name="mousePosition">The position where the mouse was clicked.</param>
    protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource,
        Data rowData, Point mousePosition)
    {
        if (IsFileBrowseButton(button.ButtonId, propertySource))
            BrowseForFile(button, propertySource, inputWindow);
        else
            base.OnButtonClick(button, inputWindow, propertySource, rowData, mousePosition);
    }

    /// <summary>
    /// Claims the file-browse id so the base class treats it as a known button.
    /// </summary>
    internal override bool CheckButtonId(IPropertySource propertySource, ElementId controlId)
    {
        if (IsFileBrowseButton(controlId, propertySource))
            return true;
        return base.CheckButtonId(propertySource, controlId);
    }

    #endregion InputWindow Overrides
}
}
