/*
 * Collects the errors raised on the LV step panel by category and shows the highest-priority one
 * as an error icon on the Create VI button and the property node dialog button. It also defines,
 * for each panel control, the combination of StatusFlags tied to it. A COM failure enters through
 * the exception overload of SetError, may be recategorized, is stored at most once per category,
 * and then RefreshErrorDisplay writes the first stored category in enum order to both buttons.
 * Recategorizing can also mark the panel state as LV not responding and cache the server message
 * on the panel. Clearing one or all categories reruns the same refresh.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using DevExpress.XtraBars;
using NationalInstruments.TestStand.Interop.API;          
using NationalInstruments.TestStand.Interop.UI;          
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using TestStandErrorProviderInteropAPI = NationalInstruments.TestStand.Interop.API.ErrorProvider;

namespace ModuleUI
{
/// <summary>
/// This class is used as the content panel of the associated LVCall code module step. 
/// It allows the user to choose a VI to invoke when the step executes.
/// </summary>
/// 
/// Conventions
/// -----------
/// Calling methods directly on 'this' or within the *TAG and *Changed* events is not permitted directly.
/// The correct convention is to call SetPanelSequenceTargetsFromUITarget after you modify the UI. Proper 
/// modifications trigger refreshes so that the panel always displays the correct values.
public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
{
    //============================================================================
    // ErrorHandler Private Nested Class
    //============================================================================
    // This class handles categorization and display of mutliple errors to the user.
    // Because we don't want to limit all error messages ot a single TestStandErrorProvider Icon on the screen. I have made
    // a method to store and categorize all of the errors that can occur on the LVEditorPanel and me give them a priority.
    //
    // Lower numbers in the ErrorCatagories means higher priority. This means if we have more than one error set with the error handle
    // HighFestErrorCatagory, that Catagory's error message and readOnly setting will be diplayed/used
    //
    // Iron rule for the placement of the ErrorIcons: NEVER PLACE AN ERROR ICON ON TOP OF THE PRIMARY CONTROLLER BUTTON!!!!
    private partial class ErrorHandler
    {
        // Potential Error Categories.
        public enum LVErrorCategories {
                                            /// <summary>
                                            /// Priority is declaration order: RefreshErrorDisplay
                                            /// walks Enum.GetValues, which returns these implicit
                                            /// values 0 to 4 in ascending order, so
                                            /// LV_NOT_RESPONDING wins over every other category.
                                            /// Inserting or reordering members changes which stored
                                            /// error is shown.
                                            /// </summary>
                                            LV_NOT_RESPONDING,                                             
                                            LV_OPERATION_NOT_SUPPORTED,
                                            LOAD_VI_FAILED,
                                            BUILD_PPL_FAILED,
                                            PROPERTY_NODE_SCRIPTING_FAILED                                            
                                       };

        /// <summary>
        /// One stored entry per category: the text shown on the buttons and the read-only setting
        /// passed with it to the error provider.
        /// </summary>
        private class ErrorData
        {
            public string ErrorMessage { get; set; }
            public bool ReadOnly { get; set; }

            public ErrorData() { }

            /// <summary>
            /// Used by SetError to build an entry; both values are stored as given, including a
            /// null message.
            /// </summary>
            public ErrorData(string errorMessage, bool readOnly)
            {
                ErrorMessage = errorMessage;
                ReadOnly = readOnly;
            }
        }
        
        /// <summary>
        /// Entry point for COM failures. The exception message and the caller's category and
        /// readOnly are first passed through RecategorizeExceptionIfNeeded, then stored by the
        /// string overload. Because recategorizing runs before storing, the entry is keyed by the
        /// adjusted category. For example, a call made with LOAD_VI_FAILED whose ErrorCode is
        /// -18001 ends up stored under LV_NOT_RESPONDING.
        /// </summary>
        public void SetError(System.Runtime.InteropServices.COMException exception, ErrorHandler.LVErrorCategories category, bool readOnly,
            bool refreshPanelContents)
        {
            string errorMessage = exception.Message;
            
            // Runs even when the final category is already stored, so the panel-state change and
            // message caching for -18001 happen although the new message itself is discarded.
            RecategorizeExceptionIfNeeded(exception, ref errorMessage, ref category,
                ref readOnly);
            
            SetError(errorMessage, category, readOnly);

            // Pass false when the caller refreshes the panel itself afterwards, so RefreshContents
            // does not run twice.
            if (refreshPanelContents)
            {
                // We need to force a refresh of the persistent panel elements after setting an error, so their enabled states
                // accurately reflect the error condition
                mLVPanel.RefreshContents();
            }
        }

        /// <summary>
        /// Adjusts message, category and readOnly through ref parameters. The branches form an
        /// else-if chain, so only the first match applies. The -18001 check comes first and uses
        /// the error code; the others test the message text. When no branch matches, all three
        /// values are left exactly as the caller passed them.
        /// </summary>
        private void RecategorizeExceptionIfNeeded(COMException exception, ref string message, ref LVErrorCategories category, ref bool readOnly)
        {
            // By default, messages from the underlying LVServer (contained in exception.Message) will be treated as General
            // Build Errors, which means a ToolTip message will be displayed when the cursor is over the 'Create VI' button
            // and the button will be left enabled so that the user can attempt another build. If we need to programmatically change
            // the category or disable the button as a secondary error, however, we can do that here.

            if (exception.ErrorCode == -18001)
            {
                // Keeps the raw server text on the panel before the translated suffix is appended
                // below, so the panel holds the message without that suffix.
                this.mLVPanel.mCachedLVServerErrorMessage = exception.Message;
                category = ErrorHandler.LVErrorCategories.LV_NOT_RESPONDING;
                readOnly = false;
                
                // Records the condition in the panel state as well as in the error map, so
                // state-driven enabling and the error icon both reflect it.
                mLVPanel.mPanelState.SetLVNotResponding(true);

                // Appended directly with no separator, so the shown text is the server message
                // immediately followed by the translated text.
                message += mLVPanel.Translator.Translate("LV_SERVER_NOT_RESPONDING");   
            }
            else if (message == mLVPanel.mPPLNotBuiltErrorMessage)
            {
                readOnly = false;
                // Exact, case-sensitive string equality with the panel's not-built message; on a
                // match the text is swapped for the panel's build message and the category is
                // kept.
                message = mLVPanel.mBuildPPLErrorMessage;
            }
            else if (Regex.Match(message, mLVPanel.mVINamespaceMismatchErrorMessageRegex).Success)
            {
                // The pattern comes from a panel field. A match only clears readOnly, leaving text
                // and category unchanged.
                readOnly = false;
            }
            else if (message.StartsWith(mLVPanel.mBuildPPLFailedTag, StringComparison.OrdinalIgnoreCase))
            {
                // Prefix test ignoring case, so a message beginning with the build-failed tag in
                // any casing keeps its category but is not treated as read-only.
                readOnly = false;
            }
        }
        
        /// <summary>
        /// Stores the error only if its category has no entry yet, so a second error of the same
        /// category keeps the first message and read-only value. The display is refreshed in either
        /// case.
        /// </summary>
        public void SetError(string errorMessage, ErrorHandler.LVErrorCategories category, bool readOnly)
        {
            //Only set the errors in the dictionary, so they don't get overwritten.
            if (!mErrors.ContainsKey(category))
            {
                // The first error of a category is kept until ClearError or ClearAllErrors removes
                // it; to replace a message, clear the category first.
                mErrors.Add(category, new ErrorData(errorMessage, readOnly));
            }

            RefreshErrorDisplay();
        }
        
        /// <summary>
        /// Reads the message back from the provider rather than the map. Both buttons receive the
        /// same message, so this is the current top-priority text, or the empty string when no
        /// error is stored.
        /// </summary>
        public string GetError()
        {
            return mErrorProvider.GetError(mLVPanel.mCreateVIButton);
        }
        
        /// <summary>
        /// Removes one category and redisplays. For example, with LV_NOT_RESPONDING and
        /// LOAD_VI_FAILED stored, clearing LV_NOT_RESPONDING makes the LOAD_VI_FAILED message
        /// appear. The panel-state flag set by RecategorizeExceptionIfNeeded is not touched here.
        /// </summary>
        public void ClearError(ErrorHandler.LVErrorCategories category)
        { 
            mErrors.Remove(category);

            RefreshErrorDisplay();
        }
        
        /// <summary>
        /// Empties the map, so the refresh below writes an empty message with readOnly true to both
        /// buttons.
        /// </summary>
        public void ClearAllErrors()
        {
            //Clear all errors, erases values from the dictionary.
            mErrors.Clear();

            RefreshErrorDisplay();
        }
        
        /// <summary>
        /// Picks the single error to show and writes it to both buttons. For example, with
        /// LOAD_VI_FAILED stored as read-only and BUILD_PPL_FAILED stored as not read-only, the
        /// loop reaches LOAD_VI_FAILED first (value 2 before 3), so its message and read-only true
        /// are written and BUILD_PPL_FAILED stays hidden until the other is cleared.
        /// </summary>
        private void RefreshErrorDisplay()
        { 
            string errorMessage = "";
            bool readOnly = true; // default to readOnly, in order to force the user to create a new module adapter.
                                  // There's no way for it to get here if the LVServer is working.

            foreach (LVErrorCategories cat in Enum.GetValues(typeof(LVErrorCategories)))
            {
                // A category counts as set only when it has a non-null entry. The loop stops at
                // the first one found, so lower-priority entries never affect the message or the
                // read-only value.
                mErrors.TryGetValue(cat, out var data);
                
                if (data != null)
                {
                    errorMessage = mErrors[cat].ErrorMessage;
                    readOnly = mErrors[cat].ReadOnly;
                    break;
                }
            }
            
            // Both buttons always get identical text and read-only values. When nothing is stored,
            // the empty string with readOnly true is written, which is how the icons are removed
            // after a clear.
            mErrorProvider.SetError(this.mLVPanel.mCreateVIButton, errorMessage, readOnly); 
            mErrorProvider.SetError(this.mLVPanel.mPropertyNodeCreateDialogButton, errorMessage, readOnly);
        }
    }
    
    //============================================================================
    // LVButtonMasks Private Nested Class
    //============================================================================
    // THIS IS THE THIS MOST IMPORTANT CLASS IN THIS ENTIRE ASSEMBLY!
    // THIS CLASS IS SOLELY RESPONSIBLE FOR ENABLING/DISABLING UI CONTROLS BASED ON THE EPANEL'S STATE!
    internal class LVButtonMasks
    {
        /// <summary>
        /// The three flags shared by most masks below. Only EditVIButtonMask, VIHelpButtonMask,
        /// PropertyNodeCreateDialogButtonMask and the two StatusClear masks omit some or all of
        /// them.
        /// </summary>
        private const StepLVModuleSettingsCtrl.StatusFlags Basic = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// Basic plus MultipleDifferentCallTypesSelected. VIPathControlMask,
        /// ParameterMappingButtonMask and BinaryOverrideVIPathControlMask list exactly these four
        /// flags.
        /// </summary>
        private const StepLVModuleSettingsCtrl.StatusFlags Standard = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;

        /// <summary>
        /// Unlike the VI path control, the call type and project path controls omit
        /// MultipleDifferentCallTypesSelected, so a selection of steps with mixed call types does
        /// not count against them.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags CallTypeControlMask =            Basic;
        public const StepLVModuleSettingsCtrl.StatusFlags ProjectPathControlMask =          Basic;
        /// <summary>
        /// Written out flag by flag, but it holds the same three flags as Basic.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags ProjectPathBrowseButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// Adds LVServerNotAnEditor and MultipleStepsSelected to Basic, tying project creation to a
        /// single selected step and a server that is an editor.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags CreateProjectButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// CreateProjectButtonMask plus InvalidProjectPath; keep the two in step when changing
        /// either.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags EditProjectButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.InvalidProjectPath |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        public const StepLVModuleSettingsCtrl.StatusFlags VIPathControlMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// VIPathControlMask plus MultipleProjectPathSelected and ProjectNotFound, because browsing
        /// for a VI also involves the selected project.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags VIPathBrowseButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleProjectPathSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.ProjectNotFound |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// The largest mask, eleven flags. It belongs to the same button that ErrorHandler puts its
        /// error icon on, and it includes ContainsExpressVI and CallType_NotVICall as well as the
        /// project and code-creation flags.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags CreateVIButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.CannotCreateCode | 
            StepLVModuleSettingsCtrl.StatusFlags.ProjectNotFound |
            StepLVModuleSettingsCtrl.StatusFlags.VIInPackedLibraryWithoutProject | 
            StepLVModuleSettingsCtrl.StatusFlags.ContainsExpressVI | 
            StepLVModuleSettingsCtrl.StatusFlags.CallType_NotVICall | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// The only per-control mask here that leaves out ReadOnly, so a read-only step is not
        /// among the conditions for editing a VI. It is also the only mask with VILaunchable.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags EditVIButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.CannotEditCode | 
            StepLVModuleSettingsCtrl.StatusFlags.InvalidVIPath |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
            StepLVModuleSettingsCtrl.StatusFlags.VILaunchable;
        
        /// <summary>
        /// Uses MultipleVIPathSelected and InvalidVIPath instead of MultipleStepsSelected, so the
        /// flags it lists concern the VI path rather than the number of selected steps.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags ReloadVIProtoButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleVIPathSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.InvalidVIPath |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// Contains NoExpressVI where CreateVIButtonMask has ContainsExpressVI, plus ProjectInUse
        /// and CannotEditCode.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags ConvertToRegularVIButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.CannotEditCode | 
            StepLVModuleSettingsCtrl.StatusFlags.ProjectInUse | 
            StepLVModuleSettingsCtrl.StatusFlags.NoExpressVI | 
            StepLVModuleSettingsCtrl.StatusFlags.CallType_NotVICall | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// The only mask that includes ContainsRemoteHost.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags ShowFrontPanelButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.ContainsRemoteHost |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// The same four flags as VIPathControlMask.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags ParameterMappingButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// The override path masks add InvalidOverrideProjectPath and OverrideProjectNotFound to
        /// the standard four flags.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags OverrideVIPathControlMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound | 
            StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath | 
            StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound;
        
        /// <summary>
        /// OverrideVIPathControlMask plus MultipleOverrideProjectPathSelected.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags OverrideVIPathBrowseButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleOverrideProjectPathSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath | 
            StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound;

        // These control mask settings currently treat ReadOnly the same as any other error; these fields can be 
        // re-factored should we need to allow for customized ReadOnly capabilities for these types of controls.
        public const StepLVModuleSettingsCtrl.StatusFlags BinaryOverrideVIPathControlMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// Unlike OverrideVIPathBrowseButtonMask, it does not include InvalidOverrideProjectPath or
        /// OverrideProjectNotFound, only the multiple-selection flag.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags BinaryOverrideVIPathBrowseButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleOverrideProjectPathSelected;
        
        /// <summary>
        /// Every class path and member mask, from here to BrowseMemberButtonMask, adds
        /// LVVersion_ClassNotSupported; EditLVClassButtonMask does not.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags ClassPathControlMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        public const StepLVModuleSettingsCtrl.StatusFlags ClassPathBrowseButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleProjectPathSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.ProjectNotFound |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// OverrideVIPathControlMask plus LVVersion_ClassNotSupported. The override and binary
        /// override class masks each mirror their VI counterparts in this way.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags OverrideClassPathControlMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound | 
            StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath | 
            StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound;
        
        /// <summary>
        /// OverrideVIPathBrowseButtonMask plus LVVersion_ClassNotSupported.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags OverrideClassPathBrowseButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleOverrideProjectPathSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath | 
            StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound;
        
        /// <summary>
        /// BinaryOverrideVIPathControlMask plus LVVersion_ClassNotSupported.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags BinaryOverrideClassPathControlMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        /// <summary>
        /// BinaryOverrideVIPathBrowseButtonMask plus LVVersion_ClassNotSupported.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags BinaryOverrideClassPathBrowseButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
            StepLVModuleSettingsCtrl.StatusFlags.MultipleOverrideProjectPathSelected;
        
        public const StepLVModuleSettingsCtrl.StatusFlags MemberNameControlMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;

        /// <summary>
        /// Besides the class flags, it includes MultipleClassPathSelected, InvalidClassPath and the
        /// project flags, because browsing members involves both the class path and the project.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags BrowseMemberButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleClassPathSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleProjectPathSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_ClassNotSupported | 
            StepLVModuleSettingsCtrl.StatusFlags.InvalidClassPath | 
            StepLVModuleSettingsCtrl.StatusFlags.ProjectNotFound |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;
        
        public const StepLVModuleSettingsCtrl.StatusFlags DockUndockLVHelpWinButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.StatusClear;   // always allow to do this.
        
        /// <summary>
        /// Omits ReadOnly, LVNotResponding and LVRTENotFound; only mixed call types and missing VI
        /// help documentation are listed.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags VIHelpButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.NoVIHelpDocumentation;
        public const StepLVModuleSettingsCtrl.StatusFlags AdvancedSettingsButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.StatusClear;   // always allow to do this.
        /// <summary>
        /// Only two flags. ErrorHandler also writes its error icon and read-only value onto this
        /// button, separately from this mask.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags PropertyNodeCreateDialogButtonMask =
            StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected;

        /// <summary>
        /// Includes LVVersion_PropertyNodeNotSupported alongside the editor and single-step flags.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags RescriptPropertyNodeVIButtonMask = 
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly | 
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding | 
            StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |             
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_PropertyNodeNotSupported |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;

        /// <summary>
        /// RescriptPropertyNodeVIButtonMask plus NoPropertyNodeVI.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags ConvertPropertyNodeToStandardVIButtonMask =
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
            StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor |
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected | 
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
            StepLVModuleSettingsCtrl.StatusFlags.LVVersion_PropertyNodeNotSupported | 
            StepLVModuleSettingsCtrl.StatusFlags.NoPropertyNodeVI |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;

        /// <summary>
        /// Uses InvalidClassPath and PropertyNodeNotUsingLVClass but, unlike the class path masks,
        /// not LVVersion_ClassNotSupported.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags EditLVClassButtonMask =
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
            StepLVModuleSettingsCtrl.StatusFlags.LVServerNotAnEditor |
            StepLVModuleSettingsCtrl.StatusFlags.MultipleStepsSelected |
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
            StepLVModuleSettingsCtrl.StatusFlags.InvalidClassPath |
            StepLVModuleSettingsCtrl.StatusFlags.PropertyNodeNotUsingLVClass |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound;

        /// <summary>
        /// Includes ProjectNotInUse and the two packed-library flags, but not
        /// MultipleStepsSelected.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags ModuleSettingsButtonMask =
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
            StepLVModuleSettingsCtrl.StatusFlags.ProjectNotInUse |
            StepLVModuleSettingsCtrl.StatusFlags.VIInPackedLibrary | 
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
            StepLVModuleSettingsCtrl.StatusFlags.VIInClassInPackedLibrary;

        /// <summary>
        /// The same six flags as OverrideVIPathControlMask.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags BuildSpecControlMask =
          StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
          StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
          StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
          StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
          StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath |
          StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound;

        /// <summary>
        /// BuildSpecControlMask plus InvalidBuildSpec.
        /// </summary>
        public const StepLVModuleSettingsCtrl.StatusFlags BuildSpecButtonMask =
            StepLVModuleSettingsCtrl.StatusFlags.ReadOnly |
            StepLVModuleSettingsCtrl.StatusFlags.LVNotResponding |
            StepLVModuleSettingsCtrl.StatusFlags.MultipleDifferentCallTypesSelected |
            StepLVModuleSettingsCtrl.StatusFlags.LVRTENotFound |
            StepLVModuleSettingsCtrl.StatusFlags.InvalidOverrideProjectPath |
            StepLVModuleSettingsCtrl.StatusFlags.OverrideProjectNotFound |
            StepLVModuleSettingsCtrl.StatusFlags.InvalidBuildSpec;

    }
    
    //============================================================================
    // State Machine
    //============================================================================
    /************************************************************************
     *  LVPanelState Nested Class
     ***********************************************************************/
    internal partial class LVPanelState
    {
        /// <summary>
        /// Reference to the owning panel, set once in the constructor so that state code can reach
        /// the panel.
        /// </summary>
        protected StepLVModuleSettingsCtrl mPanel;
        /// <summary>
        /// The panel's current combination of StatusFlags. It has the same type as the
        /// LVButtonMasks constants, so the two can be combined bitwise.
        /// </summary>
        protected StepLVModuleSettingsCtrl.StatusFlags mCurrentState;
        
        public LVPanelState(StepLVModuleSettingsCtrl panel)
        {
            mPanel = panel;
        }
        
    }
}
}
