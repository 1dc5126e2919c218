using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

using TSShared = NationalInstruments.TestStand.Shared.TSDotNetLib;

namespace ModuleUI
{
    public class DotNetInvocationControl : UserControl, ITestStandControl, IUndoControl, ICommittingControl
    {
        /// <summary>
        /// Scope guard around every write to the step. It sets AttemptingToModifyStep so that
        /// RefreshContents ignores the change notifications caused by the write. On dispose it
        /// restores the previous value rather than false, so nested scopes keep the outer flag set.
        /// It then always raises OnStepModified, and raises OnNumValidCallsIncreased if the step
        /// gained calls, passing the count recorded at construction.
        /// </summary>
        private class ModifyingStep : IDisposable
        {
            private DotNetInvocationControl mInvocationControl;
            private bool mOriginalState;
            private int mNumCalls;

            public ModifyingStep(DotNetInvocationControl invocationControl)
            {
                mInvocationControl = invocationControl;
                mOriginalState = invocationControl.AttemptingToModifyStep;
                // The count is taken before the flag is set and before any write, so the increase
                // check in Dispose compares the step before and after the scope.
                mNumCalls = mInvocationControl.mParent.SelectedModules.Calls.Count;

                mInvocationControl.AttemptingToModifyStep = true;
            }

            public void Dispose()
            {
                mInvocationControl.AttemptingToModifyStep = mOriginalState;
                mInvocationControl.OnStepModified(mInvocationControl, new EventArgs());

                if (mInvocationControl.mParent.SelectedModules.Calls.Count > mNumCalls)
                    mInvocationControl.OnNumValidCallsIncreased(mInvocationControl, new DotNetNumCallsIncreasedEventArgs(mNumCalls));
            }
        }

        /// <summary>
        /// Guards programmatic writes to the text or formatting. While it is set, TextChanged and
        /// SelectionChanged do not treat the change as user typing, and the SelectedCallIndex
        /// setter ignores assignments. Dispose restores the previous value so nesting is supported.
        /// </summary>
        private class SettingText : IDisposable
        {
            private DotNetInvocationControl mInvocationControl;
            private bool mOriginalState;

            public SettingText(DotNetInvocationControl invocationControl)
            {
                mInvocationControl = invocationControl;
                mOriginalState = invocationControl.mSettingText;
                mInvocationControl.mSettingText = true;
            }

            public void Dispose()
            {
                mInvocationControl.mSettingText = mOriginalState;
            }
        }

        /// <summary>
        /// While set, SelectionChanged is ignored. This lets colouring and bolding move the
        /// selection temporarily without changing the selected call.
        /// </summary>
        private class UpdatingSelection : IDisposable
        {
            private DotNetInvocationControl mInvocationControl;
            private bool mOriginalState;

            public UpdatingSelection(DotNetInvocationControl invocationControl)
            {
                mInvocationControl = invocationControl;
                mOriginalState = invocationControl.mUpdatingSelection;
                mInvocationControl.mUpdatingSelection = true;
            }

            public void Dispose()
            {
                mInvocationControl.mUpdatingSelection = mOriginalState;
            }
        }

        /// <summary>
        /// While set, UpdateCallValidities returns immediately. It is used during keystroke
        /// processing, where the text and the step can disagree until the combined invoke has
        /// finished.
        /// </summary>
        private class FreezeValidityTracking : IDisposable
        {
            private DotNetInvocationControl mInvocationControl;
            private bool mOriginalState;

            public FreezeValidityTracking(DotNetInvocationControl invocationControl)
            {
                mInvocationControl = invocationControl;
                mOriginalState = invocationControl.mFreezeValidityTracking;
                mInvocationControl.mFreezeValidityTracking = true;
            }
            public void Dispose()
            {
                mInvocationControl.mFreezeValidityTracking = mOriginalState;
            }
        }

        /// <summary>
        /// While set, CommitIfModified does nothing. This keeps a commit requested from outside
        /// from running into the middle of keystroke processing.
        /// </summary>
        private class FreezeCommitIfModified : IDisposable
        {
            private DotNetInvocationControl mInvocationControl;
            private bool mOriginalState;

            public FreezeCommitIfModified(DotNetInvocationControl invocationControl)
            {
                mInvocationControl = invocationControl;
                mOriginalState = invocationControl.mFreezeCommitIfModified;
                mInvocationControl.mFreezeCommitIfModified = true;
            }
            public void Dispose()
            {
                mInvocationControl.mFreezeCommitIfModified = mOriginalState;
            }
        }

        /// <summary>
        /// Unlike the other guards, this one takes the value to set, so a caller can also force
        /// showing and hiding back on, as PopulateMemberListBox does.
        /// </summary>
        private class DontShowOrHideMemberList : IDisposable
        {
            private DotNetInvocationControl mInvocationControl;
            private bool mOriginalState;

            public DontShowOrHideMemberList(DotNetInvocationControl invocationControl, bool value)
            {
                mInvocationControl = invocationControl;
                mOriginalState = invocationControl.mDontShowOrHideMemberList;
                mInvocationControl.mDontShowOrHideMemberList = value;
            }
            public void Dispose()
            {
                mInvocationControl.mDontShowOrHideMemberList = mOriginalState;
            }
        }

        public class PanelRefreshing : IDisposable
        {
            private DotNetInvocationControl mInvocationControl;
            private bool mOriginalState;

            public PanelRefreshing(DotNetInvocationControl invocationControl)
            {
                mInvocationControl = invocationControl;
                mOriginalState = invocationControl.mPanelRefreshing;
                mInvocationControl.mPanelRefreshing = true;
            }

            public void Dispose()
            {
                mInvocationControl.mPanelRefreshing = mOriginalState;
            }
        }

        private class KeyStrokeInfo
        {
            public PreviewKeyDownEventArgs previewKeyDownArgs;
            public KeyPressEventArgs keyPressEventArgs;
            public StateBeforeKeyStroke stateBeforeKeyStroke = new StateBeforeKeyStroke();
            public bool isPasteOperation;
        }

        private class StateBeforeKeyStroke
        {
            public string text;
            public List<DotNetCallTextItem> calls;
            public int selectedCallIndex;
            public int selectionStart;
            public int selectionLength;
            public DotNetListBoxItem selectedListBoxItem;
            public bool isListBoxVisible;
        }

        private class UpdateBasedOnKeyStrokeData
        {
            public KeyStrokeInfo KeyStrokeInfo;
            public List<DotNetCallTextItem> Calls;

            public int NumCallSeparatorsInRemovedText;
            public int NumCallSeparatorsInInsertedText;
            public bool CallSeparatorWasPrepended;

            public DotNetCallCombinedInvokerParams CombinedParams = new DotNetCallCombinedInvokerParams();
        }

        /// <summary>
        /// Remembers the last parsed text together with its result, so repeated SplitTextIntoCalls
        /// calls on the same text do not reparse it.
        /// </summary>
        private struct CachedCallList
        {
            public List<DotNetCallTextItem> callList;
            public string callText;
            public bool textIsValid;
        }

        #region Fields

        private int mSelectedCallStartingSeparatorCharIndex;
        private int mSelectedCallEndingSeparatorCharIndex;
        private int mNewlyAddedCallIndex;
        private List<int> mNewlyRemovedCallIndices;
        private bool mCurrentCallHasBeenEdited;
        private int mFirstInvalidCallIndex;
        private bool mControlSpacePressed;
        private bool mEscapePressedInCurrentCall;
        private CachedCallList mCachedCallList;
        private int mDoNotSetDirectlySelectedCallIndex;
        private int mSelectedParameterIndex;
        private bool mSettingText;
        private bool mUpdatingSelection;
        private bool mFreezeValidityTracking;
        private bool mFreezeCommitIfModified;
        private bool mDontShowOrHideMemberList;
        private bool mDoNotSetDirectlyAttemptingToModifyStep;
        public bool mPanelRefreshing;
        private Timer mUserChangeTimer;
        private KeyStrokeInfo mKeyStrokeInfo;
        private Point mPreviousMousePoint;
        private StepDotNetModuleSettingsCtrl mParent;
        private DotNetPopupContainer mPopupContainer;
        private TSToolTip mCallTooltip;
        private float mFontSizeInPoints;
        private bool mInsideSeriesEdit;
        private List<DotNetCallUserSpecifiedData> mRemovedCalls = new List<DotNetCallUserSpecifiedData>();

        private System.ComponentModel.IContainer components;
        private DotNetInvocationListBox mMemberListBox;
        private DotNetInvocationRichTextBox mInvocationRichTextBox;
        private System.Windows.Forms.Panel mLeftPaddingPanel;
        private System.Windows.Forms.Panel mMainPanel;
        private System.Windows.Forms.Panel mTopPaddingPanel;

        #endregion Fields

        public int FirstInvalidCallIndex
        {
            get { return mFirstInvalidCallIndex; }
        }

        /// <summary>
        /// The backing field must be written only through this setter. A change commits the text of
        /// the call being left, ends any series edit, repopulates the member list and raises
        /// OnSelectedCallChanged. While mSettingText is set, assignments are dropped entirely and
        /// the field is not updated.
        /// </summary>
        public int SelectedCallIndex
        {
            get { return mDoNotSetDirectlySelectedCallIndex; }
            private set
            {
                if (mSettingText)
                    return;     // Prevent recursion

                int oldSelectedCallIndex = mDoNotSetDirectlySelectedCallIndex;
                int adjustedOldIndex = oldSelectedCallIndex;

                mDoNotSetDirectlySelectedCallIndex = value;

                // Adjust oldSelectedCallIndex since calls that were just removed shouldn't be submitted.
                if (!mNewlyRemovedCallIndices.Contains(oldSelectedCallIndex))
                {
                    foreach (int removedIndex in mNewlyRemovedCallIndices)
                    {
                        if (removedIndex < oldSelectedCallIndex)
                            adjustedOldIndex--;
                    }
                }

                // The adjusted index is compared against the step's call count because a call that
                // no longer exists in the step cannot be committed.
                if (adjustedOldIndex < mParent.SelectedModules.Calls.Count && adjustedOldIndex != value)
                {
                    if (!mNewlyRemovedCallIndices.Contains(oldSelectedCallIndex))
                    {
                        List<DotNetCallTextItem> calls = SplitTextIntoCalls();
                        if (adjustedOldIndex < calls.Count && IsCallModified(adjustedOldIndex, calls))
                        {
                            if (CommitCallText(adjustedOldIndex, calls[adjustedOldIndex].Text, true))
                                UpdateCallValidities(calls);
                        }
                    }

                    // Leaving a call closes the undo series, so edits to different calls become
                    // separate undo entries.
                    EndSeriesEdit();
                }

                // The selection side effects also run when the raw index stays the same but
                // removals shifted it, or when the call under the index was removed. In both cases
                // the call at that position is a different call.
                if (oldSelectedCallIndex != value || adjustedOldIndex != value || mNewlyRemovedCallIndices.Contains(oldSelectedCallIndex))
                {
                    // mNewlyAddedCallIndex survives only while the call added by "."
                    // auto-completion stays selected.
                    if (value != mNewlyAddedCallIndex)
                        mNewlyAddedCallIndex = -1;
                    mCurrentCallHasBeenEdited = false;
                    mEscapePressedInCurrentCall = false;

                    PopulateMemberListBox(true);
                    OnSelectedCallChanged(this, new EventArgs());
                    // The parameter selection is reset after OnSelectedCallChanged, so handlers of
                    // that event still see the previous parameter index.
                    SelectedParameterIndex = -1;

                    if (string.IsNullOrEmpty(CurrentCallText) || !IsCallValid(SelectedCallIndex))
                        ShowMemberListBoxIfValid();
                    else
                        HideMemberListBox();
                }

                // Clearing the list here means removal information applies to exactly one
                // selection change.
                mNewlyRemovedCallIndices.Clear();
            }
        }

        public int SelectedParameterIndex
        {
            get { return mSelectedParameterIndex; }
            set
            {
                if (value != mSelectedParameterIndex)
                {
                    mSelectedParameterIndex = value;
                    MakeSelectedCallBold(SplitTextIntoCalls());
                    OnSelectedParameterChanged(this, new EventArgs());
                }
            }
        }

        public ReadOnlyCollection<string> ContainingClassMemberSignatures(int callIndex)
        {
			List<DotNetListBoxItem> callItems = GenerateMemberList(callIndex);
            List<string> signatures = new List<string>(callItems.Count);

            foreach (DotNetListBoxItem item in callItems)
                signatures.Add(item.Signature);

            return signatures.AsReadOnly();
        }

        private bool AttemptingToModifyStep
        {
            get { return mDoNotSetDirectlyAttemptingToModifyStep; }
            set { mDoNotSetDirectlyAttemptingToModifyStep = value; }
        }

        private string CurrentCallText
        {
            get
            {
                string result = string.Empty;

                if (mInvocationRichTextBox.CallText.Length > 0)
                {
                    List<DotNetCallTextItem> calls = SplitTextIntoCalls();
                    if (SelectedCallIndex < calls.Count)
                        result = calls[SelectedCallIndex].Text;
                }

                return result;
            }
        }

        public event EventHandler OnSelectedCallChanged;
        public event EventHandler OnSelectedParameterChanged;
        public event EventHandler OnStepModified;
        public event EventHandler<DotNetNumCallsIncreasedEventArgs> OnNumValidCallsIncreased;
        public event EventHandler<DotNetInvalidCallErrorMessageChangedEventArgs> OnInvalidCallErrorMessageChanged;

        public override bool Focused
        {
            get
            {
                return (base.Focused || mInvocationRichTextBox.Focused || mPopupContainer.Focused);
            }
        }

        public bool MemberListVisible
        {
            get { return mMemberListBox.Visible; }
        }

        public bool ReadOnly
        {
            get
            {
                return mInvocationRichTextBox.ReadOnly;
            }
            set
            {
                if (value && !mInvocationRichTextBox.ReadOnly)
                {
                    mInvocationRichTextBox.BackColor = SystemColors.Control;
                    MiscUtil.MakeRichTextBoxReadOnly(mInvocationRichTextBox, true);
                    HideMemberListBox();
                }
                else if (!value && mInvocationRichTextBox.ReadOnly)
                {
                    mInvocationRichTextBox.BackColor = SystemColors.Window;
                    MiscUtil.MakeRichTextBoxReadOnly(mInvocationRichTextBox, false);
                }
            }
        }

        #region Construction and Initialization

        public DotNetInvocationControl()
        {
            InitializeComponent();
        }

        public void Initialize()
        {
            mParent = null;
            for (Control p = Parent; p != null && mParent == null; p = p.Parent)
                mParent = p as StepDotNetModuleSettingsCtrl;

            mMemberListBox.TextBox = mInvocationRichTextBox;
            mMemberListBox.Sorted = false;

            if (components == null)
                components = new System.ComponentModel.Container();
            mPopupContainer = new DotNetPopupContainer(mInvocationRichTextBox, components, mMemberListBox);
            mPopupContainer.Width = 350;

            mSelectedCallStartingSeparatorCharIndex = -1;
            mNewlyAddedCallIndex = -1;
            mFirstInvalidCallIndex = -1;
            mSelectedParameterIndex = -1;
            mNewlyRemovedCallIndices = new List<int>();

            mTopPaddingPanel.BackColor = mInvocationRichTextBox.BackColor;
            mLeftPaddingPanel.BackColor = mInvocationRichTextBox.BackColor;

            mUserChangeTimer = new Timer();
            mUserChangeTimer.Interval = 500;
            mUserChangeTimer.Tick += new EventHandler(UserChangeTimer_Tick);

            mCallTooltip = new TSToolTip(mInvocationRichTextBox, components, new TSToolTip.QueryHasToolTipDelegate(mCallToolTip_QueryHasToolTip));

            mInvocationRichTextBox.ShortcutsEnabled = false;
            mInvocationRichTextBox.ReadOnlyChanged += new EventHandler(mInvocationRichTextBox_ReadOnlyChanged);
            mInvocationRichTextBox.EnabledChanged += new EventHandler(mInvocationRichTextBox_EnabledChanged);
            mInvocationRichTextBox.MouseDown += mInvocationRichTextBox_MouseDown;
            mInvocationRichTextBox.MouseWheel += mInvocationRichTextBox_MouseWheel;
            mInvocationRichTextBox.SuffixClicked += mInvocationRichTextBox_SuffixClicked;
            mInvocationRichTextBox.ShowSuffixChanged += mInvocationRichTextBox_ShowSuffixChanged;
            mInvocationRichTextBox.PreTSPaste += mInvocationRichTextBox_PreTSPaste;
            mInvocationRichTextBox.PreTSCutOrDelete += mInvocationRichTextBox_PreTSCutOrDelete;

            mFontSizeInPoints = mInvocationRichTextBox.Font.SizeInPoints;
        }

        /// <summary>
        /// Rebuilds the whole text from the step, which makes the step the source of truth and
        /// discards anything typed but not committed. It is skipped while this control is itself
        /// writing the step, so the control does not overwrite the text the user is typing with its
        /// own notification.
        /// </summary>
        public void RefreshContents()
        {
            if (AttemptingToModifyStep)
                return;

            int originalSelectedCallIndex = SelectedCallIndex;
            // An empty text means there is no meaningful selection yet, so the default selection
            // below is used instead.
            if (mInvocationRichTextBox.CallText.Length == 0) originalSelectedCallIndex = -1;

            // Populate text box
            string text = "";
            for (int i = 0; i < mParent.SelectedModules.Calls.Count; ++i)
            {
                // When several steps are selected and they disagree, a translated placeholder is
                // shown instead of a name. IsDisplayTagText recognises these placeholders, so they
                // are never loaded as prototypes.
                if (!mParent.SelectedModules.Calls[i].ClassNameAccessor.HasCommonValue)
                    text += mParent.Translator.Translate("MULTIPLE_TYPES");
                else if (!mParent.SelectedModules.Calls[i].SignatureAccessor.HasCommonValue)
                    text += mParent.Translator.Translate("MULTIPLE_MEMBERS");
                else
                {
                    string signature = mParent.SelectedModules.Calls[i].SignatureAccessor.Value as string;
                    if (!string.IsNullOrEmpty(signature))
                    {
                        // A signature of the form "Name - Get" or "Name - Set" is shown as "Name".
                        // Any other signature, including one with two or more "-", is shown
                        // unchanged.
                        string[] values = signature.Split('-');
                        if (values.Length == 2 && (
                            string.Equals(values[1].Trim(), "Get", StringComparison.OrdinalIgnoreCase) ||
                            string.Equals(values[1].Trim(), "Set", StringComparison.OrdinalIgnoreCase)))
                        {
                            text += values[0].Trim();
                        }
                        else
                            text += signature;
                    }
                }
                // The separator count follows CountMax, not Count. With Count 2 and CountMax 3 the
                // text becomes "A.B." followed by the "multiple number of calls" placeholder.
                if (i < mParent.SelectedModules.Calls.CountMax - 1)
                    text += ".";
            }

            if (mParent.SelectedModules.Calls.Count < mParent.SelectedModules.Calls.CountMax)
                text += mParent.Translator.Translate("MULTIPLE_NUMBER_OF_CALLS");
            
            if (text.Length == 0)
            {
                mInvocationRichTextBox.CallText = string.Empty;
                mInvocationRichTextBox.ShowUnspecifiedValue = true;
            }
            else
            {
                mInvocationRichTextBox.ShowUnspecifiedValue = false;
                // Setting the text under SettingText stops TextChanged from treating the refresh
                // as a user edit.
                using (new SettingText(this))
                    mInvocationRichTextBox.CallText = text;
            }

            // If selection hasn't been set, default to last call.
            if (originalSelectedCallIndex == -1)
                originalSelectedCallIndex = Math.Max(mParent.SelectedModules.Calls.Count - 1, 0);

            List<DotNetCallTextItem> calls = SplitTextIntoCalls();

            // Selection is restored before validities are updated, because UpdateCallValidities
            // reads SelectedCallIndex to decide whether the suffix is shown.
            SelectCallFromCallIndex(originalSelectedCallIndex, SelectedParameterIndex, true, true, calls);
            UpdateCallValidities(calls);
        }

        #endregion Construction and Initialization

        #region Series Edit

        /// <summary>
        /// Groups consecutive writes into one undo entry. It is opened only once, and EndSeriesEdit
        /// closes it when the selected call changes, when the control loses focus, or at the end of
        /// a commit.
        /// </summary>
        private void BeginOrContinueSeriesEdit()
        {
            if (!mInsideSeriesEdit)
            {
				mParent.SelectedSteps.EditManager.BeginSeriesEdit(this, SeriesEditType.MultipleChanges);
                mInsideSeriesEdit = true;
            }
        }

        private void EndSeriesEdit()
        {
            if (mInsideSeriesEdit)
            {
				mParent.SelectedSteps.EditManager.EndSeriesEdit(this);
                mInsideSeriesEdit = false;
            }
        }

        #endregion Series Edit

        #region Text Modification

        private void UserChangeTimer_Tick(object sender, EventArgs e)
        {
            StopTimerAndCommitText(true);
        }

        /// <summary>
        /// The timer is stopped first so a Tick cannot commit the same text a second time.
        /// </summary>
        private void StopTimerAndCommitText(bool updateNumCalls)
        {
            mUserChangeTimer.Stop();
            CommitTypedText(updateNumCalls);
        }

        /// <summary>
        /// Returns true when the selected index is past the parsed calls (the "add call" position)
        /// even though nothing is written, so callers can use the result to accept or cancel.
        /// </summary>
        private bool CommitTypedText(bool updateNumCalls)
        {
            // Get successful commit through even if call text doesn't require commit by checking the return value so the caller
            // can use the return value to accept or cancel editing.
            List<DotNetCallTextItem> calls = SplitTextIntoCalls();
            bool commitSucceeded = true;
            if (SelectedCallIndex < calls.Count)
                commitSucceeded = CommitCallText(SelectedCallIndex, calls[SelectedCallIndex].Text, updateNumCalls);

            return commitSucceeded;
        }

        /// <summary>
        /// Loads the prototype for one call from its text, then grows or shrinks the step's call
        /// list to match the text. Nothing is written for an out-of-range index or while the parent
        /// reports an invalid path or class name; in that case the method returns true.
        /// </summary>
        private bool CommitCallText(int callIndex, string callText, bool updateNumCalls)
        {
            bool commitSucceeded = true;

            if (callIndex >= 0 && callIndex < mParent.SelectedModules.Calls.Count && !mParent.ControlsDisabledDueToInvalidPathOrClassName)
            {
                BeginOrContinueSeriesEdit();

                try
                {
                    // The index is captured before the load because the load can change which call
                    // is first invalid. The comparison below depends on the value from before the
                    // load.
                    int originalFirstInvalidCallIndex = FirstInvalidCallIndex;

                    using (new ModifyingStep(this))
                        commitSucceeded = mParent.SelectedModules.Calls[callIndex].LoadPrototypeFromSignatureMethodInvoker.Invoke(this, callText, false, 1);

                    if (commitSucceeded)
                    {
                        // The step accessors cache their values, so they must be cleared before
                        // the text is reparsed and revalidated against the new prototype.
                        mParent.SelectedModules.Calls.ClearCachedData();

                        List<DotNetCallTextItem> calls = SplitTextIntoCalls();
                        UpdateCallValidities(calls);

                        if (callIndex == SelectedCallIndex)
                            OnSelectedCallChanged(this, new EventArgs());

                        using (new ModifyingStep(this))
                        {
                            // Add or remove calls after the prototype has been loaded because loading it
                            // may remove the call and one of the calls we remove may be the same call (i.e. there should
                            // be one fewer call after loading the prototype).
                            // Don't auto add or remove calls if there are invalid calls before this call index.  The user will 
                            // have to fix the invalid call before (s)he can modify the calls after.

                            bool callInPreviouslyValidParameters = originalFirstInvalidCallIndex != -1 && (originalFirstInvalidCallIndex < FirstInvalidCallIndex || FirstInvalidCallIndex == -1);
                            // The call count is synchronised automatically only when the step's
                            // count is fixed (CountMin equals CountMax), or when saved calls are
                            // waiting to be restored.
                            if (((calls.Count != mParent.SelectedModules.Calls.Count) && (mParent.SelectedModules.Calls.CountMin == mParent.SelectedModules.Calls.CountMax))
                                || (callInPreviouslyValidParameters && mRemovedCalls.Count > 0))
                            {
                                // "addingCalls" means the step has more calls than the text. The
                                // step's extra calls are about to be dropped, so they are saved
                                // first.
                                bool addingCalls = calls.Count < mParent.SelectedModules.Calls.Count;

                                // We may just be changing one of many calls.  In this case, keep track of the removed calls
                                // so we can restore them if the last call in a series is removed and retyped.  This speeds up
                                // the editing process because all the parameter initial values, etc. need to be remembered 
                                // by the caller.
                                if (addingCalls)
                                {
                                    // Saves every call after the edited one, together with each
                                    // parameter's expression, dispose flag, use-default flag and
                                    // log flag. A value that TryGetValue cannot read stays at its
                                    // default.
                                    for (int i = callIndex + 1; i < mParent.SelectedModules.Calls.Count; ++i)
                                    {
                                        DotNetCallUserSpecifiedData savedData = new DotNetCallUserSpecifiedData();

                                        DotNetCallAccessor call = mParent.SelectedModules.Calls[i];
                                        call.SignatureAccessor.TryGetValue(out savedData.CallSignature);

                                        for (int j = 0; j < call.Parameters.Count; ++j)
                                        {
                                            DotNetParameterUserSpecifiedData paramData = new DotNetParameterUserSpecifiedData();

                                            DotNetParameterAccessor parameter = call.Parameters[j];
                                            parameter.ValueExprAccessor.TryGetValue(out paramData.ValueExpr);

                                            parameter.DisposeObjectAccessor.TryGetValue(out paramData.Dispose);
                                            parameter.UseDefaultValueAccessor.TryGetValue(out paramData.UseDefault);
                                            parameter.GetPropertyAccessor(new LogPropertySpecifier()).TryGetValue(out paramData.Log);

                                            savedData.ParameterData.Add(paramData);
                                        }

                                        mRemovedCalls.Add(savedData);
                                    }
                                }

                                // Update the number of calls before we refresh the contents 
                                if (updateNumCalls && mParent.SelectedModules.Calls.UpdateNumCallsInvoker.Invoke(this, calls.Count))
                                {
                                    UpdateBasedOnKeyStrokeData updateData = new UpdateBasedOnKeyStrokeData();
                                    updateData.Calls = calls;

                                    // Load the prototypes, it doesn't matter if you over-write or not.
                                    for (int i = callIndex + 1; i < updateData.Calls.Count; ++i)
                                    {
                                        // Stops at the first placeholder call, because a
                                        // placeholder stands for several differing steps and has
                                        // no signature that could be loaded.
                                        if (IsDisplayTagText(updateData.Calls[i].Text, mParent.Translator))
                                            break;

                                        updateData.CombinedParams.PrototypesToLoad.Add(new DotNetLoadPrototypeFromSignatureSingleCallParams(i, updateData.Calls[i].Text, true, 1, mParent.Translator));
                                    }

                                    // Map the other parameters first, because it doesn't matter since we're over-writing the parameters.
                                    if (!addingCalls)
                                    {
                                        // A copy is passed so that clearing mRemovedCalls does not
                                        // empty the list the invoker receives. The saved calls are
                                        // kept until no invalid call remains, so they can still be
                                        // used for a later retry.
                                        updateData.CombinedParams.CallsToMapWhenLoadingPrototypes = new List<DotNetCallUserSpecifiedData>(mRemovedCalls);
                                        if (FirstInvalidCallIndex == -1)
                                            mRemovedCalls.Clear();
                                    }

                                    commitSucceeded = mParent.SelectedModules.Calls.CombinedOperationsInvoker.Invoke(this, updateData.CombinedParams);
                                }
                            }

                            // Runs again after the count change because the set of calls, and so
                            // the first invalid index, may have changed.
                            UpdateCallValidities(calls);

                            if (callInPreviouslyValidParameters)
                                OnNumValidCallsIncreased(this, new DotNetNumCallsIncreasedEventArgs(callIndex));
                        }
                    }
                    else
                        RefreshContents();
                }
                finally
                {
                    // The undo series is always closed here, even on an exception, so a failed
                    // commit cannot leave a series edit open.
                    EndSeriesEdit();
                }
            }

            return commitSucceeded;
        }

        /// <summary>
        /// Compares against the translated strings, so the result depends on the translator's
        /// current language. Text typed that happens to equal a placeholder is treated as the
        /// placeholder.
        /// </summary>
        public static bool IsDisplayTagText(string text, ITranslator translator)
        {
            return text == translator.Translate("MULTIPLE_TYPES") || text == translator.Translate("MULTIPLE_MEMBERS") ||
                text == translator.Translate("MULTIPLE_NUMBER_OF_CALLS") || text == translator.Translate("MULTIPLE_VALUES") ||
                text == translator.Translate("CLICK_TO_ADD_CALL");
        }

        /// <summary>
        /// Maps a character index to a call and a parameter. The end of a call is inclusive, so a
        /// caret sitting just before the following "." still belongs to the call on its left. Any
        /// index past all calls falls back to the last call. Parameter ends are exclusive. With no
        /// calls the result is call 0 and parameter -1.
        /// </summary>
        private static void GetCallAndParamIndicesFromCharIndex(int characterIndex, List<DotNetCallTextItem> calls, out int callIndex, out int paramIndex)
        {
            callIndex = 0;
            paramIndex = -1;

            if (calls.Count > 0)
            {
                for (int callIter = 0; callIter < calls.Count; ++callIter)
                {
                    // In "A.B" an index of 1 (the ".") matches call 0, because 0 + "A".Length = 1.
                    if ((characterIndex >= calls[callIter].StartingCharIndex && characterIndex <= calls[callIter].StartingCharIndex + calls[callIter].Text.Length) ||
                        (callIter == calls.Count - 1))
                    {
                        callIndex = callIter;
                        break;
                    }
                }

                DotNetCallTextItem call = calls[callIndex];

                for (int paramIter = 0; paramIter < call.Parameters.Count; ++paramIter)
                {
                    if (call.Parameters[paramIter].StartingCharIndex <= characterIndex &&
                        (call.Parameters[paramIter].StartingCharIndex + call.Parameters[paramIter].Text.Length) > characterIndex)
                    {
                        paramIndex = paramIter;
                        break;
                    }
                }
            }
        }

        #endregion Text Modification

        #region Validation

        public void UpdateValidities()
        {
            UpdateCallValidities(SplitTextIntoCalls());
        }

        /// <summary>
        /// Colours every call and parameter as valid or invalid and sets mFirstInvalidCallIndex. It
        /// stops at the first invalid call, colours the rest of the text red from there on, and
        /// raises OnInvalidCallErrorMessageChanged with that call's index. An empty message with
        /// index 0 means "no error".
        /// </summary>
        private void UpdateCallValidities(List<DotNetCallTextItem> calls)
        {
            if (mFreezeValidityTracking)
                return;

            // While only the placeholder is shown there are no real calls, so any earlier error is
            // cleared.
            if (mInvocationRichTextBox.ShowUnspecifiedValue)
            {
                mFirstInvalidCallIndex = -1;
                OnInvalidCallErrorMessageChanged(this, new DotNetInvalidCallErrorMessageChangedEventArgs("", 0));
                return;
            }

            // A disabled box is shown with no error colouring and no suffix, whatever the step
            // contains.
            if (!mInvocationRichTextBox.Enabled)
            {
                MarkTextAsValid(0);
                mFirstInvalidCallIndex = -1;
                using (new UpdatingSelection(this))
                    mInvocationRichTextBox.ShowSuffix = false;

                OnInvalidCallErrorMessageChanged(this, new DotNetInvalidCallErrorMessageChangedEventArgs("", 0));
                return;
            }

            bool mightShowSuffix = false;

            // Do additional check on other calls to see whether they have a return value that can be called.  This is done
            // additionally since changing values in other calls can change the validity of the call.
            for (int i = 0; i < calls.Count; ++i)
            {
                // Number of calls in the text shouldn't be greater than the number of calls in the step, as the text is only
                // valid if we decrease the number of calls when exceeding the step size.
                if (i > mParent.SelectedModules.Calls.Count)
                {
                    // StartingCharIndex - 1 is the "." in front of the call, so the separator
                    // turns red together with everything after it.
                    MarkTextAsInvalid(calls[i].StartingCharIndex - 1);
                    mFirstInvalidCallIndex = i;
                    string errorMessage = string.Format(mParent.Translator.Translate("CALL_DOESNT_EXIST"), calls[i - 1].Text);
                    OnInvalidCallErrorMessageChanged(this, new DotNetInvalidCallErrorMessageChangedEventArgs(errorMessage, i));
                    return;
                }

                bool prevCallReturnsCallableObject = true;

                if (i > 0)
                {
                    prevCallReturnsCallableObject = ReturnsCallableObject(i - 1);

                    // The "." in front of a call is coloured separately, as a single character,
                    // and only when the previous call returns something that can be called.
                    if (prevCallReturnsCallableObject)
                        MarkTextAsValid(calls[i].StartingCharIndex - 1, 1);

                    // Mark the "." as invalid if a call doesn't return an object and the previous call returns an array
                    // This will never happen unless they just manually typed the "." because they will be invalid before 
                    // becoming valid and will get removed.  The only way a "." can be added manually is via paste and in this 
                    // case we want to invalidate the call as well.
                    bool hasReturnValue;
                    // Parameters[0] of a call with a return value is taken as the return value, so
                    // this tests whether the previous call returns an array.
                    if (!prevCallReturnsCallableObject
                        && i < mParent.SelectedModules.Calls.Count
                        && mParent.SelectedModules.Calls[i - 1].Parameters.Count > 0
                        && mParent.SelectedModules.Calls[i - 1].HasReturnValueAccessor.TryGetValue(out hasReturnValue)
                        && hasReturnValue
                        && ParameterIsArray(mParent.SelectedModules.Calls[i - 1].Parameters[0]))
                    {
                        MarkTextAsInvalid(calls[i].StartingCharIndex - 1);
                        mFirstInvalidCallIndex = i;
                        string errorMessage = string.Format(mParent.Translator.Translate("CANT_MAKE_CALL_ON_ARRAY"), calls[i - 1].Text);
                        OnInvalidCallErrorMessageChanged(this, new DotNetInvalidCallErrorMessageChangedEventArgs(errorMessage, i));
                        return;
                    }
                }

                // Call validity depends on the other calls, so the cached value is dropped before
                // it is read.
                if (i < mParent.SelectedModules.Calls.Count)
                    mParent.SelectedModules.Calls[i].IsCallValidAccessor.ClearCachedData();

                bool isValid = false;
                if (i < mParent.SelectedModules.Calls.Count)
                {
                    // Do additional check on newly added call to see whether it has a return value that can be called.  This is done
                    // additionally since changing values in other calls can change the validity of the call.
                    if (!prevCallReturnsCallableObject || !mParent.SelectedModules.Calls[i].IsCallValidAccessor.TryGetValue(out isValid) || !isValid)
                    {
                        mightShowSuffix = true;

                        // The suffix is hidden as soon as any call fails, because "add call" needs
                        // a valid chain before it.
                        using (new UpdatingSelection(this))
                            mInvocationRichTextBox.ShowSuffix = false;

                        // Don't mark as invalid when the call next to mNewlyAddedCallIndex is just invalid because it doesn't return an object.
                        // Marking it as invalid will turn it red and it will mess up the position of the "." that is added by our AutoCompletion code.
                        // It won't hurt to check more than just mNewlyAddedCallIndex because if a call is invalid on a Combo box but valid when that
                        // combo box is committed and changed the parameters, then the call we are checking won't be committed because you don't
                        // want the element clicked on to be marked as invalid.
                        if (!prevCallReturnsCallableObject || i != mNewlyAddedCallIndex || !ReturnsCommonCallableObject(i - 1))
                        {
                            // When the previous call returns nothing callable, the separator is
                            // included in the red region. Otherwise the colouring starts at the
                            // call's own text.
                            MarkTextAsInvalid(prevCallReturnsCallableObject ? calls[i].StartingCharIndex : calls[i].StartingCharIndex - 1);

                            mFirstInvalidCallIndex = i;

                            mParent.SelectedModules.Calls[i].InvalidCallDescriptionAccessor.ClearCachedData();
                            // When several steps disagree there is no single description, so a
                            // generic message containing the call index is used.
                            if (!mParent.SelectedModules.Calls[i].InvalidCallDescriptionAccessor.TryGetValue(out string errorMessage))
                                errorMessage = string.Format(mParent.Translator.Translate("MULTIPLE_INVALID_REASONS"), i);
                            OnInvalidCallErrorMessageChanged(this, new DotNetInvalidCallErrorMessageChangedEventArgs(errorMessage, i));

                            return;
                        }
                    }
                }

                // A call is coloured black before its parameters are checked, so a parameter can
                // still turn red inside a valid call.
                MarkTextAsValid(calls[i].StartingCharIndex, calls[i].Text.Length);

                // Validate parameters to see whether they are acceptable, do last so that they aren't made valid
                // if the call is invalid.  Exclude the return value of methods.
                bool currentCallHasReturnValue;
                DotNetModuleMemberTypes memberType;
                if (i < mParent.SelectedModules.Calls.Count
                    && mParent.SelectedModules.Calls[i].HasReturnValueAccessor.TryGetValue(out currentCallHasReturnValue)
                    && mParent.SelectedModules.Calls[i].MemberTypeAccessor.TryGetValue(out memberType))
                {
                    DotNetCallAccessor call = mParent.SelectedModules.Calls[i];
                    Expression tempExpr = mParent.Engine.NewExpression();
                    // For methods with a return value, and for fields, step parameter 0 is the
                    // value itself and has no text. Text parameter k then corresponds to step
                    // parameter k + 1. For example, in "F(a, b)" with a return value, "a" is
                    // checked against step parameter 1.
                    bool includeReturnValue = currentCallHasReturnValue || memberType == DotNetModuleMemberTypes.Field;
                    for (int paramIndex = 0; paramIndex < call.Parameters.Count; ++paramIndex)
                    {
                        if (!includeReturnValue || paramIndex != 0)
                        {
                            int textParamIndex = paramIndex;
                            if (includeReturnValue)
                                textParamIndex = paramIndex - 1;

                            // Text and step parameter counts can differ while typing, so indices
                            // without a matching text parameter are skipped.
                            if (textParamIndex >= 0 && textParamIndex < calls[i].Parameters.Count)
                            {
                                if (IsParameterValid(call.Parameters[paramIndex], tempExpr))
                                    MarkTextAsValid(calls[i].Parameters[textParamIndex].StartingCharIndex, calls[i].Parameters[textParamIndex].Text.Length);
                                else
                                    MarkTextAsInvalid(calls[i].Parameters[textParamIndex].StartingCharIndex, calls[i].Parameters[textParamIndex].Text.Length);
                            }
                        }
                    }
                }
            }

            mFirstInvalidCallIndex = -1;
            using (new UpdatingSelection(this))
                mInvocationRichTextBox.ShowSuffix = !mightShowSuffix && calls.Count > 0 && SelectedCallIndex < calls.Count && ReturnsCommonCallableObject(calls.Count - 1);

            OnInvalidCallErrorMessageChanged(this, new DotNetInvalidCallErrorMessageChangedEventArgs("", 0));
        }

        /// <summary>
        /// Tests a single flag bit. There are two overloads: one for the accessor, which may have
        /// no common value across selected steps, and one for a plain parameter.
        /// </summary>
        private static bool ParameterIsArray(DotNetParameterAccessor parameter)
        {
            int flags;
            return parameter.FlagsAccessor.TryGetValue(out flags) && (flags & 256) != 0;
        }

        private static bool ParameterIsArray(DotNetParameter parameter)
        {
            return (parameter.Flags & 256) != 0;
        }

        private bool IsParameterIgnored(DotNetParameterAccessor parameter)
        {
            bool valueExprIsIgnored;
            return parameter.ValueExprIsIgnoredAccessor.TryGetValue(out valueExprIsIgnored) && valueExprIsIgnored == true;
        }

        private bool IsParameterOptional(DotNetParameterAccessor parameter)
        {
            bool valueExprIsOptional;
            return parameter.ValueExprIsOptionalAccessor.TryGetValue(out valueExprIsOptional) && valueExprIsOptional == true;
        }

        /// <summary>
        /// A parameter counts as valid when it is ignored or its values cannot be read. Otherwise
        /// its expression must validate, and if it has enum values the expression must also
        /// evaluate to an allowed type. Array and structure elements are checked recursively, and
        /// any invalid element makes the whole parameter invalid.
        /// </summary>
        private bool IsParameterValid(DotNetParameterAccessor parameter, Expression tempExpression)
        {
            EvaluationTypes validEvaluationTypes;
            string valueExpr;

            if (!IsParameterIgnored(parameter) && parameter.ValidEvaluationTypesAccessor.TryGetValue(out validEvaluationTypes) && parameter.ValueExprAccessor.TryGetValue(out valueExpr))
            {
                bool valueExprIsOptional = IsParameterOptional(parameter);

                // One Expression object is reused for every parameter, which is why its Text is
                // overwritten on each call.
                tempExpression.Text = valueExpr;

                string errorMessage;
                int errorCharStart;
                int errorCharEnd;
                PropertyObject rootObject = mParent.SelectedSteps.EditManager.EditContext.AsPropertyObject();

                // The mask is passed through to Validate and ValidateEvaluationType. An optional
                // parameter only adds a bit to it.
                int validateMask = 4;
                if (valueExprIsOptional)
                    validateMask |= 2;

                if (!tempExpression.Validate(rootObject, false, validateMask, out errorMessage, out errorCharStart, out errorCharEnd))
                    return false;

                PropertyObject[] enumValues;
                if (parameter.EnumValuesAccessor.TryGetValue(out enumValues)
                    && tempExpression.ValidateEvaluationType(validEvaluationTypes, enumValues, rootObject, validateMask, out errorMessage, out errorCharStart, out errorCharEnd) != TSError.TS_Err_NoError)
                    return false;
            }

            for (int elemIter = 0; elemIter < parameter.Elements.Count; ++elemIter)
            {
                if (!IsParameterValid(parameter.Elements[elemIter], tempExpression))
                    return false;
            }

            return true;
        }

        private bool ReturnsCallableObject(int callIndex)
        {
            bool returnsCallableObject;
            return (callIndex < mParent.SelectedModules.Calls.Count) && mParent.SelectedModules.Calls[callIndex].ReturnsCallableObjectAccessor.TryGetValue(out returnsCallableObject) && returnsCallableObject == true;
        }

        /// <summary>
        /// True when the type that the call returns has at least one member. Index -1 means the
        /// module's own class, and it uses fromType 0. Any index at or beyond the step count
        /// returns false.
        /// </summary>
        private bool ReturnsCommonCallableObject(int callIndex)
        {
            if (callIndex >= mParent.SelectedModules.Calls.Count)
                return false;

            string nextClassName;
            DotNetAssemblyInfo nextAssemblyInfo = null;
            bool hasValue = false;
            if (callIndex == -1)
            {
                hasValue = mParent.SelectedModules.ClassNameAccessor.TryGetValue(out nextClassName) && !string.IsNullOrEmpty(nextClassName) && mParent.ResolvedAssemblyAccessor.TryGetValue(out nextAssemblyInfo);
            }
            else
            {
                hasValue = mParent.SelectedModules.Calls[callIndex].ClassNameForNextCallAccessor.TryGetValue(out nextClassName) && !string.IsNullOrEmpty(nextClassName) &&
                    mParent.SelectedModules.Calls[callIndex].AssemblyForNextCallAccessor.TryGetValue(out nextAssemblyInfo);
            }

            if (hasValue)
            {
                string[] typeList = null;
                string[] assemblyNameList = null;
                int fromType = 0;
                if (callIndex >= 0)
                    fromType = 1;

                // GetMemberNames can throw a COMException here. As in GenerateMemberList, it is
                // caught, and the type then counts as having no members.
                try
                {
                    mParent.DotNetAdapter.GetMemberNames(nextAssemblyInfo.AssemblyLocation, nextAssemblyInfo.AssemblyName, nextClassName, fromType, out typeList, out assemblyNameList);
                    hasValue = typeList.Length > 0;
                }
                catch (COMException)
                {
                    hasValue = false;
                }
            }

            return hasValue;
        }

        private void MarkTextAsInvalid(int startingIndex)
        {
            MarkTextAsInvalid(startingIndex, mInvocationRichTextBox.CallText.Length - startingIndex);
        }

        private void MarkTextAsInvalid(int startingIndex, int length)
        {
            ColorText(startingIndex, length, TSShared.ThemeServices.UITheme.ErrorTextForegroundColor);
        }

        private void MarkTextAsValid(int startingIndex)
        {
            MarkTextAsValid(startingIndex, mInvocationRichTextBox.CallText.Length - startingIndex);
        }

        private void MarkTextAsValid(int startingIndex, int length)
        {
            ColorText(startingIndex, length, Color.Black);
        }

        /// <summary>
        /// Colours a range of text by selecting it, then restores the user's selection. The range
        /// is clamped to the text: a start of -1 (a "separator" before call 0) becomes 0, and a
        /// length past the end is shortened. For example, with text length 5, a start of 3 and a
        /// length of 10 gives a length of 2.
        /// </summary>
        private void ColorText(int startingIndex, int length, Color color)
        {
            int origSelectionStart = mInvocationRichTextBox.SelectionStart;
            int origSelectionLength = mInvocationRichTextBox.SelectionLength;

            // Don't assume that parameters will already be valid until the user modifies them because things like paste can bypass the
            // key strokes.  Instead, just assume the parameters on the right will be valid and revalidate all the parameters whenever
            // the text in the invocation box changes.
            if (startingIndex < 0)
                startingIndex = 0;
            if (startingIndex + length > mInvocationRichTextBox.CallText.Length)
                length = mInvocationRichTextBox.CallText.Length - startingIndex;

            // UpdatingSelection stops the temporary selection from being taken as a caret move,
            // and SettingText stops the colour change from being taken as typing.
            using (new UpdatingSelection(this))
            {
                mInvocationRichTextBox.Select(startingIndex, length);
                using (new SettingText(this))
                    mInvocationRichTextBox.SelectionColor = color;

                mInvocationRichTextBox.DeselectAll();      // Always de-select because this method messes up the selection
                mInvocationRichTextBox.Select(origSelectionStart, origSelectionLength);
            }
        }

        #endregion Validation

        #region Call Navigation

        public void SelectCall(int callIndex, bool dontShowMemberList)
        {
            SelectCallFromCallIndex(callIndex, -1, true, dontShowMemberList, SplitTextIntoCalls());
        }

        /// <summary>
        /// Selects a call and a parameter and moves the separator bounds used to place the member
        /// list. An index past the parsed calls selects the "add call" position at the end of the
        /// text. An empty text selects call 0, with the separator bounds -1 and 0.
        /// </summary>
        private void SelectCallFromCallIndex(int callIndex, int paramIndex, bool setCaretToEndOfCall, bool dontShowMemberList, List<DotNetCallTextItem> calls)
        {
            using (new DontShowOrHideMemberList(this, dontShowMemberList))
            {
                if (calls.Count == 0)
                {
                    mSelectedCallStartingSeparatorCharIndex = -1;
                    mSelectedCallEndingSeparatorCharIndex = 0;

                    if (SelectedCallIndex != 0)
                        SelectedCallIndex = 0;
                }
                else if (callIndex >= calls.Count)     // We're over the number of valid calls and flagged as over to the plus sign, select the plus sign
                {
                    // This assumes the text ends with the "." that the "add call" position starts
                    // from.
                    mSelectedCallStartingSeparatorCharIndex = mInvocationRichTextBox.CallText.Length - 1;
                    mSelectedCallEndingSeparatorCharIndex = mSelectedCallStartingSeparatorCharIndex + 1;

                    if (SelectedCallIndex != calls.Count)
                        SelectedCallIndex = calls.Count;
                }
                else
                {
                    // In "A.B" with call 1 selected, the starting separator is at 1 and the ending
                    // separator is at 3, which is one past "B".
                    mSelectedCallStartingSeparatorCharIndex = calls[callIndex].StartingCharIndex - 1;
                    mSelectedCallEndingSeparatorCharIndex = calls[callIndex].StartingCharIndex + calls[callIndex].Text.Length;

                    if (SelectedCallIndex != callIndex)
                        SelectedCallIndex = callIndex;
                }

                // Select parameter after setting call so if a call is changed when the parameter is changed, it will
                // have done the appropriate call modification first.

                // Need to always reset because the selected call can change even when the selected parameter remains
                // the same (at the setter of SelectedCallIndex, we call SelectedParameterIndex to clear the selected parameter
                // because we've selected a new call).
                if (SelectedParameterIndex != paramIndex)
                {
                    if (calls.Count == 0 || SelectedCallIndex == calls.Count)
                    {
                        // Also clear the parameter index since we don't want to bold the parameter for the plus sign
                        SelectedParameterIndex = -1;
                    }
                    else
                        SelectedParameterIndex = paramIndex;
                }

                MakeSelectedCallBold(calls);

                if (!dontShowMemberList)
                    ShowMemberListBoxIfValid();

                if (setCaretToEndOfCall)
                {
                    if (SelectedCallIndex < calls.Count)
                    {
                        DotNetCallTextItem call = calls[SelectedCallIndex];
                        int newCharIndex = call.StartingCharIndex + call.Text.Length;
                        mInvocationRichTextBox.Select(newCharIndex, 0);
                    }
                    else
                        mInvocationRichTextBox.Select(mInvocationRichTextBox.CallText.Length, 0);
                }
            }
        }

        /// <summary>
        /// Bolds the member name of the selected call, the selected parameter, and any text after
        /// the last parameter (for example the closing bracket). The parameter list between them
        /// stays regular. Indices outside 0 to calls.Count are ignored, and at calls.Count only the
        /// existing bold is cleared.
        /// </summary>
        private void MakeSelectedCallBold(List<DotNetCallTextItem> calls)
        {
            if (mInvocationRichTextBox.ShowUnspecifiedValue)
                return;

            if (SelectedCallIndex < 0 || SelectedCallIndex > calls.Count)
                return;

            // Save the original selection so we can restore it at the end
            int originalSelectionStart = mInvocationRichTextBox.SelectionStart;
            int originalSelectionLength = mInvocationRichTextBox.SelectionLength;

            // Also, clear any selected parameter bold's
            ClearAllBold();

            if (SelectedCallIndex < calls.Count)
            {
                DotNetCallTextItem call = calls[SelectedCallIndex];
                int startIndex = call.StartingCharIndex;
                int length = call.Text.Length;
                // For "B(x)", the bold name covers "B(", that is up to the first parameter's
                // start, so the opening bracket is bold too.
                if (call.Parameters != null && call.Parameters.Count > 0)
                    length = call.Parameters[0].StartingCharIndex - startIndex;

                BoldenText(startIndex, length);

                if (call.Parameters != null && SelectedParameterIndex >= 0 && SelectedParameterIndex < call.Parameters.Count)
                {
                    startIndex = call.Parameters[SelectedParameterIndex].StartingCharIndex;
                    length = call.Parameters[SelectedParameterIndex].Text.Length;

                    BoldenText(startIndex, length);
                }

                if (call.Parameters != null && call.Parameters.Count > 0)
                {
                    startIndex = call.Parameters[call.Parameters.Count - 1].StartingCharIndex + call.Parameters[call.Parameters.Count - 1].Text.Length;
                    length = call.StartingCharIndex + call.Text.Length - startIndex;            // This could equal zero in which case this call does nothing

                    BoldenText(startIndex, length);
                }
            }

            // Restore the original selection
            using (new UpdatingSelection(this))
                mInvocationRichTextBox.Select(originalSelectionStart, originalSelectionLength);

            // Mark invalid calls as invalid again, because the clear bold always marks them as valid, and do so after setting 
            // ShowMemberListBoxIfValid invalidities are marked because that call invokes validation already.
            if (mMemberListBox.Visible)
                ShowMemberListBoxIfValid();
            else
                UpdateCallValidities(calls);
        }

        /// <summary>
        /// Resets the text to the stored point size as well as removing bold. mFontSizeInPoints is
        /// captured once, in Initialize.
        /// </summary>
        private void ClearAllBold()
        {
            using (new UpdatingSelection(this))
            {
                mInvocationRichTextBox.SelectAllCallText();
                using (new SettingText(this))
                {
                    // Reset the font size back to its default to keep the font size the same.

                    if (mInvocationRichTextBox.SelectionFont != null && mInvocationRichTextBox.SelectionFont.SizeInPoints != mFontSizeInPoints)
                        mInvocationRichTextBox.SelectionFont = new Font(mInvocationRichTextBox.SelectionFont.FontFamily, mFontSizeInPoints);

                    // Also, clear any bold.

                    mInvocationRichTextBox.SelectionFont = new Font(mInvocationRichTextBox.Font, FontStyle.Regular);
                }
                mInvocationRichTextBox.DeselectAll();
            }
        }

        private void BoldenText(int startIndex, int length)
        {
            using (new UpdatingSelection(this))
            {
                mInvocationRichTextBox.Select(startIndex, length);
                using (new SettingText(this))
                {
					if (mInvocationRichTextBox.SelectionFont != null)
						mInvocationRichTextBox.SelectionFont = new Font(mInvocationRichTextBox.SelectionFont, FontStyle.Bold);
                }
                mInvocationRichTextBox.DeselectAll();
            }
        }

        /// <summary>
        /// Every call before the first invalid call counts as valid. A call after it is never
        /// valid, even if its own data would be.
        /// </summary>
        private bool IsCallValid(int callIndex)
        {
            return mFirstInvalidCallIndex == -1 || callIndex < mFirstInvalidCallIndex;
        }

        /// <summary>
        /// A call counts as modified when its text no longer matches the step's signature, from the
        /// first "-" onwards trimmed off. Past the step's call count, only non-empty text at an
        /// index of at least CountMax counts. If the signature cannot be read for every selected
        /// step, callName stays null and the call counts as modified only when the text has fewer
        /// calls than callIndex + 1.
        /// </summary>
        private bool IsCallModified(int callIndex, List<DotNetCallTextItem> calls)
        {
            // The call is modified if the user added a new call or the call text differs from the formatted call name.
            if (callIndex >= mParent.SelectedModules.Calls.Count)
            {
                if (callIndex >= calls.Count || string.IsNullOrEmpty(calls[callIndex].Text))
                    return false;

                return mParent.SelectedModules.Calls.CountMax <= callIndex;
            }

            string callName = null;
            if (mParent.SelectedModules.Calls[callIndex].ClassNameAccessor.HasCommonValue && mParent.SelectedModules.Calls[callIndex].MemberTypeAccessor.HasCommonValue && mParent.SelectedModules.Calls[callIndex].SignatureAccessor.TryGetValue(out callName))
            {
                string[] signatureList = callName.Split('-');
                callName = signatureList[0];
                callName = callName.Trim();
            }
            return (calls.Count <= callIndex) || (callName != null && callName != calls[callIndex].Text);
        }

        /// <summary>
        /// Selects the first member whose display name starts with the text. When no member
        /// matches, it drops the last character and tries again, so "GetX" can still select
        /// "GetValue" through "Get". As soon as a second match is seen it returns false, leaving
        /// the first match selected.
        /// </summary>
        private bool SelectClosestMatchInListBox(string textToMatch)
        {
            bool foundMatch = false;

            // Select visible items first
            for (int itemIndex = 0; itemIndex < mMemberListBox.Items.Count; ++itemIndex)
            {
                if ((mMemberListBox.Items[itemIndex] as DotNetListBoxItem).ListBoxDisplayName.StartsWith(textToMatch, StringComparison.Ordinal))
                {
                    if (foundMatch)     // We've already found a match, no need to select anything.
                        return false;

                    mMemberListBox.SelectedIndex = itemIndex;
                    foundMatch = true;

                    //put the selected item in the middle of the visible list
                    int itemsVisible = mMemberListBox.Height / mMemberListBox.ItemHeight;
                    // This keeps the selection near the middle. For example, a height of 150 with
                    // items 15 high gives 10 visible items, so the top index becomes the selected
                    // index minus 4, but never less than 0.
                    mMemberListBox.TopIndex = Math.Max(0, mMemberListBox.SelectedIndex - (itemsVisible - 2) / 2);
                }
            }

            if (foundMatch)
                return true;

            // Try a smaller match, remove the last character and try again (this is the same as searching whole words first
            // and then smaller words because searching only will match full words).
            if (textToMatch.Length == 0)
                return false;
            else
                return SelectClosestMatchInListBox(textToMatch.Substring(0, textToMatch.Length - 1));
        }

        /// <summary>
        /// Commits a member chosen from the list into the selected call.
        /// </summary>
        private bool SetCurrentCall(DotNetListBoxItem callItem)
        {
            return SetCall(callItem, SelectedCallIndex, true);
        }

        /// <summary>
        /// Writes the chosen member into a call in one combined operation, then rebuilds the text
        /// and reselects the call. A null item is treated as success, because a double-click can
        /// land when no item exists.
        /// </summary>
        private bool SetCall(DotNetListBoxItem callItem, int callIndex, bool setCaretToEndOfCall)
        {
            // If the user double clicked before word wrap on the member list setting, there may not be an item to select
            if (callItem == null)
                return true;

            // The pending typed-text commit is dropped so the timer cannot overwrite the chosen
            // member afterwards.
            mUserChangeTimer.Stop();

            DotNetCallCombinedInvokerParams combinedParams = new DotNetCallCombinedInvokerParams();

            // If a call is being added at the end, we have to add it first in case the new element requires further initialization
            // that will cause other elements to be added as well.
            if (callIndex == mParent.SelectedModules.Calls.Count)
            {
                // We don't want to remember previously removed elements anymore because we may have passed over a change that
                // is no longer compatible.
                if (mParent.SelectedModules.Calls.CountMax > mParent.SelectedModules.Calls.Count)
                    combinedParams.RemoveAllCallsAfterIndex = callIndex - 1;

                combinedParams.NumCallsToAdd = 1;
                combinedParams.CallsToAddIndex = callIndex;
            }

            combinedParams.PrototypesToLoad.Add(new DotNetLoadPrototypeFromSignatureSingleCallParams(callIndex, callItem.Signature, false, 1, mParent.Translator));

            // Commit the actual property change
            bool commitSucceeded;
            using (new ModifyingStep(this))
                commitSucceeded = mParent.SelectedModules.Calls.CombinedOperationsInvoker.Invoke(this, combinedParams);

            EndSeriesEdit();

            // The saved keystroke state describes the text from before this change. Keeping it
            // would make the next TextChanged compare against stale text.
            mKeyStrokeInfo = null;      // This needs to be regenerated because the call text has changed a lot.
            mParent.SelectedModules.Calls.ClearCachedData();
            if (callIndex == SelectedCallIndex)
                OnSelectedCallChanged(this, new EventArgs());
            // The event fires whether or not the commit succeeded, with callIndex as the count
            // from before the change.
            OnNumValidCallsIncreased(this, new DotNetNumCallsIncreasedEventArgs(callIndex));

            // Need to update the text to reflect the new Signature and to reflect the fact that the call may have multiple
            // parameters set to sub calls, etc.  The second RefreshContents is known to be extremely inefficient because
            // it is recomplete regenerating the call text, but this is the only way to ensure that this control reflects the
            // right state.
            using (new UpdatingSelection(this))
                RefreshContents();

            // RefreshContents clears the selection so we need to reset it.
            SelectCallFromCallIndex(callIndex, -1, setCaretToEndOfCall, true, SplitTextIntoCalls());

            // Clear in cases where the call isn't actually committed due to an error or the one failing to commit so we don't
            // auto add anymore when committing all, etc..
            if (callIndex == SelectedCallIndex)
                mCurrentCallHasBeenEdited = false;

            // The call has been committed, it can no longer be adding "."'s because it is valid.
            mNewlyAddedCallIndex = -1;

            return commitSucceeded;
        }        

        /// <summary>
        /// Revalidates first, because whether the list may be shown depends on the previous call
        /// being valid and returning a type with members. Call 0 can always show the list.
        /// </summary>
        private void ShowMemberListBoxIfValid()
        {
            UpdateCallValidities(SplitTextIntoCalls());

            if (!mDontShowOrHideMemberList && !mInvocationRichTextBox.ReadOnly && mMemberListBox.Items.Count > 0)
            {
                // Only show the member list box if the preceding call is valid and returns something that is callable.  Don't
                // show the dropdown if no item is specified for the step either.  Can be marked valid or invalid since the call
                // is always invalid but in the plus sign area.
                if (SelectedCallIndex == 0 || (IsCallValid(SelectedCallIndex - 1) && ReturnsCommonCallableObject(SelectedCallIndex - 1)))
                {
                    UpdateMemberListBoxLocation();
                    mPopupContainer.Show();
                }
                else
                {
                    HideMemberListBox();
                    if (mMemberListBox.Visible)
                        UpdateMemberListBoxLocation();
                }
            }
            else
            {
                HideMemberListBox();
                if (mMemberListBox.Visible)
                    UpdateMemberListBoxLocation();
            }
        }

        private void UpdateMemberListBoxLocation()
        {
            // The popup's left edge is aligned with the first character after the selected call's
            // separator. Its top is aligned with this control's top, and the height of this
            // control is used for the placement below it.
            Point callStartPoint = mInvocationRichTextBox.PointToScreen(new Point(mInvocationRichTextBox.GetPositionFromCharIndex(mSelectedCallStartingSeparatorCharIndex + 1).X, 0));
            callStartPoint.Y = PointToScreen(new Point(0, 0)).Y;
            Point callStartBottomLeft = new Point(callStartPoint.X, callStartPoint.Y + Height);
            Point callStartTopLeft = new Point(callStartPoint.X, callStartPoint.Y);

            mPopupContainer.SetLocation(callStartBottomLeft, callStartTopLeft);
        }


        private void HideMemberListBox()
        {
            if (!mDontShowOrHideMemberList)
                mPopupContainer.Hide();
        }

        /// <summary>
        /// Resets all editing state for a new step selection. The text is cleared under SettingText
        /// so the clearing is not taken as a user edit that empties the step.
        /// </summary>
        public void Clear()
        {
            mKeyStrokeInfo = null;
            mRemovedCalls.Clear();

            mMemberListBox.Items.Clear();

            using (new SettingText(this))
                mInvocationRichTextBox.Clear();

            mSelectedCallStartingSeparatorCharIndex = -1;
            mSelectedCallEndingSeparatorCharIndex = 0;
            mNewlyAddedCallIndex = -1;
            mFirstInvalidCallIndex = -1;
            mDoNotSetDirectlySelectedCallIndex = 0;

            mNewlyRemovedCallIndices.Clear();
            mCurrentCallHasBeenEdited = false;
        }
        #endregion

        #region Member List

        public void PopulateMemberListBox(bool updateCallValidities)
        {
            PopulateMemberListBox(updateCallValidities, SelectedCallIndex);
        }

        /// <summary>
        /// Fills the list with the members of the type returned by the call before callIndex, or
        /// with the module class for call 0. An empty result hides the list even when hiding is
        /// currently suppressed.
        /// </summary>
        public void PopulateMemberListBox(bool updateCallValidities, int callIndex)
        {
            mMemberListBox.Items.Clear();
            if(updateCallValidities)
                UpdateCallValidities(SplitTextIntoCalls());

            List<DotNetListBoxItem> memberItems = GenerateMemberList(callIndex);

            if (memberItems.Count == 0)
            {
                using (new DontShowOrHideMemberList(this, false))
                    HideMemberListBox();
            }
            else
            {
                foreach (DotNetListBoxItem item in memberItems)
                    mMemberListBox.Items.Add(item);

                ResizeMemberListToFitText();
            }
        }

        /// <summary>
        /// A COMException while reading the previous call returns an empty list. Member names come
        /// from the adapter together with their assembly names, matched by index.
        /// </summary>
        private List<DotNetListBoxItem> GenerateMemberList(int callIndex)
        {
            List<DotNetListBoxItem> result = new List<DotNetListBoxItem>();

            DotNetAssemblyInfo prevAssemblyInfo = null;

            try
            {
                if (callIndex > 0)
                    prevAssemblyInfo = mParent.SelectedModules.Calls[callIndex - 1].AssemblyForNextCallAccessor.Value as DotNetAssemblyInfo;
                else
                    prevAssemblyInfo = mParent.ResolvedAssemblyAccessor.Value as DotNetAssemblyInfo;
            }
            catch (COMException)
            {
                return result;
            }

            if (prevAssemblyInfo != null && !string.IsNullOrEmpty(prevAssemblyInfo.AssemblyName))
            {
                string prevClassName = "";
                if (callIndex > 0)
                    prevClassName = mParent.SelectedModules.Calls[callIndex - 1].ClassNameForNextCallAccessor.Value as string;
                else
                    prevClassName = mParent.SelectedModules.ClassNameAccessor.Value as string;

                if (!string.IsNullOrEmpty(prevClassName))
                {
                    string[] typeList = null;
                    string[] assemblyNameList = null;

                    bool success = false;
                    try
                    {
                        int fromType = 0;
                        // fromType is 0 only for the module class (call 0), the same rule
                        // ReturnsCommonCallableObject uses for index -1.
                        if (callIndex != 0)
                            fromType = 1;

                        mParent.DotNetAdapter.GetMemberNames(prevAssemblyInfo.AssemblyLocation, prevAssemblyInfo.AssemblyName, prevClassName, fromType, out typeList, out assemblyNameList);
                        success = true;
                    }
                    catch (COMException)
                    {
                        // It's ok, just retain the prior values...
                    }

                    if (success)
                    {
                        for (int iter = 0; iter < typeList.Length; ++iter)
                            result.Add(new DotNetListBoxItem(typeList[iter], assemblyNameList[iter]));
                    }
                }
            }

            return result;
        }

        private void ResizeMemberListToFitText()
        {
            if (mMemberListBox.Items.Count > 0)
            {
                using (mMemberListBox.CreateGraphics())
                {
                    float itemWidth = 0;
                    float totalHeight = 0;

                    for (int iter = 0; iter < mMemberListBox.Items.Count; ++iter)
                    {
                        float itemWidthForItem = TextRenderer.MeasureText(mMemberListBox.Items[iter].ToString(), mMemberListBox.Font).Width;
                        if (itemWidthForItem > itemWidth)
                            itemWidth = itemWidthForItem;

                        totalHeight += mMemberListBox.GetItemHeight(iter);
                    }

                    // The width allows for the widest item, both frame borders and a vertical
                    // scroll bar. The padded border metric is added twice to each dimension.
                    mPopupContainer.Width = (int)(itemWidth + SystemInformation.FrameBorderSize.Width * 2 + SystemInformation.VerticalScrollBarWidth);
                    mPopupContainer.Height = (int)(totalHeight + SystemInformation.FrameBorderSize.Height * 2);
                    int paddingForDownControlButton = 2 * Win32Interop.WindowsFunction.GetSystemMetrics(Win32Interop.WindowsFunction.SystemMetric.SM_CXPADDEDBORDER);
                    mPopupContainer.Width += paddingForDownControlButton;
                    mPopupContainer.Height += paddingForDownControlButton;
                }
            }

            // When the list is already visible it is shown again, so the new size and position
            // take effect at once.
            if (mMemberListBox.Visible)
                ShowMemberListBoxIfValid();
        }

        #endregion Member List

        #region Call Text Parsing

        private List<DotNetCallTextItem> SplitTextIntoCalls()
        {
            bool isValidCallText;
            return SplitTextIntoCalls(out isValidCallText);
        }

        /// <summary>
        /// Parses the call text into calls and their parameters, splitting on "." only outside
        /// brackets and on "," only directly inside the outermost "(" or "[". For "A.B(x, y).C" the
        /// calls are "A" at 0, "B(x, y)" at 2 with parameters "x" at 4 and " y" at 6, and "C" at
        /// 10. Parameter text keeps its leading blanks because the start indices have to line up
        /// with the rich text box. A trailing "." produces a final call with empty text whose start
        /// equals the text length. Empty text returns an empty list. Unbalanced brackets and an
        /// empty call before a separator set isValidCallText to false but still return a list.
        /// </summary>
        private List<DotNetCallTextItem> SplitTextIntoCalls(out bool isValidCallText)
        {
            string callText = mInvocationRichTextBox.CallText;

            // Reuse the last result while the text is unchanged
            if (mCachedCallList.callText == callText)
            {
                isValidCallText = mCachedCallList.textIsValid;
                return mCachedCallList.callList;
            }

            isValidCallText = true;
            List<DotNetCallTextItem> calls = new List<DotNetCallTextItem>();
            List<DotNetParameterTextItem> parameters = new List<DotNetParameterTextItem>();
            Stack<char> openBrackets = new Stack<char>();
            int callStartIndex = 0;
            int paramStartIndex = -1;

            for (int charIndex = 0; charIndex < callText.Length; ++charIndex)
            {
                char currentChar = callText[charIndex];

                switch (currentChar)
                {
                    case '(':
                    case '<':
                    case '[':
                        openBrackets.Push(currentChar);
                        // Only the outermost bracket opens a parameter list, so nested brackets
                        // such as "F(G(a, b))" give "F" one parameter, "G(a, b)". A "<" never
                        // starts a parameter, so generic arguments are never split into
                        // parameters.
                        if (openBrackets.Count == 1 && currentChar != '<')
                            paramStartIndex = charIndex + 1;
                        break;

                    case ')':
                    case '>':
                    case ']':
                        {
                            char expectedOpen = '(';
                            if (currentChar == ']')
                                expectedOpen = '[';
                            else if (currentChar == '>')
                                expectedOpen = '<';

                            // Pop runs only when the stack is not empty, because the || stops
                            // evaluation first. A mismatched closer still consumes the open
                            // bracket, so the parse carries on with the rest of the text rather
                            // than stopping.
                            if (openBrackets.Count == 0 || openBrackets.Pop() != expectedOpen)
                                isValidCallText = false;
                            else if (currentChar != '>' && openBrackets.Count == 0 && charIndex > paramStartIndex)
                                parameters.Add(new DotNetParameterTextItem(callText.Substring(paramStartIndex, charIndex - paramStartIndex), paramStartIndex));
                            break;
                        }

                    case '.':
                        // A "." inside brackets, such as in "F(x.y)", belongs to the parameter and
                        // is not treated as a call separator.
                        if (openBrackets.Count == 0)
                        {
                            // A separator directly after another separator (or at the start) leaves an empty call
                            if (charIndex - callStartIndex <= 0)
                                isValidCallText = false;

                            calls.Add(new DotNetCallTextItem(callText.Substring(callStartIndex, charIndex - callStartIndex), callStartIndex, parameters));
                            callStartIndex = charIndex + 1;
                            parameters = new List<DotNetParameterTextItem>();
                        }
                        break;

                    case ',':
                        // Commas are split only when the innermost open bracket is the outermost
                        // one, so "F(G(a, b), c)" yields the two parameters "G(a, b)" and " c".
                        if (openBrackets.Count == 1 && (openBrackets.Peek() == '(' || openBrackets.Peek() == '['))
                        {
                            parameters.Add(new DotNetParameterTextItem(callText.Substring(paramStartIndex, charIndex - paramStartIndex), paramStartIndex));
                            paramStartIndex = charIndex + 1;
                        }
                        break;
                }

                // The last call is closed when the final character is reached rather than after
                // the loop, so an empty string adds no call at all.
                if (charIndex == callText.Length - 1)
                {
                    if (openBrackets.Count != 0)
                        isValidCallText = false;

                    string lastCallText = "";
                    if (callStartIndex < callText.Length)
                        lastCallText = callText.Substring(callStartIndex, callText.Length - callStartIndex);

                    // Keep a parameter that has not been closed yet
                    if (openBrackets.Count > 0 && openBrackets.Pop() != '<' && paramStartIndex <= charIndex)
                        parameters.Add(new DotNetParameterTextItem(callText.Substring(paramStartIndex, callText.Length - paramStartIndex), paramStartIndex));

                    calls.Add(new DotNetCallTextItem(lastCallText, callStartIndex, parameters));
                }
            }

            // The cache is filled even when the text is invalid, and the validity flag is stored
            // with it so that the overload without the out parameter and the one with it stay
            // consistent.
            mCachedCallList.callText = callText;
            mCachedCallList.callList = calls;
            mCachedCallList.textIsValid = isValidCallText;

            return calls;
        }

        #endregion Call Text Parsing

        #region Eventing

        /// <summary>
        /// Tab and Return accept the highlighted member only while the list is visible. Otherwise
        /// they go on to the base class. Escape hides the list and suppresses reopening it until
        /// another call is selected.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Listen to the enter key in case the user hits enter with the member box up and wants to complete that edit.
            // The tab key gets handled by the base class, so handle the tab here because we consider a tab to be a completion.
            if (keyData == Keys.Tab || keyData == Keys.Return)
            {
                if (mMemberListBox.Visible)
                {
                    if (mMemberListBox.SelectedItem != null)
                        SetCurrentCall(mMemberListBox.SelectedItem as DotNetListBoxItem);

                    HideMemberListBox();

                    return true;
                }
            }

            if (keyData == Keys.Escape && mMemberListBox.Visible)
            {
                HideMemberListBox();
                mEscapePressedInCurrentCall = true;
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Shows the help text of the call under the mouse pointer. Any exception from reading the
        /// help string results in no tooltip, rather than an error.
        /// </summary>
        private bool mCallToolTip_QueryHasToolTip(Point location, out Rectangle areaToFit, out string tipText, out TSToolTip.TSToolTipFlags toolTipFlags)
        {
            tipText = string.Empty;

            if (!mInvocationRichTextBox.ShowUnspecifiedValue)
            {
                try
                {
                    // Show the help text of the member under the cursor
                    Point cursorLocation = mInvocationRichTextBox.PointToClient(Cursor.Position);
                    int callIndex;
                    int paramIndex;
                    GetCallAndParamIndicesFromCharIndex(mInvocationRichTextBox.GetCharIndexFromPosition(cursorLocation), SplitTextIntoCalls(), out callIndex, out paramIndex);

                    if (callIndex >= 0 && callIndex < mParent.SelectedModules.Calls.Count)
                    {
                        tipText = mParent.SelectedModules.Calls[callIndex].MemberHelpStringAccessor.Value as string;
                        if (!string.IsNullOrEmpty(tipText))
                            tipText = tipText.Trim();
                    }

                    areaToFit = new Rectangle(new Point(0, 0), mInvocationRichTextBox.Size);
                    toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
                    return !string.IsNullOrEmpty(tipText);
                }
                catch (Exception)
                {
                    // No tooltip if the member help can't be retrieved
                }
            }

            areaToFit = new Rectangle();
            toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
            return false;
        }

        /// <summary>
        /// Changes made by this control itself are ignored. A read-only box cannot be typed into,
        /// so only the call selection is updated there. Otherwise any pending keystroke is
        /// processed first, and if that already set the selection it is not set a second time.
        /// </summary>
        private void mInvocationRichTextBox_SelectionChanged(object sender, EventArgs e)
        {
            if (!mUpdatingSelection && !mSettingText)
            {
                // Selection can change either from move in list box.  In this case, the text will not have changed.
                if (mInvocationRichTextBox.ReadOnly)
                {
                    UpdateCallSelection();
                }
                else
                {
                    bool updatedCallSelection;
                    UpdateBasedOnKeyStroke(out updatedCallSelection);

                    if (!updatedCallSelection)
                        UpdateCallSelection();
                }
            }
        }

        private void UpdateCallSelection()
        {
            // A range selection keeps the current call, so dragging across several calls does not
            // change the selected call.
            if (mInvocationRichTextBox.SelectionLength == 0)
            {
                List<DotNetCallTextItem> calls = SplitTextIntoCalls();

                int callIndex;
                int paramIndex;
                GetCallAndParamIndicesFromCharIndex(mInvocationRichTextBox.SelectionStart, calls, out callIndex, out paramIndex);

                if (callIndex != SelectedCallIndex || paramIndex != SelectedParameterIndex)
                    SelectCallFromCallIndex(callIndex, paramIndex, false, true, calls);
            }
        }

        private void mMemberListBox_VisibleChanged(object sender, EventArgs e)
        {
            if (mMemberListBox.Visible)
                SelectClosestMatchInListBox(CurrentCallText);
        }

        private void mInvocationRichTextBox_Enter(object sender, EventArgs e)
        {
            UpdateCallSelection();

            if (!mMemberListBox.Visible)
                PopulateMemberListBox(true);

            if (string.IsNullOrEmpty(CurrentCallText) || !IsCallValid(SelectedCallIndex))
                ShowMemberListBoxIfValid();
        }

        private void mInvocationRichTextBox_Leave(object sender, EventArgs e)
        {
            if (!mPopupContainer.Focused)
                CleanupWhenLostFocus();
        }

        private void mMemberListBox_Leave(object sender, EventArgs e)
        {
            if (!mInvocationRichTextBox.Focused)
                CleanupWhenLostFocus();
        }

        /// <summary>
        /// Saves the text, calls, selection and member list state from before the key takes effect.
        /// UpdateBasedOnKeyStroke compares this saved state with the text afterwards to work out
        /// which calls were removed or added. Keystrokes with only Control, Shift or Alt are not
        /// saved.
        /// </summary>
        private void mInvocationRichTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Control or Shift keys don't change anything, but they can cause things to appear
            // changed since the combination of Control key and a letter is a command to the edit control
            // (for example, Control-C means "copy").
            if (e.KeyCode != Keys.ControlKey && e.KeyCode != Keys.ShiftKey && e.KeyCode != Keys.Alt)
            {
                KeyStrokeInfo keyStrokeInfo = new KeyStrokeInfo();

                keyStrokeInfo.stateBeforeKeyStroke.text = mInvocationRichTextBox.CallText;
                keyStrokeInfo.stateBeforeKeyStroke.calls = SplitTextIntoCalls();
                keyStrokeInfo.stateBeforeKeyStroke.selectedCallIndex = SelectedCallIndex;
                keyStrokeInfo.stateBeforeKeyStroke.selectionStart = mInvocationRichTextBox.SelectionStart;
                keyStrokeInfo.stateBeforeKeyStroke.selectionLength = mInvocationRichTextBox.SelectionLength;
                keyStrokeInfo.previewKeyDownArgs = e;
                keyStrokeInfo.stateBeforeKeyStroke.isListBoxVisible = mMemberListBox.Visible;
                keyStrokeInfo.isPasteOperation = false;

                keyStrokeInfo.stateBeforeKeyStroke.selectedListBoxItem = mMemberListBox.SelectedItem as DotNetListBoxItem;

                mKeyStrokeInfo = keyStrokeInfo;
            }
        }

        private void mInvocationRichTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = false;
			Keys key = e.KeyCode;
			switch (key)
			{
				case Keys.Up:
					if (MemberListVisible)
					{
						if (mMemberListBox.SelectedIndex > 0)
							mMemberListBox.SelectedIndex--;

						e.Handled = true;
					}
					break;
				case Keys.Down:
					if (MemberListVisible)
					{
						if (mMemberListBox.SelectedIndex < mMemberListBox.Items.Count - 1)
							mMemberListBox.SelectedIndex++;
						e.Handled = true;
					}
					break;
				case Keys.Space:
					{
						// Ctrl+Space opens the list and, when exactly one member matches the typed
						// text, fills it in straight away. mControlSpacePressed lets KeyPress
						// swallow the space character that follows.
						if (e.KeyData == (Keys.Space | Keys.Control))
						{
							ShowMemberListBoxIfValid();

							if (SelectClosestMatchInListBox(CurrentCallText) && !mInvocationRichTextBox.ReadOnly)
							{
								//autofill the selected text in the listbox (if it's available)
								if (mMemberListBox.SelectedItem != null)
									SetCurrentCall(mMemberListBox.SelectedItem as DotNetListBoxItem);
							}

							mControlSpacePressed = true;
							mEscapePressedInCurrentCall = false;
							e.Handled = true;
						}
						break;
					}
				case Keys.End:
					{
						if (!e.Shift) //no holding shift
						{
							mInvocationRichTextBox.Select(mInvocationRichTextBox.CallText.Length, 0);
							e.Handled = true;
						}
					}
					break;
				case Keys.Next:
					{
						if (MemberListVisible)
						{
							int itemsVisible = mMemberListBox.Height / mMemberListBox.ItemHeight;
							// Page Down moves by one page minus one item. For example, with 10
							// visible items and the selection at 5, it moves to 14, but never past
							// the last item.
							mMemberListBox.SelectedIndex = Math.Min(mMemberListBox.SelectedIndex + itemsVisible - 1, mMemberListBox.Items.Count - 1);
							e.Handled = true;
						}
						else if (!e.Shift) //move to end (no holding shift)
						{
							mInvocationRichTextBox.Select(mInvocationRichTextBox.CallText.Length, 0);
							e.Handled = true;
						}
					}
					break;
				case Keys.Prior:
					{
						if (MemberListVisible)
						{
							int itemsVisible = mMemberListBox.Height / mMemberListBox.ItemHeight;
							mMemberListBox.SelectedIndex = Math.Max(mMemberListBox.SelectedIndex - itemsVisible + 1, 0);
							e.Handled = true;
						}
					}

					break;
				case Keys.Insert:
					{
						// Insert on its own is swallowed so the box never switches to overwrite
						// mode. Shifted or controlled Insert combinations still get through.
						if (e.KeyData == Keys.Insert)
							e.Handled = true;
					}
					break;
			}
		}

        void mInvocationRichTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This event is used to stop buggy behavior in the RichTextBox.  Don't keep track of keystrokes
            // that would just get swallowed because the text box is read-only.
            if (mKeyStrokeInfo != null)
                mKeyStrokeInfo.keyPressEventArgs = e;

            // The space from Ctrl+Space arrives as a separate KeyPress and would otherwise be
            // inserted into the text.
            if (e.KeyChar == ' ' && mControlSpacePressed)
            {
                e.Handled = true;
                mControlSpacePressed = false;
            }
        }

        // This method creates a list of calls that were removed to so we can determine which ones were removed.
        // Unfortunately, this logic does not catch when the user removes text from a parameter.  This is due to the
        // fact that we iterate through the calls and see which calls in the text box have not changed.  For example,
        // we consider call "field" and "fieldname" where a character is removed from a parameter to be the same.
        // So if a character is removed, it is impossible to determine which calls were removed.  This logic covers
        // the major cases where when you go through and remove certain calls such that you assume they were removed.
        // It also addresses the case where a character is added.
        private void UpdateBasedOnKeyStroke(out bool updatedCallSelection)
        {
            updatedCallSelection = false;
            if (mKeyStrokeInfo == null)
                return;

            UpdateBasedOnKeyStrokeData updateData = new UpdateBasedOnKeyStrokeData();
            updateData.KeyStrokeInfo = mKeyStrokeInfo;
            mKeyStrokeInfo = null;

            // An empty text clears every call in the step.
            if (string.IsNullOrEmpty(mInvocationRichTextBox.CallText))
            {
                bool success;
                using (new ModifyingStep(this))
                    success = mParent.SelectedModules.Calls.ClearInvoker.Invoke(this);

                if (success)
                    OnSelectedCallChanged(this, new EventArgs());

                return;
            }
            else if (updateData.KeyStrokeInfo.stateBeforeKeyStroke.text != mInvocationRichTextBox.CallText)
            {
                // Prevent a re-entrant problem where some mouse events end up underneath key strokes
                // causing the member list to get updated twice and DotNet to get called while the memory locations
                // are being freed up at the same time.  This results in us trying to read delete memory.
                using (new FreezeCommitIfModified(this))
                {
                    mNewlyRemovedCallIndices.Clear();

                    // The net number of characters inserted, counting a replaced selection as
                    // removed. For example, text "Foo.Bar" (7 characters) with 3 characters
                    // selected, typed over with one character, becomes 5 characters long: 5 - (7 -
                    // 3) = 1.
                    int charsDelta = mInvocationRichTextBox.CallText.Length - (updateData.KeyStrokeInfo.stateBeforeKeyStroke.text.Length - updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength);

                    string textAddedText = string.Empty;

                    if (charsDelta > 0)
                    {
                        textAddedText = mInvocationRichTextBox.CallText.Substring(updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart, charsDelta);

                        updateData.NumCallSeparatorsInInsertedText = GetNumCallSeparatorsInSelectedText(mInvocationRichTextBox.CallText, updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart, charsDelta);

                        // If the text is added in front replacing a selected call that isn't valid, pretend we're adding a call at the end
                        if (updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectedCallIndex == mParent.SelectedModules.Calls.Count && mParent.SelectedModules.Calls.Count > 0 &&
                            charsDelta > 0 && textAddedText.StartsWith(".", StringComparison.Ordinal) == false)
                        {
                            // This text change happens while no SettingText guard is active. The
                            // nested TextChanged finds the saved keystroke already cleared, so it
                            // does nothing.
                            mInvocationRichTextBox.CallText = mInvocationRichTextBox.CallText.Insert(updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart, ".");
                            textAddedText = "." + textAddedText;
                            updateData.NumCallSeparatorsInInsertedText++;
                            updateData.CallSeparatorWasPrepended = true;
                        }
                    }

                    bool callsHaveBeenChanged;

                    // If part of the string is getting removed 
                    if (updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength > 0)
                    {
                        // Deleting more prior calls than just one for a single parameter is a BAD IDEA
                        // if the data is kept in memory.  Upon saving and recalling we lose no data
                        // but we will retain our in memory state.  Will we be able to remember deleted
                        // calls?  Have to really determine the algorithm to use.  We don't know the existing
                        // prior calls because all text has been mangled.

                        updateData.NumCallSeparatorsInRemovedText = GetNumCallSeparatorsInSelectedText(updateData.KeyStrokeInfo.stateBeforeKeyStroke.text, updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart, updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength);
                        // Only a replaced selection can drop whole calls this way.
                        // Single-character deletions are handled by DidKeystrokeDeleteSeparator.
                        DetermineCallsToRemove(updateData);
                    }
                    else if (updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength == 0 && updateData.KeyStrokeInfo.previewKeyDownArgs != null)
                    {
                        // Determine whether the keystroke did a delete or backspace and the removed text contains a "."
                        // Then we should delete the logical parent.
                        int callIndexToDelete = -1;
                        if (DidKeystrokeDeleteSeparator(updateData, out callIndexToDelete))
                        {
                            updateData.CombinedParams.CallsToRemove.Add(callIndexToDelete);
                            updateData.NumCallSeparatorsInRemovedText = 1;
                        }
                    }

                    int numCallsRemoved = updateData.NumCallSeparatorsInRemovedText;
                    int numCallsAdded = updateData.NumCallSeparatorsInInsertedText;

                    updateData.Calls = SplitTextIntoCalls();

                    using (new FreezeValidityTracking(this))
                    {
						callsHaveBeenChanged = updateData.CombinedParams.CallsToRemove.Count > 0;
                        int insertionIndex;
                        int callIndexToSelect;
                        int callIndexIfAutoCompletionWasDone;

                        // Runs after the removals are collected, because the insertion index and
                        // the auto-completion decision depend on them.
                        callsHaveBeenChanged |= MarkCallsToAdd(updateData, out insertionIndex, out callIndexToSelect, out callIndexIfAutoCompletionWasDone);

                        // The text must have exactly the step's calls plus the added calls minus
                        // the removed ones. Any other count means the difference cannot be mapped
                        // call by call, so the whole selected call is committed and the step
                        // decides the result.
                        if (updateData.Calls.Count != (mParent.SelectedModules.Calls.Count + updateData.CombinedParams.NumCallsToAdd - updateData.CombinedParams.CallsToRemove.Count))
                        {
                            // Calls were dropped by typing in parameters for a call or even accidentally.  For example, say the user wants to type "Cos" but types
                            // "Co" first and gets "CompleteDataTypeObjTypeAppendableLine" as the name of the call, and the fails to disable auto complete,
                            // and tries to add "S", it is possible that it gets removed because undoing the change (removing "o") causes the command processor
                            // to remove us after the changes are made, and we should really refresh the contents.
                            StopTimerAndCommitText(true);
                        }
                        else
                        {
                            // User deleted from the middle or user replaced text.  Need to add calls after the ones
                            // we removed and do so after the calls have been finalized.  Don't want to commit the call you are currently
                            // typing because, for example, "Enum" is a valid command that gets converted to 
                            // "Enum.Parse(EnumType, String, IgnoreCase)", so the values of the last call 
                            // will get blow away whatever you are typing.
                            if (updateData.NumCallSeparatorsInRemovedText > 0 || updateData.NumCallSeparatorsInInsertedText > 0 || charsDelta > 1
                                || charsDelta < -1 || (mParent.SelectedModules.Calls.Count == 0 && charsDelta > 0))
                            {
                                CommitModifiedCalls(updateData, callIndexIfAutoCompletionWasDone);
                            }

                            // It is significantly more efficient to do it this way because if the call text is the same, we don't need
                            // to bind the values, etc.
                            if (updateData.CombinedParams.InvokeDataHasBeenSet)
                            {
                                // A pending timer commit would write text from before this
                                // operation, so it is flushed without changing the call count
                                // before the combined invoke.
                                if (mUserChangeTimer.Enabled)
                                    StopTimerAndCommitText(false);

                                EndSeriesEdit();

                                using (new ModifyingStep(this))
                                {
                                    mParent.SelectedModules.Calls.CombinedOperationsInvoker.Invoke(this, updateData.CombinedParams);
                                    mParent.SelectedModules.Calls.ClearCachedData();
                                }

                                UpdateAfterCombinedInvoke(updateData, callIndexToSelect, out updatedCallSelection);
                            }

                            // We only want to remember calls that were added for replacing text via "." auto completion.  Normally,
                            // we would just clear this list if we made any changes to the calls.  Afterwards, the call sticks around
                            // locally until the user types again.  In this case, however, when the user is just typing calls and not
                            // replacing text, the only thing that is necesarry is retaining new calls added due to "." auto completion.
                            if (numCallsAdded == 1)
                                mNewlyAddedCallIndex = insertionIndex;
                            else if (numCallsAdded > 0 || numCallsRemoved > 0)
                                mNewlyAddedCallIndex = -1;

                            // Remember the calls that we didn't activaly submit that we removed so when we setselected the index, we know which
                            // calls should not be submitted.
                            mNewlyRemovedCallIndices = updateData.CombinedParams.CallsToRemove;
                        }
                    }

                    // This runs after FreezeValidityTracking has been released, so the colouring
                    // reflects the step after the combined invoke.
                    UpdateCallValidities(updateData.Calls);

                    // Show the member list box if the call text isn't empty or the call isn't valid.  "Valid" for last call must mean
                    // that the call executed successfully and was valid.  For earlier calls, it just needs to be unmodified and 
                    // still exist.
                    if (callsHaveBeenChanged && !mMemberListBox.Visible)
                    {
                        if (string.IsNullOrEmpty(CurrentCallText) || !IsCallValid(SelectedCallIndex))
                            ShowMemberListBoxIfValid();
                    }
                }
            }

            /////////////////////////////////
            // Custom paste handling code. //
            /////////////////////////////////

            // Windows puts the caret in odd areas for pasting where a calls has characters added to it, instead
            // put the caret at the end of the call.
            if (updateData.KeyStrokeInfo.isPasteOperation)
                MakeSelectedCallBold(SplitTextIntoCalls());
        }

        // Figure out which call to remove from deletion data.  Basically, just whatever calls are entirely involved
        // in the deletion and the number == numRemovedCallSeparators - numAddedCallSeparators.  This logic fails to 
        // recognize when a call has its text mangled and then restored.  As an example, say you have this call below.
        // call one.call two.call three.  If you type text in call one over top of the separator between call two and
        // call three and the characters you are typing over match call two until the second separator, then you have 2
        // separators removed, so you would like to remove the last to calls.  But, this code will determine the last
        // call we were editing is no longer needed, rather than just one call, which is a slight inefficiency.
        private void DetermineCallsToRemove(UpdateBasedOnKeyStrokeData updateData)
        {
            if (updateData.NumCallSeparatorsInRemovedText > updateData.NumCallSeparatorsInInsertedText)
            {
                int numCallsToRemove = updateData.NumCallSeparatorsInRemovedText - updateData.NumCallSeparatorsInInsertedText;

                for (int callIndex = 0; callIndex < updateData.KeyStrokeInfo.stateBeforeKeyStroke.calls.Count; ++callIndex)
                {
                    int prevCallSeparator = updateData.KeyStrokeInfo.stateBeforeKeyStroke.calls[callIndex].StartingCharIndex - 1;
                    int callSeparator = updateData.KeyStrokeInfo.stateBeforeKeyStroke.calls[callIndex].StartingCharIndex + updateData.KeyStrokeInfo.stateBeforeKeyStroke.calls[callIndex].Text.Length;

                    // The first call has no "." before it, so position 0 stands in for it. The
                    // same applies to the last call, whose end is clamped to the last character.
                    if (prevCallSeparator == -1)
                        prevCallSeparator = 0;
                    if (callSeparator == updateData.KeyStrokeInfo.stateBeforeKeyStroke.text.Length)
                        callSeparator = updateData.KeyStrokeInfo.stateBeforeKeyStroke.text.Length - 1;

                    // If the start of the call is inside the selected area
                    if (prevCallSeparator >= updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart)
                    {
                        // Check whether we select the either the beginning or end of a call.  If we select both the beginning and end of the 
                        // text, and the text is multi-line with word wrap on, it is difficult to determine where the text will get the
                        // call text if the selection is deleted.
                        if (callSeparator <= updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart + updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength - 1)
                        {
                            // Can't add too many calls if some text was entered as well. 
                            if (updateData.CombinedParams.CallsToRemove.Count < numCallsToRemove)
                                updateData.CombinedParams.CallsToRemove.Add(callIndex);
                        }

                        // Need this else if because the previous if condition would often be true in this case.
                        else if (prevCallSeparator <= updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart + updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength - 1
                                && updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart > 0 && updateData.KeyStrokeInfo.stateBeforeKeyStroke.text[updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart - 1] != '.')
                        {
                            // Can't add too many calls if some text was entered as well. 
                            if (updateData.CombinedParams.CallsToRemove.Count < numCallsToRemove)
                                updateData.CombinedParams.CallsToRemove.Add(callIndex);
                        }

                        // If we are out of this portion of the selection, then stop the loop because the selected text 
                        // will not affect any more call segments.
                        else if (prevCallSeparator > updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart + updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength - 1)
                            break;
                    }

                    // This condition addresses when a call is deleted in its entirety.  If the prev call separator and char index are the same 
                    // and because we don't insert any separators, the call before the prev call separator isn't affected, so we should remove.
                    // Don't remove a call if there were separators added because the main construction code will already remove the correct call.
                    else if (updateData.KeyStrokeInfo.stateBeforeKeyStroke.calls[callIndex].StartingCharIndex == updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart && callSeparator <= updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart + updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength - 1
                        && updateData.NumCallSeparatorsInInsertedText == 0)
                    {
                        // If the separator is after the end symbol because we selected all of an equation except for the last separator
                        // then remove this call, otherwise remove the prior call, because we are removing our dependency on it.
                        if (updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart + updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionLength - 1 < updateData.KeyStrokeInfo.stateBeforeKeyStroke.text.Length - 1)
                            updateData.CombinedParams.CallsToRemove.Add(callIndex);

                        // Check whether we are removing the final call, if we are, clear that call.
                        else if (callIndex == 0 && mInvocationRichTextBox.TextLength == 0)
                            updateData.CombinedParams.CallsToRemove.Add(callIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Backspace directly after a "." or Delete directly before one removes the call that
        /// starts after that separator. For example, in "A.B" with the caret at 2, Backspace
        /// deletes the "." at 1 and selects call 1 for removal.
        /// </summary>
        private bool DidKeystrokeDeleteSeparator(UpdateBasedOnKeyStrokeData updateData, out int callIndexToDelete)
        {
            callIndexToDelete = -1;

            int characterIndexToCheck = -1;
            if (updateData.KeyStrokeInfo.previewKeyDownArgs.KeyCode == Keys.Back
                && updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart > 0
                && updateData.KeyStrokeInfo.stateBeforeKeyStroke.text[updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart - 1] == '.')
            {
                characterIndexToCheck = updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart - 1;
            }
            else if (updateData.KeyStrokeInfo.previewKeyDownArgs.KeyCode == Keys.Delete
                && updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart < updateData.KeyStrokeInfo.stateBeforeKeyStroke.text.Length
                && updateData.KeyStrokeInfo.stateBeforeKeyStroke.text[updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart] == '.')
            {
                characterIndexToCheck = updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart;
            }

            if (characterIndexToCheck != -1)
            {
                for (int callIndex = 0; callIndex < updateData.KeyStrokeInfo.stateBeforeKeyStroke.calls.Count; ++callIndex)
                {
                    int callSeparator = updateData.KeyStrokeInfo.stateBeforeKeyStroke.calls[callIndex].StartingCharIndex - 1;

                    if (callSeparator == characterIndexToCheck)
                    {
                        callIndexToDelete = callIndex;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the add part of the combined operation. The first text typed into a step with no
        /// calls always adds call 0. Extra separators add calls after the call that held the caret.
        /// For example, typing "." at the end of call 1 adds one call at index 2.
        /// </summary>
        private bool MarkCallsToAdd(UpdateBasedOnKeyStrokeData updateData, out int insertionIndex, out int callIndexToSelect, out int autoCompletedCallIndex)
        {
            bool callsHaveBeenChanged = false;
            if (updateData.Calls.Count > 0 && mParent.SelectedModules.Calls.Count == 0)        // Auto add a call the first time text is inserted
            {
                updateData.CombinedParams.CallsToAddIndex = 0;
                updateData.CombinedParams.NumCallsToAdd = 1;
                mNewlyAddedCallIndex = 0;
                callsHaveBeenChanged = true;
            }

            callIndexToSelect = -1;
            autoCompletedCallIndex = -1;
            insertionIndex = -1;

            if (updateData.NumCallSeparatorsInInsertedText > updateData.NumCallSeparatorsInRemovedText)
            {
                int numNewCalls = updateData.NumCallSeparatorsInInsertedText - updateData.NumCallSeparatorsInRemovedText;

                // Get the index of the call we are inserting a new call into.
                int paramIndex;
                GetCallAndParamIndicesFromCharIndex(updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectionStart, updateData.KeyStrokeInfo.stateBeforeKeyStroke.calls, out insertionIndex, out paramIndex);
                insertionIndex = insertionIndex + 1;    // Add the calls after this one

                // When call 0 is being added automatically, the add index stays 0 and the extra
                // separators only increase the count.
                if (!callsHaveBeenChanged)
                    updateData.CombinedParams.CallsToAddIndex = insertionIndex;

                updateData.CombinedParams.NumCallsToAdd += numNewCalls;

                callsHaveBeenChanged = true;

                // Check whether we should do QuickDot operation - i.e. auto-complete the call preceding this newly added call
                // if appropriate.  Check whether the character was actually typed by the user, not added due to a paste operation.
                // Also, add the call if it is invalid because it doesn't return an object, even if it is marked as still newly added.
                if (updateData.KeyStrokeInfo.keyPressEventArgs != null && updateData.KeyStrokeInfo.keyPressEventArgs.KeyChar == '.' &&
                    (mNewlyAddedCallIndex == insertionIndex - 1 || !IsCallValid(insertionIndex - 1) || IsCallModified(insertionIndex - 1, updateData.Calls)))
                {
                    if (AutoCompleteCallBeforeSeparator(updateData, insertionIndex - 1, out callIndexToSelect))
                        autoCompletedCallIndex = insertionIndex - 1;
                }
            }

            return callsHaveBeenChanged;
        }

        // Completes the call in front of a newly typed separator, either from the item selected in the member list
        // or from the text typed for that call.
        private bool AutoCompleteCallBeforeSeparator(UpdateBasedOnKeyStrokeData updateData, int indexToAutoComplete, out int callIndexToSelect)
        {
            bool isAutoCompleteBeingDone = false;
            callIndexToSelect = -1;

            // Verify which call text to use - this will either be from the member list box or from the text typed,
            // but only complete if the call has been modified or not valid and this call is valid, because the point of auto-completion
            // is to pick up where you left off, and if the call is valid and user didn't choose something different from what was in the call
            // then it should not be modified.
            string textToAutoComplete = string.Empty;
            if (updateData.KeyStrokeInfo.stateBeforeKeyStroke.isListBoxVisible && indexToAutoComplete >= 0 && updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectedCallIndex == indexToAutoComplete && updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectedListBoxItem != null)
            {
                textToAutoComplete = updateData.KeyStrokeInfo.stateBeforeKeyStroke.selectedListBoxItem.Signature;
                callIndexToSelect = indexToAutoComplete + 1;
            }
            else if (!updateData.KeyStrokeInfo.stateBeforeKeyStroke.isListBoxVisible &&
                (mNewlyAddedCallIndex == indexToAutoComplete || IsCallModified(indexToAutoComplete, updateData.Calls) || !IsCallValid(indexToAutoComplete)))
            {
                textToAutoComplete = updateData.Calls[indexToAutoComplete].Text;
            }

            // Only auto-complete if there is text to auto-complete with.
            if (!string.IsNullOrEmpty(textToAutoComplete))
            {
                updateData.CombinedParams.PrototypesToLoad.Add(new DotNetLoadPrototypeFromSignatureSingleCallParams(indexToAutoComplete, textToAutoComplete, true, 1, mParent.Translator));
                isAutoCompleteBeingDone = true;
            }

            return isAutoCompleteBeingDone;
        }

        /// <summary>
        /// Loads a prototype for every changed call except the one already being auto-completed, so
        /// that no call gets two prototype loads in the same operation.
        /// </summary>
        private void CommitModifiedCalls(UpdateBasedOnKeyStrokeData updateData, int autoCompletedCallIndex)
        {
            for (int i = 0; i < updateData.Calls.Count; ++i)
            {
                if (i != autoCompletedCallIndex && IsCallModified(i, updateData.Calls))
                    updateData.CombinedParams.PrototypesToLoad.Add(new DotNetLoadPrototypeFromSignatureSingleCallParams(i, updateData.Calls[i].Text, true, 1, mParent.Translator));
            }
        }

        /// <summary>
        /// After the combined operation the text is rebuilt from the step. OnSelectedCallChanged is
        /// raised at most once, and only when the selected call was removed or had its prototype
        /// reloaded.
        /// </summary>
        private void UpdateAfterCombinedInvoke(UpdateBasedOnKeyStrokeData updateData, int callIndexToSelect, out bool updatedCallSelection)
        {
            updatedCallSelection = false;

            // Invalidate cached call data since the calls were just updated
            mParent.SelectedModules.Calls.ClearCachedData();

            // Move the selection by one to compensate for the new separator that was added at the front of the text.
            if (updateData.CallSeparatorWasPrepended)
                mInvocationRichTextBox.SelectionStart++;

            // Check for whether any of the calls have been modified and immediately fire the SelectedCallChanged event
            // upon changing text.

            bool isSelectedCallChanged = false;
            if (updateData.CombinedParams.CallsToRemove.Contains(SelectedCallIndex))
            {
                OnSelectedCallChanged(this, new EventArgs());
                isSelectedCallChanged = true;
            }

            if (!isSelectedCallChanged)
            {
                foreach (DotNetLoadPrototypeFromSignatureSingleCallParams prototypeData in updateData.CombinedParams.PrototypesToLoad)
                {
                    if (prototypeData.callIndex == SelectedCallIndex)
                    {
                        OnSelectedCallChanged(this, new EventArgs());
                        isSelectedCallChanged = true;
                        break;
                    }
                }
            }

            // Use the call to select if one was requested, otherwise take the call at the caret.
            int callIndexToUse = callIndexToSelect;
            int callParamIndexToUse = -1;
            if (callIndexToUse == -1)
                GetCallAndParamIndicesFromCharIndex(mInvocationRichTextBox.SelectionStart, updateData.Calls, out callIndexToUse, out callParamIndexToUse);

            // RefreshContents clears the selection so we need to reset it.
            using (new UpdatingSelection(this))
            {
                // The caret position is saved before RefreshContents and restored only when no
                // particular call was asked for. The positions are kept unchanged even though the
                // rebuilt text can differ in length.
                int selectStart = mInvocationRichTextBox.SelectionStart;
                int selectLength = mInvocationRichTextBox.SelectionLength;
                RefreshContents();

                // Split the call text into calls again since it may be outdated from calls made in RefreshContents
                updateData.Calls = SplitTextIntoCalls();
                if (callIndexToSelect == -1)
                    mInvocationRichTextBox.Select(selectStart, selectLength);

                SelectCallFromCallIndex(callIndexToUse, callParamIndexToUse, callIndexToSelect != -1 ? true : false, true, updateData.Calls);

                updatedCallSelection = true;
            }
        }

        /// <summary>
        /// Counts the call separators inside the range. The scan starts at index 0 so that brackets
        /// opened before the range are known. For example, in "A(b.c).D", the whole range contains
        /// one separator, because the "." in "b.c" is inside brackets. The caller must make sure
        /// start plus length does not exceed the text length.
        /// </summary>
        private int GetNumCallSeparatorsInSelectedText(string allCallText, int selectionStart, int selectionLength)
        {
            int numCallSeparatorsInSelectedText = 0;
            Stack<char> leftParentheses = new Stack<char>();
            for (int i = 0; i < selectionStart + selectionLength; i++)
            {
                char currentChar = allCallText[i];
                if (currentChar == '.' && i >= selectionStart && leftParentheses.Count == 0)
                    numCallSeparatorsInSelectedText++;
                else
                {
                    if (currentChar == '(' || currentChar == '[' || currentChar == '<')
                        leftParentheses.Push(currentChar);
                    else if (currentChar == ')' || currentChar == ']' || currentChar == '>')
                    {
                        if (leftParentheses.Count > 0)
                            leftParentheses.Pop();
                    }
                }
            }

            return numCallSeparatorsInSelectedText;
        }

        /// <summary>
        /// Handles text typed by the user. The selected call is committed at once on its first
        /// change, so the step and the member list follow immediately. Later changes to the same
        /// call restart the 500 ms timer, so the commit waits for a pause in typing.
        /// </summary>
        private void mInvocationRichTextBox_TextChanged(object sender, EventArgs e)
        {
            // Whenever the text changes, stop the timer so that it doesn't commit to early.
            mUserChangeTimer.Stop();

            if (!mSettingText)
            {
                bool updatedCallSelection;
                UpdateBasedOnKeyStroke(out updatedCallSelection);
                List<DotNetCallTextItem> calls = SplitTextIntoCalls();

                bool isCallModified = mCurrentCallHasBeenEdited || (IsCallModified(SelectedCallIndex, calls) && mInvocationRichTextBox.CallText.Length > 0);

                if (isCallModified)
                {
                    BeginOrContinueSeriesEdit();

                    if (!updatedCallSelection)
                        SelectCallFromCallIndex(SelectedCallIndex, SelectedParameterIndex, false, true, calls);

                    if (!mEscapePressedInCurrentCall && !mMemberListBox.Visible)
                        ShowMemberListBoxIfValid();

                    if (!mCurrentCallHasBeenEdited)
                    {
                        if (CommitTypedText(true))
                            OnSelectedCallChanged(this, new EventArgs());
                    }
                    else
                        mUserChangeTimer.Start();

                    UpdateCallValidities(calls);

                    mCurrentCallHasBeenEdited = true;

                    SelectClosestMatchInListBox(CurrentCallText);
                }
            }
        }

        private void mInvocationRichTextBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            List<DotNetCallTextItem> calls = SplitTextIntoCalls();
            SelectCallThatWasClicked(e, calls);

            if (!mMemberListBox.Visible)
                ShowMemberListBoxIfValid();

            if (SelectedCallIndex >= 0 && SelectedCallIndex < calls.Count)
            {
                using (new UpdatingSelection(this))
                    mInvocationRichTextBox.Select(calls[SelectedCallIndex].StartingCharIndex, calls[SelectedCallIndex].Text.Length);
            }
            else if (SelectedCallIndex == calls.Count)
            {
                using (new UpdatingSelection(this))
                    mInvocationRichTextBox.Select(mInvocationRichTextBox.CallText.Length, 0);
            }
        }

        private void mInvocationRichTextBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (!Focused)
                    this.Focus();

                if (SelectCallThatWasClicked(e, SplitTextIntoCalls()) || !mMemberListBox.Visible)
                    ShowMemberListBoxIfValid();
            }

            // Show the member list if the user clicks on an empty or invalid call
            else if (e.Button == MouseButtons.Left)
            {
                if (string.IsNullOrEmpty(CurrentCallText) || !IsCallValid(SelectedCallIndex))
                {
                    if (!mMemberListBox.Visible)
                    {
                        PopulateMemberListBox(true);
                        ShowMemberListBoxIfValid();
                    }
                }
            }
        }

        /// <summary>
        /// A click to the right of the last character is moved one index forward, because
        /// GetCharIndexFromPosition never returns an index past the text. The caret is always
        /// placed at the clicked index, even when the selected call does not change.
        /// </summary>
        private bool SelectCallThatWasClicked(MouseEventArgs e, List<DotNetCallTextItem> calls)
        {
            int callIndex;
            int paramIndex;
            bool selectedChanged = false;
            int charIndex = mInvocationRichTextBox.GetCharIndexFromPosition(e.Location);
            if (charIndex == mInvocationRichTextBox.Text.Length - 1)
            {
                int pixelWidth = mInvocationRichTextBox.GetPositionFromCharIndex(charIndex).X;
                if (e.X > pixelWidth) charIndex++;
            }

            // When the "add call" position is already selected, clicks past the call text do not
            // change the selection.
            if (SelectedCallIndex != calls.Count || charIndex <= mInvocationRichTextBox.CallText.Length)
            {
                if (charIndex > mInvocationRichTextBox.CallText.Length)
                {
                    callIndex = calls.Count;
                    paramIndex = -1;
                }
                else
                {
                    GetCallAndParamIndicesFromCharIndex(charIndex, calls, out callIndex, out paramIndex);
                }

                if (SelectedCallIndex != callIndex)
                {
                    SelectCallFromCallIndex(callIndex, paramIndex, false, false, calls);
                    selectedChanged = true;
                }
            }

            using (new UpdatingSelection(this))
                mInvocationRichTextBox.Select(charIndex, 0);

            return selectedChanged;
        }

        private void mInvocationRichTextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // One wheel notch is a delta of 120. With the system default of 3 scroll lines, one
            // notch scrolls the member list by 3 items.
            int lines = e.Delta * SystemInformation.MouseWheelScrollLines / 120;
            int newTopIndex = mMemberListBox.TopIndex - lines;

            if (newTopIndex < 0)
                newTopIndex = 0;
            // For an empty list this gives -1. The member list's own behaviour for that value
            // decides what happens.
            if (newTopIndex >= mMemberListBox.Items.Count)
                newTopIndex = mMemberListBox.Items.Count - 1;

            mMemberListBox.TopIndex = newTopIndex;
        }

        private void mInvocationRichTextBox_SuffixClicked(object sender, MouseEventArgs e)
        {
            SelectCallFromCallIndex(mParent.SelectedModules.Calls.Count, -1, true, true, SplitTextIntoCalls());
            ShowMemberListBoxIfValid();
        }

        private void mInvocationRichTextBox_ShowSuffixChanged(object sender, EventArgs e)
        {
            MakeSelectedCallBold(SplitTextIntoCalls());
        }

        private void mInvocationRichTextBox_ReadOnlyChanged(object sender, EventArgs e)
        {
            mTopPaddingPanel.BackColor = mInvocationRichTextBox.BackColor;
            mLeftPaddingPanel.BackColor = mInvocationRichTextBox.BackColor;

            UpdateCallValidities(SplitTextIntoCalls());
        }

        private void mInvocationRichTextBox_EnabledChanged(object sender, EventArgs e)
        {
            if (mInvocationRichTextBox.Enabled)
            {
                mTopPaddingPanel.BackColor = mInvocationRichTextBox.BackColor;
                mLeftPaddingPanel.BackColor = mInvocationRichTextBox.BackColor;
            }
            else
            {
                mTopPaddingPanel.BackColor = SystemColors.Control;
                mLeftPaddingPanel.BackColor = SystemColors.Control;
            }

            UpdateCallValidities(SplitTextIntoCalls());
        }

        /// <summary>
        /// Cut and Delete are recorded as a Delete keystroke, so the same removal logic handles
        /// them.
        /// </summary>
        void mInvocationRichTextBox_PreTSCutOrDelete(object sender, EventArgs e)
        {
            KeyStrokeInfo keyStrokeInfo = new KeyStrokeInfo();

            keyStrokeInfo.stateBeforeKeyStroke.text = mInvocationRichTextBox.CallText;
            keyStrokeInfo.stateBeforeKeyStroke.calls = SplitTextIntoCalls();
            keyStrokeInfo.stateBeforeKeyStroke.selectedCallIndex = SelectedCallIndex;
            keyStrokeInfo.stateBeforeKeyStroke.selectionStart = mInvocationRichTextBox.SelectionStart;
            keyStrokeInfo.stateBeforeKeyStroke.selectionLength = mInvocationRichTextBox.SelectionLength;
            keyStrokeInfo.previewKeyDownArgs = new PreviewKeyDownEventArgs(Keys.Delete);
            keyStrokeInfo.stateBeforeKeyStroke.isListBoxVisible = mMemberListBox.Visible;
            keyStrokeInfo.stateBeforeKeyStroke.selectedListBoxItem = mMemberListBox.SelectedItem as DotNetListBoxItem;
            keyStrokeInfo.isPasteOperation = false;

            mKeyStrokeInfo = keyStrokeInfo;
        }

        /// <summary>
        /// A paste has no key, so DidKeystrokeDeleteSeparator is skipped. The flag makes the
        /// bolding be re-applied after the paste.
        /// </summary>
        void mInvocationRichTextBox_PreTSPaste(object sender, EventArgs e)
        {
            KeyStrokeInfo keyStrokeInfo = new KeyStrokeInfo();

            keyStrokeInfo.stateBeforeKeyStroke.text = mInvocationRichTextBox.CallText;
            keyStrokeInfo.stateBeforeKeyStroke.calls = SplitTextIntoCalls();
            keyStrokeInfo.stateBeforeKeyStroke.selectedCallIndex = SelectedCallIndex;
            keyStrokeInfo.stateBeforeKeyStroke.selectionStart = mInvocationRichTextBox.SelectionStart;
            keyStrokeInfo.stateBeforeKeyStroke.selectionLength = mInvocationRichTextBox.SelectionLength;
            keyStrokeInfo.previewKeyDownArgs = null;
            keyStrokeInfo.stateBeforeKeyStroke.isListBoxVisible = mMemberListBox.Visible;
            keyStrokeInfo.stateBeforeKeyStroke.selectedListBoxItem = mMemberListBox.SelectedItem as DotNetListBoxItem;
            keyStrokeInfo.isPasteOperation = true;

            mKeyStrokeInfo = keyStrokeInfo;
        }

        private void mMemberListBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (mMemberListBox.SelectedItem != null)
            {
                SetCurrentCall(mMemberListBox.SelectedItem as DotNetListBoxItem);
                HideMemberListBox();
            }
        }

        private void mMemberListBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // If someone is trying to enter text when the regular control has focus, it has come here and we need to re-set focus back to the control.
            mInvocationRichTextBox.Focus();
        }

        /// <summary>
        /// The hovered item is selected only when the mouse actually moves. This stops wheel
        /// scrolling under a stationary pointer from changing the selection.
        /// </summary>
        private void mMemberListBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Only change the selected item when the mouse actually moves so we don't change the selected item when
            // the list box scrolls underneath a stationary mouse when using the wheel button to scroll down
            if (e.Location != mPreviousMousePoint)
            {
                mMemberListBox.SelectedIndex = mMemberListBox.IndexFromPoint(e.X, e.Y);

                mPreviousMousePoint = e.Location;
            }
        }

        private void mMemberListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            Color textColor = Color.Black;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                textColor = Color.White;

            TextRenderer.DrawText(e.Graphics,
                mMemberListBox.Items[e.Index].ToString(), e.Font, e.Bounds, textColor, TextFormatFlags.Default);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Flushes a pending typed commit, resets per-call editing state, and moves the selection
        /// back from the "add call" position to the last real call. The order matters: the commit
        /// must run before the selection moves, or leaving that position would commit a different
        /// call.
        /// </summary>
        private void CleanupWhenLostFocus()
        {
            HideMemberListBox();

            if (mUserChangeTimer.Enabled)
            {
                UserChangeTimer_Tick(mUserChangeTimer, EventArgs.Empty);
                OnSelectedCallChanged(this, new EventArgs());
            }

            mNewlyAddedCallIndex = -1;
            mCurrentCallHasBeenEdited = false;
            mEscapePressedInCurrentCall = false;

            // Remove suffixes when losing focus, but only after making necessary changes because you want
            // some edits to be affected when going into combos, etc.
            if (mParent.IsApplicableToSelectedSteps)
            {
                List<DotNetCallTextItem> calls = SplitTextIntoCalls();

                // If the last call is selected, refresh the selection to make sure the suffix is displayed properly.
                // This could be done more efficiently by storing the text at the time the edit is started and in the
                // OnGotFocus just reset the selection if the text hasn't changed, but this logic should be rarely
                // hit.
                if (SelectedCallIndex > 0 && SelectedCallIndex == mParent.SelectedModules.Calls.Count)
                    SelectCallFromCallIndex(mParent.SelectedModules.Calls.Count - 1, -1, false, true, calls);

                UpdateCallValidities(calls);
            }

            if (mInvocationRichTextBox.CallText.Length == 0)
                mInvocationRichTextBox.ShowUnspecifiedValue = true;

            // Just a sanity call just in case we are still in a series edit.  This is unlikely...
            EndSeriesEdit();
        }

        #endregion

        #region ITestStandControl Members

        public void Initialize(ITranslator translator, ITestStandControlData initializationData)
        {
            mInvocationRichTextBox.CallTextSuffix = " ." + translator.Translate("CLICK_TO_ADD_CALL");
            mInvocationRichTextBox.UnspecifiedValueText = translator.Translate("CLICK_TO_ADD_CALL");
        }

        public void ReleaseTestStandReferences()
        {
        }

        #endregion ITestStandControl Members

        #region IUndoControl Members

        [Browsable(false)]
        public bool HasDistinctRedoLocation
        {
            get { return false; }
        }

        public virtual LocationSpec GetUndoLocation()
        {
            // The step selector remembers the tab order of the edit dialog and re-selects it.
            // This may not be what you want, though, so subclasses may override.

            return new LocationSpec(this);
        }

        public virtual LocationSpec GetRedoLocation()
        {
            return null;
        }

        public string CommandDescription
        {
            get
            {
                return mParent.Translator.Translate("UNDO_INVOCATION");
            }
        }

        #endregion IUndoControl Members

        #region ICommittingControl Members

        /// <summary>
        /// Called by the host before it reads or saves. It writes the selected call only when it is
        /// changed and no keystroke is being processed. It returns false only when a write fails.
        /// </summary>
        public bool CommitIfModified()
        {
            bool commitSucceeded = true;

            if (!mFreezeCommitIfModified && IsCallModified(SelectedCallIndex, SplitTextIntoCalls()))
                commitSucceeded = CommitTypedText(true);

            return commitSucceeded;
        }

        #endregion ICommittingControl Members

        public event System.ComponentModel.CancelEventHandler CommittingValue;
        public event System.EventHandler CommittedValue;

        #region Clean up

        /// <summary>
        /// The timer is created outside the components container, so it has to be disposed
        /// separately.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (mUserChangeTimer != null)
                {
                    mUserChangeTimer.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mLeftPaddingPanel = new System.Windows.Forms.Panel();
            this.mMainPanel = new System.Windows.Forms.Panel();
            this.mMemberListBox = new ModuleUI.DotNetInvocationListBox();
            this.mInvocationRichTextBox = new ModuleUI.DotNetInvocationRichTextBox();
            this.mTopPaddingPanel = new System.Windows.Forms.Panel();
            this.mMainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mLeftPaddingPanel
            // 
            this.mLeftPaddingPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mLeftPaddingPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.mLeftPaddingPanel.Location = new System.Drawing.Point(0, 0);
            this.mLeftPaddingPanel.Name = "mLeftPaddingPanel";
            this.mLeftPaddingPanel.Size = new System.Drawing.Size(2, 260);
            this.mLeftPaddingPanel.TabIndex = 9;
            // 
            // mMainPanel
            // 
            this.mMainPanel.Controls.Add(this.mMemberListBox);
            this.mMainPanel.Controls.Add(this.mInvocationRichTextBox);
            this.mMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mMainPanel.Location = new System.Drawing.Point(2, 2);
            this.mMainPanel.Name = "mMainPanel";
            this.mMainPanel.Size = new System.Drawing.Size(695, 258);
            this.mMainPanel.TabIndex = 10;
            // 
            // mMemberListBox
            // 
            this.mMemberListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mMemberListBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.mMemberListBox.FormattingEnabled = true;
            this.mMemberListBox.IntegralHeight = false;
            this.mMemberListBox.ItemHeight = 15;
            this.mMemberListBox.Location = new System.Drawing.Point(27, 61);
            this.mMemberListBox.Name = "mMemberListBox";
            this.mMemberListBox.Size = new System.Drawing.Size(139, 36);
            this.mMemberListBox.Sorted = true;
            this.mMemberListBox.TabIndex = 1;
            this.mMemberListBox.TextBox = null;
            this.mMemberListBox.Visible = false;
            this.mMemberListBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mMemberListBox_MouseClick);
            this.mMemberListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.mMemberListBox_DrawItem);
            this.mMemberListBox.VisibleChanged += new System.EventHandler(this.mMemberListBox_VisibleChanged);
            this.mMemberListBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mMemberListBox_KeyPress);
            this.mMemberListBox.Leave += new System.EventHandler(this.mMemberListBox_Leave);
            this.mMemberListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mMemberListBox_MouseMove);
            // 
            // mInvocationRichTextBox
            // 
            this.mInvocationRichTextBox.AcceptsTab = true;
            this.mInvocationRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mInvocationRichTextBox.CallText = "";
            this.mInvocationRichTextBox.CallTextSuffix = null;
            this.mInvocationRichTextBox.DetectUrls = false;
            this.mInvocationRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mInvocationRichTextBox.EnableAutoDragDrop = true;
            this.mInvocationRichTextBox.Location = new System.Drawing.Point(0, 0);
            this.mInvocationRichTextBox.MaxLength = 0;
            this.mInvocationRichTextBox.Multiline = false;
            this.mInvocationRichTextBox.Name = "mInvocationRichTextBox";
            this.mInvocationRichTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.mInvocationRichTextBox.ShowUnspecifiedValue = false;
            this.mInvocationRichTextBox.Size = new System.Drawing.Size(695, 258);
            this.mInvocationRichTextBox.TabIndex = 0;
            this.mInvocationRichTextBox.Text = "";
            this.mInvocationRichTextBox.UnspecifiedValueText = null;
            this.mInvocationRichTextBox.SelectionChanged += new System.EventHandler(this.mInvocationRichTextBox_SelectionChanged);
            this.mInvocationRichTextBox.TextChanged += new System.EventHandler(this.mInvocationRichTextBox_TextChanged);
            this.mInvocationRichTextBox.Enter += new System.EventHandler(this.mInvocationRichTextBox_Enter);
            this.mInvocationRichTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mInvocationRichTextBox_KeyDown);
            this.mInvocationRichTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mInvocationRichTextBox_KeyPress);
            this.mInvocationRichTextBox.Leave += new System.EventHandler(this.mInvocationRichTextBox_Leave);
            this.mInvocationRichTextBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mInvocationRichTextBox_MouseDoubleClick);
            this.mInvocationRichTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mInvocationRichTextBox_PreviewKeyDown);
            // 
            // mTopPaddingPanel
            // 
            this.mTopPaddingPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mTopPaddingPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mTopPaddingPanel.Location = new System.Drawing.Point(2, 0);
            this.mTopPaddingPanel.Name = "mTopPaddingPanel";
            this.mTopPaddingPanel.Size = new System.Drawing.Size(695, 2);
            this.mTopPaddingPanel.TabIndex = 11;
            // 
            // DotNetInvocationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.mMainPanel);
            this.Controls.Add(this.mTopPaddingPanel);
            this.Controls.Add(this.mLeftPaddingPanel);
            this.Name = "DotNetInvocationControl";
            this.Size = new System.Drawing.Size(697, 260);
            this.mMainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Clean up
    }
}
