/*
 * Nested helpers of the NXG module settings control that track errors and button-enabling state
 * and bind the string-array parameter cell. ErrorHandler keeps at most one message per error
 * category and shows the lowest-numbered category on the reload button's error provider. When a
 * COM error code is the not-responding code, ErrorHandler writes the panel's cached server message
 * and sets the BLVNotResponding flag on the panel's BLVPanelState. BLVPanelState holds a
 * StatusFlags bitfield that UpdateState recomputes, and Mask intersects it with the per-control
 * sets in BLVButtonMasks. StringParameterArrayTypeCellBinder rebuilds its combo items and button
 * count from the parameter accessor whenever the cell is messaged or an input window is created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

using MiscUtil = NationalInstruments.TestStand.TSUtils.MiscUtil;

using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;

using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
    public partial class StepLabVIEWNXGModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
        static int sMaxNumberOfArrayElementsToCreateByDefault = 10000; // Max number of array elements to create by default.

		/// <summary>
		/// Stores pending messages by category; a second message for a category already stored is
		/// ignored until ClearError or ClearAllErrors removes it, but the icon still changes on
		/// every Set call.
		/// </summary>
		internal class ErrorHandler
		{
			/// <summary>
			/// Compared with COMException.ErrorCode in RecategorizeExceptionIfNeeded; the other two
			/// codes are handled together as one file-not-found case.
			/// </summary>
			private const int BLVNotRespondingErrorCode = -18520;
			private const int FileNotFoundErrorCode = -17208;
			private const int BLVFileNotFoundErrorCode = -18526;

			private StepLabVIEWNXGModuleSettingsCtrl mBLVPanel;
			/// <summary>
			/// Taken from panel.mBLVErrorProvider at construction, so the panel must create that
			/// provider before building an ErrorHandler.
			/// </summary>
			private TSErrorProvider mErrorProvider;

			private class ErrorData
			{
				public string ErrorMessage { get; set; }

				public bool ReadOnly { get; set; }

				public ErrorData(string errorMessage, bool readOnly)
				{
					ErrorMessage = errorMessage;
					ReadOnly = readOnly;
				}
			}

			/// <summary>
			/// One entry per category; every Add is guarded by ContainsKey, so duplicate-key
			/// exceptions cannot arise here.
			/// </summary>
			Dictionary<BLVErrorCategories, ErrorData> mErrors = new Dictionary<BLVErrorCategories, ErrorData>();

            /// <summary>
            /// Numeric order is display priority: RefreshErrorDisplay walks Enum.GetValues in
            /// ascending order and shows the first stored category, so with AUTO_BUILD_FAILED (2)
            /// and LOAD_GVI_FAILED (3) both stored, the auto-build message wins.
            /// </summary>
            public enum BLVErrorCategories
            {
                BLV_NOT_RESPONDING = 0,
                BLV_OPERATION_NOT_SUPPORTED = 1,
                AUTO_BUILD_FAILED = 2,
                LOAD_GVI_FAILED = 3,
                PROPERTY_NODE_SCRIPTING_FAILED = 4
            };

			public ErrorHandler(StepLabVIEWNXGModuleSettingsCtrl panel)
			{
				mBLVPanel = panel;
				mErrorProvider = panel.mBLVErrorProvider;
			}

			/// <summary>
			/// May replace the caller's message, category and readOnly through ref; codes other
			/// than the three constants leave all three unchanged.
			/// </summary>
			private void RecategorizeExceptionIfNeeded(COMException exception, ref string message, ref BLVErrorCategories category, ref bool readOnly)
			{
				int error = exception.ErrorCode;

				if (error == BLVNotRespondingErrorCode)
				{
					// The raw exception text is cached before the translated suffix is appended to
					// the message.
					mBLVPanel.mCachedBLVServerErrorMessage = exception.Message;
					category = BLVErrorCategories.BLV_NOT_RESPONDING;
					readOnly = false;
					// This flag is not reset by ClearError; only SetBLVNotResponding(false) clears
					// it.
					mBLVPanel.mPanelState.SetBLVNotResponding(true);
					message += mBLVPanel.Translator.Translate("LVNXG_SERVER_NOT_RESPONDING");
				}
				else if (error == FileNotFoundErrorCode || error == BLVFileNotFoundErrorCode)
				{
					// Exact string equality; a file-not-found error with any other text keeps its
					// original category and message.
					if (message == mBLVPanel.mGLLNotBuiltErrorMessage)
					{
						category = BLVErrorCategories.LOAD_GVI_FAILED;
						readOnly = false;
						// If either accessor value is null, the GLL-not-built message is kept as
						// is.
						if (mBLVPanel.Modules.ProjectPathAccessor.Value != null && mBLVPanel.Modules.ModuleQualifiedNameAccessor.Value != null)
						{
							message = mBLVPanel.mBuildComponentErrorMessage;

							// The build-component text survives only when auto-build is checked;
							// otherwise the message goes back to the GLL-not-built text.
							if (!mBLVPanel.IsAutoBuildChecked)
							{
								message = mBLVPanel.mGLLNotBuiltErrorMessage;
							}
						}
					}
				}
			}

			/// <summary>
			/// Starts from exception.Message, lets RecategorizeExceptionIfNeeded adjust it, records
			/// it with the error icon, and only then refreshes panel contents, so the refresh sees
			/// the stored error.
			/// </summary>
			public void SetError(COMException exception, BLVErrorCategories category, bool readOnly, bool refreshPanelContents)
			{
				string message = exception.Message;

				RecategorizeExceptionIfNeeded(exception, ref message, ref category, ref readOnly);

				SetError(message, category, readOnly);

				if (refreshPanelContents)
				{
					mBLVPanel.RefreshContents();
				}
			}

			/// <summary>
			/// When the provider has a blinking control for the reload button, only that control's
			/// icon changes; otherwise the provider-wide icon is set.
			/// </summary>
			private void SetErrorProviderIcon(Icon icon)
			{
				TSBlinkingButton blinkingControl = mErrorProvider.GetBlinkingControl(mBLVPanel.mReloadModuleButton);

				if (blinkingControl != null)
				{
					blinkingControl.Icon = icon;
				}
				else
				{
					mErrorProvider.Icon = icon;
				}
			}

			/// <summary>
			/// Same as the string SetError except for the warning icon; both share one dictionary,
			/// so a warning cannot replace an error already stored for the category.
			/// </summary>
			public void SetWarning(string errorMessage, BLVErrorCategories category, bool readOnly)
			{
				SetErrorProviderIcon(TSImages.ImageToIcon(TSImages.ImageList.Images["Warning.ico"]));

				SetErrorProviderText(errorMessage, category, readOnly);
			}

			/// <summary>
			/// The refresh runs even when the message was ignored, so the display always reflects
			/// the dictionary.
			/// </summary>
			private void SetErrorProviderText(string errorMessage, BLVErrorCategories category, bool readOnly)
			{
				if (!mErrors.ContainsKey(category)) //do not overwrite the diplay error with the cached error if the error for the category is already being displayed
				{
					mErrors.Add(category, new ErrorData(errorMessage, readOnly));
				}

				RefreshErrorDisplay();
			}

			/// <summary>
			/// readOnly defaults to false, so the shown error leaves the provider editable unless
			/// the caller says otherwise.
			/// </summary>
			public void SetError(string errorMessage, BLVErrorCategories category, bool readOnly = false)
			{
				SetErrorProviderIcon(TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]));

				SetErrorProviderText(errorMessage, category, readOnly);
			}

			public void SetError(Exception ex, BLVErrorCategories category, bool readOnly = false)
			{
				SetErrorProviderIcon(TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]));

				SetErrorProviderText(ex, category, readOnly);
			}

			/// <summary>
			/// Stores only ex.Message; the exception object itself is not kept.
			/// </summary>
			public void SetErrorProviderText(Exception ex, BLVErrorCategories category, bool readOnly)
			{
				if (!mErrors.ContainsKey(category)) //do not overwrite the diplay error with the cached error if the error for the category is already being displayed
				{
					mErrors.Add(category, new ErrorData(ex.Message, readOnly));
				}

				RefreshErrorDisplay();
			}

			/// <summary>
			/// Reads the text back from the error provider, which holds only the highest-priority
			/// message, not every stored one.
			/// </summary>
			public string GetError()
			{
				return mErrorProvider.GetError(mBLVPanel.mReloadModuleButton);
			}

			/// <summary>
			/// Removing a category that is not stored does nothing to the dictionary, but the
			/// display is still refreshed.
			/// </summary>
			public void ClearError(BLVErrorCategories category)
			{
				// Only the not-responding category owns the cached server message, so clearing
				// other categories leaves it intact.
				if (category == BLVErrorCategories.BLV_NOT_RESPONDING)
				{
					mBLVPanel.mCachedBLVServerErrorMessage = String.Empty;
				}

				mErrors.Remove(category);
				RefreshErrorDisplay();
			}

			/// <summary>
			/// Empties both the cache and the dictionary, so the provider ends with an empty
			/// message and readOnly true.
			/// </summary>
			public void ClearAllErrors()
			{
				mBLVPanel.mCachedBLVServerErrorMessage = String.Empty;
				mErrors.Clear();
				RefreshErrorDisplay();
			}

			/// <summary>
			/// With nothing stored, the defaults reach the provider: an empty message with readOnly
			/// true.
			/// </summary>
			private void RefreshErrorDisplay()
			{
				string errorMessage = "";
				bool readOnly = true;

				foreach (var categoryKey in Enum.GetValues(typeof(BLVErrorCategories)))
				{
					ErrorData errorData;
					mErrors.TryGetValue((BLVErrorCategories)categoryKey, out errorData);

					if (errorData != null)
					{
						errorMessage = mErrors[(BLVErrorCategories)categoryKey].ErrorMessage;
						readOnly = mErrors[(BLVErrorCategories)categoryKey].ReadOnly;
						// Stops at the first stored category so that lower-priority messages never
						// override it.
						break;
					}
				}

				mErrorProvider.SetError(mBLVPanel.mReloadModuleButton, errorMessage, readOnly);
			}
		}

		#region [BLVButtonMasks Class]
		/// <summary>
		/// Each mask lists the status flags relevant to one control; Mask returns the listed flags
		/// that are currently set.
		/// </summary>
		private class BLVButtonMasks
		{
			/// <summary>
			/// Shared by the project-path and GLL-path controls, which react only to read-only,
			/// not-responding and runtime-not-found states.
			/// </summary>
			const StatusFlags Basic = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound;
			public const StatusFlags ProjectPathControlMask = Basic;
			public const StatusFlags ProjectPathBrowseButtonMask = Basic;
			public const StatusFlags CreateProjectButtonMask =
									   StatusFlags.ReadOnly |
									   StatusFlags.BLVNotResponding |
									   StatusFlags.BLVServerNotAnEditor |
									   StatusFlags.MultipleStepsSelected |
									   StatusFlags.BLVRTENotFound;

			public const StatusFlags EditProjectButtonMask =
									 StatusFlags.ReadOnly |
									 StatusFlags.BLVNotResponding |
									 StatusFlags.MultipleStepsSelected |
									 StatusFlags.InvalidProjectPath |
                                     StatusFlags.BLVRTENotFound;

            public const StatusFlags GLLPathControlMask = Basic;
            public const StatusFlags ModuleQualifiedNameBrowseButtonMask =
									   StatusFlags.ReadOnly |
									   StatusFlags.BLVNotResponding |
									   StatusFlags.MultipleProjectPathSelected |
									   StatusFlags.ProjectNotFound |
									   StatusFlags.BLVRTENotFound;

			public const StatusFlags QualifiedNameBrowseButtonMask =
									   StatusFlags.ReadOnly |
									   StatusFlags.BLVNotResponding |
									   StatusFlags.BLVRTENotFound |
									   StatusFlags.GLLNotFound |
									   StatusFlags.MultipleGLLPathSelected |
									   StatusFlags.GLLMismatch;

			public const StatusFlags GLLPathBrowseButtonMask = 
										  StatusFlags.ReadOnly |
										  StatusFlags.BLVNotResponding |
										  StatusFlags.BLVRTENotFound |
										  StatusFlags.GLLNotFound |
										  StatusFlags.MultipleGLLPathSelected;

			public const StatusFlags CreateGVIButtonMask = StatusFlags.ReadOnly |
														   StatusFlags.BLVNotResponding |
														   StatusFlags.MultipleStepsSelected |
														   StatusFlags.CannotCreateCode |
														   StatusFlags.ProjectNotFound |
														   StatusFlags.BLVRTENotFound |
														   StatusFlags.LabVIEWNXGNotInstalled;

			public const StatusFlags EditGVIButtonMask = StatusFlags.ReadOnly |
														 StatusFlags.BLVNotResponding |
														 StatusFlags.MultipleStepsSelected |
														 StatusFlags.CannotEditCode |
														 StatusFlags.InvalidGVIPath |
														 StatusFlags.ProjectNotFound |
														 StatusFlags.BLVRTENotFound;

			public const StatusFlags ReloadGVIProtoButtonMask = StatusFlags.ReadOnly |
																StatusFlags.BLVNotResponding |
																StatusFlags.MultipleGVIQualifiedNameSelected |
																StatusFlags.InvalidGVIPath |
																StatusFlags.BLVRTENotFound;

			public const StatusFlags ShowFrontPanelButtonMask = StatusFlags.ReadOnly |
                                                                StatusFlags.BLVNotResponding |
                                                                StatusFlags.BLVRTENotFound |
                                                                StatusFlags.BLVNotRTE;

			public const StatusFlags DockUndockBLVHelpWinButtonMask = StatusFlags.StatusClear;
			/// <summary>
			/// UpdateState always sets NoGVIHelpDocumentation, so after any update this mask
			/// intersects to that flag.
			/// </summary>
			public const StatusFlags GVIHelpButtonMask = StatusFlags.NoGVIHelpDocumentation;
			public const StatusFlags AdvancedSettingsButtonMask = StatusFlags.ReadOnly |
                                                                  StatusFlags.BLVNotResponding;
			public const StatusFlags GLLSourceCodeButtonMask = StatusFlags.ReadOnly |
											  StatusFlags.BLVNotResponding |
                                              StatusFlags.BLVRTENotFound |
											  StatusFlags.GLLNotFound |
											  StatusFlags.MultipleGLLPathSelected;

			public const StatusFlags PropertyNodeCreateDialogButtonMask = StatusFlags.ReadOnly |
                                                                          StatusFlags.BLVNotResponding |
                                                                          StatusFlags.MultipleStepsSelected |
                                                                          StatusFlags.MultipleGVIQualifiedNameSelected |
                                                                          StatusFlags.ProjectNotFound |
                                                                          StatusFlags.BLVRTENotFound |
                                                                          StatusFlags.LabVIEWNXGNotInstalled;
        }
		#endregion

		#region [BLVPanelState Class]
		/// <summary>
		/// mCurrentState starts with no bits set; UpdateState rewrites most flags, while
		/// BLVNotResponding and BLVRTENotFound change only through their setters and persist across
		/// updates.
		/// </summary>
		private class BLVPanelState
		{
			StepLabVIEWNXGModuleSettingsCtrl mPanel;
			StatusFlags mCurrentState;

			public BLVPanelState(StepLabVIEWNXGModuleSettingsCtrl panel)
			{
				mPanel = panel;
			}


			/// <summary>
			/// useCachedBLVFeatureSupportValue is passed to GetPropertyNodeSupport unchanged.
			/// </summary>
			public void UpdateState(bool useCachedBLVFeatureSupportValue)
			{
				LabVIEWNXGModuleCollection modules = mPanel.Modules;
				StepCollection steps = mPanel.SelectedSteps;

				// The panel counts as read-only when the edit manager says so or the process is
				// not 64-bit.
				SetState(StatusFlags.ReadOnly, steps.EditManager.ReadOnly || !Environment.Is64BitProcess);

				// Is LabVIEWNXG proj support enabled.
				bool projSupport = mPanel.LabVIEWNXGProjectSupportIsEnabled();
				// ProjectInUse and ProjectNotInUse always hold opposite values.
				SetStatePair(StatusFlags.ProjectInUse, projSupport, StatusFlags.ProjectNotInUse);

				// Determine whether the Project Path is valid.
				bool blvProjPathIsValid = mPanel.mProjectPathControl.ContainsValidAbsolutePath;
				// Both flags come from the same path test, so an invalid path also counts as
				// project not found.
				SetState(StatusFlags.InvalidProjectPath, !blvProjPathIsValid);
				SetState(StatusFlags.ProjectNotFound, !blvProjPathIsValid);

				// Determine whether the GLL Path is valid.
				bool blvGllPathIsValid = mPanel.mGllPathControl.ContainsValidAbsolutePath;
				SetState(StatusFlags.InvalidGLLPath, !blvGllPathIsValid);
                SetState(StatusFlags.GLLNotFound, !blvGllPathIsValid);

                // Check to see if the GLL supports Property Node creation
                bool propertyNodeSupport = false;
                mPanel.GetPropertyNodeSupport(useCachedBLVFeatureSupportValue, ref propertyNodeSupport);
                SetState(StatusFlags.BLVVersion_PropertyNodeNotSupported, !propertyNodeSupport);

				// Determine whether LV module/GVI name is valid
				bool isRTE = mPanel.IsRTE;
				// BLVServerNotAnEditor and BLVNotRTE are opposite values of IsRTE.
				SetState(StatusFlags.BLVServerNotAnEditor, isRTE);

                SetState(StatusFlags.BLVNotRTE, !isRTE);
                // Under the runtime, the qualified-name control decides GVI path validity;
                // otherwise the module qualified-name control does.
                bool vpNamePathIsValid = isRTE ? mPanel.mQualifiedNamePathControl.ContainsValidAbsolutePath :
												 mPanel.mModuleQualifiedNamePathControl.ContainsValidAbsolutePath;
				SetState(StatusFlags.InvalidGVIPath, !vpNamePathIsValid);
				// Set unconditionally on every update.
				SetState(StatusFlags.NoGVIHelpDocumentation, true);

				// Determine whether the step supports code module.
				bool canCreateCode;
				steps.CanCreateCodeAccessor.TryGetValue<bool>(out canCreateCode);
				SetState(StatusFlags.CannotCreateCode, !canCreateCode);

				// Check for multiple step selection.
				bool multipleSteps = steps.Count > 1;
				SetState(StatusFlags.MultipleStepsSelected, multipleSteps);

				bool canEditCode;
				steps.CanEditCodeAccessor.TryGetValue<bool>(out canEditCode);
				SetState(StatusFlags.CannotEditCode, !canEditCode);

				// A null accessor value counts as differing values only when more than one step is
				// selected: three steps with a null project path set MultipleProjectPathSelected,
				// a single step with a null path does not.
				bool multipleBLVProjPaths = multipleSteps && modules.ProjectPathAccessor.Value == null;

                // Check for multiple GVI names and multiple proj paths in the step selection.
				bool multipleQualifiedNames = multipleSteps && (mPanel.IsRTE ? modules.QualifiedNameAccessor.Value == null :
															                  modules.ModuleQualifiedNameAccessor.Value == null);
				SetState(StatusFlags.MultipleGVIQualifiedNameSelected, multipleQualifiedNames);
				SetState(StatusFlags.MultipleProjectPathSelected, multipleBLVProjPaths);

				// Check for multiple GLL names in the step selection            
				bool multipleGllPaths = multipleSteps && modules.GLLPathAccessor.Value == null;
				SetState(StatusFlags.MultipleGLLPathSelected, multipleGllPaths);
				// Copied from the panel's mGllPathMismatch field and not computed here.
				SetState(StatusFlags.GLLMismatch, mPanel.mGllPathMismatch);

                // Check if LabVIEWNXG is installed
                LabVIEWNXGAdapter adapter = mPanel.Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter;
                string installPath = string.Empty;
                string apiPath, manualPath;
                // Only the boolean result is used; the install, API and manual paths are
                // discarded.
                bool showErrorIcon = !adapter.IsLabVIEWNXGInstalled(out installPath, out apiPath, out manualPath);
                SetState(StatusFlags.LabVIEWNXGNotInstalled, showErrorIcon);

            }

			public void SetBLVNotResponding(bool state)
			{
				SetState(StatusFlags.BLVNotResponding, state);
			}

			public void SetBLVRTENotFound(bool state)
			{
				SetState(StatusFlags.BLVRTENotFound, state);
			}

			/// <summary>
			/// Sets or clears every bit of flag together, leaving all other bits unchanged.
			/// </summary>
			private void SetState(StatusFlags flag, bool state)
			{
				if (state)
				{
					mCurrentState |= flag;
				}
				else
				{
					mCurrentState &= ~flag;
				}
			}

			// Simultaneously set a flag and its complement.
			private void SetStatePair(StatusFlags primaryFlag, bool primaryState, StatusFlags complementaryFlag)
			{
				SetState(primaryFlag, primaryState);
				SetState(complementaryFlag, !primaryState);
			}

			/// <summary>
			/// True if any bit of flag is set, so passing a combined mask tests whether at least
			/// one listed condition holds.
			/// </summary>
			public bool GetState(StatusFlags flag)
			{
				return (mCurrentState & flag) != 0;
			}

			/// <summary>
			/// With GLLNotFound and InvalidProjectPath set, Mask(GLLPathBrowseButtonMask) returns
			/// GLLNotFound and Mask(ShowFrontPanelButtonMask) returns no flags.
			/// </summary>
			public StatusFlags Mask(StatusFlags mask)
			{
				return mCurrentState & mask;
			}
		}
		#endregion

		#region [StringParameterArrayTypeCellBinder Class]
		/// <summary>
		/// Combo box binder for parameter type string -> Array dimension combo box
		/// </summary>
		private class StringParameterArrayTypeCellBinder : VariableComboBoxPropertyPanelCellBinder
		{
			private StepLabVIEWNXGModuleSettingsCtrl mParentControl;

			/// <summary>
			/// Create an instance of the string array type binder.
			/// </summary>
			/// <param name="parentControl">The settings control that owns this binder.</param>
			/// <param name="propertySpecifier">A string which specifies the value this binder is responsible for.</param>
			/// <param name="commandDescription">The command description to use when the user edits.</param>
			public StringParameterArrayTypeCellBinder(StepLabVIEWNXGModuleSettingsCtrl parentControl, IPropertySpecifier propertySpecifier, string commandDescription) :
				base(propertySpecifier, commandDescription)
			{
				mParentControl = parentControl;
			}

			private ITranslator Translator
			{
				get
				{
					return mParentControl.Translator;
				}
			}

			/// <summary>
			/// The as cast yields null when the source is not an NXG parameter accessor.
			/// </summary>
			private static LabVIEWNXGParameterAccessor GetParameterAccessor(IPropertySource propertySource)
			{
				return propertySource as LabVIEWNXGParameterAccessor;
			}

			/// <summary>
			/// Returns 0 to 2 buttons: one Add button for a one-dimensional array whose value
			/// expression is null or empty and which does not use its default value, plus a Delete
			/// All button whenever elements exist.
			/// </summary>
			private static short GetNumButtons(LabVIEWNXGParameterAccessor parameterAccessor)
			{
				short numButtons = 0;

				// Determine whether the array size and "use default value" check box can be modified.
				object valueAccessorValue = parameterAccessor.ValueExprAccessor.Value;
				// A null value expression is treated as an empty string.
				string valueAccessorValueAsStr = valueAccessorValue != null ? (string)valueAccessorValue : string.Empty;
				bool useDefaultValue = LabVIEWNXGParameterUtils.GetUseDefaultValue(parameterAccessor);
				if ((int)parameterAccessor.ArrayDimensionsAccessor.Value == 1)
				{
					// Reduces to: empty expression and not using the default value. For example, a
					// 1-D array with an empty expression, not using the default and with 3
					// elements yields 2 buttons; with expression text and no elements it yields 0.
					if (!(!string.IsNullOrEmpty(valueAccessorValueAsStr) && !useDefaultValue))
					{
						if (!useDefaultValue)
							numButtons++;
					}
				}

                if (parameterAccessor.Elements.Count > 0)
				{
					numButtons++;
                }

				return numButtons;
			}
			/// <summary>
			/// Builds two items, ASCII with value false and binary with value true. The key text
			/// replaces %1 in the translated dimensions text with the dimension count, appends the
			/// array text, then replaces the remaining %1 with the type name; the display shows
			/// only the type name.
			/// </summary>
			private System.Collections.IEnumerable GetComboBoxItems(LabVIEWNXGParameterAccessor parameterAccessor)
			{
				int parameterArrayDimensions = (int)parameterAccessor.ArrayDimensionsAccessor.Value;

				TSComboBoxItem stringAsciiType = new TSComboBoxItem((Translator.Translate("ARRAY_DIMENSIONS", "LVNXG_ADAPTER").Replace("%1", MiscUtil.IntToString(parameterArrayDimensions, true)) + Translator.Translate("ARRAY", "LVNXG_ADAPTER")).Replace("%1", Translator.Translate("STRING_ASCII", "LVNXG_ADAPTER")), /*useDefaultValue*/ false);
				stringAsciiType.DisplayString = Translator.Translate("STRING_ASCII", "LVNXG_ADAPTER");
				TSComboBoxItem stringBinaryType = new TSComboBoxItem((Translator.Translate("ARRAY_DIMENSIONS", "LVNXG_ADAPTER").Replace("%1", MiscUtil.IntToString(parameterArrayDimensions, true)) + Translator.Translate("ARRAY", "LVNXG_ADAPTER")).Replace("%1", (Translator.Translate("STRING_BINARY", "LVNXG_ADAPTER"))), /*useDefaultValue*/ true);
				stringBinaryType.DisplayString = Translator.Translate("STRING_BINARY", "LVNXG_ADAPTER");
				return new System.Collections.ArrayList() { stringAsciiType, stringBinaryType };
			}

			/// <summary>
			/// Items and button count are rebuilt on every message, so the cell follows changes to
			/// dimensions, value expression and element count.
			/// </summary>
			public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
			{
				LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);

				ComboBoxProperties.ComboBoxItems = GetComboBoxItems(parameterAccessor);

				Elements = new DragonNet.TIWElementArgs
					(0,
					 1,
					 GetNumButtons(parameterAccessor));

				base.MessageItem(ref msg, propertySource);
			}

			/// <summary>
			/// Recomputes items and buttons before the base class creates the window, so a new
			/// window starts with the current layout.
			/// </summary>
			public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
			{
				LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);

				ComboBoxProperties.ComboBoxItems = GetComboBoxItems(parameterAccessor);

				Elements = new DragonNet.TIWElementArgs
					(0,
					 1,
					 GetNumButtons(parameterAccessor));

				return base.CreateInputWindow(createStruct, propertySource);
			}

			/// <summary>
			/// Adds exactly one image index per call; anything outside column 1 or outside the
			/// known buttons gets -1.
			/// </summary>
			public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
			{
				LabVIEWNXGParameterAccessor parameterAccessor = propertySource as LabVIEWNXGParameterAccessor;
				string valueAccessorValue;
				if (!parameterAccessor.ValueExprAccessor.TryGetValue<string>(out valueAccessorValue))
				{
					valueAccessorValue = string.Empty;
				}

				args.ImageList = TSImages.ImageList;
				int imageIndex = -1;
				if (args.ColumnID == 1)
				{
					// When elements exist, the base button is Delete All and the next is Add; with
					// no elements, the base button is Add. This matches the order GetNumButtons
					// counts them in.
					if (args.ControlID == DragonNet.ElementId.kDgnButtonBase && parameterAccessor.Elements.Count > 0)
					{
						// The base (first) button is the Delete All button..
						imageIndex = TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\ni_DeleteAll.ico");
					}
					else if ((args.ControlID == DragonNet.ElementId.kDgnButtonBase) || (args.ControlID == DragonNet.ElementId.kDgnButton1))
					{
						// The rest of the buttons are the Add buttons
						imageIndex = TSImages.ImageList.Images.IndexOfKey("insert.ico");
					}
				}

				args.ImageIndices.Add(imageIndex);
			}

			/// <summary>
			/// Read-only windows ignore clicks; all other paths are wrapped in BeginUpdate and
			/// EndUpdate on the parameters panel.
			/// </summary>
			protected override void OnButtonClick(PropertyPanelCellButton button, DragonNet.InputWindow inputWindow, IPropertySource propertySource, DragonNet.Data rowData, Point mousePosition)
			{
				if (inputWindow.ReadOnly)
					return;

				mParentControl.mParametersPropertyPanelControl.BeginUpdate();

				bool arrayDataChanged = false;
				LabVIEWNXGParameterRowData parameterRowData = rowData as LabVIEWNXGParameterRowData;

				LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);

				string valueAccessorValue;
				if (!parameterAccessor.ValueExprAccessor.TryGetValue<string>(out valueAccessorValue))
				{
					valueAccessorValue = string.Empty;
				}
				if ((button.ButtonId == DragonNet.ElementId.kDgnButtonBase) && parameterAccessor.Elements.Count > 0)
				{
					// The Delete All button immediately deletes all the array elements.
					button.CommandDescription = Translator.Translate("DELETE_ARRAY_ELEMENTS");
					// Delete All goes straight through the invoker, without a BeginEdit and
					// EndEdit pair around it.
					parameterAccessor.DeleteArrayElementsInvoker.Invoke(button);
					arrayDataChanged = true;
				}
				else if ((button.ButtonId == DragonNet.ElementId.kDgnButtonBase) || (button.ButtonId == DragonNet.ElementId.kDgnButton1))
				{
					// Insert command.
					if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
					{
						// Insert the new element.
						int insertIndex = 0;
						button.CommandDescription = Translator.Translate("ADD_ARRAY_ITEM");
						// Always inserts at index 0, then expands the row so the new element is
						// visible.
						parameterAccessor.InsertArrayElementInvoker.Invoke(button, insertIndex);
						parameterRowData.Expand();
						arrayDataChanged = true;
						mParentControl.SelectedSteps.EditManager.EndEdit();
					}
				}

				// The manager is refreshed and the input windows destroyed, so they are recreated
				// with the new button count.
				if (arrayDataChanged)
				{
					((PropertyArrayPropertyPanelManager)PropertyPanelControl.Manager).Refresh();
					PropertyPanelControl.DestroyInputWindows();
				}

				mParentControl.mParametersPropertyPanelControl.EndUpdate();
			}

			/// <summary>
			/// Set appropriate tooltip for button.
			/// </summary>
			protected override string GetButtonToolTip(DragonNet.ElementId buttonId, IPropertySource propertySource)
			{
				// Uses the same button mapping as GetImages and OnButtonClick; unknown buttons get
				// an empty tooltip.
				LabVIEWNXGParameterAccessor parameterAccessor = propertySource as LabVIEWNXGParameterAccessor;

				string valueAccessorValue;
				if (!parameterAccessor.ValueExprAccessor.TryGetValue<string>(out valueAccessorValue))
				{
					valueAccessorValue = string.Empty;
				}

				if ((buttonId == DragonNet.ElementId.kDgnButtonBase) && parameterAccessor.Elements.Count > 0)
				{
					return Translator.Translate("DELETE_ARRAY_ELEMENTS");
				}
				else if ((buttonId == DragonNet.ElementId.kDgnButtonBase) || (buttonId == DragonNet.ElementId.kDgnButton1))
				{
					return Translator.Translate("ADD_ARRAY_ITEM");
				}

				return string.Empty;
			}
		}
		#endregion
	}
}
