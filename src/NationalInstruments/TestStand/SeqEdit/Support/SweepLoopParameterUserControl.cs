/*
 * Builds a two-column property panel that edits the sweep loop parameter selected in a companion
 * left-hand control, and shows only the rows that the parameter's strategy and type call for.
 * Initialize must run first. It stores the left control, creates one cell binder per row over a
 * shared property source, and hooks the manager's GetProperties event, where the row list is
 * rebuilt on each refresh. The left control supplies the step settings panel, the session manager,
 * and column values such as parameter type and session alias. This control writes the attribute,
 * attribute index and channel back as the user picks them, and the companion specifier and binder
 * classes fill the session combo boxes on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.TSUtils;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
  //===========================================================================
  public class SweepLoopParameterUserControl : SweepParameterConfigurationControl, ISupportsGotoChild, ISupportsFindLocation
  {
    //=========================================================================
    public const int
      PropValTypeFlag_EnumArray = 1024;

    //=============================================================================
    public enum RowIds
    {
      /// <summary>
      /// kFirstRowId aliases kStrategy, so both are 0. kNumRows counts the twelve rows 0 through
      /// 11, and kLastRowId is 11. ResizeColumns and FindLocation loop from kFirstRowId up to
      /// kNumRows, so a new row needs a value placed before kNumRows and a case in both GetRowName
      /// and GetCellBinder.
      /// </summary>
      kFirstRowId = kStrategy,
      kStrategy = 0,
      kStart,
      kStop,
      kStep,
      kStepOperation,
      kSweepPoints,
      kConstant,
      kArray,
      kFieldId,
      kAttribute,
      kVariable,
      kChannel,
      kNumRows,
      kLastRowId = kNumRows - 1,
    }

    //---------------------------------------------------------------------------
    public Engine Engine
    {
      get
      {
        return ParentPanel.Engine;
      }
    }

    //---------------------------------------------------------------------------
    public ITranslator Translator
    {
      get
      {
        return ParentPanel.Translator;
      }
    }

    //=========================================================================
    private bool mReadOnly;
    private StepSettingsPanel ParentPanel
    {
      get
      {
        // The step settings panel, and with it Engine and Translator, is reached through the left
        // control, so these work only once Initialize has set mLeftControl.
        return mLeftControl.StepSettingsPanel;
      }
    }

    //=========================================================================
    private SweepLoopParametersUserControl mLeftControl;
    /// <summary>
    /// Tooltip over the whole panel, answered by mRightDragonReadOnlyToolTip_QueryHasToolTip; it
    /// has text only while the panel is read-only.
    /// </summary>
    private TSToolTip mRightDragonReadOnlyToolTip;
    /// <summary>
    /// Owns the row list and the property source that every binder reads and writes; its
    /// GetProperties event is where the rows are chosen.
    /// </summary>
    private PropertyListPropertyPanelManager mPropertyListManager;
    private ParameterStrategyCellBinder mStrategyCellBinder;
    private BasicExprCellBinder mStartCellBinder;
    private ParameterStopOrStepCellBinder mStopCellBinder;
    private ParameterStopOrStepCellBinder mStepCellBinder;
    private ParameterStepOperationCellBinder mStepOperationCellBinder;
    private BasicExprCellBinder mSweepPointsCellBinder;
    private BasicExprCellBinder mConstantCellBinder;
    private BasicExprCellBinder mArrayCellBinder;
    private BasicExprCellBinder mFieldIdCellBinder;
    private SessionSweepableAttributeChannelCellBinder mChannelCellBinder;
    private SessionSweepableAttributeCellBinder mAttributeCellBinder;
    private BasicExprCellBinder mVariableCellBinder;
    /// <summary>
    /// Manager of the left control's panel. Its SelectedObjectAccessor tells GetProperties whether
    /// a parameter is selected, and its panel is invalidated after edits here.
    /// </summary>
    private PropertyArrayPropertyPanelManager mLeftControlPanelManager;
    /// <summary>
    /// These specifiers are internal so the channel binder can read the stored attribute through
    /// its parent control.
    /// </summary>
    internal SessionSweepableAttributePropertySpecifier mSessionAttributeSpecifier;
    internal SessionSweepableAttributeChannelPropertySpecifier mSessionAttributeChannelSpecifier;
    internal SessionSweepableAttributeIndexPropertySpecifier mSessionAttributeIndexSpecifier;
    /// <summary>
    /// Container that Initialize creates if none exists and hands to the tooltip; Dispose releases
    /// it.
    /// </summary>
    private IContainer components;
    private PropertyPanelControl mSweepParamPropPanelControl;

    //---------------------------------------------------------------------------
    public override PropertyPanelControl PropertyPanelControl
    {
      get
      {
        return mSweepParamPropPanelControl;
      }
    }

    //---------------------------------------------------------------------------
    internal override SweepParametersControl LeftControl
    {
      get
      {
        return mLeftControl;
      }
    }

    //-------------------------------------------------------------------------
    private String GetRowName(RowIds rowId)
    {
      // Each row maps to one translation key. An unknown id trips the debug assertion and passes
      // null to Translate.
      String keyName = null;

      switch (rowId)
      {
      // kFirstRowId equals kStrategy, so this case is the strategy row.
      case RowIds.kFirstRowId:
        keyName = "PARAMETER_STRATEGY_ROW";
        break;

      case RowIds.kStart:
        keyName = "PARAMETER_START_ROW";
        break;

      case RowIds.kStop:
        keyName = "PARAMETER_STOP_ROW";
        break;

      case RowIds.kStep:
        keyName = "PARAMETER_STEP_ROW";
        break;

      case RowIds.kStepOperation:
        keyName = "PARAMETER_STEP_OPERATION_ROW";
        break;

      case RowIds.kSweepPoints:
        keyName = "PARAMETER_SWEEP_POINTS_ROW";
        break;

      case RowIds.kConstant:
        keyName = "PARAMETER_CONSTANT_ROW";
        break;

      case RowIds.kArray:
        keyName = "PARAMETER_ARRARY_ROW";
        break;

      case RowIds.kFieldId:
        keyName = "PARAMETER_INPUT_FIELD_ID_ROW";
        break;

      case RowIds.kChannel:
        keyName = "PARAMETER_CHANNEL_ROW";
        break;

      case RowIds.kAttribute:
        keyName = "PARAMETER_PARAMETER_ROW";
        break;

      case RowIds.kVariable:
        keyName = "PARAMETER_VARIABLE_ROW";
        break;

      default:
        Debug.Fail("Unknown parameter row type");
        break;
      }

      return Translator.Translate(keyName);
    }

    //-------------------------------------------------------------------------
    private PropertyPanelCellBinder GetCellBinder(RowIds rowId)
    {
      // Returns the binder Initialize created for the row, so every result is null before
      // Initialize has run; an unknown id gives null after the debug assertion.
      switch (rowId)
      {
      case RowIds.kFirstRowId:
        return mStrategyCellBinder;
      case RowIds.kStart:
        return mStartCellBinder;
      case RowIds.kStop:
        return mStopCellBinder;
      case RowIds.kStep:
        return mStepCellBinder;
      case RowIds.kStepOperation:
        return mStepOperationCellBinder;
      case RowIds.kSweepPoints:
        return mSweepPointsCellBinder;
      case RowIds.kConstant:
        return mConstantCellBinder;
      case RowIds.kArray:
        return mArrayCellBinder;
      case RowIds.kFieldId:
        return mFieldIdCellBinder;
      case RowIds.kChannel:
        return mChannelCellBinder;
      case RowIds.kAttribute:
        return mAttributeCellBinder;
      case RowIds.kVariable:
        return mVariableCellBinder;
      default:
        Debug.Fail("Unknown parameter row type");
        break;
      }

      return null;
    }

    //=============================================================================
    public SweepLoopParameterUserControl()
    {
      // Only builds the panel control; the manager, binders and tooltip are created later by
      // Initialize.
      InitializeComponent();
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Binds the rows of the parameter settings to the parameter that propertySource holds; the
    /// left control lists the parameters and owns the step settings panel.
    /// </summary>
    public void Initialize(SweepLoopParametersUserControl leftControl, IPropertySource propertySource, PropertyArrayPropertyPanelManager leftControlPanelManager)
    {
      // Translator and Engine go through mLeftControl, so it is set first.
      mLeftControl = leftControl;
      mLeftControlPanelManager = leftControlPanelManager;

      // The rows form a flat list with no hierarchy, and the column widths are recomputed whenever
      // the panel changes size.
      mSweepParamPropPanelControl.HierarchicalView = false;
      mSweepParamPropPanelControl.Resize += new EventHandler(SweepParamPropPanelControl_Resize);
      // The manager drives this panel and reads through propertySource, which all the binders
      // created below share.
      mPropertyListManager = new PropertyListPropertyPanelManager(mSweepParamPropPanelControl);
      mPropertyListManager.RootData = new PropertyListRootData(mPropertyListManager);
      mPropertyListManager.PropertySource = propertySource;

      // Each expression binder names the property it edits, such as StartExpr or StopExpr, so its
      // value is read from the current parameter through the shared property source.
      mStrategyCellBinder = new ParameterStrategyCellBinder(new ParameterStrategyPropertySpecifier(this), Translator, this);
      mStartCellBinder = new BasicExprCellBinder(new ExprPropertySpecifier(this, "StartExpr", false), "EDIT_PARAMETER_START", 2, SweepParametersControl.SupportedParameterRepresentations, false, leftControl);
      // Stop and step use the same binder type and differ only in property and command
      // description.
      mStopCellBinder = new ParameterStopOrStepCellBinder(leftControl, new ExprPropertySpecifier(this, "StopExpr", false), "EDIT_PARAMETER_STOP", this);
      mStepCellBinder = new ParameterStopOrStepCellBinder(leftControl, new ExprPropertySpecifier(this, "StepExpr", false), "EDIT_PARAMETER_STEP", this);
      mStepOperationCellBinder = new ParameterStepOperationCellBinder(new ParameterStepOperationPropertySpecifier(this), Translator, this);
      mSweepPointsCellBinder = new BasicExprCellBinder(new ExprPropertySpecifier(this, "SweepPointsExpr", false), "EDIT_PARAMETER_SWEEP_POINTS", 2, SweepParametersControl.SupportedParameterRepresentations, false, leftControl);
      mConstantCellBinder = new BasicExprCellBinder(new ExprPropertySpecifier(this, "ConstantExpr", false), "EDIT_PARAMETER_CONSTANT",
        SweepParametersControl.SupportedParamterTypeFlags, SweepParametersControl.SupportedParameterRepresentations, false, leftControl);
      mArrayCellBinder = new BasicExprCellBinder(new ExprPropertySpecifier(this, "ArrayExpr", false), "EDIT_PARAMETER_ARRAY",
        SweepParametersControl.SupportedParamterTypeFlags, SweepParametersControl.SupportedParameterRepresentations, false, leftControl);
      // The input field is a number or a string: flags 6 with the Int64 representation, as in the parametric sweep.
      mFieldIdCellBinder = new BasicExprCellBinder(new ExprPropertySpecifier(this, "InputFieldExpr", false), "EDIT_PARAMETER_INPUT_FIELD_ID", 6,
        new PropertyRepresentations[] { PropertyRepresentations.PropRep_Int64 }, false, leftControl);

      // The specifiers are kept in fields because ParameterValueChanged,
      // SetChannelValueForAttribute and the channel binder use them outside their binders.
      mSessionAttributeChannelSpecifier = new SessionSweepableAttributeChannelPropertySpecifier(this);
      mChannelCellBinder = new SessionSweepableAttributeChannelCellBinder(mSessionAttributeChannelSpecifier, Translator, this);
      mSessionAttributeSpecifier = new SessionSweepableAttributePropertySpecifier(this);
      mAttributeCellBinder = new SessionSweepableAttributeCellBinder(mSessionAttributeSpecifier, Translator, this);
      // The attribute combo box reports each commit, so the attribute index and channel can follow
      // the chosen attribute.
      mAttributeCellBinder.ControlCreated += ParameterCellBinder_ControlCreated;
      mSessionAttributeIndexSpecifier = new SessionSweepableAttributeIndexPropertySpecifier(this);
      // This field is typed as BasicExprCellBinder but holds the session variable binder, which is
      // enabled only while a valid session is present.
      mVariableCellBinder = new SessionSweepableAttributeVariableCellBinder(leftControl, new ExprPropertySpecifier(this, "SessionSettings.ExportVariable", false), Translator, this);

      // Reuses an existing container if there is one; the tooltip is registered with it.
      components = components ?? new Container();
      mRightDragonReadOnlyToolTip = new TSToolTip(mSweepParamPropPanelControl, components, mRightDragonReadOnlyToolTip_QueryHasToolTip);
      // Sizes the columns now that mLeftControl is set, because measuring the row names needs
      // Translator.
      ResizeColumns();
      // Hooked last, after every binder exists, because the handler adds rows that use them.
      mPropertyListManager.GetProperties += new PropertyListPropertyPanelManager.GetPropertiesEventHandler(mSweepParamPanelManager_GetProperties);
    }

    //-------------------------------------------------------------------------

    private void ParameterCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
    {
      ((TSComboBox)e.Control).CommittedValue += ParameterValueChanged;
    }

    /// <summary>
    /// Runs when the attribute combo box commits a choice. It stores the selected index as the
    /// attribute index, makes the channel fit the new attribute, then redraws both panels with a
    /// delayed list refresh so the channel row can appear or vanish. Picking the third attribute,
    /// for example, stores 2, which the index specifier writes as 2.0.
    /// </summary>
    private void ParameterValueChanged(object sender, EventArgs e)
    {
      var comboBox = sender as TSComboBox;
      // The value goes through the accessor to the index specifier's SetValue override, which
      // writes a Float64.
      mPropertyListManager.PropertySource.GetPropertyAccessor(mSessionAttributeIndexSpecifier).SetValue(comboBox.SelectedIndex);
      SetChannelValueForAttribute();
      InvalidatedAndRefreshStepSettings(doDelayRefresh: true);
    }

    /// <summary>
    /// Keeps the channel consistent with the selected attribute. A non-channel attribute clears it
    /// to empty, and a channel attribute with no channel yet gets its first channel name. Nothing
    /// changes when the attribute can't be found.
    /// </summary>
    private void SetChannelValueForAttribute()
    {

      var sweepableAttribute = GetSelectedSweepableSessionAttributeInformation();
      var channelAccessor = mPropertyListManager.PropertySource.GetPropertyAccessor(mSessionAttributeChannelSpecifier);

      if (sweepableAttribute != null)
      {
        if (sweepableAttribute.IsChannel == false)
        {
          channelAccessor.SetValue(string.Empty);
        }
        else
        {
          // Only an empty channel is filled, so a channel already set is kept as it is.
          if (MiscUtil.IsEmpty(channelAccessor.Value as string))
            channelAccessor.SetValue(sweepableAttribute.ChannelNames[0]);
        }
      }
 
    }

    /// <summary>
    /// Adds a row to the panel. It adds the translated text and the appropriate widget for user input.
    /// </summary>
    /// <param name="row">Row type</param>
    //-------------------------------------------------------------------------
    void AddRow(RowIds row)
    {
      // The row id doubles as the row's integer id in the manager.
      mPropertyListManager.AddRow(
        GetRowName(row),
        GetCellBinder(row),
        (int)row);
    }

    //-------------------------------------------------------------------------
    private void mSweepParamPanelManager_GetProperties(
      object sender,
      PropertyListPropertyPanelManager.GetPropertiesEventArgs e)
    {
      // The rows are rebuilt from scratch on each request, so they always follow the current
      // strategy and parameter type.
      e.PropertyList.Clear();

      // Rows are listed unless the left panel manager exists and reports no selected object, in
      // which case the list stays empty. With no left manager at all, the rows are still listed.
      bool rightSideNotSelected = true;
      if ((mLeftControlPanelManager != null) &&
          (mLeftControlPanelManager.SelectedObjectAccessor == null))
      {
        rightSideNotSelected = false;
      }

      if (rightSideNotSelected)
      {
        // Session parameters wrap the strategy rows. The attribute row comes first, followed by
        // the channel row for channel attributes, and the variable row is added last.
        string parameterType = GetSelectedParameterType();

        if (parameterType == "Session")
        {
          AddSessionRowsExceptVariableRow();
        }
        AddRow(RowIds.kFirstRowId);
        // The strategy's stored string picks the value rows. StartStopStep, for example, gives
        // Strategy, Start, Stop, Step and Step Operation, while UseExistingValue or an unknown
        // string adds nothing after the strategy row.
        switch (mStrategyCellBinder.GetRawText(mPropertyListManager.PropertySource))
        {
        case ParameterStrategyCellBinder.Strategy_Constant:
          AddRow(RowIds.kConstant);
          break;
        case ParameterStrategyCellBinder.Strategy_Array:
          AddRow(RowIds.kArray);
          break;
        case ParameterStrategyCellBinder.Strategy_Start_Stop_Step:
          AddRow(RowIds.kStart);
          AddRow(RowIds.kStop);
          AddRow(RowIds.kStep);
          AddRow(RowIds.kStepOperation);
          break;
        case ParameterStrategyCellBinder.Strategy_Start_Stop_NumPoints:
          AddRow(RowIds.kStart);
          AddRow(RowIds.kStop);
          AddRow(RowIds.kSweepPoints);
          AddRow(RowIds.kStepOperation);
          break;
        case ParameterStrategyCellBinder.Strategy_Stream:
          AddRow(RowIds.kFieldId);
          break;
        }

        if (parameterType == "Session")
        {
          AddRow(RowIds.kVariable);
        }
      }
    }

    /// <summary>
    /// Finds the attribute data whose DisplayName equals the stored attribute name, searching the
    /// sweepable attributes of the session alias in the left control's Session column. Returns null
    /// when there is no session manager, when the session has no sweepable attributes, or when none
    /// matches, since List.Find returns null for a missing reference-type match.
    /// </summary>
    private SweepAttributeData GetSelectedSweepableSessionAttributeInformation()
    {
      string attributeName = mPropertyListManager.PropertySource.GetPropertyAccessor(mSessionAttributeSpecifier).Value as string;

      string selectedSessionAlias = GetSelectedParameterColumnValue(SweepLoopParametersUserControl.ColumnIds.kValue_Session);
      
      if(LeftControl.SweepSessionManager != null)
      {
        List<SweepAttributeData> sweepableProperties = LeftControl.SweepSessionManager.GetSweepableAttributes(selectedSessionAlias);
        if(sweepableProperties.Count > 0)
        {
          return sweepableProperties.Find((item) => item.DisplayName == attributeName);
        }
      }
      return null;

    }

    /// <summary>
    /// Adds the attribute row, plus the channel row only when the current attribute is known and is
    /// a channel attribute.
    /// </summary>
    private void AddSessionRowsExceptVariableRow()
    {
      AddRow(RowIds.kAttribute);
      var sweepableAttribute = GetSelectedSweepableSessionAttributeInformation();
      if (sweepableAttribute != null)
      {
        if (sweepableAttribute.IsChannel)
        {
          AddRow(RowIds.kChannel);
        }
      }
    }

    //=============================================================================
    /// <summary>
    /// Denotes if the control is readonly. To be used when the underlying sequence is
    /// not editable.
    /// </summary>
    //-------------------------------------------------------------------------
    public bool ReadOnly
    {
      get
      {
        return mReadOnly;
      }
      set
      {
        // Also sets the panel's flag, which blocks editing there and makes the tooltip text
        // appear.
        mReadOnly = value;
        mSweepParamPropPanelControl.ReadOnly = value;
      }
    }

    //-------------------------------------------------------------------------
    void SweepParamPropPanelControl_Resize(object sender, EventArgs e)
    {
      ResizeColumns();
    }

    //-------------------------------------------------------------------------

    private void ResizeColumns()
    {
      // Column 0 fits the widest translated name over all twelve rows, not only the visible ones,
      // so its width doesn't jump as rows come and go.
      int maxWidth = 0;

      for (RowIds i = RowIds.kFirstRowId; i < RowIds.kNumRows; i++)
      {
        Size size = TextRenderer.MeasureText(GetRowName(i), Font);
        if (size.Width > maxWidth)
        {
          maxWidth = size.Width;
        }
      }

      // The padding grows from 4 to 18 when the line count less one reaches the number of whole
      // rows the display height holds, which is never taken as below 1.
      int numLines = Math.Max(0, mSweepParamPropPanelControl.GetNumberOfLines() - 1);
      int minPossibleVisibleLines = Math.Max(1, mSweepParamPropPanelControl.DisplayRectangle.Height / mSweepParamPropPanelControl.RowHeight);
      int wwidth = (numLines >= minPossibleVisibleLines) ? 18 : 4;
      // Example: with maxWidth 120 and a 300-wide client area, padding 4 gives column 0 a width of
      // 124 and column 1 a width of 300 - 128 = 172; padding 18 gives 138 and 144.
      mSweepParamPropPanelControl.Columns[0].Width = maxWidth + wwidth;

      int w = mSweepParamPropPanelControl.ClientRectangle.Width - (maxWidth + (2 * wwidth));
      const int minWidth = 80;
      // The value column never goes below 80, even when the client area is too narrow for the
      // subtraction above.
      mSweepParamPropPanelControl.Columns[1].Width = (w > minWidth) ? w : minWidth;
    }

    //---------------------------------------------------------------------------
    /// <summary>
    /// Refreshes any appearance-specific code in this control.
    /// </summary>
    public override void RefreshAppearance()
    {
      // Here appearance means only the read-only state.
      RefreshReadOnlyState();
    }

    //---------------------------------------------------------------------------
    private void RefreshReadOnlyState()
    {
      // The panel becomes read-only when the step can't be edited, or when a Session parameter has
      // no session alias chosen; the tooltip then shows the session-not-selected text.
      bool isSessionAndAliasInvalid = false;
      if (GetSelectedParameterType() == "Session")
      {
        isSessionAndAliasInvalid = string.IsNullOrEmpty(GetSelectedParameterColumnValue(SweepLoopParametersUserControl.ColumnIds.kValue_Session));
      }

      this.ReadOnly = ParentPanel.SelectedSteps.EditManager.ReadOnly | isSessionAndAliasInvalid;
    }

    //-------------------------------------------------------------------------
    public void RefreshContents(PropertyObject context)
    {
      // The read-only state is settled before the context changes and the manager rebuilds its
      // rows through GetProperties.
      RefreshReadOnlyState();

      mSweepParamPropPanelControl.Context = context;

      mPropertyListManager.Refresh();

      mSweepParamPropPanelControl.Refresh();
    }

    //---------------------------------------------------------------------------
    internal override void InvalidatedAndRefreshStepSettings(bool doDelayRefresh)
    {
      // Optionally queues a deferred row-list refresh so rows added or removed by an edit show up,
      // then forces the left control to refresh its own widgets and redraws its panel, so an edit
      // here appears on both sides.
      PropertyPanelControl.Invalidate(); // Makes the panel redraw widgets.
      if (doDelayRefresh)
      {
        mPropertyListManager.DelayRefresh();
      }
      mLeftControl.RefreshNonDragonWidgets(StepSettingsPanel.RefreshReasons.Force);
      mLeftControlPanelManager.PropertyPanelControl.Invalidate();
    }

    //---------------------------------------------------------------------------
    private bool mRightDragonReadOnlyToolTip_QueryHasToolTip(
      Point location,
      out Rectangle areaToFit,
      out String tipText,
      out TSToolTip.TSToolTipFlags toolTipFlags)
    {
      // Tip text exists only while the panel is read-only. The hit area is the whole panel, so the
      // tip shows anywhere over it at the cursor, and returning false for empty text hides it.
      if (mSweepParamPropPanelControl.ReadOnly)
      {
        tipText = Translator.Translate("SESSION_NOT_SELECTED_TOOLTIP");
      }
      else
      {
        tipText = String.Empty;
      }

      areaToFit = new Rectangle(new Point(0, 0), mSweepParamPropPanelControl.Size);

      toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;

      return !String.IsNullOrEmpty(tipText);
    }

    //-------------------------------------------------------------------------
    public object GetChildLocation(Stack childControls)
    {
      // Drops the top entry of the child stack before handing the rest to the panel, which
      // resolves the location among its rows.
      childControls.Pop();
      return mSweepParamPropPanelControl.GetChildLocation(childControls);
    }

    //-------------------------------------------------------------------------
    public Component GotoChildControl(
      object childLocation,
      ref int selectionStart,
      ref int selectionLength)
    {
      return mSweepParamPropPanelControl.GotoChildControl(childLocation, ref selectionStart, ref selectionLength);
    }

    //-------------------------------------------------------------------------
    public LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
    {
      // Returns a location for the first row whose binder is bound to lookupString and element,
      // rooted at this panel with one property part, or null when no row matches. Every row is
      // checked, shown or not, so all binders must exist, which holds only after Initialize.
      for (RowIds rowId = RowIds.kFirstRowId; rowId < RowIds.kNumRows; rowId++)
      {
        PropertyPanelCellBinder cellBinder = GetCellBinder(rowId);
        if (cellBinder.IsBoundToLocation(lookupString, element))
        {
          LocationSpec locationSpec = new LocationSpec(mSweepParamPropPanelControl);

          locationSpec.AppendLocation(
            new PropertyObjectPartDescriptor(
              lookupString, element));

          return locationSpec;
        }
      }
      return null;
    }

    //---------------------------------------------------------------------------
    internal string GetSelectedParameterType()
    {
      // The parameter type comes from the left control's Specification column; GetProperties and
      // RefreshReadOnlyState compare it to Session.
      return GetSelectedParameterColumnValue(SweepLoopParametersUserControl.ColumnIds.kSpecification);
    }

    //---------------------------------------------------------------------------
    internal string GetSelectedParameterColumnValue(SweepLoopParametersUserControl.ColumnIds columnID)
    {
      // The left control supplies the column's specifier, but the value is read through this
      // control's property source; a value that isn't a string comes back as null.
      var parameterTypePropertySpecifier = mLeftControl.GetPropertySpecifier(columnID);
      var parameterTypeAccessor = mPropertyListManager.PropertySource.GetPropertyAccessor(parameterTypePropertySpecifier);
      return parameterTypeAccessor.Value as string;
    }

    /// <summary>
    /// Exposes the attribute specifier as an IPropertySpecifier to code outside this class.
    /// </summary>
    internal IPropertySpecifier SessionAttributePropertySpecifier
    {
      get
      {
        return mSessionAttributeSpecifier;
      }
    }

    //-------------------------------------------------------------------------
    protected override void Dispose(bool disposing)
    {
      // Releases the container that Initialize handed to the tooltip.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    //-------------------------------------------------------------------------
    private void InitializeComponent()
    {
      mSweepParamPropPanelControl = new PropertyPanelControl();
      SuspendLayout();
      //
      // mSweepParamPropPanelControl
      //
      mSweepParamPropPanelControl.AutomaticStateHandling = false;
      mSweepParamPropPanelControl.BackColor = SystemColors.Window;
      mSweepParamPropPanelControl.Dock = DockStyle.Fill;
      mSweepParamPropPanelControl.Location = new Point(0, 0);
      mSweepParamPropPanelControl.Name = "mSweepParamPropPanelControl";
      mSweepParamPropPanelControl.ScrollPosition = new Point(0, 0);
      mSweepParamPropPanelControl.Size = new Size(712, 373);
      mSweepParamPropPanelControl.TabIndex = 1;
      //
      // SweepLoopParameterUserControl
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(mSweepParamPropPanelControl);
      Name = "SweepLoopParameterUserControl";
      Size = new Size(712, 373);
      ResumeLayout(false);
    }
  }

  //===========================================================================
  // ParameterStrategyPropertySpecifier
  //===========================================================================
  class ParameterStrategyPropertySpecifier : BasicPropertySpecifier
  {
    /// <summary>
    /// Binds the strategy combo to the ParameterStrategy string property of the selected parameter.
    /// </summary>
    public ParameterStrategyPropertySpecifier(
      SweepLoopParameterUserControl control)
      : base(control, "ParameterStrategy", Type.kString, true)
    {
    }
  }

  //===========================================================================
  // ParameterStrategyCellBinder
  //===========================================================================
  class ParameterStrategyCellBinder : ComboBoxPropertyPanelCellBinderEx
  {
    private SweepLoopParameterUserControl mParentPanel;

    /// <summary>
    /// These are the stored strategy values. GetProperties compares the raw text against them, so
    /// they must match the strings kept in the parameter.
    /// </summary>
    public const string Strategy_Use_Existing_Value = "UseExistingValue";
    public const string Strategy_Start_Stop_Step = "StartStopStep";
    public const string Strategy_Start_Stop_NumPoints = "StartStopNumPoints";
    public const string Strategy_Constant = "Constant";
    public const string Strategy_Array = "Array";
    public const string Strategy_Stream = "Stream";

    private const string CommandDescriptionTag = "EDIT_PARAMETER_STRATEGY";
    //-------------------------------------------------------------------------
    public ParameterStrategyCellBinder(
      ParameterStrategyPropertySpecifier specifier,
      ITranslator translator,
      SweepLoopParameterUserControl parentPanel)
      : base(
      specifier,
      translator.Translate(CommandDescriptionTag))
    {
      // Each item pairs translated text with a stored value, so the display language doesn't
      // affect what GetProperties matches.
      EnumerationItem[] comboList =
      {
        new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_USE_EXISTING_VALUE"), Strategy_Use_Existing_Value),
        new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_START_STOP_STEP"), Strategy_Start_Stop_Step),
        new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_START_STOP_NUM_POINTS"), Strategy_Start_Stop_NumPoints),
        new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_ARRAY"), Strategy_Array),
        new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_CONSTANT"), Strategy_Constant),
        new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_STREAM"), Strategy_Stream)
      };

      ComboBoxProperties.ComboBoxItems = comboList;
      // The binder draws in the panel of the control that owns the specifier.
      PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
      HighlightNonDefaultValues = false;

      mParentPanel = parentPanel;
    }
  }

  //===========================================================================
  // ParameterStopOrStepCellBinder
  //===========================================================================
  class ParameterStopOrStepCellBinder : BasicExprMimicCellBinder
  {
    SweepLoopParameterUserControl mParentPanel;

    //---------------------------------------------------------------------
    public ParameterStopOrStepCellBinder(
      SweepParametersControl control,
      IPropertySpecifier propertySpecifier,
      string commandDescription,
      SweepLoopParameterUserControl parentPanel)
      : base(
      control,
      propertySpecifier,
      commandDescription,
      2,
      BasicExprCellBinder.ANY_REPRESENTATION,
      "StartExpr",
      false)
    {
      mParentPanel = parentPanel;
    }
  }

  /// <summary>
  /// Edits the session export variable expression; enabled only while the left control reports a
  /// valid session for the property source.
  /// </summary>
  class SessionSweepableAttributeVariableCellBinder : BasicExprMimicCellBinder
  {
    private const string CommandDescriptionTag = "EDIT_PARAMETER_VARIABLE";
    SweepLoopParameterUserControl mParentPanel;

    //---------------------------------------------------------------------
    public SessionSweepableAttributeVariableCellBinder(
      SweepParametersControl control,
      IPropertySpecifier propertySpecifier,
      ITranslator translator,
      SweepLoopParameterUserControl parentPanel)
      : base(
      control,
      propertySpecifier,
      translator.Translate(CommandDescriptionTag),
      2,
      BasicExprCellBinder.ANY_REPRESENTATION,
      "SessionSettings.ExportVariable",
      true)
    {
      mParentPanel = parentPanel;
    }

    public override bool GetEnabled(IPropertySource propertySource)
    {
      return mParentPanel.LeftControl.IsValidSessionPresent(propertySource);
    }
  }

  //---------------------------------------------------------------------------
  class SessionSweepableAttributeChannelPropertySpecifier : BasicPropertySpecifier
  {
    //-------------------------------------------------------------------------
    public SessionSweepableAttributeChannelPropertySpecifier(
      SweepLoopParameterUserControl control)
      : base(control, "SessionSettings.Channel", Type.kString, true)
    {
    }
  }

  //======================================================================================================
  // SessionSweepableAttributeChannelCellBinder
  //======================================================================================================
  class SessionSweepableAttributeChannelCellBinder : ComboBoxPropertyPanelCellBinderEx
  {
    private const string CommandDescriptionTag = "EDIT_SWEEPABLE_ATTRIBUTE_CHANNEL";
    SweepLoopParameterUserControl mParentPanel;

    /// <summary>
    /// Starts with a single empty item; the real channels are loaded for the current session and
    /// attribute when the cell is opened or receives a message.
    /// </summary>
    public SessionSweepableAttributeChannelCellBinder(
      SessionSweepableAttributeChannelPropertySpecifier specifier,
      ITranslator translator,
      SweepLoopParameterUserControl control)
      : base(
      specifier,
      translator.Translate(CommandDescriptionTag))
    {
      mParentPanel = control;
      PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
      HighlightNonDefaultValues = false;
      ComboBoxProperties.ComboBoxItems = new string[] { "" };
    }

    /// <summary>
    /// Reloads the channel list before the input window is created, so it opens with the channels
    /// of the current session and attribute.
    /// </summary>
    public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
    {
      UpdateProperties(propertySource);
      return base.CreateInputWindow(createStruct, propertySource);
    }

    public override bool GetEnabled(IPropertySource propertySource)
    {
      return mParentPanel.LeftControl.IsValidSessionPresent(propertySource);
    }

    /// <summary>
    /// Each message to the cell reloads the list too, so a changed attribute shows up without
    /// reopening the cell.
    /// </summary>
    public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
    {
      UpdateProperties(propertySource);
      base.MessageItem(ref msg, propertySource);
    }

    /// <summary>
    /// Asks the session manager for the channels of the session alias in the Session column and the
    /// stored attribute name, then makes those the combo items.
    /// </summary>
    private void UpdateProperties(IPropertySource propertySource)
    {

      string selectedSessionAlias = ((mParentPanel.LeftControl.SweepParameterConfigurationControl as SweepLoopParameterUserControl).GetSelectedParameterColumnValue(SweepLoopParametersUserControl.ColumnIds.kValue_Session));
      string selectedAttribute = propertySource.GetPropertyAccessor(mParentPanel.mSessionAttributeSpecifier).Value as string;
      List<string> items =  mParentPanel.LeftControl.SweepSessionManager.GetSessionChannels(selectedSessionAlias, selectedAttribute);

      ComboBoxProperties.ComboBoxItems = items;
    }

  }
  //---------------------------------------------------------------------------
  class SessionSweepableAttributePropertySpecifier : BasicPropertySpecifier
  {
    //-------------------------------------------------------------------------
    public SessionSweepableAttributePropertySpecifier(
      SweepLoopParameterUserControl control)
      : base(control, "SessionSettings.Attribute", Type.kString, true)
    {
    }
  }

  //---------------------------------------------------------------------------
  class SessionSweepableAttributeIndexPropertySpecifier : BasicPropertySpecifier
  {
    //-------------------------------------------------------------------------
    public SessionSweepableAttributeIndexPropertySpecifier(
      SweepLoopParameterUserControl control)
      : base(control, "SessionSettings.AttributeIndex", Type.kNumber_Float64, true)
    {
    }

    /// <summary>
    /// Writes the attribute index as a Float64 through the PropertyObject, converting the incoming
    /// value; the int 2 from a combo's SelectedIndex, for example, becomes 2.0.
    /// </summary>
    public override void SetValue(object root, object newValue)
    {
      double indexVal = Convert.ToDouble(newValue);
      (root as NationalInstruments.TestStand.Interop.API.PropertyObject).SetValNumber("SessionSettings.AttributeIndex", 0, indexVal);
    }

  }
  //===========================================================================
  // SessionSweepableAttributeCellBinder
  //===========================================================================
  class SessionSweepableAttributeCellBinder : ComboBoxPropertyPanelCellBinder
  {
    private const string CommandDescriptionTag = "EDIT_SWEEPABLE_ATTRIBUTE_PARAMETER";
    private SweepLoopParameterUserControl mParentPanel;

    public SessionSweepableAttributeCellBinder(
      SessionSweepableAttributePropertySpecifier specifier,
      ITranslator translator,
      SweepLoopParameterUserControl parentPanel)
      : base(
        specifier,
        translator.Translate(CommandDescriptionTag))
    {
      // Starts with no items; UpdateProperties fills them once a session alias is known.
      PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
      HighlightNonDefaultValues = false;
      ComboBoxProperties.ComboBoxItems = new string[0];
      mParentPanel = parentPanel;
    }

    /// <summary>
    /// Loads the attribute list before the input window is created and again on every message, so
    /// it tracks the session chosen on the left.
    /// </summary>
    public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
    {
      UpdateProperties(propertySource);
      return base.CreateInputWindow(createStruct, propertySource);
    }

    public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
    {
      UpdateProperties(propertySource);
      base.MessageItem(ref msg, propertySource);
    }

    /// <summary>
    /// Lists each sweepable attribute of the current session, using its name with units as the text
    /// and its plain DisplayName as the stored value. That stored name is what
    /// GetSelectedSweepableSessionAttributeInformation later matches. With no session alias or no
    /// session manager, the previous items stay.
    /// </summary>
    private void UpdateProperties(IPropertySource propertySource)
    {
      SessionSweepableAttributePropertySpecifier sweepableAttributePropertySpecifier = ((SessionSweepableAttributePropertySpecifier)PropertySpecifier);
      
      var sessionAlias = ((sweepableAttributePropertySpecifier.SweepLoopParameterUserControl as SweepLoopParameterUserControl).GetSelectedParameterColumnValue(SweepLoopParametersUserControl.ColumnIds.kValue_Session));

      if (!string.IsNullOrEmpty(sessionAlias))
      {
        if(sweepableAttributePropertySpecifier.SweepLoopParameterUserControl.LeftControl.SweepSessionManager != null)
        {
          List<SweepAttributeData> attributeAliases = sweepableAttributePropertySpecifier.SweepLoopParameterUserControl.LeftControl.SweepSessionManager.GetSweepableAttributes(sessionAlias);
          List<TSComboBoxItem> items = new List<TSComboBoxItem>();
          items.AddRange(attributeAliases.Select((item) => new TSComboBoxItem(item.DisplayNameWithUnits, item.DisplayName)));
          ComboBoxProperties.ComboBoxItems = items;
        }

      }
    }

    /// <summary>
    /// Uses the same enablement rule as the channel and variable rows.
    /// </summary>
    public override bool GetEnabled(IPropertySource propertySource)
    {
      return mParentPanel.LeftControl.IsValidSessionPresent(propertySource);
    }
  }

  //---------------------------------------------------------------------------
  // NOTE: This gets used by both the ParameterStepOperationPropertySpecifier and the ParameterStepOperationCellBinder.
  class ParameterStepOperationPropertySpecifier : BasicPropertySpecifier
  {
    //-------------------------------------------------------------------------
    public ParameterStepOperationPropertySpecifier(
      SweepLoopParameterUserControl control)
      : base(control, "ParameterStepOperation", Type.kString, false)
    {
    }
  }

  //===========================================================================
  // ParameterStepOperationCellBinder
  //===========================================================================
  class ParameterStepOperationCellBinder : ComboBoxPropertyPanelCellBinderEx
  {
    public enum ScaleType : long
    {
      Linear,
      Log,
    }

    /// <summary>
    /// Maps a stored step operation to a scale: Logarithmic gives Log, and anything else, including
    /// null or Linear, gives Linear.
    /// </summary>
    public static ScaleType ConvertOpStringToScaleType(string op)
    {
      switch (op)
      {
      case OP_Log:
        return ScaleType.Log;
      case OP_Linear:
      default:
        return ScaleType.Linear;
      }
    }

    public const string OP_Linear = "Linear";
    public const string OP_Log = "Logarithmic";

    private SweepLoopParameterUserControl mParentPanel;

    private const string CommandDescriptionTag = "EDIT_PARAMETER_STEP_OPERATION";
    //-------------------------------------------------------------------------
    public ParameterStepOperationCellBinder(
      ParameterStepOperationPropertySpecifier specifier,
      ITranslator translator,
      SweepLoopParameterUserControl parentPanel)
      : base(
      specifier,
      translator.Translate(CommandDescriptionTag))
    {
      // Offers two choices, translated for display and stored as Linear or Logarithmic, which are
      // the strings ConvertOpStringToScaleType reads.
      EnumerationItem[] comboList =
      {
        new EnumerationItem(translator.Translate("LINEAR"), OP_Linear),
        new EnumerationItem(translator.Translate("LOGARITHMIC"), OP_Log)
      };

      ComboBoxProperties.ComboBoxItems = comboList;
      PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
      HighlightNonDefaultValues = false;

      mParentPanel = parentPanel;
    }
  }
}
