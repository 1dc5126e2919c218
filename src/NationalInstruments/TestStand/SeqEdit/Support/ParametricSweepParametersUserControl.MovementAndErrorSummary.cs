/*
 * Supports the parametric sweep parameters panel with several nested helpers. MovementManager
 * decides which of the move up, down, left and right buttons are enabled, based on the selected
 * rows and each parameter's nesting level, and closes gaps in those levels.
 * ParametricSweepDragDropSpecifier writes dropped parameters into the step's parameter array and
 * snapshots that array for undo. SummaryErrorHandler collects sweep errors and warnings into four
 * lists and drives the error panel and its floating list. UpdateMovementButtonState calls each
 * Handle*State method, which stores a reason in a disabled-tooltip field, before UpdateTooltips
 * reads those fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.SeqEditSupport;
using TSTypes = NationalInstruments.TestStand.Interop.API;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using System.Linq;
using NationalInstruments.TestStand.Interop.UI.Support;
using System.ComponentModel.Design;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public partial class ParametricSweepParametersUserControl : SweepParametersControl, ISupportsFindLocation, ISupportsGotoChild
	{
		internal partial class MovementManager
		{
			/// <summary>
			/// True as soon as any enabled parameter sits at a nonzero level; disabled parameters
			/// are ignored, and an empty list gives false.
			/// </summary>
			public bool ParametersAtMultipleLevel
			{
				get
				{
					int numberOfParameters = this.NumberOfParameters;
					for (int i = 0; i < numberOfParameters; i++)
					{
						if (this.GetEnabledAtIndex(i))
						{
							if (GetLevelAtIndex(i) != 0)
							{
								return true;
							}
						}
					}
					return false;
				}
			}

			internal void UpdateMovementButtonState()
			{
				// Any of these conditions disables all four buttons without touching the
				// disabled-tooltip fields, so those fields keep whatever reason they last held.
				if (!this.IsAnyRowSelected || this.NumberOfParameters < 1 || !this.CanEdit || this.IsMultipleStepsSelected || this.IsNonAdjacentSelection())
				{
					this.MoveLeftState = false;
					this.MoveRightState = false;
					this.MoveUpState = false;
					this.MoveDownState = false;
				}
				else
				{
					// Each handler sets its own state and, when it disables, its reason text;
					// these must run before UpdateTooltips, which reads the reasons.
					this.HandleMoveLeftState();
					this.HandleMoveRightState();
					this.HandleMoveUpState();
					this.HandleMoveDownState();
				}
				UpdateTooltips();
			}

			private void UpdateTooltips()
			{
				mParentPanel.mMoveUpParameterButton.ToolTipText = CalculateTooltip(mParentPanel.mMoveUpParameterButton, UpTooltipKey, mUpButtonDisabledToolTip);
				mParentPanel.mMoveDownParameterButton.ToolTipText = CalculateTooltip(mParentPanel.mMoveDownParameterButton, DownTooltipKey, mDownButtonDisabledToolTip);
				mParentPanel.mMoveLeftParameterButton.ToolTipText = CalculateTooltip(mParentPanel.mMoveLeftParameterButton, LeftTooltipKey, mLeftButtonDisabledToolTip);
				mParentPanel.mMoveRightParameterButton.ToolTipText = CalculateTooltip(mParentPanel.mMoveRightParameterButton, RightTooltipKey, mRightButtonDisabledToolTip);
			}

			/// <summary>
			/// A non-adjacent selection adds the translated note under the base text whatever the
			/// button's state. Otherwise a disabled button shows the stored reason and an enabled
			/// one shows the base text.
			/// </summary>
			private string CalculateTooltip(PropertyPanelControlEditButton button, string baseLookupString, string buttonDisabledToolTip)
			{
				string baseTooltip = mParentPanel.Translator.Translate(baseLookupString);
				if (IsNonAdjacentSelection())
				{
					return baseTooltip + "\n" + mParentPanel.Translator.Translate(NonAdjacentTooltipKey);
				}
				return button.Enabled == false ? buttonDisabledToolTip : baseTooltip;
			}

			private void HandleMoveDownState()
			{
                HandleMovementState( HandleSingleMoveDownState, HandleMultipleMoveDownState );
            }

            private void HandleMultipleMoveDownState()
            {
                HandleMoveDownState( SelectedRowIndexs.Last() );
            }

            private void HandleMoveDownState( int index )
            {
                // For a multiple selection the last selected index is passed here. For example,
                // with 4 parameters and rows 1 to 3 selected, index 3 equals 4 - 1, so Down is
                // disabled.
                this.MoveDownState = (index != this.NumberOfParameters - 1);
                if ( !this.MoveDownState )
                {
                    mDownButtonDisabledToolTip = mParentPanel.Translator.Translate( "LAST_PARAMETER_DOWN_BUTTON_DISABLED" );
                }
            }

			private void HandleSingleMoveDownState()
			{
				HandleMoveDownState( SingleSelectedIndex );
			}

			private void HandleMoveUpState()
        	{
                HandleMovementState( HandleSingleMoveUpState, HandleMultipleMoveUpState );
            }

            private void HandleMultipleMoveUpState()
            {
                HandleMoveUpState( SelectedRowIndexs.First() );
            }

            private void HandleMoveUpState( int index )
            {
                // For a multiple selection the first selected index is passed, so Up is disabled
                // whenever row 0 is in the selection.
                this.MoveUpState = (index != 0);
                if ( !this.MoveUpState )
                {
                    mUpButtonDisabledToolTip = mParentPanel.Translator.Translate( "FIRST_PARAMETER_UP_BUTTON_DISABLED" );
                }
            }

			private void HandleSingleMoveUpState()
			{
				HandleMoveUpState( SingleSelectedIndex );
			}

			private void HandleMoveRightState()
			{
                HandleMovementState( HandleSingleMoveRightState, HandleMultipleMoveRightState );
            }
		
			/// <summary>
			/// Indenting needs a previous parameter at the same level and a next parameter at a
			/// different level, or no next one. For levels [0,0,1] at index 1 both hold and Right
			/// is enabled. For [0,0,0] the bottom check fails. Because &amp;&amp; evaluates the
			/// bottom check first, its reason wins and the top check is skipped.
			/// </summary>
			private void HandleMoveRightState( int index )
			{
				if (index != 0 && (NumberOfParameters > 1))
				{
					MoveRightState = CanMoveBottomElementForRight(index) && CanMoveTopElementForRight(index);
				}
				else
				{
					MoveRightState = false;
					mRightButtonDisabledToolTip = mParentPanel.Translator.Translate( "FIRST_PARAMETER_RIGHT_BUTTON_DISABLED" );
				}
			}
		
			/// <summary>
			/// Returns false without setting a reason when there is no previous parameter. %1 in
			/// the reason text is replaced with this element's level.
			/// </summary>
			private bool CanMoveTopElementForRight( int topElementIndex )
			{
				bool retVal = false;
				int topElementIndexSibling = topElementIndex - 1;
				if ( topElementIndexSibling >= 0 )
				{
					int topElementLevel = GetLevelAtIndex( topElementIndex );
					int topElementLevelOfSibling = GetLevelAtIndex( topElementIndexSibling );
					retVal = ( topElementLevel == topElementLevelOfSibling );
					if ( !retVal )
					{
						mRightButtonDisabledToolTip = mParentPanel.Translator.Translate( "PREVIOUS_PARAMETER_DIFFERENT_LEVEL_RIGHT_BUTTON_DISABLED" )
							.Replace( "%1", topElementLevel.ToString() );
					}
				}

				return retVal;
			}

			private bool CanMoveBottomElementForRight( int bottomElementIndex )
			{
				// The last parameter always passes. Otherwise the next parameter must be at a
				// different level, so a run of equal levels below the selection blocks indenting.
				bool retVal = IsLastElementIncludedInSelection( bottomElementIndex );
				if ( !retVal )
				{
					int bottomElementLevel = this.GetLevelAtIndex( bottomElementIndex );

					int bottomElementIndexSibling = bottomElementIndex + 1;
					if ( bottomElementIndexSibling < this.NumberOfParameters )
					{
						int bottomElementLevelOfSibling = this.GetLevelAtIndex( bottomElementIndexSibling );
						retVal = ( bottomElementLevelOfSibling != bottomElementLevel );

						if ( !retVal )
						{
							mRightButtonDisabledToolTip = mParentPanel.Translator.Translate( "NEXT_PARAMETER_SAME_LEVEL_RIGHT_BUTTON_DISABLED" );
						}
					}
				}

				return retVal;
			}

			private bool IsLastElementIncludedInSelection( int bottomElementIndex )	
			{
				return bottomElementIndex == NumberOfParameters - 1;
			}

			private void HandleSingleMoveRightState()
			{
				HandleMoveRightState( SingleSelectedIndex );
			}

            private void HandleMultipleMoveRightState()
            {
                // The bottom check uses the last selected row and the top check the first. There
                // is no index-0 guard here; the top check returns false for row 0 because its
                // sibling index is -1.
                MoveRightState = CanMoveBottomElementForRight( SelectedRowIndexs.Last() ) && CanMoveTopElementForRight( SelectedRowIndexs.First() );
            }

			private void HandleMoveLeftState()
			{
                HandleMovementState( HandleSingleMoveLeftState, HandleMultipleMoveLeftState );
            }

			/// <summary>
			/// With zero selected indexes neither action runs, so the matching state keeps its
			/// previous value.
			/// </summary>
			private void HandleMovementState( Action SingleMovement, Action MultipleMovement )
			{
				if (SelectedRowIndexs.Count > 0)
				{
					if ( SelectedRowIndexs.Count == 1)
					{
						SingleMovement();
					}
					else
					{
						MultipleMovement();
					}
				}
			}

			private void HandleMoveLeftState( int index )
			{
				// Selecting every parameter or starting at row 0 disables Left. A level-0
				// parameter cannot go further left. A nested one may move only if the previous
				// parameter's level differs, so for levels [0,1,1] index 1 is allowed and index 2
				// is not.
				if ( 0 == index || SelectedRowIndexs.Count == NumberOfParameters )
				{
					MoveLeftState = false;
					mLeftButtonDisabledToolTip = mParentPanel.Translator.Translate( "FIRST_PARAMETER_LEFT_BUTTON_DISABLED" );
				}
				else
				{
					int level = GetLevelAtIndex(index);

					if (level > 0)
					{
						int parentLevel = GetLevelAtIndex(index - 1);
						MoveLeftState = ( parentLevel != level);
						if ( !MoveLeftState )
						{
							mLeftButtonDisabledToolTip = mParentPanel.Translator.Translate( "NOT_TOP_OF_NESTING_LEVEL_LEFT_BUTTON_DISABLED" );
						}
					}
					else
					{
						MoveLeftState = false;
						mLeftButtonDisabledToolTip = mParentPanel.Translator.Translate( "LEFTMOST_NESTING_LEVEL_LEFT_BUTTON_DISABLED" );
					}
				}
			}

			private void HandleSingleMoveLeftState()
			{
				HandleMoveLeftState(SingleSelectedIndex);
			}

			private void HandleMultipleMoveLeftState()
			{
				HandleMoveLeftState( SelectedRowIndexs.First() );
			}

			// Eliminates holes in the nesting level. Only can fix from the top down.
			internal void AdjustHolesInLevelsIfRequired()
			{
				// First sets a leading nonzero run to level 0, then walks forward. A level equal
				// to, or one more than, the last kept level is accepted. Any other level, together
				// with the run of equal levels that follows it, is rewritten to one more than the
				// last. For example, [0,2,2,1] becomes [0,1,1,1].
				int count = NumberOfParameters;
				if ( count > 0 )
				{
					int i = NormalizeStartingLevel( count );

					// level identifier
					int lastLevelDetected = 0;

					// for each level, check the following parameters to see if the level still matches.
					while (i < count)
					{
						int thisLevel = GetLevelAtIndex( i );

						// if it is still the same level of pararmeters or the next level, then we are okay.
						if (lastLevelDetected == thisLevel || thisLevel == lastLevelDetected + 1 )
						{
							// can't count on for loop with index, since we also modify i.
							lastLevelDetected = thisLevel;
							++i;
						}
						// We have jumped two levels - we need to change this level to be the next smallest.
						else
						{
							// The inner loop advances i itself, so the outer loop resumes at the
							// first parameter after the rewritten run.
							int newLevel = lastLevelDetected + 1;
							int oldLevel = thisLevel;
							while ( thisLevel == oldLevel && i < count )
							{
								SetLevelAtIndex( i, newLevel );
								++i;

								if ( i < count)
								{
									thisLevel = GetLevelAtIndex( i );
								}
							}
							lastLevelDetected = newLevel;
						}
					}
				}
			}

			/// <summary>
			/// When the first parameter's level is nonzero, every parameter that shares that level
			/// from the start is set to 0, and the index after the run is returned. For example,
			/// [2,2,3] sets indexes 0 and 1 to 0 and returns 2. A first level of 0 returns 0 with
			/// nothing changed.
			/// </summary>
			private int NormalizeStartingLevel( int count )
			{
				int i = 0;
				int currentLevel = -1;
				for ( i = 0; i < count; ++i )
				{
					int paramLevel = GetLevelAtIndex( i );
					
					if ( currentLevel == -1 )
					{
						currentLevel = paramLevel;
					}

					if ( currentLevel == 0 || currentLevel != paramLevel )
					{
						break;
					}
					
					SetLevelAtIndex( i, 0 );
				}

				return i;
			}
		}

		/// <summary>
		/// Specifier run by the drag-drop manager to place moved parameters into the step and to
		/// supply undo state.
		/// </summary>
		private class ParametricSweepDragDropSpecifier : StepMethodSpecifierBase
			, IModifyingMethodSpecifier
            , IModifyingMethodSpecifier<TSTypes.PropertyObject>
		{
			private ParametricSweepParametersUserControl mParentPanel;

			public ParametricSweepDragDropSpecifier(ParametricSweepParametersUserControl parentPanel)
			{
				mParentPanel = parentPanel;
			}

			private PropertyObject GetParametersObject(PropertyObject stepObject)
			{
				// The cast requires stepObject to be a Step; anything else throws
				// InvalidCastException.
				TSTypes.Step castStepObject = (TSTypes.Step)stepObject;
				return castStepObject.AsPropertyObject().GetPropertyObject(
                        PropertyPanelControlWithDragDrop.mParametersLookup, 0);
			}

			#region IMethodSpecifierWithRedoLoaction Members

			/// <summary>
			/// arguments[0] holds destination row indexes and arguments[1] holds the parameter
			/// objects in the same order, so parameterData[i] lands at rows[i]. Returns false and
			/// changes nothing when the parameters container is missing. Levels are repaired after
			/// all writes.
			/// </summary>
			public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, params object[] arguments)
			{
				IList<int> rows = (IList<int>)arguments[0];
				List<PropertyObject> parameterData = (List<PropertyObject>)arguments[1];

				PropertyObject parameters = GetParametersObject(stepObject);
				if (parameters != null)
				{
					int length = rows.Count;
					int targetLevel;

					// A drop inside a certain level looks like dragging a new element into that level
					// so we will change the level of the moving parameter to the same level as its following
					// parameters.
					bool isMovingIntoLevel = IsMovingIntoLevel( rows, out targetLevel );

					for (int i = 0; i < length; i++)
					{
						parameters.SetPropertyObjectByOffset( rows[i], 1, parameterData[i] );
                        if (isMovingIntoLevel) // we are dragging/dropping a level level, set level of the parameter
                        {
                            // Every moved parameter gets the same target level, taken from the
                            // first destination row.
                            mParentPanel.SetParameterLevel( targetLevel, rows[i] );
                        }
					}
					MoveUpDownParameterMethodSpecifier.FixLevels(mParentPanel, parameters);
					return true;
				}
				return false;
			}

			/// <summary>
			/// Looks only at the first destination row: true when the row above it has the same
			/// level as that row. targetLevel is filled even when the result is false.
			/// </summary>
			private bool IsMovingIntoLevel( IList<int> rows, out int targetLevel )
			{
				int firstRow = rows[0];
				targetLevel = mParentPanel.GetParameterLevel( firstRow );

				int parentIndex = firstRow - 1;
				if (parentIndex >= 0 &&	mParentPanel.GetParameterLevel( parentIndex ) == targetLevel)
				{	
					return true;
				}

				return false;
			}

			#endregion

			#region IUndoableMethodSpecifierWithCustomRedoState Members

			// The drag drop manager wants the locations to reselect after undo and redo.
			public override bool UseUndoStateForRedo()
			{
				return true;
			}

			// Save off the parameters object.
			public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
			{
				using (new AutoWaitCursor())
				{
					// The cloned parameters container is what RestoreStateForUndo later writes
					// back, and the drag-drop manager also reuses it for redo.
					return ClonePropertyObject(GetParametersObject(stepObject));
				}
			}

			// Restore the parameters object
			public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
			{
				using (new AutoWaitCursor())
				{
					// The as cast yields null when the saved state is not a PropertyObject.
					ReplacePropertyObject(GetParametersObject(stepObject), stateObject as PropertyObject);
				}
			}

			#endregion
		}

		internal class ParametricSweepPropertyPanelControl : PropertyPanelControlWithDragDrop
		{

			private ParametricSweepParametersUserControl mParentPanel;

			/// <summary>
			/// A value of -1 means no saved row. While a row is saved, the Return key only clears
			/// it and is consumed instead of reaching the base handler.
			/// </summary>
			internal int SavedSelectedRowIndex { get; set; }

            protected override void OnReturnKeyPressed( DragonNet.ReturnKeyEventArgs eventArgs )
            {
                if ( SavedSelectedRowIndex > -1 )
                {
                    SavedSelectedRowIndex = -1;
                    eventArgs.Handled = true;
                }
                else
                {
                    base.OnReturnKeyPressed( eventArgs );
                }
            }

      protected override void OnDragDrop( DragEventArgs drgevent )
      {
        base.OnDragDrop( drgevent );

        // Many cases can cause different parameters to move into the
        // same location of a step. For example, a parameter below the current
        // one be partially selected when first grabbed moved into the
        // location of the only selected parameter when the mouse is
        // released (this can happen if you have 1st, 2nd, and 3rd
        // selected, but not 4th, and drag 1st down.)
        // Consequently, a full refresh is required to update the panel.
        mParentPanel.RefreshContents(StepSettingsPanel.RefreshReasons.Force);
      }

			public override void Initialize(SeqEditUserControl panel, PropertyArrayPropertyPanelManager manager, string parametersLookup, string moveDescription, string dragDataObjectFormat)
			{
				// mParentPanel is set before base.Initialize so it is ready for any overrides
				// called during it. The cast requires the panel to be a
				// ParametricSweepParametersUserControl.
				mParentPanel = (ParametricSweepParametersUserControl)panel;
				base.Initialize(panel, manager, parametersLookup, moveDescription, dragDataObjectFormat);

				// Replacing the insert specifier after base initialization makes drops go through
				// ParametricSweepDragDropSpecifier.
				mInsertSpecifier = new ParametricSweepDragDropSpecifier(mParentPanel);
			}

		}

		/// <summary>
		/// Static, so every panel instance shares these display strings; each stays null until
		/// assigned.
		/// </summary>
		internal class ParameterDataTypesDisplayStrings
		{
			internal static string NumberDataType { get; set; }
			internal static string FloatingPointDataType { get; set; }
			internal static string SignedIntegerDataType { get; set; }
			internal static string UnsignedIntegerDataType { get; set; }
			internal static string StringDataType { get; set; }
			internal static string BooleanDataType { get; set; }
			internal static string EnumDataType { get; set; }
			internal static string IOSessionDataType { get; set; }
			internal static string PathDataType { get; set; }
			internal static string EnumerationItemAppend { get; set; }
			internal static string UnableToDetermineDataType { get; set; }
		}
		/// <summary>
		/// Keeps per-parameter errors and warnings, filled by RefreshErrorSummary, apart from
		/// step-level cardinality ones, filled by UpdateCardinalityErrors. Each refresh clears only
		/// its own pair of lists, so the other pair survives.
		/// </summary>
		internal class SummaryErrorHandler
		{
			List<SweepLoopUtilities.SweepErrorInfo> mErrors;
			List<SweepLoopUtilities.SweepErrorInfo> mWarnings;
			List<SweepLoopUtilities.SweepErrorInfo> mCardinalityErrors;
			List<SweepLoopUtilities.SweepErrorInfo> mCardinalityWarnings;
			ParametricSweepParametersUserControl mParentPanel;
			FloatingErrorList mErrorListWindow;
			
			internal SummaryErrorHandler(ParametricSweepParametersUserControl parentPanel)
			{
				mParentPanel = parentPanel;
				mErrors = new List<SweepLoopUtilities.SweepErrorInfo>();
				mWarnings = new List<SweepLoopUtilities.SweepErrorInfo>();
				mCardinalityErrors = new List<SweepLoopUtilities.SweepErrorInfo>();
				mCardinalityWarnings = new List<SweepLoopUtilities.SweepErrorInfo>();
				mErrorListWindow = null;
			} 

			/// <summary>
			/// Copies each engine SweepError into a SweepErrorInfo; the flag routes items to the
			/// cardinality lists instead of the per-parameter ones.
			/// </summary>
			void UpdateErrorsList( SweepErrors sweepErrors, bool cardinalityErrors = false )
			{
				foreach ( SweepError currentError in sweepErrors )
				{
					SweepLoopUtilities.SweepErrorInfo errorItem = new SweepLoopUtilities.SweepErrorInfo( currentError.SummaryMessage, currentError.Message, 
						currentError.Location , currentError.ParameterIndex, currentError.Type );
					AddErrorToList( errorItem, cardinalityErrors );
				}
			}

			internal void UpdateCardinalityErrors()
			{
				mCardinalityErrors.Clear();
				mCardinalityWarnings.Clear();
				// Step-level errors are checked against the current sequence context, then the
				// counts are redisplayed.
				SweepErrors step = mParentPanel.Engine.Utility.GetSweepStepErrors( mParentPanel.CtrlStep, mParentPanel.CtrlSequenceContext );
				UpdateErrorsList( step, true );
				RefreshErrorSummaryUI();
			}

			internal void ErrorPanel_Click( object sender, EventArgs e )
			{
				// The window is created once and reused; its height is matched to the parameters
				// grid only at creation.
				if ( mErrorListWindow == null )
				{
					mErrorListWindow = new FloatingErrorList( mParentPanel );
					mErrorListWindow.Size = new Size( mErrorListWindow.Size.Width, mParentPanel.mSweepParametersPropertyPanelControl.Height );
				}

				mErrorListWindow.ClearList();
				Point pt = mParentPanel.mErrorPanel.PointToScreen( new Point( 0, 0 ) );
				// Places the window just under the error panel, overlapping it by 2 pixels.
				pt.Y += mParentPanel.mErrorPanel.Height - 2;
				int warningLabelRightEdgeMargin = mParentPanel.mWarningsCountLabel.Location.X + mParentPanel.mWarningsCountLabel.Size.Width;
				// Puts the window's right edge at the panel's screen X plus the warnings label's
				// right edge. For example, width 400 and a label right edge of 120 shift it 280
				// pixels left.
				pt.X -= ( mErrorListWindow.Size.Width - warningLabelRightEdgeMargin );
				mErrorListWindow.Location = pt;

				PropertyObjectFile context = mParentPanel.CtrlSequenceContext.SelectedPropertyObjectFile;
				string location = mParentPanel.CtrlStep.GetLocation( context.AsPropertyObject() );

				// Add all the items to the dialog.
				mErrorListWindow.UpdateItemsInList( mErrors.Concat( mCardinalityErrors ).Concat( mWarnings ).Concat( mCardinalityWarnings ).ToList(), context, location );
				var hScrollBarHeight = mErrorListWindow.GetHScrollBarHeight();
				// Grows the window by the horizontal scrollbar height when one appears, so the
				// last row is not hidden under it.
				if ( hScrollBarHeight > 0 )
				{
					mErrorListWindow.Size = new Size( mErrorListWindow.Width, mErrorListWindow.Height + hScrollBarHeight );
				}
				mErrorListWindow.Show();
			}

			void AddErrorToList( SweepLoopUtilities.SweepErrorInfo errorItem, bool cardinalityErrors = false )
			{
				// Items whose type is neither error nor warning are dropped without notice.
				switch ( errorItem.Type )
				{
					case SweepErrorType.kError:
					(cardinalityErrors ? mCardinalityErrors : mErrors).Add( errorItem ); break;
					case SweepErrorType.kWarning:
					(cardinalityErrors ? mCardinalityWarnings : mWarnings).Add( errorItem ); break;
					default:
						break;
				}
			}

			int TotalItems
			{
				get { return ErrorCount + WarningCount; }
			}

			internal int ErrorCount
			{
				// Sums both sources; the null-conditional operators count a missing list as 0.
				get { return (mErrors?.Count ?? 0) + (mCardinalityErrors?.Count ?? 0); }
			}

			internal int WarningCount
			{
				get { return (mWarnings?.Count ?? 0) + ( mCardinalityWarnings?.Count ?? 0 ); }
			}

			internal List<SweepLoopUtilities.SweepErrorInfo> CardinalityErrorsAndWarnings
			{
				// Builds a new list on each call, with errors before warnings.
				get { return mCardinalityErrors.Concat( mCardinalityWarnings ).ToList(); }
			}

			private void RefreshErrorSummaryUI()
			{
				// The labels are updated only while the panel is visible, so they keep their old
				// text while it is hidden.
				if ( TotalItems <= 0 )
				{
					mParentPanel.mErrorPanel.Visible = false;
				}
				else
				{
					mParentPanel.mErrorPanel.Visible = true;
					mParentPanel.mErrorCountLabel.Text = ErrorCount.ToString();
					mParentPanel.mWarningsCountLabel.Text = WarningCount.ToString();
				}
			}

			internal void RefreshErrorSummary()
			{
				// Only the per-parameter lists are cleared; cardinality results from the last
				// UpdateCardinalityErrors stay in the totals.
				mErrors.Clear();
				mWarnings.Clear();
				PropertyObject paramsObject = mParentPanel.Parameters;
				int numberOfParameters = paramsObject.GetNumElements();

				if ( numberOfParameters != 0 )
				{				
					int sessionParamIndex;
					// A 32-bit session step adds one error pointing at the session parameter's
					// index, before any engine-reported errors.
					if ( mParentPanel.Is32BitTSSessionStep( out sessionParamIndex ) )
				{
						var notSupportedInitialSession =  new SweepLoopUtilities.SweepErrorInfo(
							mParentPanel.Translator.Translate( "SESSION_NOT_SUPPORTED_IN_32_BIT" ),
							string.Empty,
							"Specification",
							sessionParamIndex,
							SweepErrorType.kError );

					AddErrorToList( notSupportedInitialSession );
				}

					for ( int i = 0; i < numberOfParameters; i++ )
					{
					// Each element is checked on its own by offset, so errors keep that
					// parameter's index from the engine.
					PropertyObject paramObject = paramsObject.GetPropertyObjectByOffset( i, 0 );
					SweepErrors sweepErrors = mParentPanel.Engine.Utility.GetSweepParameterErrors( paramObject, mParentPanel.CtrlSequenceContext );
					UpdateErrorsList( sweepErrors );
				}
				}

				RefreshErrorSummaryUI();
			}

			internal void AddErrorAndRefreshSummary( SweepLoopUtilities.SweepErrorInfo error)
			{
				// Goes into the per-parameter lists, so the next RefreshErrorSummary clears it.
				AddErrorToList(error);
				RefreshErrorSummaryUI();
			}
		}

		/// <summary>
		/// Undo-aware button that reports where selection should go after undo or redo of its
		/// command.
		/// </summary>
		internal class AddParameterDropDownButton : DropDownButton, IUndoControl
		{
			private ICollection<int> mRowsToSelectAfterRedo;
			private ICollection<int> mRowsToSelectAfterUndo;
			public PropertyPanelControl PropertyPanelControl { get; set; }

			/// <summary>
			/// Must run before the command executes. The undo rows are a copy of the current
			/// selection, while the redo rows are kept as the passed collection.
			/// </summary>
			public void BeforeInvoke(ICollection<int> rowsToSelectAfterRedo)
			{
        mRowsToSelectAfterRedo = rowsToSelectAfterRedo;
        mRowsToSelectAfterUndo = new List<int>(this.PropertyPanelControl.SelectedRows);
      }

			public bool HasDistinctRedoLocation
			{
				get
				{
					return true;	
				}
			}

			public string CommandDescription
			{
				get;
				set;
			}

			public LocationSpec GetRedoLocation()
			{
				return GetLocation(mRowsToSelectAfterRedo);
			}

			public LocationSpec GetUndoLocation()
			{
				return GetLocation(mRowsToSelectAfterUndo);
			}

			/// <summary>
			/// A null or empty row set points the location at the button itself; otherwise it
			/// points at the property panel plus those rows.
			/// </summary>
			private LocationSpec GetLocation(ICollection<int> rowsToSelect)
			{
				LocationSpec loc;
				if (rowsToSelect == null || rowsToSelect.Count == 0)
				{
					loc = new LocationSpec(this);
				}
				else
				{
					loc = new LocationSpec(this.PropertyPanelControl);
					loc.AppendLocation(rowsToSelect);
				}
				
				return loc;
			}
		}

		/// <summary>
		/// Aliases share values: kEnabled 0, kLevel 1, kName and kSweepVariable 2, kSpecification
		/// 3, kLog 4, kValue 5, kSweepRange and kLastColumn 6, kNumberOfColumns and kNumColumns 7.
		/// kValueSession (8) and kValueExpression (9) fall outside that count.
		/// </summary>
		internal enum ColumnIds
		{
			kFirstColumn = 0,
			kEnabled = kFirstColumn,
			kLevel,
			kName,
			kSweepVariable = kName,
			kSpecification,
			kLog,
			kValue,
			kSweepRange,
			kLastColumn = kSweepRange,
			kNumberOfColumns,
			kNumColumns = kNumberOfColumns,
			kValueSession,
			kValueExpression
		}

	}
}
