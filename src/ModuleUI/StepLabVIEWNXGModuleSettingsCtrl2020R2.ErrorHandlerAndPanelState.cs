/*
 * Tracks the LabVIEW NXG step settings panel's condition as a bit set and shows its errors on the
 * reload-module button. BLVPanelState.UpdateState recomputes most StatusFlags from the selected
 * steps, the adapter and the path controls. The not-responding and runtime-not-found bits change
 * only through their own setters, so they survive each update. BLVButtonMasks lists, for each
 * control, the flags to pass to Mask. ErrorHandler keeps at most one message per category and
 * displays the first one recorded in enum order. StringParameterArrayTypeCellBinder gives a string
 * array parameter cell an ASCII/binary choice and zero to two buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    public partial class StepLabVIEWNXGModuleSettingsCtrl2020R2 : StepModuleSettingsCtrlBase, IHelpSupport
    {
        /// <summary>
        /// Each condition owns one bit, starting at 1 &lt;&lt; 1, so bit 0 is never used and
        /// StatusClear (0) means no condition holds. Several conditions can be set at once and are
        /// tested with bitwise AND.
        /// </summary>
        [Flags]
        enum StatusFlags : long
        {
            StatusClear = 0,

            /// <summary>
            /// Set by UpdateState when GetPropertyNodeSupport reports that property node scripting
            /// is not supported.
            /// </summary>
            BLVVersion_PropertyNodeNotSupported = 1 << 1,

            /// <summary>
            /// Set by UpdateState when the edit manager is read-only, the process is not 64-bit, or
            /// the panel is in editor view without LabVIEW NXG installed.
            /// </summary>
            ReadOnly = 1 << 2,

            /// <summary>
            /// Set only through SetBLVNotResponding, for example when a COM call fails with
            /// tsErrCannotInvokeHost, so UpdateState leaves it as it was.
            /// </summary>
            BLVNotResponding = 1 << 3,
            BLVNotRTE = 1 << 4,
            BLVServerNotAnEditor = 1 << 5,
            BLVRTENotFound = 1 << 6,

            /// <summary>
            /// ProjectInUse and ProjectNotInUse are always written together by SetStatePair, so
            /// after UpdateState exactly one of the two is set.
            /// </summary>
            ProjectInUse = 1 << 7,
            ProjectNotInUse = 1 << 8,

            /// <summary>
            /// UpdateState sets InvalidProjectPath and ProjectNotFound from the same path check, so
            /// the two always agree after an update.
            /// </summary>
            InvalidProjectPath = 1 << 9,
            ProjectNotFound = 1 << 10,

            GLLNotFound = 1 << 11,

            InvalidGLLPath = 1 << 12,

            /// <summary>
            /// The Multiple* flags below can only be set while more than one step is selected.
            /// </summary>
            MultipleStepsSelected = 1 << 13,
            MultipleProjectPathSelected = 1 << 14,
            MultipleGLLPathSelected = 1 << 15,
            GLLMismatch = 1 << 16,

            GLLLoaded = 1 << 17,
            NonSubVIModule = 1 << 18,
            MultipleGVIQualifiedNameSelected = 1 << 19,
            BadGVIPath = 1 << 20,
            InvalidGVIPath = 1 << 21,
            GVILoaded = 1 << 22,

            CannotCreateCode = 1 << 23,
            CannotEditCode = 1 << 24,

            NoGVIHelpDocumentation = 1 << 25,
            LabVIEWNXGNotInstalled = 1 << 26,
            // The names StepLabVIEWNXGModuleSettingsCtrl2020R2.ButtonHandlers.cs uses for the flags above
            RTENotAvailable = BLVRTENotFound, LabVIEWNXGNotResponding = BLVNotResponding, NotLabVIEWNXGRTE = BLVNotRTE,
            /// <summary>
            /// Each alias reuses an existing bit, so setting or testing either name affects the
            /// same condition.
            /// </summary>
            NotLabVIEWNXGEditor = BLVServerNotAnEditor, MultipleProjectPathsSelected = MultipleProjectPathSelected,
            MultipleGllPathsSelected = MultipleGLLPathSelected, MultipleVIPathsSelected = MultipleGVIQualifiedNameSelected,
            GllNotFound = GLLNotFound, InvalidVIPath = InvalidGVIPath, InvalidGllPath = InvalidGLLPath, ProjectNotUsed = ProjectNotInUse,
            VIHelpDocumentation = NoGVIHelpDocumentation, GllMismatch = GLLMismatch,
        };

        /// <summary>
        /// Records errors by category and shows one of them on the reload-module button through the
        /// panel's TSErrorProvider. The constructor reads panel.mBLVErrorProvider, so that provider
        /// must exist before an ErrorHandler is created.
        /// </summary>
        internal class ErrorHandler
        {
            private StepLabVIEWNXGModuleSettingsCtrl2020R2 mBLVPanel;
            private TSErrorProvider mErrorProvider;
            /// <summary>
            /// At most one entry per category. A later message for a category that already has an
            /// entry is ignored until the category is cleared.
            /// </summary>
            private Dictionary<BLVErrorCategories, ErrorData> mErrors = new Dictionary<BLVErrorCategories, ErrorData>();

            public ErrorHandler(StepLabVIEWNXGModuleSettingsCtrl2020R2 panel)
            {
                mBLVPanel = panel;
                mErrorProvider = panel.mBLVErrorProvider;
            }

            /// <summary>
            /// Changes the caller's category, read-only flag and message for two known COM error
            /// codes, and leaves them as given for any other code.
            /// </summary>
            private void RecategorizeExceptionIfNeeded(System.Runtime.InteropServices.COMException exception, ref string message, ref BLVErrorCategories category, ref bool readOnly)
            {
                TSError errorCode = (TSError)exception.ErrorCode;

                // The host cannot be reached. The raw text is cached on the panel, the panel state
                // is marked not responding, and a translated note is appended to the message. The
                // category is forced to BLV_NOT_RESPONDING whatever the caller passed.
                if (errorCode == TSError.tsErrCannotInvokeHost)
                {
                    mBLVPanel.mCachedBLVServerErrorMessage = exception.Message;
                    category = BLVErrorCategories.BLV_NOT_RESPONDING;
                    readOnly = false;
                    mBLVPanel.mPanelState.SetBLVNotResponding(true);
                    message = message + mBLVPanel.Translator.Translate("LVNXG_SERVER_NOT_RESPONDING");
                }
                else if (errorCode == TSError.tsErrSubSequenceNotFound || errorCode == TSError.tsErrNoSuchCallback)
                {
                    // Only the exact GLL-not-built message is recategorized. Other
                    // missing-subsequence or callback errors keep the caller's category.
                    if (message == mBLVPanel.mGLLNotBuiltErrorMessage)
                    {
                        category = BLVErrorCategories.LOAD_GVI_FAILED;
                        readOnly = false;
                        // The more specific build-component message replaces it only when both a
                        // project path and a module qualified name have values.
                        if (mBLVPanel.Modules.ProjectPathAccessor.Value != null && mBLVPanel.Modules.ModuleQualifiedNameAccessor.Value != null)
                        {
                            message = mBLVPanel.mBuildComponentErrorMessage;
                        }
                    }
                }
            }

            /// <summary>
            /// The exception is recategorized before it is recorded, so the panel state and cached
            /// message are already updated when the error is stored. RefreshContents runs last and
            /// sees all of these changes.
            /// </summary>
            public void SetError(System.Runtime.InteropServices.COMException exception, BLVErrorCategories category, bool readOnly, bool refreshPanelContents)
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
            /// When the provider has a blinking control for the reload button, the icon goes on
            /// that control. Otherwise it goes on the provider itself.
            /// </summary>
            private void SetErrorProviderIcon(Icon icon)
            {
                TSBlinkingButton blinkingControl = mErrorProvider.GetBlinkingControl(mBLVPanel.mReloadModuleButton);
                if (blinkingControl != null)
                    blinkingControl.Icon = icon;
                else
                    mErrorProvider.Icon = icon;
            }

            /// <summary>
            /// Uses the same lookup as SetErrorProviderIcon, so it reads the icon from wherever the
            /// last icon was written.
            /// </summary>
            private Icon GetErrorProviderIcon()
            {
                Icon errorIcon = null;
                TSBlinkingButton blinkingControl = mErrorProvider.GetBlinkingControl(mBLVPanel.mReloadModuleButton);
                if (blinkingControl != null)
                {
                    errorIcon = blinkingControl.Icon;
                }
                else
                {
                    errorIcon = mErrorProvider.Icon;
                }

                return errorIcon;
            }

            /// <summary>
            /// Warnings share the category dictionary with errors and differ only in the icon. The
            /// icon is replaced even when the category already holds a message that is not updated.
            /// </summary>
            public void SetWarning(string errorMessage, BLVErrorCategories category, bool readOnly)
            {
                SetErrorProviderIcon(TSImages.ImageToIcon(TSImages.ImageList.Images["Warning.ico"]));
                SetErrorProviderText(errorMessage, category, readOnly);
            }

            /// <summary>
            /// First message wins: if the category is already present, the new text and read-only
            /// flag are dropped, but the display is still refreshed.
            /// </summary>
            private void SetErrorProviderText(string errorMessage, BLVErrorCategories category, bool readOnly)
            {
                if (!mErrors.ContainsKey(category))
                {
                    mErrors.Add(category, new ErrorData(errorMessage, readOnly));
                }

                RefreshErrorDisplay();
            }

            /// <summary>
            /// Set the error message to display to the user.
            /// </summary>
            public void SetError(string errorMessage, BLVErrorCategories category, bool readOnly)
            {
                // Sets the error icon before recording the text. With a category already present,
                // only the icon changes.
                SetErrorProviderIcon(TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]));
                SetErrorProviderText(errorMessage, category, readOnly);
            }

            public void SetError(Exception ex, BLVErrorCategories category, bool readOnly)
            {
                SetErrorProviderIcon(TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]));
                SetErrorProviderText(ex, category, readOnly);
            }

            /// <summary>
            /// Same first-message-wins rule as the string overload, using the exception's Message.
            /// </summary>
            public void SetErrorProviderText(Exception ex, BLVErrorCategories category, bool readOnly)
            {
                if (!mErrors.ContainsKey(category))
                {
                    mErrors.Add(category, new ErrorData(ex.Message, readOnly));
                }

                RefreshErrorDisplay();
            }

            /// <summary>
            /// Gets the error associated with the reload GVI button
            /// </summary>
            public string GetError()
            {
                // Reads back the text that RefreshErrorDisplay last set on the reload button. It
                // is empty when no category is recorded.
                return mErrorProvider.GetError(mBLVPanel.mReloadModuleButton);
            }

            /// <summary>
            /// Clears the error if it is of certain category.
            /// </summary>
            /// <param name="clearWarning">If true, clears the error regardless of whether it is an error or a warning. If false, clears only errors.</param>
            public void ClearError(BLVErrorCategories category, bool clearWarning = false)
            {
                // When clearWarning is false, the category is removed only if the current icon
                // compares equal to a newly converted Error.ico. Otherwise the entry stays in the
                // dictionary, and the display is still refreshed.
                if (clearWarning || GetErrorProviderIcon() == TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]))
                {
                    if (category == BLVErrorCategories.BLV_NOT_RESPONDING)
                    {
                        // Clearing the not-responding category also drops the server message
                        // cached by RecategorizeExceptionIfNeeded.
                        mBLVPanel.mCachedBLVServerErrorMessage = string.Empty;
                    }

                    // Removing a category that is not present does nothing.
                    mErrors.Remove(category);
                }

                RefreshErrorDisplay();
            }

            /// <summary>
            /// Clears all the errors visible to the user.
            /// </summary>
            public void ClearAllErrors()
            {
                // Also drops the cached server message, as clearing BLV_NOT_RESPONDING does.
                mBLVPanel.mCachedBLVServerErrorMessage = string.Empty;
                mErrors.Clear();

                RefreshErrorDisplay();
            }

            /// <summary>
            /// Picks the message to show. Categories are scanned in declaration order and the first
            /// one recorded wins. For example, with entries for LOAD_GVI_FAILED and
            /// BLV_NOT_RESPONDING, the not-responding message is shown. With no entries, an empty
            /// message and readOnly = true are passed on.
            /// </summary>
            private void RefreshErrorDisplay()
            {
                string errorMessage = "";
                bool readOnly = true;

                foreach (BLVErrorCategories category in Enum.GetValues(typeof(BLVErrorCategories)))
                {
                    ErrorData error;
                    // TryGetValue leaves error null for an absent category, which moves the loop
                    // on to the next value.
                    mErrors.TryGetValue(category, out error);
                    if(error != null)
                    {
                        errorMessage = mErrors[category].ErrorMessage;
                        readOnly = mErrors[category].ReadOnly;
                        break;
                    }
                }

                // set error provider message
                mErrorProvider.SetError(mBLVPanel.mReloadModuleButton, errorMessage, readOnly);
            }

            /// <summary>
            /// Declaration order is display priority in RefreshErrorDisplay: earlier values hide
            /// later ones while both are recorded.
            /// </summary>
            public enum BLVErrorCategories
            {
                BLV_NOT_RESPONDING,
                BLV_OPERATION_NOT_SUPPORTED,
                AUTO_BUILD_FAILED,
                LOAD_GVI_FAILED,
                PROPERTY_NODE_SCRIPTING_FAILED,
            }

            /// <summary>
            /// One recorded message together with the read-only flag passed to the error provider
            /// when this message is the one shown.
            /// </summary>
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
        }

        /// <summary>
        /// Each mask lists the StatusFlags relevant to one control. BLVPanelState.Mask(mask)
        /// returns those currently set, and zero means none of them holds.
        /// </summary>
        private class BLVButtonMasks
        {
            private const StatusFlags Basic = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound;


            /// <summary>
            /// The project path control and its browse button use the same three flags.
            /// </summary>
            public const StatusFlags ProjectPathControlMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound;
            public const StatusFlags ProjectPathBrowseButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound;

            public const StatusFlags CreateProjectButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVServerNotAnEditor | StatusFlags.MultipleStepsSelected | StatusFlags.BLVRTENotFound;

            public const StatusFlags EditProjectButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.InvalidProjectPath | StatusFlags.BLVRTENotFound;

            public const StatusFlags GLLPathControlMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound;

            public const StatusFlags ModuleQualifiedNameBrowseButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleProjectPathSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound;

            public const StatusFlags QualifiedNameBrowseButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected | StatusFlags.GLLMismatch;

            public const StatusFlags GLLPathBrowseButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected;

            public const StatusFlags CreateGVIButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotCreateCode | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled;

            /// <summary>
            /// Unlike the create mask, editing does not include LabVIEWNXGNotInstalled and adds
            /// CannotEditCode and InvalidGVIPath.
            /// </summary>
            public const StatusFlags EditGVIButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.CannotEditCode | StatusFlags.InvalidGVIPath | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound;

            public const StatusFlags ReloadGVIProtoButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.InvalidGVIPath | StatusFlags.BLVRTENotFound;

            /// <summary>
            /// Includes BLVNotRTE, so the result is nonzero whenever the server is not a runtime.
            /// </summary>
            public const StatusFlags ShowFrontPanelButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.BLVNotRTE;

            /// <summary>
            /// StatusClear makes Mask return zero in every state.
            /// </summary>
            public const StatusFlags DockUndockBLVHelpWinButtonMask = StatusFlags.StatusClear;

            /// <summary>
            /// UpdateState always sets NoGVIHelpDocumentation, so Mask with this value is nonzero
            /// after every update.
            /// </summary>
            public const StatusFlags GVIHelpButtonMask = StatusFlags.NoGVIHelpDocumentation;

            public const StatusFlags ToggleModeMask = StatusFlags.StatusClear;

            public const StatusFlags GLLSourceCodeButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.BLVRTENotFound | StatusFlags.GLLNotFound | StatusFlags.MultipleGLLPathSelected;

            public const StatusFlags PropertyNodeCreateDialogButtonMask = StatusFlags.ReadOnly | StatusFlags.BLVNotResponding | StatusFlags.MultipleStepsSelected | StatusFlags.MultipleGVIQualifiedNameSelected | StatusFlags.ProjectNotFound | StatusFlags.BLVRTENotFound | StatusFlags.LabVIEWNXGNotInstalled;
        }

        /// <summary>
        /// Holds the panel's current StatusFlags. UpdateState rewrites all flags except
        /// BLVNotResponding and BLVRTENotFound, which only their setters change.
        /// </summary>
        private class BLVPanelState
        {
            private StepLabVIEWNXGModuleSettingsCtrl2020R2 mPanel;
            /// <summary>
            /// Starts at StatusClear (0) until UpdateState or a setter runs.
            /// </summary>
            private StatusFlags mCurrentState;

            public BLVPanelState(StepLabVIEWNXGModuleSettingsCtrl2020R2 panel)
            {
                mPanel = panel;
            }

            /// <summary>
            /// Recomputes the flags from the panel and the selected steps.
            /// useCachedBLVFeatureSupportValue is passed unchanged to GetPropertyNodeSupport.
            /// </summary>
            public void UpdateState(bool useCachedBLVFeatureSupportValue)
            {
                LabVIEWNXGModuleCollection modules = mPanel.Modules;
                StepCollection steps = mPanel.SelectedSteps;
                // The adapter is looked up by key name on every update, and its install check
                // supplies both LabVIEWNXGNotInstalled and part of ReadOnly.
                LabVIEWNXGAdapter lvAdapter = mPanel.Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
                string bldTarget = string.Empty, labviewROCPListFolder, ROCPlistSupportFolder;
                bool isLabVIEWNXGInstalled = lvAdapter.IsLabVIEWNXGInstalled(out bldTarget, out labviewROCPListFolder, out ROCPlistSupportFolder);
                SetState(StatusFlags.LabVIEWNXGNotInstalled, !isLabVIEWNXGInstalled);
                // A missing LabVIEW NXG installation makes the panel read-only only in editor
                // view. In other views only LabVIEWNXGNotInstalled is set.
                bool showReadOnly = mPanel.IsEditorView ? !isLabVIEWNXGInstalled : false;
                SetState(StatusFlags.ReadOnly, steps.EditManager.ReadOnly || !Environment.Is64BitProcess || showReadOnly);

                bool isProjectSupportEnabled = mPanel.LabVIEWNXGProjectSupportIsEnabled();
                SetStatePair(StatusFlags.ProjectInUse, isProjectSupportEnabled, StatusFlags.ProjectNotInUse);

                bool isProjectPathValid = mPanel.mProjectPathControl.ContainsValidAbsolutePath;
                SetState(StatusFlags.InvalidProjectPath, !isProjectPathValid);
                SetState(StatusFlags.ProjectNotFound, !isProjectPathValid);

                bool isGllPathValid = mPanel.mGllPathControl.ContainsValidAbsolutePath;
                SetState(StatusFlags.InvalidGLLPath, !isGllPathValid);
                SetState(StatusFlags.GLLNotFound, !isGllPathValid);

                bool doesBLVSupportPropertyNodeScripting = false;
                // The local starts false, so property node scripting counts as unsupported unless
                // GetPropertyNodeSupport sets it true.
                mPanel.GetPropertyNodeSupport(useCachedBLVFeatureSupportValue, ref doesBLVSupportPropertyNodeScripting);
                SetState(StatusFlags.BLVVersion_PropertyNodeNotSupported, !doesBLVSupportPropertyNodeScripting);

                bool blvIsRTE = mPanel.IsRTE;
                SetState(StatusFlags.BLVNotRTE, !blvIsRTE);

                // In runtime mode the GVI path comes from the qualified-name control, otherwise
                // from the module-qualified-name control. The same choice is made for the
                // multiple-selection check below.
                bool isGVIPathValid = blvIsRTE ? mPanel.mQualifiedNamePathControl.ContainsValidAbsolutePath : mPanel.mModuleQualifiedNamePathControl.ContainsValidAbsolutePath;
                SetState(StatusFlags.NoGVIHelpDocumentation, true);
                SetState(StatusFlags.InvalidGVIPath, !isGVIPathValid);

                bool canCreateCode;
                steps.CanCreateCodeAccessor.TryGetValue<bool>(out canCreateCode);
                SetState(StatusFlags.CannotCreateCode, !canCreateCode);

                // Example: three selected steps give true here. Each Multiple*Selected flag below
                // then depends on whether its accessor reports null.
                bool multipleStepsSelected = steps.Count > 1;
                SetState(StatusFlags.MultipleStepsSelected, multipleStepsSelected);

                bool canEditCode;
                steps.CanEditCodeAccessor.TryGetValue<bool>(out canEditCode);
                SetState(StatusFlags.CannotEditCode, !canEditCode);

                // With a single step this is always false, even if the accessor value is null.
                bool multipleProjectPathsSelected = multipleStepsSelected && modules.ProjectPathAccessor.Value == null;
                SetState(StatusFlags.MultipleProjectPathSelected, multipleProjectPathsSelected);

                bool multipleGllPathsSelected = multipleStepsSelected && modules.GLLPathAccessor.Value == null;

                SetState(StatusFlags.MultipleGLLPathSelected, multipleGllPathsSelected);
                SetState(StatusFlags.GLLMismatch, mPanel.mGllPathMismatch);

                // BLVServerNotAnEditor is set exactly when the server is a runtime, the reverse of
                // BLVNotRTE.
                SetState(StatusFlags.BLVServerNotAnEditor, blvIsRTE);

                bool multipleGviQualifiedNamesSelected = multipleStepsSelected && (blvIsRTE ? modules.QualifiedNameAccessor.Value == null : modules.ModuleQualifiedNameAccessor.Value == null);
                SetState(StatusFlags.MultipleGVIQualifiedNameSelected, multipleGviQualifiedNamesSelected);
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
            /// Sets or clears only the given bits. Example: with state 0b0110, clearing ReadOnly (1
            /// &lt;&lt; 2) leaves 0b0010.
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

            /// <summary>
            /// Keeps the two flags complementary: one is set and the other cleared.
            /// </summary>
            private void SetStatePair(StatusFlags primaryFlag, bool primaryState, StatusFlags complementaryFlag)
            {
                SetState(primaryFlag, primaryState);
                SetState(complementaryFlag, !primaryState);
            }

            /// <summary>
            /// True if any bit of the given value is set, so a combined mask returns true when at
            /// least one of its flags holds.
            /// </summary>
            public bool GetState(StatusFlags flag)
            {
                return (mCurrentState & flag) != 0;
            }

            /// <summary>
            /// Returns the set flags that are also in the mask, for example with BLVButtonMasks
            /// constants.
            /// </summary>
            public StatusFlags Mask(StatusFlags mask)
            {
                return mCurrentState & mask;
            }
        }

        /// <summary>
        /// Holds 10000 in a static, non-readonly field shared by every instance of the panel.
        /// </summary>
        static int sMaxNumberOfArrayElementsToCreateByDefault = 10000;

        private partial class StringParameterArrayTypeCellBinder : VariableComboBoxPropertyPanelCellBinder
        {
            private StepLabVIEWNXGModuleSettingsCtrl2020R2 mParentControl;

            public StringParameterArrayTypeCellBinder(StepLabVIEWNXGModuleSettingsCtrl2020R2 parentControl, IPropertySpecifier propertySpecifier, string commandDescription) : base(propertySpecifier, commandDescription)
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

            private static LabVIEWNXGParameterAccessor GetParameterAccessor(IPropertySource propertySource)
            {
                return propertySource as LabVIEWNXGParameterAccessor;
            }

            /// <summary>
            /// Counts the cell's buttons, from zero to two. A one-dimensional array with an empty
            /// value expression that does not use its default value gets one button, and any
            /// existing elements add another. Example: 1-D, empty expression, not default, 3
            /// elements gives 2.
            /// </summary>
            private static short GetNumButtons(LabVIEWNXGParameterAccessor parameterAccessor)
            {
                short numButtons = 0;
                object expressionObject = parameterAccessor.ValueExprAccessor.Value;
                // A null expression is treated as empty, which still allows the first button.
                string expressionValue = expressionObject != null ? (string)expressionObject : string.Empty;
                bool useDefaultValue = LabVIEWNXGParameterUtils.GetUseDefaultValue(parameterAccessor);
                if ((int)parameterAccessor.ArrayDimensionsAccessor.Value == 1)
                {
                    if (string.IsNullOrEmpty(expressionValue) && !useDefaultValue)
                    {
                        ++numButtons;
                    }
                }

                if (parameterAccessor.Elements.Count > 0)
                {
                    ++numButtons;
                }

                return numButtons;
            }




            /// <summary>
            /// Builds two items, ASCII and binary. Each item's text adds the translated dimension
            /// count (numDimensions replaces %1) to the array-of-type text, while DisplayString
            /// shows only the short type name. The second constructor argument is false for ASCII
            /// and true for binary.
            /// </summary>
            private IEnumerable GetComboBoxItems(LabVIEWNXGParameterAccessor parameterAccessor)
            {
                int numDimensions = (int)parameterAccessor.ArrayDimensionsAccessor.Value;

                TSComboBoxItem ASCIIItem = new TSComboBoxItem(Translator.Translate("ARRAY_DIMENSIONS", "LVNXG_ADAPTER").Replace("%1", MiscUtil.IntToString(numDimensions, true)) + Translator.Translate("ARRAY", "LVNXG_ADAPTER").Replace("%1", Translator.Translate("STRING_ASCII", "LVNXG_ADAPTER")), false);
                ASCIIItem.DisplayString = Translator.Translate("STRING_ASCII", "LVNXG_ADAPTER");


                TSComboBoxItem binaryItem = new TSComboBoxItem(Translator.Translate("ARRAY_DIMENSIONS", "LVNXG_ADAPTER").Replace("%1", MiscUtil.IntToString(numDimensions, true)) + Translator.Translate("ARRAY", "LVNXG_ADAPTER").Replace("%1", Translator.Translate("STRING_BINARY", "LVNXG_ADAPTER")), true);
                binaryItem.DisplayString = Translator.Translate("STRING_BINARY", "LVNXG_ADAPTER");

                return new ArrayList { ASCIIItem, binaryItem };
            }

            /// <summary>
            /// The combo items and the button count are rebuilt before the base call, so the base
            /// handler sees values that match the current parameter.
            /// </summary>
            public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
            {
                LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
                this.ComboBoxProperties.ComboBoxItems = GetComboBoxItems(parameterAccessor);
                this.Elements = new DragonNet.TIWElementArgs(0, 1, GetNumButtons(parameterAccessor));
                base.MessageItem(ref msg, propertySource);
            }

            /// <summary>
            /// Same refresh as MessageItem, so a newly created input window starts with current
            /// items and buttons.
            /// </summary>
            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
            {
                LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
                this.ComboBoxProperties.ComboBoxItems = GetComboBoxItems(parameterAccessor);
                this.Elements = new DragonNet.TIWElementArgs(0, 1, GetNumButtons(parameterAccessor));
                return base.CreateInputWindow(createStruct, propertySource);
            }

            /// <summary>
            /// Adds exactly one image index per call, -1 when none applies. Only column 1 gets
            /// icons. The base button shows delete-all while elements exist and insert otherwise,
            /// and button 1 always shows insert, matching the two-button layout from GetNumButtons.
            /// </summary>
            public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
            {
                LabVIEWNXGParameterAccessor parameterAccessor = propertySource as LabVIEWNXGParameterAccessor;
                string expressionValue;
                if (!parameterAccessor.ValueExprAccessor.TryGetValue<string>(out expressionValue))
                {
                    expressionValue = string.Empty;
                }


                args.ImageList = TSImages.ImageList;
                int imageIndex = -1;
                if (args.ColumnID == 1)
                {
                    if (args.ControlID == DragonNet.ElementId.kDgnButtonBase && parameterAccessor.Elements.Count > 0)
                    {
                        imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_DeleteAll.ico");
                    }
                    else if (args.ControlID == DragonNet.ElementId.kDgnButtonBase || args.ControlID == DragonNet.ElementId.kDgnButton1)
                    {
                        imageIndex = TSImages.ImageList.Images.IndexOfKey(@"insert.ico");
                    }
                }

                args.ImageIndices.Add(imageIndex);
            }


        }
    }
}
