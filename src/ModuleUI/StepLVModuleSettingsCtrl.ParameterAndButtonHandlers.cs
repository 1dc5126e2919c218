/*
 * Reacts to edits in the module settings panel's parameter grid and to its buttons, and turns them
 * into module changes through the selected steps' edit manager. Grid handlers guard the expansion
 * of array rows that use default values, wire commit and validation events onto the cell controls
 * as they are created, and set up expression evaluation rules for each parameter. Button handlers
 * open dialogs or run module invokers inside a BeginEdit/EndEdit pair and send any COMException to
 * the panel's error handler by category. The mRefreshingContents flag is shared across handlers:
 * while it is set, expand requests and combo box commits take a passive path so that a rebuild of
 * the panel is not treated as user input. The property node dialog path compares the dialog's
 * settings with the module's, stores them, scripts the VI and then reloads it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Ax;
using BindingFilter = NationalInstruments.TestStand.Interop.API.Filter;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.SeqEdit;

using DragonNet;
using NationalInstruments.TestStand.TSUtils;
using System.Drawing;

namespace ModuleUI 
{
	/// <summary>
	/// Module settings panel control for this adapter
	/// </summary>
	public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport
	{
          private static int sMaxNumberOfArrayElementsToCreateByDefault = 10000;

		#region Helper Classes

		private partial class ErrorHandler
		{
			#region Private Data Members

			private StepLVModuleSettingsCtrl mLVPanel;
			private TSErrorProvider mErrorProvider;
			/// <summary>
			/// Holds one entry per error category, because dictionary keys are unique, so setting a
			/// category again replaces its earlier entry.
			/// </summary>
			private Dictionary<LVErrorCategories, ErrorData> mErrors = new Dictionary<LVErrorCategories, ErrorData>();

			#endregion

			#region Public Members

			/// <summary>
			/// Reads the panel's error provider once, so the panel's mLabVIEWErrorProvider must
			/// already be assigned when the handler is constructed.
			/// </summary>
			public ErrorHandler(StepLVModuleSettingsCtrl panel)
			{
				this.mLVPanel = panel;
				mErrorProvider = panel.mLabVIEWErrorProvider;
			}
			#endregion
		}

		#endregion

		#region Urilities

		#region Property Panel Events

		/// <summary>
		/// Prevent collapsing of Arrays that are being used as default values
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mParametersPropertyPanelControl_ExpandStateChanging(object sender, ExpandStateChangeEventArgs e)
		{
			LVParameterRowData rowData = e.RowData as LVParameterRowData;
			if (rowData != null)
			{
				if (!this.mRefreshingContents)
				{
					// Acts only on a collapsed array row that has no element rows yet but a
					// positive default size, which is the case where expanding needs element rows
					// to be created first.
					if (e.Collapsed && rowData.IsArray && rowData.Elements.Count == 0 && rowData.DefaultArraySize > 0)
					{
						// A read-only grid refuses the expansion outright, and nothing below runs.
						e.Cancel = this.mParametersPropertyPanelControl.ReadOnly;

						if (!e.Cancel)
						{
							// Using my self defined KeyboardEditPanelRowUndoLink properly caused the SelectedSteps.EditMgr.PropertyModified
							// signal when a collapsed array was being converted to an expanded array. Other LabView property editors
							// don't require this because the property setting is saved with LabView.
                            IUndoControl keyboardEditPanelRowUndoLink = new PropertyPanelRowExpandButton(
								this.mParametersPropertyPanelControl,
								rowData,
								this.Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION"));
                            // The row expand undo link is the initiating control, so the default
                            // value change and the created elements are recorded as one edit; if
                            // the edit cannot begin, the expansion is cancelled.
                            if (SelectedSteps.EditManager.BeginEdit(keyboardEditPanelRowUndoLink))
							{
								bool useDefaultValue;
								rowData.UseDefaultValueAccessor.TryGetValue(out useDefaultValue);
								// The user is asked only when the array currently uses its default
								// value; otherwise Cancel stays false and the row expands without
								// new elements.
								if (useDefaultValue)
								{
									string message = this.Translator.Translate("PROMPT_CREATE_DEFAULT_ARRAY_ELEMENTS").Replace("%1", GetFullCaption(rowData));
									string caption = this.Translator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION");
									// Button2 (No) is the default, so pressing Enter declines, and
									// No cancels the expansion.
									e.Cancel = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
										MessageBoxDefaultButton.Button2) == DialogResult.No;
									if (!e.Cancel)
									{
										// Switches the default value off under the same undo link
										// before the elements are built; if
										// CreateDefaultArrayElements reports failure, the
										// expansion is cancelled.
										rowData.UseDefaultValueAccessor.SetValue(false, keyboardEditPanelRowUndoLink);
										e.Cancel = !rowData.CreateDefaultArrayElements();
									}
								}
							}
							else
								e.Cancel = true;

							this.SelectedSteps.EditManager.EndEdit();
						}
					}
				}
				else
				{
					// If this is the "Value" parameter then refreshing contents is actually caused by some sort of UI interaction and not simply
					// rebuilding the panel contents. Therefore, the "value" setting should not be cancelled.
					bool useDefaultValue = false;
					// While the panel is rebuilding, any toggle of a collapsed array row that is
					// using its default value is cancelled, so rebuilds do not expand such arrays.
					if ((e.Collapsed && rowData.IsArray && rowData.UseDefaultValueAccessor.TryGetValue(out useDefaultValue)) && useDefaultValue)
						e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Clear the cached data of the top-level parameter after a row is expanded or collapsed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mParametersPropertyPanelControl_ExpandStateChanged(object sender, ExpandStateChangeEventArgs e)
		{
			LVParameterRowData rowData = e.RowData as LVParameterRowData;
            // The cache is kept on the top-level parameter, so the row's accessor is walked up to
            // its root before the cache is cleared, and later reads then reflect the new child
            // rows.
            if (rowData != null && rowData.PropertyObjectAccessor is LabVIEWParameterAccessor parameterAccessor)
				GetParameter(parameterAccessor).ClearCachedData();
		}

		/// <summary>
		/// Suppress the context menu for column 4
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mParametersPropertyPanelControl_PrepareContextMenu(object sender, PrepareContextMenuEventArgs e)
		{
			if (e.EventColumnId == 4)
				e.ContextMenu = null;
		}

		/// <summary>
		/// Each combo box created for a string array cell gets the commit handler; the cast throws
		/// InvalidCastException if the binder creates any other control.
		/// </summary>
		private void stringArrayCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
		{
			((TSComboBox)e.Control).CommittedValue += new EventHandler(ParameterStringArrayComboBox_CommittedValue);
		}

		/// <summary>
		/// Executed when committing combo box when 'String Array' combo box is used.
		/// </summary>
		private void ParameterStringArrayComboBox_CommittedValue(object sender, System.EventArgs e)
		{
			// Repaints the whole grid so that cells depending on the committed string are redrawn.
			this.mParametersPropertyPanelControl.Invalidate();
		}

		/// <summary>
		/// Follows ParentParameter until it reaches an accessor with no parent, and returns the
		/// argument itself when it has none; for example, a part accessor whose parent is a
		/// top-level array accessor returns that array accessor.
		/// </summary>
		private static LabVIEWParameterAccessor GetParameter(LabVIEWParameterAccessor parameterAccessor)
		{
			LabVIEWParameterAccessor accessor = parameterAccessor;
			while (accessor.ParentParameter != null)
				accessor = accessor.ParentParameter;
			return accessor;
		}

		/// <summary>
		/// CommittingValue can veto the change before it is applied, and CommittedValue rebuilds
		/// the grid after it is applied.
		/// </summary>
		private void defaultCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
		{
			// Prompt user to use default values for arrays
			TSCheckBox checkBox = (TSCheckBox)e.Control;
			checkBox.CommittingValue += checkbox_CommittingValue;
			checkBox.CommittedValue += new System.EventHandler(this.ParameterDefaultCheckBox_CommittedValue);
		}

		void checkbox_CommittingValue(object sender, CancelEventArgs e)
		{
			LabVIEWParameterAccessor parameter = ((TSCheckBox)sender).PropertySource as LabVIEWParameterAccessor;

			// Prompt user to use default values for arrays
			object[] args = new object[1];
			// The invoker returns a nullable bool and writes a text into args[0]; only an explicit
			// true prompts, while null or false lets the commit through.
			if ((bool?)parameter.GetNonModifyingMethodInvoker(UsingDefaultValueForWholeArrayMethodSpecifier).Invoke(args) == true)
			{
				string message = this.Translator.Translate("USE_DEFAULT_VALUE_FOR_ARRAY");
				string paramName = parameter.ParameterCaptionAccessor.Value as string;
				message = message.Replace("%1", paramName);
				// The message takes the parameter name twice (%1 and %3) and the invoker's text
				// once (%2).
				message = message.Replace("%2", args[0] as string);
				message = message.Replace("%3", paramName);
				// No is the default button, and answering No vetoes the checkbox commit.
				e.Cancel = MessageBox.Show(message, this.Translator.Translate("USE_DEFAULT_VALUE_FOR_ARRAY_CAPTION"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button2) == DialogResult.No;
			}
		}

		/// <summary>
		/// Collapse array parameters
		/// </summary>
		/// <param name="rowData"></param>
		void CollapseAllArrays(LVParameterRowData rowData)
		{
			// Array rows are collapsed but not descended into, non-array rows are searched
			// recursively, and children that are not LVParameterRowData become null and are
			// skipped.
			if (rowData != null)
			{
				if (rowData.IsArray)
				{
					if (rowData.IsExpanded())
						rowData.Collapse();
				}
				else
				{
					// Children are visited from the last index down to the first.
					for (int i = rowData.GetChildCount() - 1; i >= 0; --i)
						CollapseAllArrays(rowData.GetChild(i) as LVParameterRowData);
				}
			}
		}

		/// <summary>
		/// Rebind parameter cells
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ParameterDefaultCheckBox_CommittedValue(object sender, System.EventArgs e)
		{
			// The checkbox's accessor may be nested, so the cache is cleared on its root parameter
			// before unused array elements are deleted through a modifying call.
			LabVIEWParameterAccessor parameterAccessor = GetParameter(((TSCheckBox)sender).PropertySource as LabVIEWParameterAccessor);
			parameterAccessor.ClearCachedData();

			parameterAccessor.GetModifyingMethodInvoker(DeleteUnusedArrayElementsInvoker).Invoke();

			// Ends the edit that the commit ran under and at once opens another with no initiating
			// control, so an edit remains open across the refresh below.
			this.SelectedSteps.EditManager.EndEdit();
			this.SelectedSteps.EditManager.BeginEdit(null);

			try
			{
				// With the flag set, ExpandStateChanging takes its refresh branch during Refresh
				// and CollapseAllArrays; the finally block clears the flag even if the refresh
				// throws.
				this.mRefreshingContents = true;
				// Refresh parameter panel to remove "Value" parameter row for array
				this.mParameterPanelManager.Refresh();

				bool useDefaultValue;
				LVParameterRowData rowData = this.mParametersPropertyPanelControl.FirstSelectedItem as LVParameterRowData;
				// Only the selected row's subtree is collapsed, and only when that row now uses
				// its default value.
				if (rowData != null && rowData.UseDefaultValueAccessor.TryGetValue(out useDefaultValue) && useDefaultValue)
				{
					CollapseAllArrays(rowData);
				}
			}
			finally
			{
				this.mRefreshingContents = false;
			}

			// Re-bind all array "Value" parameters.
			this.mParametersPropertyPanelControl.RecreateInputWindows();
		}


		#region Expr Text Box

		/// <summary>
		/// Each expression box created for a value cell gets commit, context and expression check
		/// handlers; the cast requires the binder to create a TSExprTextBox.
		/// </summary>
		private void valueCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
		{
			TSExprTextBox textBox = (TSExprTextBox)e.Control;
			textBox.CommittedValue += new System.EventHandler(this.ParameterExprTextBox_CommittedValue);
			textBox.ContextChanged += ParameterExprTextBox_ContextChanged;
			textBox.CheckExpressionEvent += new _ExpressionEditEvents_CheckExpressionEventHandler(ParameterExprTextBox_CheckExpressionEvent);
		}

		/// <summary>
		/// Notify parameter property panel of expression context change due to adapter specific behavior expressed by settings each LabView Parameter Accessor per module.
		/// </summary>
		private void ParameterExprTextBox_ContextChanged(object sender, _ExpressionEditEvents_ContextChangedEvent e)
		{
			// Passes the context change on to the shared NotifyOfContextChanged, which updates the
			// grid's expression context.
			NotifyOfContextChanged(sender, e);
		}

		/// <summary>
		/// Executed when committing changes to the LabView Parameter Expression Text Box.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ParameterExprTextBox_CommittedValue(object sender, System.EventArgs e)
		{
			LabVIEWParameterAccessor parameterAccessor = (sender as TSExprTextBox).PropertySource as LabVIEWParameterAccessor;
			// A complex part keeps its cached data on its parent parameter, so the parent's cache
			// is cleared after a part's expression is committed.
			if (parameterAccessor is LabVIEWComplexPartParameterAccessor)
				parameterAccessor.ParentParameter.ClearCachedData();

			// Only the InputOutput category and array categories go on to refresh the grid; every
			// other category returns here.
			LabVIEWParameterCategories category = (LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value;

			// Inputs and Input/Output parameters support Default Value checkbox
			if ((category != LabVIEWParameterCategories.LabVIEWParameterCategory_InputOutput) && !LVParameterUtils.IsArray(category))
				return;

			// Refresh parameter panel contents to update "Use Default Value" checkbox and remove unneeded "Default Value" parameter.
			this.mParametersPropertyPanelControl.RecreateInputWindow(1);
			// Redraw "Use Default Value" check box to properly enable/disable array element containment editor.
			this.mParametersPropertyPanelControl.Invalidate();
		}

		/// <summary>
		/// Verify that the given expression for a LabView Parameter resolves to a type that is mappable.
		/// </summary>
		private void ParameterExprTextBox_CheckExpressionEvent(object sender, _ExpressionEditEvents_CheckExpressionEvent e)
		{
			TSExprTextBox textBox = sender as TSExprTextBox;

			string errorDescription;
			// The mapping check runs only when the expression itself already evaluated without
			// error, so a syntax error is never replaced by a mapping error.
			if ((e.errorCode == TSError.TE_OK) && !IsParameterMappingValid(textBox.PropertySource as LabVIEWParameterAccessor, out errorDescription))
			{
				// Reports the mapping failure over the whole text, from 0 to TextLength, using the
				// invoker's description as the message.
				e.errorCode = TSError.SE_DIAG_RESULT_FILE_ERROR;
				e.errorStartPosition = 0;
				e.errorEndPosition = textBox.TextLength;
				e.errorDescription = errorDescription;
			}
		}

		/// <summary>
		/// Only the six output-capable categories are checked, and every other category counts as
		/// valid with an empty description. A null result from the invoker counts as valid; on
		/// false, the invoker's reason is taken from args[0].
		/// </summary>
		private static bool IsParameterMappingValid(LabVIEWParameterAccessor parameterAccessor, out string description)
		{
			bool ret = true;
			description = "";
			LabVIEWParameterCategories category = (LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value;
			if ((category == LabVIEWParameterCategories.LabVIEWParameterCategory_InputOutput) ||
                (category == LabVIEWParameterCategories.LabVIEWParameterCategory_Output) ||
                (category == LabVIEWParameterCategories.LabVIEWParameterCategory_InputOutputConnector) ||
                (category == LabVIEWParameterCategories.LabVIEWParameterCategory_OutputConnector) ||
                (category == LabVIEWParameterCategories.LabVIEWParameterCategory_InputOutputNonCompliant) ||
                (category == LabVIEWParameterCategories.LabVIEWParameterCategory_OutputNonCompliant))
			{
				object[] args = new object[1];
				object result = parameterAccessor.GetNonModifyingMethodInvoker(IsParameterMappingValidMethodSpecifier).Invoke(args);
				ret = result != null ? (bool)result : true;

				if (!ret)
				{
					description = args[0] as string;
				}
			}

			return ret;
		}

		/// <summary>
		/// Set up the evaluation arguments for a parameter value expression.
		/// </summary>
		private void valueCellBinder_GetEvaluationArgs(object sender, GetEvaluationArgsEventArgs e)
		{
			// Fills the evaluation arguments from the accessor: enum constants, the allowed result
			// types, whether an empty expression is allowed, and whether errors are checked.
			LabVIEWParameterAccessor parameter = e.PropertySource as LabVIEWParameterAccessor;

			PropertyObject[] enumValues = parameter.EnumValuesAccessor.Value as PropertyObject[];
			if (enumValues != null)
				e.EvaluationArgs.AdditionalConstants = enumValues;

			e.EvaluationArgs.ValidEvaluationTypes = parameter.ValidEvaluationTypesAccessor.Value as EvaluationTypes;

			LabVIEWParameterCategories category = (LabVIEWParameterCategories)parameter.CategoryAccessor.Value;
			bool isInput = ((LabVIEWParameterDirections)parameter.DirectionAccessor.Value) == LabVIEWParameterDirections.LabVIEWParameterDirection_Input;
			bool useDefaultValue = LVParameterUtils.GetUseDefaultValue(parameter);
			bool isVi = category == LabVIEWParameterCategories.LabVIEWParameterCategory_InputOutput;
			bool isVIReference = category == LabVIEWParameterCategories.LabVIEWParameterCategory_VIReference;
			bool isElementOfDefaultArray = false;

			// For array categories, an element counts as part of a default array when the array
			// already has elements. A complex part also needs its other part's expression to be
			// exactly empty: a real part whose parent has 3 elements and whose imaginary
			// expression is "" gives true, but a null other part gives false.
			if (LVParameterUtils.IsArray(category))
			{
				if (parameter is LabVIEWComplexPartParameterAccessor)
				{
					LabVIEWParameterAccessor parentParameter = parameter.ParentParameter;
					string otherPart = string.Empty;
					if (parameter == parentParameter.ComplexRealPartAccessor)
						otherPart = parentParameter.ComplexImaginaryPartAccessor.ValueExprAccessor.Value as string;
					else
						otherPart = parentParameter.ComplexRealPartAccessor.ValueExprAccessor.Value as string;

					isElementOfDefaultArray = parentParameter.Elements.Count > 0 && otherPart == string.Empty;
				}
				else
					isElementOfDefaultArray = parameter.Elements.Count > 0;
				object valueObj = parameter.TypeAccessor.Value;

                // A known type replaces the category-based VI reference flag: the Other type sets
                // it true, and any other type sets it false.
                if (valueObj != null)
					isVIReference = ((LabVIEWParameterTypes)valueObj) == LabVIEWParameterTypes.LabVIEWParameterDataType_Other;
			}
			else if (parameter.ParentParameter != null)
			{
				// Any other child row counts as an element of a default array when its parent is
				// an InputOutput category with a non-empty value expression.
				string parentExpr;
				parameter.ParentParameter.ValueExprAccessor.TryGetValue(out parentExpr);
				isElementOfDefaultArray = (LabVIEWParameterCategories)parameter.ParentParameter.CategoryAccessor.Value ==
					LabVIEWParameterCategories.LabVIEWParameterCategory_InputOutput &&
					!string.IsNullOrEmpty(parentExpr);
			}

			// An empty expression is rejected only for an input parameter that uses no default
			// value, is not InputOutput, is not an element of a default array and is not a VI
			// reference. For example, an input with all of these false gives AllowEmpty = false.
			e.EvaluationArgs.AllowEmpty = !isInput || useDefaultValue || isVi || isElementOfDefaultArray || isVIReference;

			string expr;
			parameter.ValueExprAccessor.TryGetValue(out expr);
			// The placeholder text for an unspecified argument is compared in its translated form,
			// so it matches what the panel displays.
			bool isUnspecified = expr == this.Translator.Translate("STEP_DESC_UNSPECIFIED_ARG", "FLEXG_ADAPTER");

			// Default values, VI references and unspecified arguments are not evaluated for
			// errors.
			if (useDefaultValue || isVIReference || isUnspecified)
				e.EvaluationArgs.ErrorCheck = ErrorCheck.NoErrorCheck;
		}

		#endregion

		public string HelpFilePath
		{
			get { return string.Empty; }
			// Return an empty string to have TestStand compute the help file name from our adapter's name.
		}

		public int HelpID
		{
			get { return 9305; }
		}

		#endregion

		#endregion

		#region Message Handlers

		/// <summary>
		/// Errors from both path controls go to the same load category, and refreshContents is
		/// passed on unchanged.
		/// </summary>
		private void mVIPathControl_ExceptionOccurred(COMException e, bool refreshContents)
		{
			mErrorHandler.SetError(e, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, refreshContents);
		}

		private void mClassPathControl_ExceptionOccurred(COMException e, bool refreshContents)
		{
			mErrorHandler.SetError(e, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, refreshContents);
		}

		private void mCallTypeComboBox_CommittedValue(object sender, EventArgs e)
		{
			// Errors are cleared even during a refresh, but the VI is reloaded only when the
			// commit comes from the user.
			mErrorHandler.ClearAllErrors();

			if (mRefreshingContents)
				return;

			ReloadVI(null, true, true);
		}

		private void BrowseForClassAndMemberInProject()
		{
			bool memberChanged = false, projectChanged = false;
			LabVIEWModuleCollection moduleCollection = (LabVIEWModuleCollection)this.SelectedSteps.Modules;

			if (this.SelectedSteps.EditManager.BeginEdit(this.mMemberNameComboBox))
			{
				try
				{
					string projectPath = "";
					string classPath = "";
                    // The dialog invoker uses positional arguments, and its member changed output
                    // is read back from index 3.
                    object[] args = { projectPath, classPath, projectChanged, memberChanged };
                    moduleCollection.DisplaySelectClassMemberFromProjectDialogInvoker.Invoke(args);

                    memberChanged = (bool)args[3];

					// mRefreshingClassMembers is held false while the member combo box is
					// refreshed and the VI is reloaded, and is set to true afterwards.
					if (memberChanged && !this.mRefreshingContents)
					{
						this.mRefreshingClassMembers = false;
						this.mMemberNameComboBox.RefreshControlValue();
						this.ReloadVI(null, true, true);
						this.mRefreshingClassMembers = true;
					}
				}
				catch (COMException e)
				{
					// A COMException from the dialog or the reload is recorded as a load failure,
					// and the finally block still ends the edit.
					mErrorHandler.SetError(e, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, true);
				}
				finally
				{
					this.SelectedSteps.EditManager.EndEdit();
				}
			}
		}

		private void BrowseForMemberInClass()
		{
			bool classChanged = false;
			bool memberChanged = false;
            LabVIEWModuleCollection moduleCollection = (LabVIEWModuleCollection)this.SelectedSteps.Modules;

            if (this.SelectedSteps.EditManager.BeginEdit(this.mMemberNameComboBox))
            {
				try
				{
                    string classPath = "";
                    object[] args = { classPath, classChanged, memberChanged };
                    // The member combo box is passed as the initiating control, and the member
                    // changed output comes back at index 2.
                    moduleCollection.DisplaySelectMemberFromClassDialogInvoker.Invoke(this.mMemberNameComboBox, args);

					memberChanged = (bool)args[2];

					if (memberChanged && !this.mRefreshingContents)
					{
						this.mRefreshingClassMembers = false;
						this.mMemberNameComboBox.RefreshControlValue();
						this.ReloadVI(null, true, true);
						this.mRefreshingClassMembers = true;
					}
				}
				catch (COMException e)
				{
					mErrorHandler.SetError(e, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, true);
				}
				finally
				{
					this.SelectedSteps.EditManager.EndEdit();
				}
			}

		}

		private void mBrowseMemberButton_Click(object sender, EventArgs e)
		{
			// The project-based browse is used when project support is enabled; otherwise the
			// member is picked from the current class.
			if (LVProjectSupportIsEnabled())
				BrowseForClassAndMemberInProject();
			else
				BrowseForMemberInClass();
		}

		private void SelectParameterMapping()
		{
			bool memberChanged = false;
            LabVIEWModuleCollection moduleCollection = (LabVIEWModuleCollection)this.SelectedSteps.Modules;

            // Read-only state is captured before BeginEdit and passed first in args, next to the
            // member changed output at index 1.
            bool readOnly = this.SelectedSteps.EditManager.ReadOnly;
			if (this.SelectedSteps.EditManager.BeginEdit(this.mMemberNameComboBox))
			{
				try
				{
					object[] args = { readOnly, memberChanged };
                    moduleCollection.DisplayParameterMappingDialogInvoker.Invoke(args);

					memberChanged = (bool)args[1];
				}
				catch (COMException e)
				{
					mErrorHandler.SetError(e, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, true);
				}
				finally
				{
					this.SelectedSteps.EditManager.EndEdit();
				}
			}
		}

		private void mParameterMappingButton_Click(object sender, EventArgs e)
		{
			SelectParameterMapping();
		}

		private void mPropertyNodeCreateDialogButton_Click(object sender, EventArgs e)
		{
			IEditManager editManager = this.SelectedSteps.EditManager;
			Step selectedStepsStep = this.SelectedSteps[0];
			LabVIEWModule labViewModule = (LabVIEWModule)selectedStepsStep.Module;
			LVPropertyNodeSettingsDialog dialog = null;

			// A read-only editor still opens the dialog, in read-only mode, even when no edit can
			// begin.
			if (this.SelectedSteps.EditManager.BeginEdit(this.mPropertyNodeCreateDialogButton) || editManager.ReadOnly)
			{
				this.mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED);
				try
				{
					// The project and class paths are saved before the dialog runs so that they
					// can be restored before the comparison below.
					string lastProjectPath = labViewModule.ProjectPath;
					string lastClassPath = labViewModule.ClassPath;

					int flags = 0;
					// Display the dialog as read-only
					if (editManager.ReadOnly)
						flags |= 1;

					dialog = new LVPropertyNodeSettingsDialog(this.SelectedSteps.EditManager.EditContext.SequenceFile, selectedStepsStep, this.Engine,
						flags, this.mSelectionStart, this.mSelectionLength, this.mRelativeLookupString, false);
					DialogResult result = dialog.ShowDialog();

					//HACK: Prevents a bug where the ui unnecerarily alters the project and class path.
					labViewModule.ProjectPath = lastProjectPath;
					labViewModule.ClassPath = lastClassPath;

					// Settings are stored and the VI is scripted only when the user clicks OK and
					// at least one setting differs from the module.
					if ((result == DialogResult.OK) && PropertyNodeStepSettingsModified(labViewModule, dialog))
					{
						PropertyNodeUtility.UpdatePropertyNodeStepSettings(dialog, false, this.Modules);
						this.ScriptLabVIEWPropertyNodeVI(this.mPropertyNodeCreateDialogButton);
					}
				}
				catch (COMException ex)
				{
					mErrorHandler.SetError(ex, ErrorHandler.LVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED, true, true);
				}
				finally
				{
					// The edit is ended and the dialog disposed on every path, including a
					// scripting COMException.
					this.SelectedSteps.EditManager.EndEdit();

					if (dialog != null)
						dialog.Dispose();
				}
			}

			// Clear the goto location request, if any
			mRelativeLookupString = "";
		}

		/// <summary>
		/// Reads every setting from the dialog and passes them positionally to the store invoker,
		/// in the order GetSettings returns them except for the lookup string.
		/// </summary>
		private void UpdatePropertyNodeStepSettings(LVPropertyNodeSettingsDialog dialog)
		{
			string nodeClassDataName, nodeLibraryName, nodeLibraryGenericTypeName;
			bool nodeIgnoresInternalErrors, nodeUsesDataValueReference;
			string[] nodePropertyLongNames, nodePropertyDataNames;
			string[] nodePropertyUniqueIDs;
			PropertyNodeDirections[] nodePropertyDirections;
			string projectPath, classPath, relativeLookupString;

			dialog.GetSettings(out nodeClassDataName, out nodeLibraryName, out nodeLibraryGenericTypeName,
				out nodeIgnoresInternalErrors, out nodeUsesDataValueReference,
				out nodePropertyLongNames, out nodePropertyDataNames, out nodePropertyUniqueIDs, out nodePropertyDirections,
				out projectPath, out classPath, out relativeLookupString);

            object[] args = { nodeClassDataName, nodeLibraryName, nodeLibraryGenericTypeName,
                    nodeIgnoresInternalErrors, nodeUsesDataValueReference, nodePropertyLongNames, nodePropertyDataNames, nodePropertyUniqueIDs,
                    nodePropertyDirections, projectPath, classPath };
            Modules.StorePropertyNodeSettingsInvoker.Invoke(args);
        }

		/// <summary>
		/// Compares the dialog's settings with the module in a fixed order and stops at the first
		/// difference. If the scalar values match, the property lists must have equal counts. For
		/// example, 2 module properties against 3 long names is reported as modified without
		/// comparing any entries; otherwise each index compares long name, data name, unique id and
		/// converted direction, with the other dialog arrays read at the same position.
		/// </summary>
		private bool PropertyNodeStepSettingsModified(LabVIEWModule module, LVPropertyNodeSettingsDialog dialog)
		{
			bool modified = false;
			string nodeClassDataName, nodeLibraryName, nodeLibraryGenericTypeName;
			bool nodeIgnoresInternalErrors, nodeUsesDataValueReference;
			string[] nodePropertyLongNames, nodePropertyDataNames;
			string[] nodePropertyUniqueIDs;
			PropertyNodeDirections[] nodePropertyDirections;
			string projectPath, classPath, relativeLookupString;

			dialog.GetSettings(out nodeClassDataName, out nodeLibraryName, out nodeLibraryGenericTypeName,
				out nodeIgnoresInternalErrors, out nodeUsesDataValueReference,
				out nodePropertyLongNames, out nodePropertyDataNames, out nodePropertyUniqueIDs, out nodePropertyDirections,
				out projectPath, out classPath, out relativeLookupString);

			if (projectPath != module.ProjectPath)
				modified = true;
			else if (classPath != module.ClassPath)
				modified = true;
			else if (nodeClassDataName != module.NodeClassDataName)
				modified = true;
			else if (nodeLibraryName != module.NodeLibraryName)
				modified = true;
			else if (nodeLibraryGenericTypeName != module.NodeLibraryGenericTypeName)
				modified = true;
			else if (nodeIgnoresInternalErrors != module.NodeIgnoresInternalErrors)
				modified = true;
			else if (nodeUsesDataValueReference != module.NodeUsesDataValueReference)
				modified = true;
			else
			{
				LabVIEWNodeProperties nodeProperties = module.NodeProperties;
				if (nodePropertyLongNames.Length == nodeProperties.Count)
				{
					for (int propIndex = 0; propIndex < nodeProperties.Count; ++propIndex)
					{
						LabVIEWNodeProperty nodeProperty = nodeProperties[propIndex];

						if (nodeProperty.LongName != nodePropertyLongNames[propIndex])
							modified = true;
						else if (nodeProperty.DataName != nodePropertyDataNames[propIndex])
							modified = true;
						else if (nodeProperty.UniqueID != nodePropertyUniqueIDs[propIndex])
							modified = true;
						else if (nodeProperty.Direction != PropertyNodeUtility.GetConvertedEnum<LabVIEWNodePropertyDirections>((int)nodePropertyDirections[propIndex]))
							modified = true;

						if (modified)
							break;
					}
				}
				else
					modified = true;
			}

			return modified;
		}

		private void ScriptLabVIEWPropertyNodeVI(IUndoControl initiatingControl)
		{
            // Script the VI
            object[] args = { };
            COMException e;
            // CatchAndReturn holds any scripting exception, so the VI reference is reloaded even
            // when scripting fails and the exception is rethrown afterwards for the caller's catch
            // block.
            Modules.ScriptLabVIEWPropertyNodeVIInvoker.InvokeEx(initiatingControl, COMExceptionHandlingOption.CatchAndReturn, out e, args);

            // Update VI reference
            ReloadVI(initiatingControl, true, false);

			if (e != null)
				throw e;
		}

		private void mRescriptVIButton_Click(object sender, EventArgs e)
		{
			// The error state is touched and scripting runs only when the edit can begin.
			if (this.SelectedSteps.EditManager.BeginEdit(this.mRescriptVIButton))
			{
				// Clear errors detected on previous scripting, if any.
				this.mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED);
				try
				{
					ScriptLabVIEWPropertyNodeVI(this.mRescriptVIButton);
				}
				catch (COMException ex)
				{
					this.mErrorHandler.SetError(ex, ErrorHandler.LVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED, true, true);
				}
				finally
				{
					this.SelectedSteps.EditManager.EndEdit();
				}
			}
		}

		/// <summary>
		/// Executed when LabView panel is loaded and when a 'Goto Location' message is sent from LabView Property node dialog.
		/// Invokes a dialog that the user uses to orient TestStand Modify step module values to match actual LabView property node.
		/// </summary>
		/// <param name="selectionStart"></param>
		/// <param name="selectionLength"></param>
		/// <param name="relativeLookupString"></param>
		/// <param name="canDisplayDialog"></param>
		public void ProcessGotoLocationForPropertyNodeDialog(int selectionStart, int selectionLength, string relativeLookupString, bool canDisplayDialog)
		{
			// The dialog opens only when the current server is an editor and the caller allows it;
			// the non-short-circuit & evaluates both sides.
			var labViewAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
			var showDialog = labViewAdapter.IsCurrentLabVIEWServerAnEditor & canDisplayDialog;
			if (showDialog)
			{
				// The selection and lookup string are stored for the dialog constructor in
				// mPropertyNodeCreateDialogButton_Click, which clears the lookup string once it
				// finishes.
				this.mSelectionStart = selectionStart;
				this.mSelectionLength = selectionLength;
				this.mRelativeLookupString = relativeLookupString;
				// The dialog is posted with BeginInvoke so that it opens after the current message
				// is handled.
				this.BeginInvoke(new System.EventHandler(this.mPropertyNodeCreateDialogButton_Click));
			}
		}



		private void mConvertPropertyNodeToStandardVIButton_Click(object sender, EventArgs e)
		{
			// Converting property nodes to standard VI only works for single step item and it is guaranteed
			// if this button is enabled.
			if (this.SelectedSteps.Count != 1)
				return;

			// Default new file name to indicate node property settings
			string fileName = CreatePropertyNodeStepDescription();
			// LabVIEW 8 chokes on colons and periods when saving a VI
			fileName = fileName.Replace(": ", "_");
			// ": " is replaced before ":" so that a description loses its colon and space
			// together: "Lib: Data.ctl" becomes "Lib_Data.ctl", then "Lib_Data_ctl", then
			// "Lib_Data_ctl.vi".
			fileName = fileName.Replace(":", "_");
			fileName = fileName.Replace(".", "_");
			fileName += ".vi";
			fileName = TSPath.MakeValidPath(fileName);

			this.mVIPathControl.FileDialogOptions.Title = Translator.Translate("SELECT_PROPERTY_NODE_VI_WRAPPER_LOCATION", "FLEXG_ADAPTER");
			this.mVIPathControl.FileDialogOptions.OKButtonText = Translator.Translate("OK_BTN_LABEL", "COMMON_DLG");

			string expr;
			string fullVI;
			// A cancelled browse returns before any edit begins.
			if (!this.mVIPathControl.BrowseForVI(fileName, false, out expr, out fullVI))
                return;

            if (!this.SelectedSteps.EditManager.BeginEdit(this.mConvertPropertyNodeToStandardVIButton))
                return;

            try
            {
                // The overwrite check runs inside the try block, so declining still reaches the
                // finally block that ends the edit.
                if (!CheckAndConfirmOverwrite(fullVI))
                    return;

                object[] args = { fullVI, 0 };

                Modules.ConvertToStandardVIInvoker.Invoke(args);
				// The panel is refreshed after the conversion so that it shows the module's
				// converted state.
				RefreshContents();
			}
			catch (COMException ex)
			{
				mErrorHandler.SetError(ex, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, true);
			}
			finally
			{
				this.SelectedSteps.EditManager.EndEdit();
			}
		}

		/// <summary>
		/// Create disply description for property node VI accessing
		/// </summary>
        internal string CreatePropertyNodeStepDescription()
        {
            // Any null accessor value means there is no single value across the selection, and the
            // multiple values text is shown in italics.
            object nodeLibraryGenericTypeName = Modules.NodeLibraryGenericTypeNameAccessor.Value;
            object nodeLibraryName = Modules.NodeLibraryNameAccessor.Value;
            object nodeClassDataName = Modules.NodeClassDataNameAccessor.Value;

            string propertyNodeDescription;

            if (nodeLibraryGenericTypeName != null && nodeLibraryName != null && nodeClassDataName != null)
            {
                string genericTypeName = nodeLibraryGenericTypeName.ToString();
                string libraryName = nodeLibraryName.ToString();
                string classDataName = nodeClassDataName.ToString();

                // The generic type name is preferred over the library name, and either is joined
                // to the class data name with ": ". For example, an empty generic name, library
                // "Lib" and class "Data" give "Lib: Data"; if both names are empty the result is
                // just "Data".
                if (genericTypeName != "")
                    propertyNodeDescription = genericTypeName;
                else
                    propertyNodeDescription = libraryName;

                if (propertyNodeDescription != "")
                    propertyNodeDescription += ": ";

                propertyNodeDescription += classDataName;

                // Display normal if process method module property points to specified data.
                if (this.mPropertyNodePathControl.Font.Style != FontStyle.Regular)
                    this.mPropertyNodePathControl.Font = new Font(this.mPropertyNodePathControl.Font, FontStyle.Regular);
            }
            else
            {
                // i.e. Multiple file items are selected
                propertyNodeDescription = Translator.Translate("MULTIPLE_VALUES", "PROPERTY_PANEL");
                // Display in italics if process method module property points to no data.
                if (this.mPropertyNodePathControl.Font.Style != FontStyle.Italic)
                    this.mPropertyNodePathControl.Font = new Font(this.mPropertyNodePathControl.Font, FontStyle.Italic);
            }

            return propertyNodeDescription;
        }

        private void mEditLVClassButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Edits the class of the first selected step's module only, and reports failures
                // without refreshing the panel.
                LabVIEWModule module = (LabVIEWModule)SelectedSteps[0].Module;
                module.EditClass();
            }
            catch (COMException ex)
            {
                mErrorHandler.SetError(ex, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, false);
            }
        }

		private void mModuleSettingsButton_Click(object sender, EventArgs e)
		{
			// The settings panel gets a reference back to this control before the form is shown.
			LVModuleOverrideSettingsPanel panel = (LVModuleOverrideSettingsPanel)GetForm(mModuleOverrideSettingsFormId).SettingsPanel;
			panel.ModulePanel = this;
			ShowForm(mModuleOverrideSettingsFormId);
		}

		#endregion
	}
}
