/*
 * Refreshes the LabVIEW step settings panel from one shared panel state. The state is updated
 * first. Each panel is then shown or hidden by the current call type, and the call panel is
 * resized to fit. Next, every widget's read-only or enabled flag is set by masking a set of status
 * flags and comparing the result to StatusClear. Last, tooltip lookup strings are chosen, and each
 * tooltip is computed from the same flag set as the matching enable test. A change to one set
 * should be made to the other.
 */
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
		/// <summary>
		/// Rebuilds all visibility, sizing, enable and tooltip settings from scratch on each call,
		/// so it can be called again whenever the state flags may have changed. The argument is
		/// only forwarded to the panel state update.
		/// </summary>
		private void EnableControls(bool useLabVIEWFeatureSupportCachedValue)
		{
			// Must run first: every Mask and GetState call below reads the flags this refreshes.
			this.mPanelState.UpdateState(useLabVIEWFeatureSupportCachedValue);

			// Read once so the visibility switch, the resize switch and the VI path control all
			// use the same call type.
			LabVIEWCallTypes callType = this.ModuleCallType;

		    // There is no default branch, so a call type outside these three leaves every panel's
		    // visibility unchanged.
		    switch (callType)
			{
				case	LabVIEWCallTypes.LabVIEWCallType_VI:
					mClassPanel.Visible = false;
					mMemberControlPanel.Visible = false;
				    mPropertyNodePanel.Visible = false;

					mCallPanel.Visible = true;
					mVIControlPanel.Visible = true;
					mCallButtonsPanel.Visible = true;
					break;
				case	LabVIEWCallTypes.LabVIEWCallType_ClassMember:
					mClassPanel.Visible = true;
					mMemberControlPanel.Visible = true;
				    mPropertyNodePanel.Visible = false;

					mCallPanel.Visible = true;
					mVIControlPanel.Visible = false;
					mCallButtonsPanel.Visible = true;
					break;
				// Property node steps hide the call panel and its buttons completely and show only
				// the property node panel.
				case	LabVIEWCallTypes.LabVIEWCallType_PropertyNode:
					mClassPanel.Visible = false;
					mMemberControlPanel.Visible = false;
				    mPropertyNodePanel.Visible = true;
                    mVIControlPanel.Visible = false;

					mCallPanel.Visible = false;
					mCallButtonsPanel.Visible = false;
					break;
			}

			// Called after the panel visibility is set, so it sees the final layout.
			this.SetHelpControlVisibility();

			//
			// Size the call panel to fit the visible controls
			//
			int callPanelPadding = 6;
			// Size is a value type, so this is a copy. The new height takes effect only when it is
			// assigned back below.
			Size callPanelSize = this.mCallPanel.Size;
			switch (callType)
			{
				case	LabVIEWCallTypes.LabVIEWCallType_VI:
					// For example, a VI path control 20 pixels high makes the call panel 26 high.
					callPanelSize.Height = this.mVIPathControl.Size.Height + callPanelPadding;
					break;
				case	LabVIEWCallTypes.LabVIEWCallType_ClassMember:
					callPanelSize.Height = this.mEditVIButton.Size.Height + callPanelPadding;
					break;
				// Property node calls keep the current height, since the call panel is hidden in
				// that case.
				case	LabVIEWCallTypes.LabVIEWCallType_PropertyNode:
					break;
			}
			this.mCallPanel.Size = callPanelSize;

			//
			// Set widget enables
			//
			this.mCallTypeComboBox.ReadOnly = ((this.mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVRTENotFound)) != StatusFlags.StatusClear);

			// ReadOnly becomes true only when a blocking flag is set and the path is also
			// read-only by state or empty. For example, with LabVIEW not responding and a
			// non-empty path that is not read-only, the field stays editable.
			this.mProjectPathControl.RefreshControlAppearance();
			this.mProjectPathControl.ReadOnly =
				((this.mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVRTENotFound)) != StatusFlags.StatusClear) &&
				(this.mPanelState.GetState(StatusFlags.ReadOnly) ||
                this.mProjectPathControl.IsEmpty);

			// These inputs are assigned before RefreshControlAppearance is called.
			this.mVIPathControl.MultipleDifferentCallTypesSelected = this.mPanelState.GetState(StatusFlags.MultipleDifferentCallTypesSelected);
			this.mVIPathControl.LVServerAnEditor = !this.mPanelState.GetState(StatusFlags.LVServerNotAnEditor);
			this.mVIPathControl.LVProjectSupportEnabled = this.mPanelState.GetState(StatusFlags.ProjectInUse);
			this.mVIPathControl.CallType = callType;
			this.mVIPathControl.RefreshControlAppearance();
			// The path text is blocked by fewer flags than its browse button. With several project
			// paths selected or no project found, the path can still be typed but not browsed.
			this.mVIPathControl.ReadOnly =
				(this.mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.LVRTENotFound)) != StatusFlags.StatusClear;

			this.mVIPathControl.BrowseButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.MultipleDifferentCallTypesSelected |
                StatusFlags.MultipleProjectPathSelected |
				StatusFlags.ProjectNotFound | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;
			// The browse button image depends only on whether a project is in use. The class and
			// member browse images below follow the same rule.
			this.UpdateVIBrowseButtonImage(this.mPanelState.GetState(StatusFlags.ProjectInUse));

			this.mClassPathControl.LVProjectSupportEnabled = this.mPanelState.GetState(StatusFlags.ProjectInUse);

			this.mClassPathControl.RefreshControlAppearance();
			// On top of the VI path rules, class entry is also blocked when the LabVIEW version
			// does not support classes.
			this.mClassPathControl.ReadOnly =
				(this.mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.LVVersion_ClassNotSupported | StatusFlags.LVRTENotFound)) != StatusFlags.StatusClear;
			this.mClassPathControl.BrowseButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.MultipleDifferentCallTypesSelected |
                StatusFlags.MultipleProjectPathSelected |
				StatusFlags.LVVersion_ClassNotSupported | StatusFlags.ProjectNotFound | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

			// Member browsing needs a single, valid class path as well as the class browse
			// conditions, so it adds MultipleClassPathSelected and InvalidClassPath.
			this.mBrowseMemberButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.MultipleClassPathSelected |
                StatusFlags.MultipleProjectPathSelected |
				StatusFlags.LVVersion_ClassNotSupported |
				StatusFlags.InvalidClassPath | StatusFlags.ProjectNotFound | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

			this.UpdateClassBrowseButtonImage(this.mPanelState.GetState(StatusFlags.ProjectInUse));
			this.UpdateMemberBrowseButtonImage(this.mPanelState.GetState(StatusFlags.ProjectInUse));

			// The member name uses the same flag set as the class path field, so the two become
			// read-only together.
			this.mMemberNameComboBox.ReadOnly =
				(this.mPanelState.Mask(StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.LVVersion_ClassNotSupported | StatusFlags.LVRTENotFound)) != StatusFlags.StatusClear;

			this.mCreateProjectButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.LVServerNotAnEditor |
				StatusFlags.MultipleStepsSelected | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

			// Same flags as Create Project plus InvalidProjectPath, because editing needs an
			// existing project.
			this.mEditProjectButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.LVServerNotAnEditor |
				StatusFlags.MultipleStepsSelected | StatusFlags.InvalidProjectPath | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

			// ReadOnly is not in this mask, so the button can stay enabled on a read-only step.
			// Its tooltip text switches for that case below. A set VILaunchable flag disables it.
			this.mEditVIButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.LVNotResponding |
				StatusFlags.LVServerNotAnEditor |
				StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.CannotEditCode | StatusFlags.InvalidVIPath |
				StatusFlags.LVRTENotFound | StatusFlags.VILaunchable)) == StatusFlags.StatusClear;

			// Creating code is allowed only for VI calls and not for express VIs. When a project
			// is in use, it also requires that the project was found.
			this.mCreateVIButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.LVServerNotAnEditor |
				StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.CannotCreateCode | StatusFlags.ProjectNotFound |
				StatusFlags.VIInPackedLibraryWithoutProject | StatusFlags.ContainsExpressVI |
                StatusFlags.CallType_NotVICall |
				StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

			// Enabled only when the step holds an express VI (NoExpressVI clear) and no project is
			// in use.
			this.mConvertToRegularVIButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.CannotEditCode | StatusFlags.ProjectInUse | StatusFlags.NoExpressVI |
				StatusFlags.CallType_NotVICall |
				StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

			this.mParameterMappingButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.ReadOnly | StatusFlags.LVNotResponding |
				StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

			// Checks only two flags, so this button stays enabled on read-only steps and when
			// LabVIEW is not responding.
			this.mPropertyNodeCreateDialogButton.Enabled =
                (this.mPanelState.Mask(StatusFlags.LVServerNotAnEditor |
				StatusFlags.MultipleStepsSelected)) == StatusFlags.StatusClear;

			// Rescripting is blocked when the LabVIEW version cannot handle property nodes. The
			// convert button below also needs a property node VI to exist.
			this.mRescriptVIButton.Enabled = (this.mPanelState.Mask(StatusFlags.ReadOnly |
				StatusFlags.LVNotResponding |
				StatusFlags.LVServerNotAnEditor |
				StatusFlags.MultipleStepsSelected |
				StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.LVVersion_PropertyNodeNotSupported |
				StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

			this.mConvertPropertyNodeToStandardVIButton.Enabled = (this.mPanelState.Mask(StatusFlags.ReadOnly | 
				StatusFlags.LVNotResponding |
				StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected |
				StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.LVVersion_PropertyNodeNotSupported |
				StatusFlags.NoPropertyNodeVI | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

            // Editing a class requires a valid class path and a property node that uses a LabVIEW
            // class.
            this.mEditLVClassButton.Enabled = (this.mPanelState.Mask(StatusFlags.ReadOnly | 
				StatusFlags.LVNotResponding |
				 StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected |
				 StatusFlags.MultipleDifferentCallTypesSelected |
				 StatusFlags.InvalidClassPath |
				StatusFlags.PropertyNodeNotUsingLVClass | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

            // Reloading the prototype needs exactly one valid VI path across the selection.
            this.mReloadVIProtoButton.Enabled = (this.mPanelState.Mask(StatusFlags.ReadOnly |
                StatusFlags.LVNotResponding |  StatusFlags.MultipleDifferentCallTypesSelected |
                StatusFlags.MultipleVIPathSelected |
                StatusFlags.InvalidVIPath | StatusFlags.LVRTENotFound)) == StatusFlags.StatusClear;

            // Module override settings require a project in use and a VI outside any packed
            // library, including through a class.
            this.mModuleOverrideSettingsButton.Enabled = (this.mPanelState.Mask(StatusFlags.ReadOnly | 
                StatusFlags.LVNotResponding | 
                StatusFlags.MultipleDifferentCallTypesSelected |
                StatusFlags.ProjectNotInUse |
                StatusFlags.VIInPackedLibrary | StatusFlags.LVRTENotFound | StatusFlags.VIInClassInPackedLibrary))
                == StatusFlags.StatusClear;

            //
			// Just for convenience, update feature widgets here....
			//
            this.mShowFrontPanelButton.Enabled = (this.mPanelState.Mask(StatusFlags.ReadOnly |
                StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.ContainsRemoteHost | StatusFlags.LVRTENotFound)) ==
                StatusFlags.StatusClear;

			// Only two flags matter here, so VI help stays available on read-only steps and when
			// LabVIEW is not responding.
			this.mVIHelpButton.Enabled = (this.mPanelState.Mask(
				StatusFlags.MultipleDifferentCallTypesSelected |
				StatusFlags.NoVIHelpDocumentation)) == StatusFlags.StatusClear;

            // These helpers run after the enable flags above are set.
            this.UpdateShowFrontPanelButton();

			this.UpdateModuleOverrideSettingsButton();

            string editVIToolTipLookupString;
		    // The reload prototype text changes only in the express VI branch. Every other branch
		    // keeps this default.
		    string reloadPrototypeString = "CHANGE_RELOAD_PROTOTYPE";
            // The checks run in priority order: packed library, then express VI, then read-only.
            // For example, an express VI inside a packed library gets OPEN_VI and keeps the
            // default reload text.
            if (this.mPanelState.GetState(StatusFlags.VIInPackedLibrary))
		    {
		        editVIToolTipLookupString = "OPEN_VI";
		    }
		    else if (this.mPanelState.GetState(StatusFlags.ContainsExpressVI))
		    {
		        reloadPrototypeString = "RESET_PARAMETERS";
		        editVIToolTipLookupString = "CONFIGURE_VI";
		    }
		    else if (this.mPanelState.GetState(StatusFlags.ReadOnly))
		    {
                editVIToolTipLookupString = "UNLOAD_VI";
		    }
		    else
		    {
		        editVIToolTipLookupString = "EDIT_VI";
		    }

			//
			// Update Tool tip widgets here...
			//
		    string browseForVIToolTipLookupString, addOrRemoveVisToolTipString, browseForClassToolTipLookupString, browseForMemberToolTipLookupString;
		    // A project in use switches every browse tooltip, and the create tooltip, to its
		    // project-specific lookup string.
		    if (this.mPanelState.GetState(StatusFlags.ProjectInUse))
		    {
		        browseForVIToolTipLookupString = "BROWSE_FOR_VI_IN_LABVIEW_PROJECT";
		        addOrRemoveVisToolTipString = "ADD_OR_REMOVE_VIS_FROM_LABVIEW_PROJECT";
                browseForClassToolTipLookupString = "BROWSE_FOR_CLASS_IN_LABVIEW_PROJECT";
                browseForMemberToolTipLookupString = "BROWSE_FOR_MEMBER_IN_LABVIEW_PROJECT";
		    }
		    else
		    {
		        browseForVIToolTipLookupString = "BROWSE_FOR_VI";
                addOrRemoveVisToolTipString = "CHANGE_CREATE_CODE";
                browseForClassToolTipLookupString = "BROWSE_FOR_CLASS";
                browseForMemberToolTipLookupString = "BROWSE_FOR_MEMBER";
		    }

		    // Each tooltip receives the lookup string plus the exact flags from its widget's
		    // enable or read-only test above.
		    this.mShowFrontPanelButton.ToolTipText = this.CalculateTooltip(GetFrontPanelButtonLookupString(), StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.ContainsRemoteHost | StatusFlags.LVRTENotFound);
			this.mModuleOverrideSettingsButton.ToolTipText = this.CalculateTooltip(GetModuleOverrideSettingsButtonTooltipLookupString(), StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.ProjectNotInUse | StatusFlags.VIInPackedLibrary | StatusFlags.LVRTENotFound | StatusFlags.VIInClassInPackedLibrary);
			this.mCreateProjectButton.ToolTipText = this.CalculateTooltip("CREATE_PROJECT", StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.LVRTENotFound);
			this.mEditProjectButton.ToolTipText = this.CalculateTooltip("EDIT_PROJECT", StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.InvalidProjectPath | StatusFlags.LVRTENotFound);
		    this.mEditVIButton.ToolTipText = this.CalculateTooltip(editVIToolTipLookupString, StatusFlags.LVNotResponding | StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.CannotEditCode | StatusFlags.InvalidVIPath | StatusFlags.LVRTENotFound | StatusFlags.VILaunchable);
            // The command description mirrors the computed tooltip, so it must be set after
            // ToolTipText.
            this.mEditVIButton.CommandDescription = this.mEditVIButton.ToolTipText;
		    this.mCreateVIButton.ToolTipText = this.CalculateTooltip(addOrRemoveVisToolTipString, StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.CannotCreateCode | StatusFlags.ProjectNotFound | StatusFlags.VIInPackedLibraryWithoutProject | StatusFlags.ContainsExpressVI | StatusFlags.CallType_NotVICall | StatusFlags.LVRTENotFound);
            this.mCreateVIButton.CommandDescription = this.mCreateVIButton.ToolTipText;
			this.mConvertToRegularVIButton.ToolTipText = this.CalculateTooltip("CHANGE_CONVERT_TO_STANDARD_VI", StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.CannotEditCode | StatusFlags.ProjectInUse | StatusFlags.NoExpressVI | StatusFlags.CallType_NotVICall | StatusFlags.LVRTENotFound);
			this.mReloadVIProtoButton.ToolTipText = this.CalculateTooltip(reloadPrototypeString, StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.MultipleVIPathSelected | StatusFlags.InvalidVIPath | StatusFlags.LVRTENotFound);
			this.mVIHelpButton.ToolTipText = this.CalculateTooltip("SHOW_VI_HELP", StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.NoVIHelpDocumentation);
			// The project browse tooltip uses the same three flags as the project path's read-only
			// test. It does not include that test's empty-path condition.
			this.mProjectPathControl.BrowseButtonToolTip = this.CalculateTooltip("BROWSE_FOR_PROJECT", StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVRTENotFound);
		    this.mClassPathControl.BrowseButtonToolTip = this.CalculateTooltip(browseForClassToolTipLookupString, StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.MultipleProjectPathSelected | StatusFlags.LVVersion_ClassNotSupported | StatusFlags.ProjectNotFound | StatusFlags.LVRTENotFound);
            this.mBrowseMemberButton.ToolTipText = this.CalculateTooltip(browseForMemberToolTipLookupString, StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.MultipleClassPathSelected | StatusFlags.MultipleProjectPathSelected | StatusFlags.LVVersion_ClassNotSupported | StatusFlags.InvalidClassPath | StatusFlags.ProjectNotFound | StatusFlags.LVRTENotFound);
		    // Uses the VI browse button's enable flags, not the smaller set that makes the VI path
		    // read-only.
		    this.mVIPathControl.BrowseButtonToolTip = this.CalculateTooltip(browseForVIToolTipLookupString, StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.MultipleProjectPathSelected | StatusFlags.ProjectNotFound | StatusFlags.LVRTENotFound);
            this.mParameterMappingButton.ToolTipText = this.CalculateTooltip("PARAMETER_MAPPING", StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.LVRTENotFound);
			this.mPropertyNodeCreateDialogButton.ToolTipText = this.CalculateTooltip("PROPERTY_NODE_CREATE_BUTTON_TOOLTIP",StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected);
			this.mRescriptVIButton.ToolTipText = this.CalculateTooltip("PROPERTY_NODE_RESCRIPT_VI_TOOLTIP",StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.LVVersion_PropertyNodeNotSupported | StatusFlags.LVRTENotFound);
			this.mConvertPropertyNodeToStandardVIButton.ToolTipText = this.CalculateTooltip("PROPERTY_NODE_CONVERT_TO_STANDARD_VI", StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.LVVersion_PropertyNodeNotSupported | StatusFlags.NoPropertyNodeVI | StatusFlags.LVRTENotFound);
			// Last tooltip. It matches the Edit LV Class enable mask flag for flag.
			this.mEditLVClassButton.ToolTipText = this.CalculateTooltip("EDIT_LVCLASS", StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.LVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.InvalidClassPath | StatusFlags.PropertyNodeNotUsingLVClass | StatusFlags.LVRTENotFound);
		}
    }
}
