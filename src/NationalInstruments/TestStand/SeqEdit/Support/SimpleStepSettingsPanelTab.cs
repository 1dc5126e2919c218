/*
 * Lets stand-alone step settings panels edit one step outside the sequence editor.
 * SimpleStepSettingsPanelTab is a panel that carries a tab title and a help id, which the dialog
 * reads for tab captions and help. StepSettingsPanelDialogManager builds one EditManager, a
 * StepCollection over a one-step SelectedSteps list, a Translator and a ControlData. Initialize
 * hands the same translator and control data to each panel. Edit commands run directly through
 * EditManager.ExecuteCommand without undo, and any successful command sets the modified flag that
 * the dialog later reads through AfterEdit.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A panel base whose title tag and help id are fixed at construction and exposed read-only for
    /// the dialog.
    /// </summary>
    public class SimpleStepSettingsPanelTab : StepSettingsPanel
    {
        private readonly string mTabTitleTag;
        private readonly TSHelpManager.HelpIDs mHelpId;

        public string Title
        {
            get { return mTabTitleTag; }
        }

        public TSHelpManager.HelpIDs HelpId
        {
            get { return mHelpId; }
        }

        public SimpleStepSettingsPanelTab(string tabTitleTag, TSHelpManager.HelpIDs helpId)
        {
            mTabTitleTag = tabTitleTag;
            mHelpId = helpId;
        }
    }


    internal class StepSettingsPanelDialogManager
    {
        private SequenceContext mSequenceContext;
        private bool mReadOnly;
        /// <summary>
        /// Shared by every panel initialized through this manager, so its modified flag covers all
        /// of them.
        /// </summary>
        private EditManager mEditManager;
        private ITestStandControlData mInitData;
        private ITranslator mTranslator;

        /// <summary>
        /// Translate(text) returns the text unchanged. The explicit two-argument form looks the
        /// text up as a resource string in the given category.
        /// </summary>
        private class Translator : ITranslator
        {
            Engine mEngine;
            public Translator(Engine engine)
            {
                mEngine = engine;
            }

            public String Translate(String text) //ITranslator
            {
                return text;
            }

            String ITranslator.Translate(String text, String resourceStringCategory) //ITranslator
            {
                return MiscUtil.RString(mEngine, resourceStringCategory, text);
            }

            public string ResourceStringCategory
            {
                get
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Passes the dialog as the parent form, the engine, and the step collection as the
        /// property source to each panel.
        /// </summary>
        private class ControlData : ITestStandControlData
        {
            Engine mEngine;
            IPropertySource mPropertySource;
            Form mDialog;

            public ControlData(Form dialog, Engine engine, IPropertySource propertySource)
            {
                mDialog = dialog;
                mEngine = engine;
                mPropertySource = propertySource;
            }

            public Engine Engine
            {
                get { return mEngine; }
            }

            public Form ParentForm
            {
                get { return mDialog; }
            }

            public IPropertySource PropertySource
            {
                get { return mPropertySource; }
            }
        }

        public StepSettingsPanelDialogManager(Form dialog, Step step, SequenceContext context, bool readOnly)
        {
            mSequenceContext = context;
            mReadOnly = readOnly;
            mEditManager = new EditManager(mSequenceContext, mReadOnly);
            // The step collection wraps the single step and routes its edits through mEditManager.
            StepCollection _propertySource = new StepCollection(new SelectedSteps(step), mEditManager);
            mTranslator = new Translator(mSequenceContext.Engine);
            mInitData = new ControlData(dialog, mSequenceContext.Engine, _propertySource);
        }

        public void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            stepSettingsPanel.Initialize(mTranslator, mInitData);
        }

        /// <summary>
        /// Each panel is forced applicable and visible, because the dialog shows every panel it was
        /// given.
        /// </summary>
        public void MakeVisible(StepSettingsPanel stepSettingsPanel)
        {
            stepSettingsPanel.IsApplicableToSelectedSteps = true;
            stepSettingsPanel.IsVisibleToUser = true;
        }

        /// <summary>
        /// Reports whether any edit command succeeded or SetFileModifiedIfEdited was called.
        /// </summary>
        public bool AfterEdit()
        {
            return mEditManager.ModifiedFile;
        }

        public class EditManager : IEditManager
        {
            /// <summary>
            /// Nesting depth of BeginEdit and EndEdit calls. InEdit is true while it is above zero.
            /// </summary>
            private int mEditCount;
            private SequenceContext mSequenceContext;
            private bool mReadOnly;
            private bool mModifiedFile;

            public EditManager(SequenceContext sequenceContext, bool readOnly)
            {
                mSequenceContext = sequenceContext;
                mReadOnly = readOnly;
            }

            public bool ModifiedFile
            {
                get { return mModifiedFile; }
            }

            /// <summary>
            /// Marks the file modified directly, without consulting the edit count.
            /// </summary>
            public void SetFileModifiedIfEdited()
            {
                mModifiedFile = true;
            }

            public bool ReadOnly
            {
                get { return mReadOnly; }
            }

            /// <summary>
            /// Editing is allowed exactly when not read-only. No prompt is shown, which matches
            /// IsConfirmingIsEditable being false.
            /// </summary>
            public bool ConfirmIsEditable()
            {
                return (!(ReadOnly));
            }

            public bool IsConfirmingIsEditable
            {
                get { return false; }
            }

            /// <summary>
            /// Always accepts the edit and only raises the nesting count.
            /// </summary>
            public bool BeginEdit(IUndoControl initiatingControl)
            {
                mEditCount++;
                return true;
            }

            public void EndEdit()
            {
                mEditCount--;
            }

            /// <summary>
            /// Series edits are neither grouped nor recorded here, so each command stands on its
            /// own.
            /// </summary>
            public void BeginSeriesEdit(IUndoControl undoControl)
            {
            }

            public void BeginSeriesEdit(IUndoControl undoControl, SeriesEditType seriesEditType)
            {
            }

            public bool RevertSeriesEdit(IUndoControl undoControl)
            {
                return false;
            }

            public void EndSeriesEdit(IUndoControl undoControl)
            {
            }

            public bool InEdit
            {
                get { return (mEditCount > 0); }
            }

            public SequenceContext EditContext
            {
                get { return mSequenceContext; }
            }

            /// <summary>
            /// No file holder is exposed, and undo or redo is never reported as running.
            /// </summary>
            public ITSFileHolder FileHolder
            {
                get { return null; }
            }

            public bool ExecutingUndoOrRedo
            {
                get { return false; }
            }

            public bool ExecutingUndo
            {
                get { return false; }
            }

            /// <summary>
            /// Runs the command's Do immediately, and a true result marks the file modified. A
            /// COMException is displayed, returned through the out parameter, or dropped, depending
            /// on the option, and the method then returns false. Any other exception propagates.
            /// </summary>
            public bool ExecuteCommand(ICommand editCommand, COMExceptionHandlingOption exceptionHandlingOption, out COMException exception)
            {
                bool doResult = false;
                exception = null;
                try
                {
                    doResult = editCommand.Do();
                    if (doResult)
                    {
                        mModifiedFile = true;
                    }
                }
                catch (COMException e)
                {
                    switch (exceptionHandlingOption)
                    {
                        case COMExceptionHandlingOption.CatchAndDisplay:
                            MiscUtil.DisplayException(EditContext.Engine, e);
                            break;
                        case COMExceptionHandlingOption.CatchAndReturn:
                            exception = e;
                            break;
                        case COMExceptionHandlingOption.CatchAndAssert:
                            break;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                return (doResult);
            }

            public void RefreshAllViews()
            {
            }
        }

        /// <summary>
        /// This subclass of ArrayList implements IIndexedSelectedObjects and GetCopy.
        /// </summary>
        sealed class SelectedSteps : System.Collections.ArrayList, NationalInstruments.TestStand.TSUtils.IIndexedSelectedObjects
        {
            /// <summary>
            /// Holds just this one step, and GetCopy hands back this same instance.
            /// </summary>
            public SelectedSteps(Step step)
              : base(1)
            {
                Add(step);
            }

            public ISelectedObjects GetCopy()
            {
                return (this);
            }
        }
    }
}
