/*
 * Nested helper types for the parametric sweep parameters control, which edits a step's Parameters
 * array and the variables tied to it. The move, insert, remove and binary-write specifiers change
 * the step objects. The move and remove specifiers then call back into the owning control to
 * correct or renumber the "Level" values that nest parameters. SweepParametersPropertySource
 * re-resolves the selected parameter rows on every call, so the cell binders always act on the
 * current selection. ExecuteSweepUndoRedoCommand swaps whole before and after snapshots of a
 * sequence or step and of the file globals. The row data and name cell binder handle drawing, drag
 * and drop, and name editing, which can also create or rename variables.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.Controls.AxControls;
using NationalInstruments.TestStand.Interop.UI.AxControls;
using DragonNet;
using System.Linq;
using DragonNet;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;



namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region ParametricSweepParametersUserControl

    /// <summary>
    /// User control used to configure parameters for the parametric sweep looping options
    /// </summary>
    public partial class ParametricSweepParametersUserControl : SweepParametersControl,
                                                       ISupportsFindLocation, ISupportsGotoChild
    {
        /// <summary>
        /// Undo command that restores edits by replacing whole objects inside the sequence file
        /// with stored snapshots, rather than replaying the individual changes.
        /// </summary>
        internal class ExecuteSweepUndoRedoCommand : ICommand
        {
            /// <summary>
            /// All objects are stored as given. The after-edit snapshots double as flags: when one
            /// is null, Do and Undo leave that part of the file alone.
            /// </summary>
            public ExecuteSweepUndoRedoCommand(PropertyObject sequenceFile, string lookupString, PropertyObject sequenceOrStepBeforeEdit, PropertyObject sequenceOrStepAfterEdit, PropertyObject fileGlobalsBeforeEdit, PropertyObject fileGlobalsAfterEdit, ParametricSweepParametersUserControl parametersControl)
            {
                mSequenceFile = sequenceFile;
                mLookupString = lookupString;
                mSequenceOrStepBeforeEdit = sequenceOrStepBeforeEdit;
                mSequenceOrStepAfterEdit = sequenceOrStepAfterEdit;
                mFileGlobalsBeforeEdit = fileGlobalsBeforeEdit;
                mFileGlobalsAfterEdit = fileGlobalsAfterEdit;
                mParametersControl = parametersControl;
            }

            /// <summary>
            /// Running this command is reported as not incrementing the change count.
            /// </summary>
            public bool IncrementsChangeCount
            {
                get { return false; }
            }

            /// <summary>
            /// Running this command is reported as a structural change.
            /// </summary>
            public bool ChangesStructure
            {
                get { return true; }
            }

            /// <summary>
            /// The first call only records that the command has run, because the edit already
            /// exists when the command is created. Each later call is a redo: it replaces the live
            /// objects with the after-edit snapshots and refreshes the views.
            /// </summary>
            public bool Do()
            {
                if (mHasExecuted)
                {
                    // The live object is found again through mLookupString on every call, so the
                    // replacement always targets whatever currently sits at that path.
                    if (mSequenceOrStepAfterEdit != null)
                    {
                        PropertySpecifierBase.ReplacePropertyObject(mSequenceFile.GetPropertyObject(mLookupString, 0), mSequenceOrStepAfterEdit);
                    }
                    if (mFileGlobalsAfterEdit != null)
                    {
                        PropertySpecifierBase.ReplacePropertyObject(mSequenceFile.GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0), mFileGlobalsAfterEdit);
                    }
                    // The selection's cached data is cleared before the views refresh, so the
                    // refresh starts from the objects that were just swapped in.
                    mParametersControl.StepSettingsPanel.SelectedSteps.ClearCachedData();
                    mParametersControl.StepSettingsPanel.SelectedSteps.EditManager.RefreshAllViews();
                }
                // Set after the redo branch, so the first Do never touches the file.
                mHasExecuted = true;

                return true;
            }

            /// <summary>
            /// Puts the before-edit snapshots back. Each part is restored only when its after-edit
            /// snapshot is non-null, the same rule Do uses.
            /// </summary>
            public void Undo()
            {
                if (mSequenceOrStepAfterEdit != null)
                {
                    PropertySpecifierBase.ReplacePropertyObject(mSequenceFile.GetPropertyObject(mLookupString, 0), mSequenceOrStepBeforeEdit);
                }
                if (mFileGlobalsAfterEdit != null)
                {
                    PropertySpecifierBase.ReplacePropertyObject(mSequenceFile.GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0), mFileGlobalsBeforeEdit);
                }
                mParametersControl.StepSettingsPanel.SelectedSteps.ClearCachedData();
                mParametersControl.StepSettingsPanel.SelectedSteps.EditManager.RefreshAllViews();
            }

            /// <summary>
            /// The sequence file that holds both the sequence or step and the file globals.
            /// </summary>
            private PropertyObject mSequenceFile;
            /// <summary>
            /// Path within the sequence file to the sequence or step that was snapshotted.
            /// </summary>
            private string mLookupString;
            private PropertyObject mSequenceOrStepBeforeEdit;
            private PropertyObject mSequenceOrStepAfterEdit;
            private PropertyObject mFileGlobalsBeforeEdit;
            private PropertyObject mFileGlobalsAfterEdit;
            /// <summary>
            /// False until the first Do. It separates the initial execution from later redos.
            /// </summary>
            private bool mHasExecuted;
            private ParametricSweepParametersUserControl mParametersControl;
        }


        ///<summary> Property source for the currently selected sweep parameters of the selected step. </summary>
        private class SweepParametersPropertySource : IPropertySource
        {
            #region Fields

            /// <summary>
            /// Panel whose selected rows pick which parameters this source exposes.
            /// </summary>
            private PropertyPanelControl mParametersPropertyPanelControl;

            /// <summary>
            /// Tracks the selected row indices of the parameters panel. It is created once and read
            /// each time a source is resolved.
            /// </summary>
            private ISelectedIndices mSelectedParameterIndices;

            /// <summary>
            /// Panel whose selected steps supply the Parameters array.
            /// </summary>
            private StepSettingsPanel mParametersSettingsPanel;
            #endregion


            /// <summary>
            /// Both panels must be non-null. Nothing is resolved here; resolution happens on each
            /// member access.
            /// </summary>
            public SweepParametersPropertySource(StepSettingsPanel parametersPanel, PropertyPanelControl sweepParametersPropertyPanelControl)
            {
                mParametersSettingsPanel = parametersPanel;
                mParametersPropertyPanelControl = sweepParametersPropertyPanelControl;
                // The monitor wraps the panel itself, so later selection changes are seen without
                // building a new source.
                mSelectedParameterIndices = new PropertyPanelSelectionMonitor(mParametersPropertyPanelControl);
            }

            /// <summary>
            /// Builds a fresh source on every call from the Parameters array of the selected steps,
            /// filtered by the selected rows. Every member below delegates here, so each call
            /// reflects the current selection rather than the selection at construction time.
            /// </summary>
            private IPropertySource GetPropertySource()
            {
                return mParametersSettingsPanel.SelectedSteps.GetPropertyObjectArrayAccessor("Parameters").GetPropertySource(mSelectedParameterIndices);
            }

            /// <summary>
            /// Passes through to the edit manager of the freshly resolved source.
            /// </summary>
            public IEditManager EditManager
            {
                get
                {
                    return GetPropertySource().EditManager;
                }
            }

            /// <summary>
            /// The objects returned are the currently selected parameter elements, not the steps.
            /// </summary>
            public NationalInstruments.TestStand.TSUtils.ISelectedObjects SelectedObjects
            {
                get
                {
                    return GetPropertySource().SelectedObjects;
                }
            }

            /// <summary>
            /// Like every member below, this simply forwards to a newly resolved source.
            /// </summary>
            public ModifyingMethodInvoker<TSelectedObject> GetModifyingMethodInvoker<TSelectedObject>(IModifyingMethodSpecifier<TSelectedObject> methodSpecifier)
            {
                return GetPropertySource().GetModifyingMethodInvoker<TSelectedObject>(methodSpecifier);
            }

            public ModifyingMethodInvoker GetModifyingMethodInvoker(IModifyingMethodSpecifier methodSpecifier)
            {
                return GetPropertySource().GetModifyingMethodInvoker(methodSpecifier);
            }

            public NonModifyingMethodInvoker GetNonModifyingMethodInvoker(INonModifyingMethodSpecifier methodSpecifier)
            {
                return GetPropertySource().GetNonModifyingMethodInvoker(methodSpecifier);
            }

            public IPropertyValueAccessor GetPropertyAccessor(IPropertySpecifier propertySpecifier)
            {
                return GetPropertySource().GetPropertyAccessor(propertySpecifier);
            }

            public IPropertyObjectAccessor GetPropertyObjectAccessor(string propertyLookupString)
            {
                return GetPropertySource().GetPropertyObjectAccessor(propertyLookupString);
            }
        }

        

        /// <summary>
        /// Changes the nesting of parameters by shifting their Level value one step. arguments[0]
        /// is the list of array offsets to change and arguments[1] is true for left.
        /// </summary>
        private class MoveLeftRightParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
        {
            private string mArrayPath;
            private ParametricSweepParametersUserControl mParentPanel;
            /// <summary>
            /// arrayPath locates the parameter array within each step object, and control supplies
            /// MoveManager.
            /// </summary>
            public MoveLeftRightParameterMethodSpecifier(string arrayPath, ParametricSweepParametersUserControl control)
            {
                mArrayPath = arrayPath;
                mParentPanel = control;
            }

            /// <summary>
            /// Example: a parameter at Level 2 becomes 1 when moved left and 3 when moved right. No
            /// bounds are checked here. Any gaps left in the level sequence are handled afterwards
            /// by AdjustHolesInLevelsIfRequired.
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
            {
                IList<int> indexesToMove = (IList<int>)arguments[0];
                bool moveLeft = (bool)arguments[1];

                PropertyObject arrayObject = stepObject.GetPropertyObject(mArrayPath, 0);

                // Count is read once into m, and the loop only edits values, so the array size
                // stays the same.
                for (int i = 0, m = indexesToMove.Count; i < m; i++)
                {
                    PropertyObject indexToMove = arrayObject.GetPropertyObjectByOffset(indexesToMove[i], 0);
                    double levelOfCurrentIndex = indexToMove.GetValNumber("Level", 0);
                    // Level is stored as a number, so the value is read with GetValNumber and
                    // written back with SetValNumber.
                    indexToMove.SetValNumber("Level", 0, moveLeft ? levelOfCurrentIndex - 1 : levelOfCurrentIndex + 1);
                }

                // Runs once after all levels have changed, not per element, so the adjustment sees
                // the final state.
                mParentPanel.MoveManager.AdjustHolesInLevelsIfRequired();
                return true;
            }
        }

        /// <summary>
        /// Moves the selected parameters one row up or down inside the array and keeps the Level
        /// values consistent. arguments[0] holds the offsets and arguments[1] is true for down.
        /// </summary>
        private class MoveUpDownParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
        {
            private string mArrayPath;
            private ParametricSweepParametersUserControl mParametersControl;

            public MoveUpDownParameterMethodSpecifier(string arrayPath, ParametricSweepParametersUserControl parametersControl)
            {
                mArrayPath = arrayPath;
                mParametersControl = parametersControl;
            }

            /// <summary>
            /// Control flow: SwapPositions reorders the rows and reports whether a level boundary
            /// was crossed. A multi-row move that did not cross a boundary is then fully renumbered
            /// by FixLevels. Every other case gets only the hole adjustment.
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
            {
                IList<int> indexesToMove = (IList<int>)arguments[0];
                bool moveDown = (bool)arguments[1];

                PropertyObject arrayObject = stepObject.GetPropertyObject(mArrayPath, 0);  // This gets the Parameters array.

                // Single and multi-row moves fix levels differently in SwapPositions, so this flag
                // is computed once and passed in.
                bool isMultiSelect = indexesToMove.Count > 1;
                int numElements = arrayObject.GetNumElements();
                bool isSwapIntoNewLevel = SwapPositions(indexesToMove, moveDown, arrayObject, isMultiSelect, numElements);
                // Returns early so that FixLevels and AdjustHolesInLevelsIfRequired never both run
                // for one move.
                if (isMultiSelect && !isSwapIntoNewLevel)
                {
                    FixLevels(mParametersControl, arrayObject);
                    return true;
                }

                mParametersControl.MoveManager.AdjustHolesInLevelsIfRequired();
                return true;
            }

            /// <summary>
            /// Renumber the parameter levels so that consecutive groups of parameters get consecutive levels starting at 0
            /// </summary>
            /// <param name="parentControl"></param>
            /// <param name="parametersObject"></param>
            internal static void FixLevels(ParametricSweepParametersUserControl parentControl, PropertyObject parametersObject)
            {
                // Levels are read and written through the parent control by index;
                // parametersObject only supplies the count. Each run of adjacent equal levels gets
                // the next number. Example: levels [0,0,2,2,3] become [0,0,1,1,2]. A level that
                // reappears after a different one starts a new group, so [0,1,0] becomes [0,1,2].
                int parameterCount = parametersObject.GetNumElements();
                int requiredLevel = 0;
                for (int j = 0; j < parameterCount;)
                {
                    // The run's original level is captured before index j is overwritten, so later
                    // rows are compared against the old value.
                    int levelOfFirst = parentControl.GetParameterLevel(j);
                    parentControl.SetParameterLevel(requiredLevel, j);
                    // Walks forward while rows share the original level. Each matching row is
                    // renumbered and j is advanced so the outer loop skips it.
                    for (int i = j + 1; i < parameterCount; i++)
                    {
                        if (parentControl.GetParameterLevel(i) != levelOfFirst) break;
                        parentControl.SetParameterLevel(requiredLevel, i);
                        j++;
                    }
                    // Steps past the last row of the run; the next run then gets requiredLevel +
                    // 1.
                    j++;
                    requiredLevel++;
                }
            }

            /// <summary>
            /// Perform the array swap (for multi-select or just one item) and align levels appropriately
            /// </summary>
            /// <param name="indexesToMove"></param>
            /// <param name="moveDown"></param>
            /// <param name="arrayObject"></param>
            /// <param name="isMultiSelect"></param>
            /// <param name="numElements"></param>
            /// <returns>true if the moved item swaps into a new level </returns>
            private bool SwapPositions(IList<int> indexesToMove, bool moveDown, PropertyObject arrayObject, bool isMultiSelect, int numElements)
            {
                // j counts down from the end of the list while i counts up. A move down takes
                // offsets from the end of the list and a move up takes them from the start, so the
                // row nearest the destination is always moved first.
                int j = indexesToMove.Count;
                bool newLevelIsCreated = false;
                // when moving multiple items, MUST come in reverse order from the table:
                for (int i = 0; i < indexesToMove.Count; i++)
                {
                    j--;
                    int source = moveDown ? indexesToMove[j] : indexesToMove[i];
                    // dest is always next to source. Example: moving row 2 down gives dest 3, and
                    // moving it up gives dest 1.
                    int dest = moveDown ? source + 1 : source - 1;

                    int levelOfSource = mParametersControl.GetParameterLevel(source);
                    int levelOfDest = mParametersControl.GetParameterLevel(dest);

                    // Only the first moved row decides whether a level boundary is crossed. Its
                    // result then applies to every later row in this move.
                    if (i == 0)
                    {
                        // need to look at up or down one from dest
                        int srcOrDestPossibleLevel = moveDown ? dest + 1 : dest - 1;
                        // make sure we are within the array bounds
                        if (srcOrDestPossibleLevel >= 0 && srcOrDestPossibleLevel <= numElements - 1)
                        {
                            int levelOfSrcOrDestPossible = mParametersControl.GetParameterLevel(srcOrDestPossibleLevel);
                            // is the level above or below the same as the destination level?
                            newLevelIsCreated = (levelOfSrcOrDestPossible == levelOfDest);
                        }
                    }
                    PropertyObject moveObj = arrayObject.GetPropertyObjectByOffset(source, 0);  // the object to move
                    // After deleting source, inserting at dest places the moved row on the far
                    // side of its old neighbour. That neighbour ends up at source, so the two rows
                    // effectively swap.
                    arrayObject.DeleteElements(source, 1, 0);  // remove the original element
                    arrayObject.SetPropertyObjectByOffset(dest, 1, moveObj);  // Moving the original element to its destination

                    // Fix the levels
                    if (newLevelIsCreated)
                    {
                        mParametersControl.SetParameterLevel(levelOfDest, source);  // set level of the displaced item to be destination level
                                                                                      // whatever is getting moved moves one so must set its level to the level of the destination
                        mParametersControl.SetParameterLevel(levelOfDest, dest);
                    }
                    else if (!isMultiSelect)
                    {
                        mParametersControl.SetParameterLevel(levelOfSource, source);   // set level of the displaced item to be source level
                                                                                         // whatever is getting moved moves one so must set its level to the level of the destination
                        mParametersControl.SetParameterLevel(levelOfDest, dest);
                    }
                }

                // This is the first row's result. Invoke uses it to pick between FixLevels and the
                // hole adjustment.
                return newLevelIsCreated;
            }
        }

        /// <summary>
        /// Deletes the selected parameters. It decrements the session count for session rows and,
        /// in the sequence editor, may delete variables that no longer serve any parameter.
        /// </summary>
        private class RemoveParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
        {
            private string mArrayPath;
            private ParametricSweepParametersUserControl mParameterControl;

            public RemoveParameterMethodSpecifier(string arrayPath, ParametricSweepParametersUserControl parametersControl)
            {
                mArrayPath = arrayPath;
                mParameterControl = parametersControl;
            }

            /// <summary>
            /// Reported as true for this specifier, unlike the others in this file.
            /// </summary>
            public override bool UseUndoStateForRedo()
            {
                return true;
            }

            /// <summary>
            /// Snapshots of the sequence and the file globals are taken before anything changes.
            /// They are needed only if variables get deleted, so that the deletion can be recorded
            /// with an undo item.
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
            {
                // The sequence comes from the first selected step, not from stepObject.
                Sequence seq = StepSettingsPanel.SelectedSteps[0].Sequence;
                PropertyObject seqFilePO = seq.SequenceFile.AsPropertyObject();
                PropertyObject seqBeforeUpdate = PropertySpecifierBase.ClonePropertyObject(seq as PropertyObject);
                PropertyObject beforeFileGlobal = PropertySpecifierBase.ClonePropertyObject(seqFilePO.GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0));

                // Read as offsets in the order given. The adjustment below expects them in
                // ascending order.
                IList<int> indexesToMove = (IList<int>)arguments[0];
                
                PropertyObject arrayObject = stepObject.GetPropertyObject(mArrayPath, 0);  // This gets the Parameters array.
                VariableManipulationHelper varManipulationHelper = new VariableManipulationHelper(mParameterControl.PropertyPanelControl.Context as SequenceContext);
                List<PropertyObject> deleteVariableIfUnused = new List<PropertyObject>();
                for (int i = 0; i < indexesToMove.Count; i++)
                {
                    int parameterIndex = indexesToMove[i];
                    // Each earlier deletion shifts later rows up by one. Example: offsets [1,3]
                    // delete row 1, then row 3 - 1 = 2, which is the original row 3.
                    parameterIndex = parameterIndex - i;  // Adjusts for processed indexes that have been removed from arrayObject.

                    int arrayCount = arrayObject.GetNumElements();
                    // Offsets outside the current bounds are skipped without error.
                    if (parameterIndex >= 0 && parameterIndex < arrayCount)
                    {
                        PropertyObject parameterObject = arrayObject.GetPropertyObjectByOffset(parameterIndex, 0);
                        PropertyObject deleteVariable = null;
                        // Session rows only change the step's session count. Variable cleanup is
                        // considered only for other rows and only in the sequence editor.
                        if (parameterObject.GetValString("Specification", 0) == "Session")
                            ParameterSpecificationSpecifier.ModifySessionCount(stepObject, false);
                        else if (IsRunningInSequenceEditor)
                        {
                            // Candidate variables are only gathered here. They are deleted after
                            // all rows are gone.
                            if (varManipulationHelper.ShouldDeleteVariable(parameterObject, out deleteVariable))
                                deleteVariableIfUnused.Add(deleteVariable);
                        }
                        arrayObject.DeleteElements(parameterIndex, 1, 0);
                    }
                }
                // Runs once after every deletion so level gaps are closed against the final array.
                mParameterControl.MoveManager.AdjustHolesInLevelsIfRequired();

                // The undo item, built from the earlier snapshots, is made only when there are
                // variables to delete. The remove button is passed along with it.
                if (deleteVariableIfUnused.Count > 0)
                {
                    DeleteVariablesAndCreateUndoItem(mParameterControl, mParameterControl.mRemoveParameterButton, seqBeforeUpdate, beforeFileGlobal, deleteVariableIfUnused);
                }

                return true;
            }

            private bool IsRunningInSequenceEditor
            {
                get { return NationalInstruments.TestStand.TSUtils.MiscUtil.IsSequenceEditor(); }
            }

            private StepSettingsPanel StepSettingsPanel
            {
                get { return mParameterControl.StepSettingsPanel; }
            }
        }

        /// <summary>
        /// Adds one parameter directly below the given row. The new parameter is a copy of that
        /// row, or a brand-new parameter when the row offset is out of range.
        /// </summary>
        private class InsertParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
        {
            private string mArrayPath;
            private readonly ParametricSweepParametersUserControl mControl;

            /// <summary>
            /// Forwards to the owning control's engine.
            /// </summary>
            private Engine Engine
            {
                get { return this.mControl.Engine; }
            }

            public InsertParameterMethodSpecifier(string arrayPath, ParametricSweepParametersUserControl control)
            {
                mArrayPath = arrayPath;
                mControl = control;
            }

            /// <summary>
            /// arguments[0] is the row offset to insert after. Example: offset 2 clones row 2 and
            /// inserts the copy at 3. Offset -1 builds a new parameter and inserts it at 0.
            /// </summary>
            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
            {
                int index1 = (int)arguments[0];

                PropertyObject arrayObject = stepObject.GetPropertyObject(mArrayPath, 0);  // This gets the Parameters array.
                int arrayCount = arrayObject.GetNumElements();
                PropertyObject newParameter;
                bool parameterIsSupplyRow = false;
                if (index1 >= 0 && index1 < arrayCount)
                {
                    PropertyObject sourceParameter = arrayObject.GetPropertyObjectByOffset(index1, 0);
                    // The clone uses a fixed set of clone options. The copy keeps the source's
                    // specification and settings; only the name and value are cleared below.
                    newParameter = sourceParameter.Clone("", 671088640);
                    parameterIsSupplyRow = "Session" == newParameter.GetValString("Specification", 0);
                    // A copied session row adds one to the session count on the source parameter's
                    // grandparent object.
                    if (parameterIsSupplyRow)
                    {
                        ParameterSpecificationSpecifier.ModifySessionCount(sourceParameter.Parent.Parent, true);
                    }
                }
                else
                {
                    newParameter = mControl.CreateNewParameter();
                }
                // The name is cleared so the name cell can later supply a default or a unique
                // name.
                newParameter.Name = String.Empty;
                // A session row clears its session variable and any other row clears its value
                // expression, so the copy does not inherit the source's binding.
                newParameter.SetValString(parameterIsSupplyRow ? "SessionSettings.SessionVariable" : "ExpressionSettings.ValueExpr", 0, String.Empty);
                arrayObject.SetPropertyObjectByOffset(index1 + 1, 1, newParameter);

                return true;
            }
        }

        /// <summary>
        /// Writes the byte array passed in arguments[0] as a binary value at the given lookup
        /// string in each step.
        /// </summary>
        private class EnableAllTestVectorsMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
        {
            private string mLookupString;
            public EnableAllTestVectorsMethodSpecifier(string lookupString)
            {
                mLookupString = lookupString;
            }

            public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
            {
                byte[] byteArray = (byte[])arguments[0];
                stepObject.SetValBinary(mLookupString, 0, byteArray);  // assign byteArray to the step path
                return true;
            }
        }

        /// <summary>
        /// Root data that creates row data able to reach back to the owning panel.
        /// </summary>
        private class SweepParameterRootData : PropertyArrayRootData
        {
            private ParametricSweepParametersUserControl mPanel;

            public SweepParameterRootData(ParametricSweepParametersUserControl panel, PropertyArrayPropertyPanelManager propertyPanelManager) : base(propertyPanelManager)
            {
                mPanel = panel;
            }

            /// <summary>
            /// Called once per array row, so every row gets a SweepParameterRowData.
            /// </summary>
            protected override Data CreateRowData(IPropertyObjectAccessor rowAccessor)
            {
                return new SweepParameterRowData(mPanel, rowAccessor, this);
            }
        }

        /// <summary>
        /// Per-row behaviour for the parameters table: column remapping, colours, text layout, and
        /// drag and drop of rows.
        /// </summary>
        private class SweepParameterRowData : PropertyArrayRowData
        {
            private ParametricSweepParametersUserControl mPanel;

            public SweepParameterRowData(ParametricSweepParametersUserControl panel, IPropertyObjectAccessor rowPropertySource, Data parentData) : base(rowPropertySource, parentData)
            {
                mPanel = panel;
            }

            /// <summary>
            /// Column 5 is shown through binder 8 for session rows and binder 9 for all other rows.
            /// Other columns pass through unchanged.
            /// </summary>
            protected override PropertyPanelCell GetPropertyCellBinder(int columnID)
            {
                if (columnID == 5)
                    columnID = ((SweepParametersControl)mPanel).IsSession(PropertySource) ? 8 : 9;
                return base.GetPropertyCellBinder(columnID);
            }

            public override Color GetBackgroundColor(int columnId, out bool useHatchBrush, out HatchStyle hatchStyle)
            {
                // Column 1 always uses the theme colour without hatching. The hatch style is set
                // only because an out parameter must be assigned.
                if (columnId == 1)
                {
                    useHatchBrush = false;
                    hatchStyle = HatchStyle.OutlinedDiamond;
                    return UITheme.ValueChangeHighlightAndNestedColor;
                }
                return base.GetBackgroundColor(columnId, out useHatchBrush, out hatchStyle);
            }

            /// <summary>
            /// A drop may insert above this row only when the panel is editable and the drag data
            /// is in this control's own format. Otherwise nothing can be inserted.
            /// </summary>
            public override InsertionType GetInsertionPolicy(InsertionAttributes insertAttributes)
            {
                InsertionType insertType = InsertionType.kNone;
                if (!mPanel.mSweepParametersPropertyPanelControl.ShouldBeReadOnly() && PropertyPanelControlWithDragDrop.IsSupportedDragDataObjectFormat(insertAttributes.DataObject, DRAG_OBJECT_FORMAT))
                    insertType = InsertionType.kInsertAbove;
                return insertType;
            }

            public override void GetTextAttributes(TIWTextAttributes textAttr)
            {
                // Column 1 text is centred horizontally before the base class adds its own
                // attributes.
                if (textAttr.ColumnID == 1)
                {
                    textAttr.flags |= TextFormatFlags.HorizontalCenter;
                }
                base.GetTextAttributes(textAttr);
            }

            public override void QueryDragEffect(DragEventArgs drgEvent)
            {
                // Only drags of this control's own format on an editable panel are handled here.
                // Everything else is left to the base behaviour.
                if (PropertyPanelControlWithDragDrop.IsSupportedDragDataObjectFormat(drgEvent.Data, DRAG_OBJECT_FORMAT) && !mPanel.mSweepParametersPropertyPanelControl.ShouldBeReadOnly())
                {
                    if (!IsDragDropAllowed(drgEvent))
                    {
                        drgEvent.Effect = DragDropEffects.None;
                        return;
                    }
                    // Rows are moved, never copied.
                    drgEvent.Effect = DragDropEffects.Move;  // We know what it is....
                }//if ok
                else
                    base.QueryDragEffect(drgEvent);
            }

            /// <summary>
            /// Example: selected rows [2,3,5] are rejected because 3 is followed by 5, not 4. Rows
            /// [2,3,4] pass as long as the drop row is not one of them. An empty selection passes
            /// the first two checks.
            /// </summary>
            private bool IsDragDropAllowed(DragEventArgs drgEvent)
            {
                //Allow drag drop only if not all parameters are selected, the selection is contiguous
                //and the drop row is not one of the dragged rows
                bool isDragDropAllowed = true;
                IList<int> indexes = mPanel.SelectedSweepParameterIndexes.CreateOrderedIndexList();
                int count = indexes.Count;
                // Dragging every parameter is refused, since the rows could not change order.
                if (count == mPanel.Parameters.GetNumElements())
                    isDragDropAllowed = false;
                else if(count > 0)
                {
                    int current = indexes.First<int>();
                    for (int i = 1; i < count; ++i)
                    {
                        // Each index must be exactly one more than the one before it. Once the
                        // flag is false it stays false.
                        if(++current != indexes[i])
                            isDragDropAllowed = false;
                    }
                }
                // The drop row test applies in every case and is combined with the earlier result.
                isDragDropAllowed &= !mPanel.IsPresentInDraggingIndexs(mPanel.mSweepParametersPropertyPanelControl.GetRowForDrop(drgEvent));
                return isDragDropAllowed;
            }
        }

        #region ParametricsSweepNameCellBinder

        /// <summary>
        /// Binder for the parameter name cell. It draws nesting and strategy markers, keeps names
        /// unique, and in the sequence editor creates or renames the variable behind a parameter
        /// when its name changes.
        /// </summary>
        internal class ParametricSweepNameCellBinder : VariableImageTextButtonPropertyPanelCellBinder
        {
            private ParametricSweepParametersUserControl mParametersUserControl;
            /// <summary>
            /// Name captured when the text box gains focus or commits. It is compared with the new
            /// name on focus loss.
            /// </summary>
            private string mOldName;
            /// <summary>
            /// Set by SetIsCurrentParameterNew and consumed, then reset, by the next focus loss.
            /// </summary>
            private bool mIsCurrentParameterNew;

            private StepSettingsPanel StepSettingsPanel
            {
                get
                {
                    return this.mParametersUserControl.StepSettingsPanel;
                }
            }

            internal ParametricSweepNameCellBinder(ParametricSweepParametersUserControl parametersControl, IPropertySpecifier propertySpecifier, string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
                mParametersUserControl = parametersControl;
            }

            /// <summary>
            /// The cell is editable only when both the owning control and the base binder allow it.
            /// </summary>
            public override bool GetEnabled(IPropertySource propertySource)
            {
                return mParametersUserControl.IsParameterEnabled(propertySource) && base.GetEnabled(propertySource);
            }


            public override void GetTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
            {
                base.GetTextAttributes(textAttr, propertySource);
                UpdateUnderlineandIndentationLevelTextAttributes(textAttr, propertySource);
            }

            /// <summary>
            /// Both text attribute paths end in the same update, so indentation and underline look
            /// the same wherever they are asked for.
            /// </summary>
            public override void GetUnderlineandIndentationLevelTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
            {
                base.GetUnderlineandIndentationLevelTextAttributes(textAttr, propertySource);
                UpdateUnderlineandIndentationLevelTextAttributes(textAttr, propertySource);
            }

            /// <summary>
            /// Only the first selected object is used. Its Level gives the indentation, so a
            /// parameter at Level 2 is drawn two steps in.
            /// </summary>
            private void UpdateUnderlineandIndentationLevelTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
            {
                PropertyObject PO = null;
                foreach (object selectedObj in propertySource.SelectedObjects)
                {
                    PO = selectedObj as PropertyObject;
                    break;
                }

                textAttr.IndentationLevel = (int)PO.GetValNumber("Level", 0);  // View the gaps
                // Dynamic strategy and stream parameters are marked with a themed underline.
                if (PO.GetValString("StrategyType", 0) == "Dynamic" ||
                    PO.GetValString("ParameterStrategy", 0) == "Stream")
                {
                    textAttr.AddUnderline = true;
                    textAttr.UnderlineColor = UITheme.ParameterHighlightColor;
                }
            }

            /// <summary>
            /// Elements is reset before every window is created, so each new input window uses this
            /// layout.
            /// </summary>
            public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
            {
                // Don't want the row to show up above the parameter name so set the elements to 0.
                Elements = new TIWElementArgs(0, 1, 0);
                return base.CreateInputWindow(createStruct, propertySource);
            }

            /// <summary>
            /// Commit timing and checks apply in every host. Focus tracking and variable creation
            /// or renaming are wired up only in the sequence editor.
            /// </summary>
            protected override void InitializeTSControl(Control control, IPropertySource propertySource)
            {
                TSTextBox textBox = control as TSTextBox;
                base.InitializeTSControl(control, propertySource);
                // Set to -1 before the handlers are attached.
                textBox.TypingCommitDelay = -1;
                textBox.CommittingValue += new System.ComponentModel.CancelEventHandler(ParamName_CommittingValue);
                // Do the sequence file namechange to TS variables only if it is SeqEdit
                if (NationalInstruments.TestStand.TSUtils.MiscUtil.IsSequenceEditor())
                {
                    textBox.GotFocus += ParamName_GotFocus;
                    textBox.CommittedValue += ParamName_CommittedValue;
                    textBox.LostFocus += ParamName_LostFocus;
                }
            }

            /// <summary>
            /// Makes the next focus loss give the parameter a default name if it is still blank.
            /// </summary>
            public void SetIsCurrentParameterNew()
            {
                mIsCurrentParameterNew = true;
            }

            /// <summary>
            /// Picks Parameter_N, where N is one past the last name in the unbroken run starting at
            /// Parameter_1. Example: Parameter_1 and Parameter_2 exist but Parameter_3 does not, so
            /// the name is Parameter_3. With no Parameter_1, the name is Parameter_1. The name is
            /// written through a property accessor so that it can be undone.
            /// </summary>
            private void SetDefaultName()
            {
                var seqFilePropertyObject = mParametersUserControl.StepSettingsPanel.SelectedSteps[0].AsPropertyObject();
                var paramPropertyObject = seqFilePropertyObject.GetPropertyObject("Parameters", 0);

                var nextUniqueParameterIndex = 0;
                // Stops at the first missing number even if higher numbers exist further on.
                for (var i = 1; paramPropertyObject.Exists($"[Parameter_{i}]", 0); i++)
                    nextUniqueParameterIndex = i;
                var paramName = $"Parameter_{++nextUniqueParameterIndex}";
              
                var sweepParametersPropertySource = new SweepParametersPropertySource(mParametersUserControl.StepSettingsPanel, mParametersUserControl.PropertyPanelControl);
                // The undo control names the edit with the translated "EDIT_PARAMETER_NAME" text.
                IUndoControl undoControl = new PropertyPanelCellUndoControl(mParametersUserControl.PropertyPanelControl, mParametersUserControl.PropertyPanelControl.FirstSelectedItem, 2, mParametersUserControl.Translator.Translate("EDIT_PARAMETER_NAME"));
                sweepParametersPropertySource.GetPropertyAccessor(mParametersUserControl.GetPropertySpecifier(ColumnIds.kName)).SetValue(paramName, undoControl);
                this.RefreshContents();
            }


            /// <summary>
            /// Runs after editing ends. It fills in a default name for a new blank parameter, then
            /// either creates a variable for the parameter or renames its existing variable,
            /// merging that with the previous undo item. Cardinality errors are refreshed only when
            /// the method reaches its end, not on any early return.
            /// </summary>
            private void ParamName_LostFocus(object sender, System.EventArgs e)
            {
                // Undo or redo may move focus; no new variables or undo items should come from
                // that.
                if (StepSettingsPanel.SelectedSteps.EditManager.ExecutingUndoOrRedo)
                    return;

                TSTextBox paramNameTextBox = (TSTextBox)sender;
                PropertyObject paramPropertyObject = mParametersUserControl.GetSelectedParameter();
                // The flag is read and cleared before anything else, so it affects only this focus
                // loss.
                var isCurrentParameterNew = mIsCurrentParameterNew;
                mIsCurrentParameterNew = false;
                if (isCurrentParameterNew && string.IsNullOrWhiteSpace(paramPropertyObject.Name))
                    SetDefaultName();

                string newName = paramPropertyObject.Name;
                // A name that changed only in letter case counts as unchanged, so nothing is
                // created or renamed.
                if ((mOldName != null) && mOldName.Equals(newName, StringComparison.OrdinalIgnoreCase))
                    return;

                VariableManipulationHelper varManipulationHelper = new VariableManipulationHelper(this.PropertyPanelControl.Context as SequenceContext);
                if (varManipulationHelper.ShouldCreateVariable(paramPropertyObject, mOldName, newName))
                {
                    IUndoItem undoItem;
                    bool createdFileGlobal;
                    // If creation fails or gives no undo item, the method returns before
                    // aggregating anything or checking cardinality errors.
                    if (!varManipulationHelper.CreateVariableAndAssignToParameterValue(paramPropertyObject, null, string.Empty, false, true, out undoItem, out createdFileGlobal) || undoItem == null)
                        return;
                    varManipulationHelper.AggregatePreviousAndCurrentUndoItems(undoItem, mParametersUserControl.Translator.Translate("EDIT_PARAMETER_NAME"));
                    // FileHolder may be null, in which case the variables view is simply not
                    // refreshed.
                    this.StepSettingsPanel.SelectedSteps.EditManager.FileHolder?.RefreshViews(null, RefreshInfoFlags.VariablesViewOnly);
                    mParametersUserControl.RefreshErrorSummary();
                }
                else              
                {
                    IUndoItem undoItem;
                    // Session rows and empty names never rename a variable.
                    if (!string.IsNullOrEmpty(newName) && paramPropertyObject.GetValString("Specification", 0) != "Session")
                    { 
                        if (RenameVariableIfApplicable(newName, mOldName, out undoItem, paramNameTextBox) && undoItem != null)
                        {
                            // The extra false argument is passed only on the rename path, not on
                            // the creation path above.
                            varManipulationHelper.AggregatePreviousAndCurrentUndoItems(undoItem, mParametersUserControl.Translator.Translate("EDIT_PARAMETER_NAME"), false);
                            this.StepSettingsPanel.SelectedSteps.EditManager.RefreshAllViews();
                            mParametersUserControl.RefreshErrorSummary();
                        }
                    }
                }
                mParametersUserControl.UpdateCardinalityErrors();
            }


            private void ParamName_GotFocus(object sender, System.EventArgs e)
            {
                UpdateOldName();
            }

            private void ParamName_CommittedValue(object sender, System.EventArgs e)
            {
                RefreshContents();
            }

            /// <summary>
            /// Renames only when the helper reports the parameter's variable can be renamed. The
            /// user is then told the outcome: an error when renaming was not possible, a warning
            /// with the new and previous expressions when it was. The result is true only if a
            /// rename happened.
            /// </summary>
            private bool RenameVariableIfApplicable(string newName, string oldName, out IUndoItem undoitem, TSTextBox textBox)
            {
                undoitem = null;
                bool hasVariableRenamed = false;
                PropertyObject paramPropertyObject = mParametersUserControl.GetSelectedParameter();
                VariableManipulationHelper varManipulationHelper = new VariableManipulationHelper(this.PropertyPanelControl.Context as SequenceContext);
                if (varManipulationHelper.CanRenameVariable(paramPropertyObject))
                {
                    // Captured before renaming so the message can show the previous expression as
                    // %2.
                    string previousExpr = VariableManipulationHelper.GetValueExpression(paramPropertyObject);
                    bool variableCannotRename;
                    hasVariableRenamed = varManipulationHelper.RenameVariable(paramPropertyObject, newName, out variableCannotRename, out undoitem);
                    string message = mParametersUserControl.Translator.Translate(variableCannotRename ? "VARIABLE_CANNOT_RENAME" : "VARIABLE_RENAMED");
                    if (variableCannotRename)
                        message = message.Replace("%1", VariableManipulationHelper.GetValueExpression(paramPropertyObject));
                    else
                    {
                        message = message.Replace("%1", VariableManipulationHelper.GetValueExpression(paramPropertyObject));
                        message = message.Replace("%2", previousExpr);
                    }
                    ShowInfoMessage(message, textBox, variableCannotRename ? MessageType.Error : MessageType.Warning, Placement.AboveTopLeft);
                }
                return hasVariableRenamed;
            }

            /// <summary>
            /// Runs before the text box commits. It refreshes mOldName, blocks clearing a name that
            /// was set before, replaces a clashing name with a unique one and tells the user, and
            /// stores the selected row index on the panel.
            /// </summary>
            private void ParamName_CommittingValue(object sender, System.ComponentModel.CancelEventArgs e)
            {
                UpdateOldName();

                TSTextBox paramNameTextBox = (TSTextBox)sender;
                string paramName = paramNameTextBox.Text;
                // Example: renaming "Freq" to "" is cancelled. A blank name on a parameter that
                // had none is allowed.
                if (!string.IsNullOrEmpty(mOldName) && string.IsNullOrEmpty(paramName))
                    e.Cancel = true;

                // This check still runs when the commit has been cancelled above.
                string uniqueParamName = UniquifyParameterName(paramName);
                if (uniqueParamName != paramName)
                {
                    paramNameTextBox.Text = uniqueParamName;
                    ShowInfoMessage(mParametersUserControl.Translator.Translate("NAME_UNIQUIFIED_MESSAGE").Replace("%1", paramName).Replace("%2", uniqueParamName), sender as Control, MessageType.Information, Placement.BelowBottomLeft);
                }
                DragonNet.WndPropertyPanel.SelectedIndicesCollection selectedRows = this.PropertyPanelControl.SelectedRows;
                ((ParametricSweepPropertyPanelControl)this.PropertyPanelControl).SavedSelectedRowIndex = selectedRows.FirstSelectedRow;
            }

            /// <summary>
            /// Returns the name unchanged when no parameter of that name exists. Otherwise it
            /// appends the first free suffix. Example: if "Freq" and "Freq_1" exist, the result is
            /// "Freq_2". After 999,999 tries it stops and returns the last candidate.
            /// </summary>
            private string UniquifyParameterName(string parameterName)
            {
                PropertyObject paramObject = mParametersUserControl.StepSettingsPanel.SelectedSteps[0].AsPropertyObject().GetPropertyObject("Parameters", 0);
                string paramName = parameterName;

                for (long i = 1; paramObject.Exists($"[{paramName}]", 0) && i < 1000000; i++)
                    paramName = $"{parameterName}_{i}";
                return paramName;
            }

            /// <summary>
            /// Reads the current name through a fresh property source, so it reflects the row
            /// selected at the moment of the call.
            /// </summary>
            private void UpdateOldName()
            {
                SweepParametersPropertySource sweepParametersPropertySource = new SweepParametersPropertySource(mParametersUserControl.StepSettingsPanel, mParametersUserControl.PropertyPanelControl);
                mOldName = (string)sweepParametersPropertySource.GetPropertyAccessor(mParametersUserControl.GetPropertySpecifier(ColumnIds.kName)).Value;
            }

            /// <summary>
            /// Pushes the new name into the configuration control's column header and refreshes the
            /// error summary.
            /// </summary>
            private void RefreshContents()
            {
                ((ParametricSweepParameterConfigurationControl)mParametersUserControl.SweepParameterConfigurationControl).UpdateParameterNameInColumnHeader(mParametersUserControl);
                mParametersUserControl.RefreshErrorSummary();
            }
        }
        #endregion

        #region SweepLoopParameterDataTypeDropDownCellBinder

        internal partial class SweepLoopParameterDataTypeDropDownCellBinder : MultiImageButtonCellBinder
        {
            /// <summary>
            /// Menu of data types for this cell.
            /// </summary>
            private ContextMenuStrip mParameterDataTypeContextMenuStrip = null;
            /// <summary>
            /// Fields that keep the source, row, specifier, parent control and translator for this
            /// cell binder's drop-down.
            /// </summary>
            private IPropertySource mPropertySource;
            private Data mRowData;
            private IPropertySpecifier mSpecifier;
            private ParametricSweepParametersUserControl mParentControl;
            private ITranslator mTranslator;
            /// <summary>
            /// List of type names, kept as strings.
            /// </summary>
            private List<string> mEnumTypes;

            /// <summary>
            /// Description key for data type edits, in the same key form the translator receives
            /// elsewhere in this file.
            /// </summary>
            private const string mCommandDescription = "EDIT_PARAMETER_TYPE";
        }

        #endregion
    }

    #endregion
}
