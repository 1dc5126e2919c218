/*
 * Supplies the cell binders and property specifiers that the LabVIEW module settings control uses
 * to render and edit parameter rows in its parameters property panel. The two cell binders decide
 * how many buttons a parameter's type cell shows, which icon and tooltip each button gets, and
 * what a click does. These three decisions rest on the same conditions, so they must stay in step.
 * A click is bracketed by BeginUpdate/EndUpdate on the parent's parameters panel, and edits are
 * wrapped in the edit manager's BeginEdit/EndEdit. After any change the panel is refreshed and its
 * input windows are rebuilt, which recomputes the button count. The specifiers snapshot a whole
 * parameter for undo and seed value and array elements when the use-default flag is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using DragonNet;

namespace ModuleUI
{
	/// <summary>
	/// Module settings control.
	/// </summary>
	public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport

	{
		private partial class ParameterTypeCellBinder : VariableImageTextButtonPropertyPanelCellBinder
		{
			/// <summary>
			/// Counts the buttons in the type cell from the parameter's category and state, so the
			/// result ranges from 0 to 3; a complex-part accessor always gets 0.
			/// </summary>
			private short GetNumButtons(IPropertySource propertySource)
			{
				short numButtons = 0;
				CommonLVParameterArrayInfo arrayInfo;
				LabVIEWParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
				if (!(parameterAccessor is LabVIEWComplexPartParameterAccessor))
				{
					LabVIEWParameterCategories categoryType = (LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value;

					// An element whose parent is an array gets two buttons when the parent is
					// one-dimensional and none for a multi-dimensional parent, before any category
					// test runs.
					if (LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo))
					{
						numButtons = arrayInfo.Dimensions == 1 ? (short)2 : (short)0;
					}
					else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_ClusterArray ||
						categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_BooleanArray)
					{
						// Cluster and Boolean arrays that reach here get a single button.
						numButtons += 1;
					}
					else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Polymorphic)
					{
						// A polymorphic parameter gets one button, plus a second when the mismatch
						// invoker reports true for the current edit context.
						numButtons = 1;
						if ((bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(new object[] { mParentControl.SelectedSteps.EditManager.EditContext }))
							numButtons += 1;
					}
					else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWCluster)
					{
						// A scalar LabVIEW cluster, which is not inside an array, gets the
						// create-custom-data-type button.
						numButtons += 1;
					}
					else if (LVParameterUtils.IsArray(categoryType))
					{
						// Array categories can earn up to three buttons, one each for the three
						// checks below.
						bool arrayHasArgument = LVParameterUtils.ArrayHasArgument(parameterAccessor);
						bool useDefaultValue = LVParameterUtils.GetUseDefaultValue(parameterAccessor);
						// Only a one-dimensional array that has no argument and does not use its
						// default value gets a button here; a two-dimensional array skips it.
						if ((int)parameterAccessor.ArrayDimensionsAccessor.Value == 1 && !arrayHasArgument && !useDefaultValue)
							numButtons += 1;
						// Categories listed here add one more button on top of the one from the
						// previous check.
						switch (categoryType)
						{
							case LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWCluster:
							case LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWClusterArray:
							case LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWBooleanArray:
								numButtons += 1;
								break;
						}
						// Any existing elements add one more button; for example, a qualifying 1D
						// array with no argument, no default and 3 elements totals at least 2.
						if (parameterAccessor.Elements.Count > 0)
							numButtons += 1;
					}
				}
				return numButtons;
			}

			public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
			{
				// Elements is rebuilt from the current parameter state before the base handles the
				// message, so the button count follows the latest data.
				Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));
				base.MessageItem(ref msg, propertySource);
			}

			public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
			{
				// Recomputed here too, so a freshly created input window also has the current
				// button count.
				Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));
				return base.CreateInputWindow(createStruct, propertySource);
			}

			/// <summary>
			/// Picks one icon per button ID, using the same conditions that OnButtonClick and
			/// GetButtonToolTip use, so each icon matches what the click does.
			/// </summary>
			public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
			{
				LabVIEWParameterAccessor parameterAccessor = propertySource as LabVIEWParameterAccessor;
				LabVIEWParameterCategories categoryType = (LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value;
				bool isArray = LVParameterUtils.IsArray(categoryType);
				bool isComplexScalarOrArray = categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_ClusterArray ||
				categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_BooleanArray;
				bool hasElement = isArray && parameterAccessor.Elements.Count > 0;
				bool hasMismatch = categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Polymorphic &&
						(bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(new object[] { mParentControl.SelectedSteps.EditManager.EditContext });
				args.ImageList = TSImages.ImageList;
				int imageIndex = -1;
				// Only column 1 carries buttons; any other column gets -1.
				if (args.ColumnID == 1)
				{
					// define images
					if (args.ControlID == ElementId.kDgnButtonBase && (hasElement || hasMismatch))
					{
						// If the array has elements, the rightmost button is delete-all, even when
						// a mismatch would also apply; update-mapping shows only when there are no
						// elements.
						if (hasElement)
							imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_DeleteAll.ico");
						else
							imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_UpdateMapping.ico");
					}
					else if ((args.ControlID == ElementId.kDgnButtonBase) ||
						((hasElement || hasMismatch) && args.ControlID == ElementId.kDgnButton1))
					{
						// The ParentIsArray result is not used here; only its boolean return
						// matters for the polymorphic, cluster-array and Boolean-array tests.
						CommonLVParameterArrayInfo arrayInfo;
						if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWCluster ||
							(categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Polymorphic && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
							imageIndex = TSImages.ImageList.Images.IndexOfKey(@"typedef.ico");
						else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWClusterArray ||
							(categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_ClusterArray && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
							imageIndex = TSImages.ImageList.Images.IndexOfKey(@"typedef.ico");
						else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWBooleanArray ||
							(categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_BooleanArray && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
							imageIndex = TSImages.ImageList.Images.IndexOfKey(@"typedef.ico");
						else
						if (isArray)
							imageIndex = TSImages.ImageList.Images.IndexOfKey(@"insert.ico");
						else
							imageIndex = TSImages.ImageList.Images.IndexOfKey(@"delete.ico");

					}
					else
					{
						// Reached for IDs past the ones handled above; for example, with
						// hasElement true and three buttons, base is delete-all, button 1 comes
						// from the block above, and button 2 lands here.
						imageIndex = TSImages.ImageList.Images.IndexOfKey(@"insert.ico");
					}
				}
				// Exactly one index is added per call, and -1 is added when no icon applies.
				args.ImageIndices.Add(imageIndex);
			}

			/// <summary>
			/// Runs the action for the clicked button, using the same branch order as GetImages and
			/// GetButtonToolTip, then refreshes the panel if anything changed.
			/// </summary>
			protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
			{
				// Returning before BeginUpdate keeps the BeginUpdate/EndUpdate pair balanced for
				// read-only cells.
				if (inputWindow.ReadOnly) // defensive work around 83388
					return;
				// Batches the panel updates made during the click; it is paired with EndUpdate at
				// the end of this method.
				mParentControl.mParametersPropertyPanelControl.BeginUpdate();
				LVParameterRowData parameterRowData = rowData as LVParameterRowData;
				LabVIEWParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
				LabVIEWParameterCategories categoryType = (LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value;
				bool isArray = LVParameterUtils.IsArray(categoryType);
				bool isComplexScalarOrArray = categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_ClusterArray ||
					categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_BooleanArray;

				// Despite its name, this is true after any successful change from one of the
				// invokers below, and it triggers the refresh at the end.
				bool deleteButtonClicked = false;
				// Always 0, so new array elements are inserted at the front.
				int addNextArrayIndex = 0;

				// These flags must match the ones in GetImages, or the button the user clicked
				// would act differently from its icon.
				bool hasElement = isArray && parameterAccessor.Elements.Count > 0;
				bool hasMismatch = categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Polymorphic &&
					(bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(new object[] { mParentControl.SelectedSteps.EditManager.EditContext });
				// Button ID 0 when in clear array contents, Button ID 1 when in data type button.
				if (button.ButtonId == ElementId.kDgnButtonBase && (hasElement))
				{
					// The ButtonId array is ordered starting at 0-n as we start from the right and build backwards, for example if we have 2 buttons the first will have an ID of 0, with the second being 1.
					button.CommandDescription = Translator.Translate("DELETE_ARRAY_ELEMENTS");
					// Sets the undo description, then removes all elements through the accessor's
					// invoker.
					deleteButtonClicked = parameterAccessor.DeleteArrayElementsInvoker.Invoke(button);
				}
				else if (button.ButtonId == ElementId.kDgnButtonBase && hasMismatch)
				{
					// The mismatch branch asks the user before remapping; declining leaves
					// deleteButtonClicked false, so nothing is refreshed.
					string messageBoxCaption = Translator.Translate("UPDATE_CLUSTER_MAPPING_DLG_CAPTION");
					string explanationString = Translator.Translate("UPDATE_CLUSTER_MAPPING_EXPLANATION");
					string clusterName;
					// If the value can't be read, clusterName stays null, and String.Replace with
					// a null replacement removes "%1" from the message.
					parameterAccessor.ValueExprAccessor.TryGetValue<string>(out clusterName);
					explanationString = explanationString.Replace("%1", clusterName);
					// ask the user if they want to update the cluster mapping.
					if (MessageBox.Show(explanationString, messageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
					{
						button.CommandDescription = Translator.Translate("UPDATE_CLUSTER_MAPPING");
						// The invoker receives the edit context so the remap happens inside the
						// current edit.
						deleteButtonClicked = parameterAccessor.UpdateClusterMappingInvoker.Invoke(button, mParentControl.SelectedSteps.EditManager.EditContext);
					}
				}
				else if (button.ButtonId == ElementId.kDgnButtonBase ||
					((hasElement || hasMismatch) && button.ButtonId == ElementId.kDgnButton1))
				{
					CommonLVParameterArrayInfo arrayInfo;
					if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWCluster ||
					 (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Polymorphic && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
					{
						// The dialog runs only when BeginEdit succeeds, and EndEdit is called only
						// in that case.
						if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
						{
							deleteButtonClicked = parameterAccessor.DisplayCreateCustomDataTypeDialogInvoker.Invoke(button, mParentControl.SelectedSteps.EditManager.EditContext);
							mParentControl.SelectedSteps.EditManager.EndEdit();
							// Refresh whole application since data type may be in file global or local and may
							// not be associated with open sequences, e.g.step property result of step
							if (mParentControl.TSApplication != null)
							{
								mParentControl.TSApplication.RefreshAllViews(null, RefreshInfoFlags.None);
							}
						}
					}
					else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWClusterArray ||
					 (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_ClusterArray && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
					{
						// Cluster arrays follow the same create-custom-type flow as scalar
						// clusters above.
						if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
						{
							deleteButtonClicked = parameterAccessor.DisplayCreateCustomDataTypeDialogInvoker.Invoke(button, mParentControl.SelectedSteps.EditManager.EditContext);
							mParentControl.SelectedSteps.EditManager.EndEdit();
							// Refresh whole application since data type may be in file global or local and may
							// not be associated with open sequences, e.g.step property result of step
							if (mParentControl.TSApplication != null)
							{
								mParentControl.TSApplication.RefreshAllViews(null, RefreshInfoFlags.None);
							}
						}
					}
					else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWBooleanArray ||
					 (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_BooleanArray && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
					{
						// Boolean arrays follow the same flow as well.
						if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
						{
							deleteButtonClicked = parameterAccessor.DisplayCreateCustomDataTypeDialogInvoker.Invoke(button, mParentControl.SelectedSteps.EditManager.EditContext);
							mParentControl.SelectedSteps.EditManager.EndEdit();
							// Refresh whole application since data type may be in file global or local and may
							// not be associated with open sequences, e.g.step property result of step
							if (mParentControl.TSApplication != null)
							{
								mParentControl.TSApplication.RefreshAllViews(null, RefreshInfoFlags.None);
							}
						}
					}
					else if (isArray)
					{
						// Adding an element is done inside an edit; if BeginEdit fails, nothing
						// changes.
						if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
						{

							button.CommandDescription = Translator.Translate("ADD_ARRAY_ITEM");
							deleteButtonClicked = parameterAccessor.InsertArrayElementInvoker.Invoke(button, addNextArrayIndex);
							// Expands the row so the element that was just inserted is visible.
							parameterRowData.Expand();

							mParentControl.SelectedSteps.EditManager.EndEdit();
						}
					}
					else
					{
						// For a non-array row in this branch, such as an element of a 1D parent
						// array on the base button, the click removes that element.
						button.CommandDescription = Translator.Translate("DELETE_ARRAY_ITEM");
						deleteButtonClicked = DeleteArrayElement(button, parameterAccessor);
					}
				}
				else if (isArray)
				{
					// For array rows, any button ID not handled above inserts an element at index
					// 0.
					if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
					{
						button.CommandDescription = Translator.Translate("ADD_ARRAY_ITEM");
						deleteButtonClicked = parameterAccessor.InsertArrayElementInvoker.Invoke(button, addNextArrayIndex);
						parameterRowData.Expand();
						mParentControl.SelectedSteps.EditManager.EndEdit();
					}
				}
				else
				{
					// For non-array rows, any other button, such as button 1 of an element in a 1D
					// parent array, inserts an element.
					button.CommandDescription = Translator.Translate("ADD_ARRAY_ITEM");
					deleteButtonClicked = InsertArrayElement(button, parameterAccessor);
				}
				// Refreshing the manager reloads the rows, and recreating the input window
				// rebuilds the buttons from the new state.
				if (deleteButtonClicked)
				{
					PropertyArrayPropertyPanelManager panelManager = PropertyPanelControl.Manager as PropertyArrayPropertyPanelManager;
					panelManager.Refresh();
					mParentControl.mParametersPropertyPanelControl.RecreateInputWindow(1);
				}
				// Reached on every path that gets past the read-only check and does not throw.
				mParentControl.mParametersPropertyPanelControl.EndUpdate();
			}
			/// <summary>
			/// Returns the tooltip for a button by the same decision order as GetImages and
			/// OnButtonClick.
			/// </summary>
			protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
			{
				LabVIEWParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
				LabVIEWParameterCategories categoryType = (LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value;
				bool isArray = LVParameterUtils.IsArray(categoryType);
				bool isComplexScalarOrArray = categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_ClusterArray ||
				categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_BooleanArray;
				bool hasElement = isArray && parameterAccessor.Elements.Count > 0;
				bool hasMismatch = categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Polymorphic &&
					(bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(new object[] { mParentControl.SelectedSteps.EditManager.EditContext });
				if (buttonId == ElementId.kDgnButtonBase && (hasElement))
				{
					return Translator.Translate("DELETE_ARRAY_ELEMENTS");
				}
				else if (buttonId == ElementId.kDgnButtonBase && (hasMismatch))
				{
					return Translator.Translate("UPDATE_CLUSTER_MAPPING");
				}
				else if ((buttonId == ElementId.kDgnButtonBase) ||
					((hasElement || hasMismatch) && buttonId == ElementId.kDgnButton1))
				{
					CommonLVParameterArrayInfo arrayInfo;
					if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWCluster ||
						(categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Polymorphic && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
						return Translator.Translate("CREATE_CUSTOM_DATA_TYPE");
					else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWClusterArray ||
						(categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_ClusterArray && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
						return Translator.Translate("CREATE_CUSTOM_DATA_TYPE");
					else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_LabVIEWBooleanArray ||
						(categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_BooleanArray && !LVParameterUtils.ParentIsArray(parameterAccessor, out arrayInfo)))
						return Translator.Translate("CREATE_CUSTOM_DATA_TYPE");
					else if (isArray)
						return Translator.Translate("ADD_ARRAY_ITEM");
					else
						return Translator.Translate("DELETE_ARRAY_ITEM");
				}
				else
				{
					// Any other ID, such as button 2 in the three-button case, is the insert
					// button.
					return Translator.Translate("ADD_ARRAY_ITEM");
				}
			}

			/// <summary>
			/// Adds the extra type names a parameter can accept to the base tooltip, each preceded
			/// by the translated separator in dots.
			/// </summary>
			protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
			{
				string toolTipText = base.GetToolTip(propertySource, out showAtCursor);
				// dots is translated once and reused before every appended type name.
				string dots = Translator.Translate("SPEC_MOD_DLG_OR", "FLEXG_ADAPTER");

				LabVIEWParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
				LabVIEWParameterCategories categoryType = (LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value;
				if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Polymorphic)
				{
					// A polymorphic parameter whose type value is null gets only the base tooltip.
					if (parameterAccessor.TypeAccessor.Value != null)
					{
						LabVIEWParameterTypes polymorphicType = (LabVIEWParameterTypes)parameterAccessor.TypeAccessor.Value;
						// Type values not listed here add nothing.
						switch (polymorphicType)
						{
							case LabVIEWParameterTypes.LabVIEWParameterType_LabVIEWCluster:
								toolTipText += dots;
								toolTipText += "LabVIEWDynamicData";
								break;

							// Lists five alternatives; for example, a base text T becomes T, dots,
							// Bool, dots, Num, dots, analog waveform, and so on.
							case LabVIEWParameterTypes.LabVIEWParameterType_LabVIEWPolymorphic:
								toolTipText += dots;
								toolTipText += Translator.Translate("Bool", "OBJECT TYPES");
								toolTipText += dots;
								toolTipText += Translator.Translate("Num", "OBJECT TYPES");
								toolTipText += dots;
								toolTipText += "LabVIEWAnalogWaveform";
								toolTipText += dots;
								toolTipText += Translator.Translate("Bools", "OBJECT TYPES");
								toolTipText += dots;
								toolTipText += Translator.Translate("Nums", "OBJECT TYPES");
								break;
						}
					}
				}
				else if (categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Cluster ||
						(categoryType == LabVIEWParameterCategories.LabVIEWParameterCategory_Array && (int)parameterAccessor.ArrayDimensionsAccessor.Value == 1))

				{
					// cluster or 1D array can contain anything, so include dynamic data
					toolTipText += dots;
					toolTipText += "LabVIEWDynamicData";
				}
				// For a cluster or a 1D array, the result is the base text, then dots, then
				// "LabVIEWDynamicData".
				return toolTipText;
			}
		} // ParameterTypeCellBinder

		/// <summary>
		/// Undo for the pass-as-binary-string flag works on the whole parameter property object,
		/// not just the flag.
		/// </summary>
		private class ParameterPassAsBinaryStringPropertySpecifier : LabVIEWParameterPassAsBinaryStringPropertySpecifier
		{
			public override object GetStateForUndo(object paramObject)
			{
				// The state stored for undo is the result of ClonePropertyObject on the
				// parameter's property object.
				return PropertySpecifierBase.ClonePropertyObject(GetLabVIEWParameter(paramObject).AsPropertyObject());
			}
			public override void RestoreStateForUndo(object paramObject, object stateObject)
			{
				// Hands the stored state back to ReplacePropertyObject against the same parameter;
				// a state that is not a PropertyObject arrives as null.
				PropertySpecifierBase.ReplacePropertyObject(GetLabVIEWParameter(paramObject).AsPropertyObject(), stateObject as PropertyObject);
			}
		} // ParameterPassAsBinaryStringPropertySpecifier


		/// <summary>
		/// Type cell for string-array parameters: a combo box choosing ASCII or binary, plus insert
		/// and delete-all buttons.
		/// </summary>
		private class StringParameterArrayTypeCellBinder : VariableComboBoxPropertyPanelCellBinder
		{
			private StepLVModuleSettingsCtrl mParentControl;
			public StringParameterArrayTypeCellBinder(StepLVModuleSettingsCtrl parentControl, IPropertySpecifier propertySpecifier, string commandDescription)
				: base(propertySpecifier, commandDescription)
			{
				mParentControl = parentControl;
			}
			/// <summary>
			/// Translations come from the parent control, so the binder has no translator of its
			/// own.
			/// </summary>
			private ITranslator Translator { get { return mParentControl.Translator; } }

			private static LabVIEWParameterAccessor GetParameterAccessor(IPropertySource propertySource)
			{
				return propertySource as LabVIEWParameterAccessor;
			}

			/// <summary>
			/// Returns 0 to 2 buttons, one for an insert button and one for a delete-all button.
			/// </summary>
			private static short GetNumButtons(LabVIEWParameterAccessor parameterAccessor)
			{
				short numButtons = 0;
				object obj = parameterAccessor.ValueExprAccessor.Value;
				string valueExpr = obj != null ? (string)obj : string.Empty;
				bool useDefaultValue = LVParameterUtils.GetUseDefaultValue(parameterAccessor);
				// With useDefaultValue false, this reduces to a 1D array whose value expression is
				// empty; a 2D array or a non-empty expression adds no insert button.
				if ((int)parameterAccessor.ArrayDimensionsAccessor.Value == 1 && !(!string.IsNullOrEmpty(valueExpr) && !LVParameterUtils.GetUseDefaultValue(parameterAccessor)) && !useDefaultValue)
				{
					numButtons += 1;
				}
				// Existing elements add the delete-all button; for example, 1D, empty expression,
				// no default and 3 elements gives 2.
				if (parameterAccessor.Elements.Count > 0)
				{
					numButtons += 1;
				}
				return numButtons;
			}

			/// <summary>
			/// Builds the two combo entries; the full text combines the dimension count with the
			/// element kind, while DisplayString shows only the short ASCII or binary label.
			/// </summary>
			private IEnumerable GetComboBoxItems(LabVIEWParameterAccessor parameterAccessor)
			{
				int numDims = (int)parameterAccessor.ArrayDimensionsAccessor.Value;
				TSComboBoxItem item0 = new TSComboBoxItem(Translator.Translate("ARRAY_DIMENSIONS", "FLEXG_ADAPTER").
					Replace("%1", MiscUtil.IntToString(numDims, true)) +
					Translator.Translate("ARRAY", "FLEXG_ADAPTER").
					Replace("%1", Translator.Translate("STRING_ASCII", "FLEXG_ADAPTER")), false);
				item0.DisplayString = Translator.Translate("STRING_ASCII", "FLEXG_ADAPTER");

				// The boolean passed to the item is true for binary and false for ASCII.
				TSComboBoxItem item1 = new TSComboBoxItem(Translator.Translate("ARRAY_DIMENSIONS", "FLEXG_ADAPTER").
					Replace("%1", MiscUtil.IntToString(numDims, true)) +
					Translator.Translate("ARRAY", "FLEXG_ADAPTER").
					Replace("%1", Translator.Translate("STRING_BINARY", "FLEXG_ADAPTER")), true);
				item1.DisplayString = Translator.Translate("STRING_BINARY", "FLEXG_ADAPTER");

				ArrayList items = new ArrayList() { item0, item1 };
				return items;
			}

			public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
			{
				LabVIEWParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
				// Combo items are rebuilt on every message because the dimension count in their
				// text can change.
				ComboBoxProperties.ComboBoxItems = GetComboBoxItems(parameterAccessor);
				Elements = new TIWElementArgs(0, 1, GetNumButtons(parameterAccessor));
				base.MessageItem(ref msg, propertySource);
			}

			public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
			{
				LabVIEWParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
				ComboBoxProperties.ComboBoxItems = GetComboBoxItems(parameterAccessor);
				Elements = new TIWElementArgs(0, 1, GetNumButtons(parameterAccessor));
				return base.CreateInputWindow(createStruct, propertySource);
			}

			/// <summary>
			/// Column 1 only: base shows delete-all when elements exist, otherwise base and button
			/// 1 show insert; anything else gets -1.
			/// </summary>
			public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
			{
				LabVIEWParameterAccessor parameterAccessor = propertySource as LabVIEWParameterAccessor;
				string valueExpr;
				if (!parameterAccessor.ValueExprAccessor.TryGetValue<string>(out valueExpr))
					valueExpr = string.Empty;
				args.ImageList = TSImages.ImageList;
				int imageIndex = -1;
				if (args.ColumnID == 1)
				{
					// With both buttons present, base is delete-all and button 1 is insert; with
					// only the insert button, base is insert.
					if ((args.ControlID == ElementId.kDgnButtonBase && (parameterAccessor.Elements.Count > 0)))
					{
						imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_DeleteAll.ico");
					}
					else if (args.ControlID == ElementId.kDgnButtonBase || args.ControlID == ElementId.kDgnButton1)
					{
						imageIndex = TSImages.ImageList.Images.IndexOfKey(@"insert.ico");
					}
				}
				args.ImageIndices.Add(imageIndex);
			}

			/// <summary>
			/// Handles a click on this cell's buttons using the same conditions as GetImages.
			/// </summary>
			protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
			{
				if (inputWindow.ReadOnly) // defensive work around 83388
					return;
				mParentControl.mParametersPropertyPanelControl.BeginUpdate();
				bool modifiedValueExpr = false;
				LVParameterRowData parameterRowData = rowData as LVParameterRowData;
				LabVIEWParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
				string valueExpr;
				if (!parameterAccessor.ValueExprAccessor.TryGetValue<string>(out valueExpr))
					valueExpr = string.Empty;
				// Delete-all is invoked without BeginEdit and marks the value as modified whatever
				// the invoker returns.
				if (button.ButtonId == ElementId.kDgnButtonBase && (parameterAccessor.Elements.Count > 0))
				{
					button.CommandDescription = Translator.Translate("DELETE_ARRAY_ELEMENTS");
					parameterAccessor.DeleteArrayElementsInvoker.Invoke(button);
					modifiedValueExpr = true;
				}
				else if (button.ButtonId == ElementId.kDgnButtonBase || button.ButtonId == ElementId.kDgnButton1)
				{
					if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
					{
						// New elements go to index 0, inside an edit that is opened only if
						// BeginEdit succeeds.
						int newArrayIndex = 0;
						button.CommandDescription = Translator.Translate("ADD_ARRAY_ITEM");
						parameterAccessor.InsertArrayElementInvoker.Invoke(button, newArrayIndex);
						parameterRowData.Expand();
						modifiedValueExpr = true;
						mParentControl.SelectedSteps.EditManager.EndEdit();
					}
				}
				// After a change, the panel is refreshed and all input windows are destroyed, so
				// they are rebuilt with new buttons and combo text.
				if (modifiedValueExpr)
				{
					PropertyArrayPropertyPanelManager panelManager = PropertyPanelControl.Manager as PropertyArrayPropertyPanelManager;
					panelManager.Refresh();
					PropertyPanelControl.DestroyInputWindows();
				}
				mParentControl.mParametersPropertyPanelControl.EndUpdate();
			}

			/// <summary>
			/// Mirrors GetImages and returns an empty string for any other button.
			/// </summary>
			protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
			{
				LabVIEWParameterAccessor parameterAccessor = propertySource as LabVIEWParameterAccessor;
				string valueExpr;
				if (!parameterAccessor.ValueExprAccessor.TryGetValue<string>(out valueExpr))
					valueExpr = string.Empty;
				if (buttonId == ElementId.kDgnButtonBase && (parameterAccessor.Elements.Count > 0))
					return Translator.Translate("DELETE_ARRAY_ELEMENTS");
				else if (buttonId == ElementId.kDgnButtonBase || buttonId == ElementId.kDgnButton1)
					return Translator.Translate("ADD_ARRAY_ITEM");
				else
					return string.Empty;
			}

		} // StringParameterArrayTypeCellBinder

		private partial class ParameterUseDefaultValuePropertySpecifier : LabVIEWParameterUseDefaultValuePropertySpecifier
		{
			/// <summary>
			/// Translator used only for the large-array confirmation prompt.
			/// </summary>
			private ITranslator mTranslator;
			public ParameterUseDefaultValuePropertySpecifier(ITranslator translator)
			{
				mTranslator = translator;
			}
			/// <summary>
			/// Maps the flag to a check box state: Indeterminate when the parameter is partially
			/// specified, otherwise Checked (1) or Unchecked (0).
			/// </summary>
			public override object GetValue(object paramObject)
			{
				if (GetLabVIEWParameter(paramObject).PartiallySpecified)
					return CheckState.Indeterminate;
				else
					return (CheckState)((bool)base.GetValue(paramObject) ? 1 : 0);
			}
			/// <summary>
			/// Stores the new flag, then seeds the value and array elements if the flag was
			/// previously true.
			/// </summary>
			public override void SetValue(object paramObject, object newValue)
			{
				// The old value must be read before the base setter overwrites it.
				bool oldValue = (bool)base.GetValue(paramObject);
				base.SetValue(paramObject, newValue);
				LVParameter parameter = GetLabVIEWParameter(paramObject);
				// This block runs whenever the old value was true, whatever newValue is.
				if (oldValue) // default value was unchecked
				{
					// An empty value expression is filled from the parameter's default so the
					// field does not stay blank.
					if (string.IsNullOrEmpty(parameter.ValueExpr))
						parameter.ValueExpr = parameter.DefaultValue;
					if (parameter.IsArray)
					{
						bool create = true;
						int numDefaultElements = parameter.DefaultArraySize;
						// Arrays larger than sMaxNumberOfArrayElementsToCreateByDefault need
						// confirmation; arrays at or below the limit create their elements without
						// asking.
						if (numDefaultElements > sMaxNumberOfArrayElementsToCreateByDefault)
						{
							string message = mTranslator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS");
							string caption = mTranslator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION");

							// %1 is the limit and %2 the requested size; the default button is No,
							// so pressing Enter skips creating the elements.
							create = MessageBox.Show(
								message.Replace("%1", MiscUtil.IntToString(sMaxNumberOfArrayElementsToCreateByDefault, true)).
								Replace("%2", MiscUtil.IntToString(numDefaultElements, true)),
								caption,
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Exclamation,
								MessageBoxDefaultButton.Button2) == DialogResult.Yes;
						}
						// Default elements are created only when the array is within the limit or
						// the user answered Yes.
						if (create)
							parameter.CreateDefaultArrayElements();
					}
				}
			}
		}


	} // class StepLVModuleSettingsCtrl
} // namespace ModuleUI
