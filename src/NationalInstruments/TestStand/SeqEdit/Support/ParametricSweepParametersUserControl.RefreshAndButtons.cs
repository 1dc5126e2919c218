using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DragonNet;
using Newtonsoft.Json.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public partial class ParametricSweepParametersUserControl : SweepParametersControl, ISupportsFindLocation, ISupportsGotoChild 
	{
		#region Public Methods

		//---------------------------------------------------------------------
		// Public Methods
		//---------------------------------------------------------------------
		/// <summary>
		/// Overrides <see cref="Control.UpdateEnabled"/> to update enabled
		/// states of Active tableview buttons.
		/// </summary>
        protected override void UpdateEnabled()
		{
			bool enabled = !ReadOnly && !ParameterEditingIsLocked && !StepSettingsPanel.SelectedSteps.EditManager.ReadOnly;
			bool rowSelected = SelectedSweepParameterIndexes.IsAnyRowSelected;
			bool multipleStepsSelected = (StepSettingsPanel.SelectedSteps.Count > 1);

			if (multipleStepsSelected)
			{
				mMultipleSweepStepLabel.Text = Translator.Translate("MULTIPLE_SWEEP_STEPS_SELECTED", "SWEEP_LOOP_STEP_TYPE");
				mMultipleSweepSelectedPanel.BringToFront();
			}
			else
			{
				mMultipleSweepSelectedPanel.SendToBack();
			}
			
			// Adding needs a row selected to anchor the insert, except when the list is empty.
			// Adding is never allowed while several steps are selected.
			mAddParameterDropDownButton.Enabled = enabled && (rowSelected || ParametersCollection.Count == 0) && !multipleStepsSelected;
			mRemoveParameterButton.Enabled = enabled && rowSelected && !multipleStepsSelected;
			mGenerateTestVectorsButton.Enabled = !ReadOnly && StepSettingsPanel.SelectedSteps.Count == 1;

			// This flag overrides the enabled state set just above it.
			if (DisableTestVectorButton)
            {
				mGenerateTestVectorsButton.Enabled = false;
				mGenerateTestVectorsButton.ToolTipText = Translator.Translate("GENERATE_TEST_VECTOR_BUTTON_IS_ONLY_AVAILABLE_IN_SEQUENCE_EDITOR");
			}

            mMovementManager.UpdateMovementButtonState();
        }

		internal void RefreshPropertyPanelData()
		{
			PropertyObjectArrayAccessor parametersCollectionGlobal = StepSettingsPanel.SelectedSteps.GetPropertyObjectArrayAccessor(Parameters_LookupString);
			mParametersPanelManager.RefreshContents(parametersCollectionGlobal);
		}

		/// <summary>
		/// Overrides <see cref="StepEditPanel.RefreshContents"/> and queries the
		/// various step properties if any, from which to fill the list.
		/// </summary>
		public override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
		{
			// Any open error toast is closed first, because the refresh may make its message
			// stale.
			if (null != mErrorToastMessage)
			{
				mErrorToastMessage.Close();
			}

			//Clear the cached data when 
			if (refreshReason == StepSettingsPanel.RefreshReasons.Force)
			{
				StepSettingsPanel.SelectedSteps.ClearCachedData();
			}

			RefreshNumberOfLoopsText();

			PropertyObject currentStepEditContext = StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject;
			mSweepParametersPropertyPanelControl.Context = currentStepEditContext;

			RefreshPropertyPanelData();

			// Selection indices past the end of the list are dropped. If nothing stays selected
			// and parameters exist, the first row is selected.
			SelectedSweepParameterIndexes.TrimExcessIndices(ParametersCollection.Count);
			if (!SelectedSweepParameterIndexes.IsAnyRowSelected && ParametersCollection.Count > 0)
			{
				SelectedSweepParameterIndexes.Add(0);
			}

			RefreshNumberOfDisabledTestVectorsText();
			RefreshReadOnlyState();
			
			// The base refresh runs after the read-only state is updated, and before the input
			// windows are rebuilt.
			base.RefreshContents(refreshReason);
			
			mSweepParametersPropertyPanelControl.RecreateInputWindows();
			mSweepParameterConfigurationControl.RefreshContents(StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject);
            mMovementManager.UpdateMovementButtonState();
			RefreshErrorSummary();
		}

		/// <summary>
		/// Refresh the error summary displayed on the panel.
		/// This function may be called outside a `RefreshContents` call
		/// as generating parameter combinations is an expensive
		/// and this slow down the overall refresh.
		/// </summary>
		internal void RefreshErrorSummary()
		{
			mSummaryErrorHandler.RefreshErrorSummary();
		}

		private void RefreshNumberOfDisabledTestVectorsText()
        {
			// Each entry in the array stands for one test vector, and a zero byte marks a disabled
			// one. For example, {1,0,1,0} gives two disabled vectors.
			byte[] test = SweepLoopUtilities.GetEnabledTestVectorsByteArray(StepSettingsPanel.SelectedSteps[0]);
			int disbled = test.Count(item => item == 0);
			bool enabled = disbled > 0;

			using (new DisablePainting(mTopPanelHolder))
			{
				mSeparator5Control.Visible = enabled;
				mNumberOfLoopsDisabledLabel.Visible = enabled;
				mEnableAllTestVectorsButton.Visible = enabled;

				if (enabled)
				{
					string translatedString = Translator.Translate("NUMBER_OF_LOOPS_DISABLED");
					mNumberOfLoopsDisabledLabel.Text = translatedString.Replace("%1", disbled.ToString());
				}
			}
			
			// Parameter editing stays locked while any vector is disabled. The setter also
			// reapplies the read-only state.
			ParameterEditingIsLocked = enabled;
		}

		/// <summary>
		/// Refreshes the total loop iterations desktop to correctly indicate whether or not the number of loops is known.
		/// </summary>
		private void RefreshNumberOfLoopsText()
		{
			using (new DisablePainting(mTopPanelHolder))
			{
				const string NUMBER_OF_LOOPS = "NUMBER_OF_LOOPS";
				const string NUMBER_OF_LOOPS_ESTIMATED = "NUMBER_OF_LOOPS_ESTIMATED";
				const string STREAM_NUMBER_OF_LOOPS_TEXT = "STREAM_NUMBER_OF_LOOPS_TEXT";
				bool hasDynamicPartialValue = false;
				bool hasStreamPartialValue = false;
				SweepLoopUtilities.StepHasDynamicOrStreamParameters(StepSettingsPanel, ref hasDynamicPartialValue, ref hasStreamPartialValue);
				// Stream parameters take priority over dynamic ones when choosing the label text,
				// because a stream makes the loop count unknown rather than only estimated.
				string displayedText = hasStreamPartialValue ? STREAM_NUMBER_OF_LOOPS_TEXT : hasDynamicPartialValue ? NUMBER_OF_LOOPS_ESTIMATED : NUMBER_OF_LOOPS;
				mDynamicAndStreamImagePictureBox.Visible = hasDynamicPartialValue || hasStreamPartialValue;
				mNumberOfLoopsLabel.Text = Translator.Translate(displayedText);
				const string THREE_LINE_BREAK = "\n\n";
				//Create seperator between tooltip text for stream and dynamic. Will be blank if no stream or dynamic parameters exist.
				string threeLineBreak = hasStreamPartialValue && hasDynamicPartialValue ? THREE_LINE_BREAK : "";
				string tooltipText = "";
				if (hasStreamPartialValue)
				{
					string streamTooltip = Translator.Translate("STREAM_PARAMETERS_TOOLTIP");
					tooltipText += streamTooltip;
					mNumberOfLoopsLabelToolTip.SetToolTip(mNumberOfLoopsLabel, streamTooltip);
					// With a stream parameter, the count is hidden because no total can be shown.
					mNumberOfLoopsCountLabel.Visible = false;
				}
				else
				{
					mNumberOfLoopsLabelToolTip.SetToolTip(mNumberOfLoopsLabel, Translator.Translate(TOTAL_NUMBER_OF_LOOPS_TOOL_TIP));
					mNumberOfLoopsCountLabel.Visible = true;
				}

				if (hasDynamicPartialValue)
				{
					tooltipText = tooltipText + threeLineBreak + (Translator.Translate(DYNAMIC_PARAMETERS_TOOLTIP));
				}

				mNumberOfLoopsLabelToolTip.SetToolTip(mDynamicAndStreamImagePictureBox, tooltipText);
				RefreshTotalCountAndCardinalityErrors();
			}
		}

		private void RefreshTotalCountAndCardinalityErrors()
		{
			//When number of loops is calculated but not fully correct Ex  3+Dynamic1+Dynamic2
			mNumberOfLoopsCountLabel.Text = SweepLoopUtilities.GetTotalLoopCount(CtrlStep, CtrlSequenceContext, Translator);
			UpdateCardinalityErrors();
		}

		internal void UpdateCardinalityErrors()
		{
			mSummaryErrorHandler.UpdateCardinalityErrors();
		}


		/// <summary>
		/// This method is accessed by SweepLoopStepEditControl to refresh the widgets
		/// *other* than mParameterPanel, mTopPanel, and mButtonPanel.
		/// </summary>
		public void RefreshNonDragonWidgets(StepSettingsPanel.RefreshReasons refreshReason)
		{
			if (refreshReason == StepSettingsPanel.RefreshReasons.Force)
			{
				StepSettingsPanel.SelectedSteps.ClearCachedData();
			}
			// The base refresh and the loop and error text are updated here, but the parameter
			// panel is not reloaded.
			base.RefreshContents(refreshReason);

			RefreshNumberOfLoopsText();
			
			RefreshErrorSummary();
		}

        /// <summary>
        /// Override to register the dragon control.
        /// </summary>
        public override void RegisterForGotoLocation()
        {
            base.RegisterForGotoLocation();
            StepSettingsPanel.RegisterControlForGotoLocation(mParametersPanelManager);
			StepSettingsPanel.RegisterControlForGotoLocation(this);
        }

        /// <summary>
        /// <see cref="Control.RefreshAppearance"/>
        /// </summary>
        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            RefreshReadOnlyState();
            mSweepParameterConfigurationControl.RefreshAppearance();
        }

        private void RefreshReadOnlyState()
        {
            int firstIOSessionParameterIndex;
            // A 32-bit session step forces read-only mode and disables both child controls,
            // whatever the edit manager says.
            if (Is32BitTSSessionStep(out firstIOSessionParameterIndex))
            {
                ReadOnly = true;
                mSweepParameterConfigurationControl.Enabled = false;
                mSweepParametersPropertyPanelControl.Enabled = false;
            }
            else
            {
                ReadOnly = StepSettingsPanel.SelectedSteps.EditManager.ReadOnly;
                mSweepParameterConfigurationControl.Enabled = true;
                mSweepParametersPropertyPanelControl.Enabled = true;
            }
        }

        private void ResizeColumns()
        {
            int availableWidth = mSweepParametersPropertyPanelControl.ClientRectangle.Width;

            // Unfortunately sometimes there is a scrollbar at the right edge of the property panel even when all widgets are 
            // visible. This should never be the case, but it is and I can't figure out why.
            availableWidth -= 4;

            // Every column before the sweep range column keeps the width it needs. The sweep range
            // column takes whatever space is left, but never less than its own required width.
            for (var colIdx = ColumnIds.kFirstColumn; colIdx < ColumnIds.kSweepRange; ++colIdx)
            {
                availableWidth -= ResizeColumnsHelper(colIdx, true);
            }

            int requiredWidth = ResizeColumnsHelper(ColumnIds.kSweepRange, false);
            mSweepParametersPropertyPanelControl.Columns[(int)ColumnIds.kSweepRange].Width = (availableWidth > requiredWidth) ? availableWidth : requiredWidth;
        }

        #endregion

        #region Buttons
		private ModifyingMethodInvoker GetButtonInvoker(IModifyingMethodSpecifier specifier)
		{
			return (ParametersCollection.RootCollection as StepCollection).GetModifyingMethodInvoker(specifier);
		}

        private void AddParameter()
        {
			//creating the list we run the code only at the end
			int selectedRow = (SelectedSweepParameterIndexes.IsAnyRowSelected) ? SelectedSweepParameterIndexes.LastSelectedRow : -1;
			int indexToInsertAt = selectedRow + 1;
			List<int> insertedIndexes = new List<int>(1);
			//adds row at end if no row is selected
			insertedIndexes.Add(indexToInsertAt);

			// BeforeInvoke is given the row the new parameter will occupy, so that row can be
			// selected after the insert.
			mAddParameterDropDownButton.BeforeInvoke(insertedIndexes);

            // The new parameter takes the nesting level of the selected row. With no selection it
            // goes in at level 0.
            int level = 0;
            if (selectedRow != -1)
            {
                level = GetParameterLevel(selectedRow);
            }

            bool parameterInserted = GetButtonInvoker(mInsertParameterMethodSpecier).Invoke(mAddParameterDropDownButton, selectedRow);
            if (parameterInserted)
			{
                // The level is set only after a successful insert, because the row at
                // indexToInsertAt does not exist before that.
                SetParameterLevel(level, indexToInsertAt);
                mParametersPanelManager.Refresh();
				SelectSweepParameterRow(indexToInsertAt);
			}

			// The forced refresh runs even when the insert fails, so cached data is cleared in
			// both cases.
			RefreshContents(StepSettingsPanel.RefreshReasons.Force);

            if (parameterInserted)
            {
                // The focus cell and edit mode are set after the refresh, because RefreshContents
                // recreates the input windows.
                mSweepParametersPropertyPanelControl.SetFocusCell(indexToInsertAt, (int)ColumnIds.kSweepVariable);
                mNameCellBinder.SetIsCurrentParameterNew();

                //set window to edit mode
                InputWindow iputWin = mSweepParametersPropertyPanelControl.GetInputWindowFocus();
                if (iputWin != null)
                {
                    iputWin.SetEditMode(DragonNet.EditMode.True);
                }
            }
        }

        private void AddParametersFromCSVFile()
        {
			//creating the list we run the code only at the end 
			int selectedRow = (SelectedSweepParameterIndexes.IsAnyRowSelected) ? SelectedSweepParameterIndexes.LastSelectedRow : -1;
			int indexToInsertAt = selectedRow + 1;
			//adds row at end if no row is selected
			List<int> insertedIndexes = new List<int> { indexToInsertAt}; ;
			mAddParameterDropDownButton.BeforeInvoke(insertedIndexes);

			//setting up the undo item requires a bunch of horrible gymnastics to get all the PropertyObjects in the correct state for capturing.
            //We need the following PropertyObjects
			//1) Step EditContext, file global values, and step file global values before the user selects a vars file as we will revert to these 
            //   values if the user cancels out of the add parameters dialog.
			//2) Step EditContext, file global values, and step file global values after the user selects a vars file so we can perform the exact parameter
            //   modification we want to perform. 
			//We access the PropertyObjects after the edit session begins and before it ends because Step.AsPropertyObject() and 
            //PropertyObject.AsPropertyObject() create a new wrapper around the COM pointer to the actual PropertyObject. PropertyObject.Clone()
            //does not retain any of our memorized references to objects. Additionally, we have to call Clone() from the Step or Sequence wrappers because they
            //save memorized Property COM pointers, and we need to serialize those in the Undo memento. We access the PropertyObjects twice so we can create the Undo
            //item with all PropertyObjects before any changes were performed, then after the changes were performed. By creating the undo object before we perform our 
            //Sweep PropertyOjbect edits we ensure that our undo mementos and references all work correctly.
			// The following wasn't tested beyond the original error that was found on a disabled step with variables.
			NationalInstruments.TestStand.Interop.API.Step step = StepSettingsPanel.SelectedSteps[0];
			// The undo item needs snapshots taken before the dialog runs so a cancel or an undo
			// can restore the step, the sequence and the file globals. The Step and Sequence
			// wrappers are used for cloning because they keep references that the undo memento has
			// to serialize.
			NationalInstruments.TestStand.Interop.API.Sequence sequence = step.Sequence;
			PropertyObject fileglobalsAfterEdit = sequence.SequenceFile.AsPropertyObject();
			PropertyObject stepBeforeEdit = PropertySpecifierBase.ClonePropertyObject(step.AsPropertyObject());
			PropertyObject sequenceBeforeEdit = PropertySpecifierBase.ClonePropertyObject(sequence.AsPropertyObject());
			PropertyObject fileglobalsBeforeEdit = PropertySpecifierBase.ClonePropertyObject(fileglobalsAfterEdit.GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0));
			int sweepRow = selectedRow + 1;
            // The clones are taken before BeginEdit, so they hold the state from before any change
            // the dialog makes. The edit session is closed after the dialog whether or not the
            // user accepts.
            StepSettingsPanel.SelectedSteps.EditManager.BeginEdit(mAddParameterDropDownButton);
			bool parametersAdded = false;
			using (ParametricSweepLoopAddParametersFromFileDialog parameterDialog = new ParametricSweepLoopAddParametersFromFileDialog(this, sweepRow))
			{
				parametersAdded = parameterDialog.ShowDialog(this) == DialogResult.OK;

                if (parametersAdded)
				{
					// For the undo item we need actual results of the user's modifications, get them here.
					PropertyObject sequenceOrStepBeforeEdit, sequenceOrStepAfterEdit;
					PropertyObject fileglobalsAfterEditCopy = null;
					string propertyObjectLocationLookupString;
					// When file globals are unchanged, only the sequence is captured after the
					// edit and the location is resolved from the sequence. Otherwise a copy of the
					// file globals after the edit is also passed, and the location is resolved
					// from the step.
					if (!parameterDialog.FileGlobalsUpdated)
					{
						propertyObjectLocationLookupString = sequence.AsPropertyObject().GetLocation(fileglobalsAfterEdit);
						sequenceOrStepBeforeEdit = sequenceBeforeEdit;
						sequenceOrStepAfterEdit = PropertySpecifierBase.ClonePropertyObject(sequence.AsPropertyObject());
					}
					else
					{
						fileglobalsAfterEditCopy = PropertySpecifierBase.ClonePropertyObject(fileglobalsAfterEdit.GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0));
						propertyObjectLocationLookupString =  step.AsPropertyObject().GetLocation(fileglobalsAfterEdit);
						sequenceOrStepBeforeEdit = stepBeforeEdit;
						sequenceOrStepAfterEdit = PropertySpecifierBase.ClonePropertyObject(step.AsPropertyObject());
					}
					// The undo command gets the before and after objects. Executing it through the
					// EditManager registers it for undo and shows any COM error instead of
					// throwing it.
					ExecuteSweepUndoRedoCommand undoCommand = new ExecuteSweepUndoRedoCommand(fileglobalsAfterEdit, propertyObjectLocationLookupString, sequenceOrStepBeforeEdit, sequenceOrStepAfterEdit, fileglobalsBeforeEdit, fileglobalsAfterEditCopy, this);
					COMException commandException;
					StepSettingsPanel.SelectedSteps.EditManager.ExecuteCommand(undoCommand, COMExceptionHandlingOption.CatchAndDisplay, out commandException);

					// Display message to the user about any file global variables that were updated.
					if (!string.IsNullOrEmpty(parameterDialog.NamesUpdatedMessage))
					{
						ShowInfoMessage(parameterDialog.NamesUpdatedMessage, mAddParameterDropDownButton, MessageType.Information);
					}
				}
			}
            // EndEdit runs after the dialog is disposed and on every path, so BeginEdit is always
            // paired with it.
            StepSettingsPanel.SelectedSteps.EditManager.EndEdit();
			// The refresh and row selection run only after EndEdit, so the panel reads the
			// committed parameters.
			if (parametersAdded)
            {
                mParametersPanelManager.Refresh();
                SelectSweepParameterRow(sweepRow);
                RefreshContents(StepSettingsPanel.RefreshReasons.Force);
            }
        }

        private int GetParameterLevel(int parameterIndex)
        {
            return (int)StepSettingsPanel.SelectedSteps[0].AsPropertyObject().GetPropertyObject(Parameters_LookupString, 0).GetPropertyObjectByOffset(parameterIndex, 0).GetValNumber(ParameterLevel_LookupString, 0);
        }

        private void SetParameterLevel(int level, int parameterIndex)
        {
            StepSettingsPanel.SelectedSteps[0].AsPropertyObject().GetPropertyObject(Parameters_LookupString, 0).GetPropertyObjectByOffset(parameterIndex, 0).SetValNumber(ParameterLevel_LookupString, 0, level);
        }

        private void RemoveParameter()
        {
            int selectedIndex = -1;
            if (SelectedSweepParameterIndexes.IsAnyRowSelected)
            {
                // After the delete, the row above the first selected row is selected. If the first
                // row is deleted and some rows remain, row 0 is selected instead. If every row is
                // deleted, no row is selected.
                selectedIndex = SelectedSweepParameterIndexes.FirstSelectedRow - 1;

                // If first parameter is being deleted, we want something still selected after delete. 
                if (selectedIndex < 0 && ParametersCollection.Count > SelectedSweepParameterIndexes.Count)
                {
                    selectedIndex = 0;
                }
            }

            int indexToSelect = selectedIndex;

            List<int> indexesToSelect = new List<int>(1);
            if (indexToSelect >= 0)
            {
                indexesToSelect.Add(indexToSelect); // First row that will remain after all the deletes
            }

            mRemoveParameterButton.BeforeInvoke(indexesToSelect);
			// The indexes are passed ordered so the removal sees a consistent sequence of rows.
			if (GetButtonInvoker(mRemoveParameterMethodSpecifier).Invoke(mRemoveParameterButton, SelectedSweepParameterIndexes.CreateOrderedIndexList()))
            {
                // restore focus cell
                int row;
                int column;
                mSweepParametersPropertyPanelControl.GetFocusCell(out row, out column);
                if (column != (int)ParametricSweepParametersUserControl.ColumnIds.kSweepVariable)
                {
                    column = (int)ParametricSweepParametersUserControl.ColumnIds.kSweepVariable;
                }
                // Focus moves to the name column of the row that stays selected.
                mSweepParametersPropertyPanelControl.SetFocusCell(selectedIndex, column);

                // Must refresh because we delete from input of setting, which is not property binder yet.
                mParametersPanelManager.Refresh();
                SelectSweepParameterRow(selectedIndex);
            }

			RefreshContents(StepSettingsPanel.RefreshReasons.Force);
			StepSettingsPanel.SelectedSteps.EditManager.RefreshAllViews();
        }

        private void MoveUpDownParameter(PropertyPanelControlEditButton button)
        {
            bool down = (button == mMoveDownParameterButton);

            List<int> indexesToSelect = new List<int>();
            List<int> selectedIndexes = new List<int>();

            foreach (int index in SelectedSweepParameterIndexes)
            {
                // Each selected row is expected to land one row above or below its current
                // position, and those target rows are selected after the move.
                indexesToSelect.Add((down ? index + 1 : index - 1));
                selectedIndexes.Add(index);
            }

            button.BeforeInvoke(indexesToSelect);
			// Loop totals and cardinality depend on parameter order, so they are recomputed only
			// when the move succeeds.
			if (GetButtonInvoker(mMoveUpDownParameterMethodSpecifier).Invoke(button, SelectedSweepParameterIndexes.CreateOrderedIndexList(), down))
			{
                mSweepParametersPropertyPanelControl.Invalidate();
                SelectSweepParameterRows(indexesToSelect);

                // Total number of loops calculation is based on order of array elements. If user change the order, we need to refresh.
                RefreshNumberOfLoopsText();
                RefreshErrorSummary();
			} 
		}

        private void MoveLeftRightParameter(PropertyPanelControlEditButton button)
        {
            if (SelectedSweepParameterIndexes.IsAnyRowSelected)
            {
                bool left = (button == mMoveLeftParameterButton);
				if (GetButtonInvoker(mMoveLeftRightParameterMethodSpecifier).Invoke(button, SelectedSweepParameterIndexes.CreateOrderedIndexList(), left))
				{
                    mSweepParametersPropertyPanelControl.Invalidate();
                    mMovementManager.UpdateMovementButtonState();

                    RefreshNumberOfLoopsText();
                    RefreshErrorSummary();
				}
            }
        }

        private void GenerateTestVectors(TestVectorsTableLocationsDetail testVectorsTableLocationsDetail = null )
        {
			// Still let the user open to verify values.
            if( mSummaryErrorHandler.ErrorCount > 0 )
            {
				ShowToastMessage(Translator.Translate("CANNOT_GENERATE_VECTORS_WITH_PARAMETER_ERRORS"));
				return;
			}

			Step step = StepSettingsPanel.SelectedSteps[0];

			PropertyObject record;
			ParameterizedInputRecordStream parameterStream;
			string message;
			SweepLoopUtilities.GetStepRecordAndInputRecordStream(step, Engine, Translator, out record, out parameterStream, out message);
			if (String.IsNullOrEmpty(message))
			{
				//Normally we would call Invoke, but we already check for exceptions when we pull step.Result.Record in GetStepRecordAndInputRecordStream
				this.BeginInvoke((Action)(() => StepSettingsPanel.TSApplication.ShowSweepLoopTestVectorsTable(step, record, parameterStream, this, testVectorsTableLocationsDetail)));
			}
			else
			{
				ShowToastMessage(message);
			}
		}

		/// <summary>
		/// Shows an error message toast on the sweep loop parameters screen.
		/// </summary>
		/// <param name="errorString">Message to be displayed on the toast.</param>
		/// <param name="msgType">Type of message being shown.</param>
		internal void ShowToastMessage(string errorString, MessageType msgType = MessageType.Error)
		{
			// The toast is kept in a field so RefreshContents can close it. The field is cleared
			// when the toast form closes.
			mErrorToastMessage = new ToastMessageControl(mGenerateTestVectorsButton);
			mErrorToastMessage.Message = errorString;
			mErrorToastMessage.MessageType = msgType;
			mErrorToastMessage.Placement = Placement.AboveTopLeft;
			mErrorToastMessage.FormClosed += delegate { mErrorToastMessage = null; };
			mErrorToastMessage.Show(mGenerateTestVectorsButton);
		}

		internal static void ShowInfoMessage(string errorString, Control ctrl, MessageType msgType = MessageType.Information, Placement placement = Placement.AboveTopLeft)
		{
			ToastMessageControl toastMessage = new ToastMessageControl(ctrl);
			toastMessage.Message = errorString;
			toastMessage.MessageType = msgType;
			toastMessage.Placement = placement;
			toastMessage.FormClosed += delegate { toastMessage = null; };
			toastMessage.Show(ctrl);
		}

        /// <summary>
        /// Gets the selected parameter's property object to be used in the DocumentSweepItem context menu
        /// </summary>
        internal PropertyObject GetSelectedParameter()
        {
            var steps = StepSettingsPanel.SelectedSteps;
            if (steps.Count > 0)
            {
                var firstItem = PropertyPanelControl.FirstSelectedItem;
                if (firstItem != null)
                {
                    int rowIndex = firstItem.DataInfo.ChildIndex;
                    var sweepStep = steps[0];
                    return sweepStep.AsPropertyObject().GetPropertyObject(Parameters_LookupString, 0).GetPropertyObjectByOffset(rowIndex, 0);
                }
            }

            return null;
        }

		/// <summary>
		/// Select the sweep parameters row at the specified index.
		/// </summary>
		/// <param name="index">The index for the sweep parameters row to be selected.</param>
		private void SelectSweepParameterRow(int index)
        {
            // An index past the end is clamped to the last row. An index that is still negative,
            // including on an empty list, clears the selection.
            if (index >= ParametersCollection.Count)
            {
                index = ParametersCollection.Count-1;
            }

            if (index >= 0 && index < ParametersCollection.Count)
            {
                mSweepParametersPropertyPanelControl.SelectSingleRow(index);
            }
            else
            {
                mSweepParametersPropertyPanelControl.SelectedRows.Clear();
            }
        }

	    internal void SelectSweepParameterRows(IList<int> indexesCollection)
	    {
            mSweepParametersPropertyPanelControl.SelectMultipleRows(indexesCollection);
        }

		internal DragonNet.WndPropertyPanel.SelectedIndicesCollection SelectedSweepParameterIndexes 
        {
            get { return mSweepParametersPropertyPanelControl.SelectedRows; }
        }

        #endregion Buttons

        #region Bound Properties

        /// <summary>
        /// Gets and sets whether the sweep loops parameters are read-only.
        /// </summary>
        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(false)]
        [Description("Determines whether dragon controls are read-only and whether buttons are disabled.")]
        public bool ReadOnly
        {
            get
            {
                return mReadOnly;
            }

            set
            {
                mReadOnly = value;
                // The panel stays read-only while editing is locked, even when ReadOnly is false.
                mSweepParametersPropertyPanelControl.ReadOnly = mReadOnly || ParameterEditingIsLocked;
				mEnableAllTestVectorsButton.Enabled = !mReadOnly;
				mGenerateTestVectorsButton.Enabled = !mReadOnly;
			}
        }

		/// <summary>
		/// Sets and gets whether the sweep loops parameter editing is locked due to an error condition
		/// </summary>
		public bool ParameterEditingIsLocked
		{
			get { return mParameterEditingIsLocked; }
			set
			{
				mParameterEditingIsLocked = value;
				RefreshReadOnlyState();
			}

		}

		/// <summary>
		/// Sets and gets whether or not the Generate Test Vectors button is disabled.
		/// </summary>
		public bool DisableTestVectorButton
		{
			get { return mDisableTestVectorButton; }
			set	{ mDisableTestVectorButton = value;	}
		}

        //---------------------------------------------------------------------
        #endregion Bound Properties

        #region Undo/Redo Helpers
        
        /// <summary>
		/// Handles actually deleting the variables and creating the Undo state when deleting parameters
		/// with corresponding variables.
		/// </summary>
		/// <param name="mParameterControl">The Parameters control object.</param>
		/// <param name="undoControl">PropertyPanelButton or IModifyingMethodSpecifier</param>
		/// <param name="sequenceBeforeEdit">Property object of the sequence before we change anything.</param>
		/// <param name="fileFlobalsBeforeEdit">Property object of the sequence file globals before we change anything.</param>
		/// <param name="variablesToDelete">List of the variables to delete.</param>
		internal static void DeleteVariablesAndCreateUndoItem(ParametricSweepParametersUserControl mParameterControl, IUndoControl undoControl, PropertyObject sequenceBeforeEdit, PropertyObject fileFlobalsBeforeEdit, List<PropertyObject> variablesToDelete)
        {
			StepSettingsPanel stepSettingsPanel = mParameterControl.StepSettingsPanel;
            Step step = stepSettingsPanel.SelectedSteps[0];
            Sequence sequence = step.Sequence;
            PropertyObject fileglobalsAfterEdit = sequence.SequenceFile.AsPropertyObject();
            PropertyObject sequenceAfterEdit = null;
            PropertyObject fileglobalsAfterEditCopy = null;
            // Deleting variables and executing the undo command both happen inside one edit
            // session, so they are undone together.
            stepSettingsPanel.SelectedSteps.EditManager.BeginEdit(undoControl);
            VariableManipulationHelper variableHelper = new VariableManipulationHelper(mParameterControl.PropertyPanelControl.Context as SequenceContext);

            bool fileglobalsReplaced;
            bool stepVariablesReplaced;
            if (variableHelper.DeleteVariables(variablesToDelete, out fileglobalsReplaced, out stepVariablesReplaced, mParameterControl.mRemoveParameterButton ))
            {
                // After-edit copies are taken only for the scopes whose variables were replaced.
                // The other scopes are passed as null.
                sequenceAfterEdit = stepVariablesReplaced ? PropertySpecifierBase.ClonePropertyObject(sequence as PropertyObject) : null;
                fileglobalsAfterEditCopy = fileglobalsReplaced ? PropertySpecifierBase.ClonePropertyObject(fileglobalsAfterEdit.GetPropertyObject(FILEGLOBAL_LOOKUP_STRING, 0)) : null;
            }
            
            ExecuteSweepUndoRedoCommand undoCommand = new ExecuteSweepUndoRedoCommand(fileglobalsAfterEdit, sequence.AsPropertyObject().GetLocation(fileglobalsAfterEdit), sequenceBeforeEdit, sequenceAfterEdit, fileFlobalsBeforeEdit, fileglobalsAfterEditCopy, mParameterControl);
            COMException commandException;
            stepSettingsPanel.SelectedSteps.EditManager.ExecuteCommand(undoCommand, COMExceptionHandlingOption.CatchAndDisplay, out commandException);
            stepSettingsPanel.SelectedSteps.EditManager.EndEdit();
        }

		#endregion

		#region ISupportsFindLocation Implementation

		/// <summary>
		/// ISupportsFindLocation implementation.
		/// 
		/// Returns a LocationSpec for controls in this step edit control.
		/// </summary>
		/// <param name="lookupString">The lookup string of the property to find a location for.</param>
		/// <param name="element">The element of the property.</param>
		/// <returns>The LocationSpec. Returns NULL if element name is invalid.</returns>
		public LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
		{
			LocationSpec result = null;
			// Array-value lookups resolve to the whole parameter panel. Settings lookups resolve
			// to this control, with the property appended to the location.
			if (mParametersPanelManager.LookupStringRefersToArrayValue(lookupString, element))
			{
				result = new LocationSpec(mSweepParametersPropertyPanelControl);
			}
			else
			{
				string normalizedLookupString;

				// If the property being asked about corresponds to the sweep settings,
				// fill out a LocationSpec.
				if (mParametersPanelManager.ParseLocationForFind(lookupString, out normalizedLookupString))
				{
					result = new LocationSpec(this);
					result.AppendLocation(new PropertyObjectPartDescriptor(lookupString, element));
				}
			}
			return result;
		}

		/// <summary>
		/// ISupportsFindLocation Implementation
		/// 
		/// Returns a childLocation to be used in GotoChildControl. Pops off
		/// the top Control/location pair (and the pen-ultimate one if there were more
		/// than one). The control here will be TableLayoutPanel and pen-ultimate
		/// will be the parameter level or name combobox that is currently selected.
		/// The other stack elements were added in FindLocation.
		/// </summary>
		public object GetChildLocation(Stack childControls)
		{
			// The top two entries are popped and pushed back in the same order, so the stack is
			// left unchanged. This method always returns null.
			if (childControls.Count > 2)
			{
				object top = childControls.Pop();
				object secondTop = childControls.Pop();

				object penultimateControl = childControls.Peek();
				childControls.Push(secondTop);
				childControls.Push(top);
			}
			return null;
		}

		/// <summary>
		/// ISupportsGotoChild Implementation
		/// 
		/// Locates and selects the row corresponding to the sweep parameter
		/// and then calls goto child on the ConfigurationPanel.
		/// </summary>
		public Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
		{
			Component result = null;
			if (childLocation is PropertyObjectPartDescriptor)
			{
				PropertyObjectPartDescriptor locationDescriptor = childLocation as PropertyObjectPartDescriptor;
				result = mParametersPanelManager.GotoProperty(locationDescriptor, ref selectionStart, ref selectionLength);
				// If the panel manager cannot go to the property, its row is selected and the
				// search goes on in the configuration control.
				if (result == null)
				{
					string propertyLookupString;
					int index = mParametersPanelManager.ParseLocation(locationDescriptor.PropertyLookupString, out propertyLookupString);

					// Select the corresponding row
					mSweepParametersPropertyPanelControl.SelectSingleRow(index);

					result = mSweepParameterConfigurationControl.GotoChildControl(new PropertyObjectPartDescriptor(propertyLookupString, locationDescriptor.PropertyObjectPart), ref selectionStart, ref selectionLength);
				}
			}
			else if (childLocation is IList<int>)
            {
				SelectSweepParameterRows(childLocation as IList<int>);
				result = mSweepParameterConfigurationControl;
            }
			else if (childLocation is TestVectorsTableLocationsDetail)
			{
				// A vectors-table location opens the vector table, and focus goes to the button
				// that generates it.
				GenerateTestVectors(childLocation as TestVectorsTableLocationsDetail);
				return mGenerateTestVectorsButton;
			}
			return result;
		}

		#endregion ISupportsFindLocation Implementation

		private void MoveLeftRightParameter(object sender, EventArgs e)
		{
			MoveLeftRightParameter((PropertyPanelControlEditButton)sender);
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
