/*
 * Binds the cells of a step's parameter property panel: it chooses the buttons, images and
 * tooltips each row shows, the editor for parameter values, and the effect of each button click on
 * the parameter. Each binder casts its property source to a LabVIEWNXGParameterAccessor and reads
 * its category, direction and element count. Changes are made through the accessor's invokers,
 * usually inside an EditManager BeginEdit/EndEdit pair. After a change that succeeds, the panel
 * manager is refreshed and input windows are rebuilt, all inside BeginUpdate/EndUpdate on the
 * parameters panel. For the type cell, GetNumButtons, GetImages, OnButtonClick and
 * GetButtonToolTip test the button ids in the same order, so each button's image, tooltip and
 * action stay matched.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls.AxControls;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
namespace ModuleUI
{
	public partial class StepLabVIEWNXGModuleSettingsCtrl2020R2 : StepModuleSettingsCtrlBase, IHelpSupport
	{
		private partial class StringParameterArrayTypeCellBinder : VariableComboBoxPropertyPanelCellBinder
		{
			/// <summary>
			/// The first button deletes all elements when the array has any. Otherwise the first or
			/// second button inserts a new element at index 0. The panel is refreshed only if one
			/// of these ran.
			/// </summary>
			protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
			{
				// Returning before BeginUpdate means a read-only window never leaves an update
				// open without its matching EndUpdate.
				if (inputWindow.ReadOnly)
				{
					return;
				}
				// Paired with EndUpdate at the end of the method, which every path below reaches
				// unless an invoker throws.
				this.mParentControl.mParametersPropertyPanelControl.BeginUpdate();
				bool flag = false;
				StepLabVIEWNXGModuleSettingsCtrl2020R2.LabVIEWNXGParameterRowData labVIEWNXGParameterRowData = rowData as StepLabVIEWNXGModuleSettingsCtrl2020R2.LabVIEWNXGParameterRowData;
				LabVIEWNXGParameterAccessor parameterAccessor = StepLabVIEWNXGModuleSettingsCtrl2020R2.StringParameterArrayTypeCellBinder.GetParameterAccessor(propertySource);
				string text;
				if (!parameterAccessor.ValueExprAccessor.TryGetValue(out text))
				{
					text = string.Empty;
				}
				// The first button means delete only while elements exist. With an empty array,
				// the same button falls through to the insert branch below.
				if (button.ButtonId == ElementId.kDgnButtonBase && parameterAccessor.Elements.Count > 0)
				{
					// The description is set on the button before the invoker gets the button, so
					// the command carries the translated text.
					button.CommandDescription = this.Translator.Translate("DELETE_ARRAY_ELEMENTS");
					// Unlike insertion, this deletion is not wrapped in BeginEdit/EndEdit.
					parameterAccessor.DeleteArrayElementsInvoker.Invoke(button, new object[0]);
					flag = true;
				}
				else if (button.ButtonId == ElementId.kDgnButtonBase || button.ButtonId == ElementId.kDgnButton1)
				{
					// If BeginEdit refuses the edit, nothing is inserted, flag stays false and the
					// panel is not refreshed.
					if (this.mParentControl.SelectedSteps.EditManager.BeginEdit(button))
					{
						// Index 0 puts the new element at the front of the array.
						int index = 0;
						button.CommandDescription = this.Translator.Translate("ADD_ARRAY_ITEM");
						parameterAccessor.InsertArrayElementInvoker.Invoke(button, new object[]
						{
							index
						});
						// The row is expanded so the new child element row is visible after the
						// refresh.
						labVIEWNXGParameterRowData.Expand();
						flag = true;
						this.mParentControl.SelectedSteps.EditManager.EndEdit();
					}
				}
				if (flag)
				{
					((PropertyArrayPropertyPanelManager)this.PropertyPanelControl.Manager).Refresh();
					// The input windows are destroyed after the refresh, so later interaction
					// builds them against the updated rows.
					this.PropertyPanelControl.DestroyInputWindows();
				}
				this.mParentControl.mParametersPropertyPanelControl.EndUpdate();
			}

			/// <summary>
			/// Returns tooltips in the same case order as OnButtonClick: delete-all for the first
			/// button when elements exist, add-item for the first or second button, and empty text
			/// for any other.
			/// </summary>
			protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
			{
				LabVIEWNXGParameterAccessor labVIEWNXGParameterAccessor = propertySource as LabVIEWNXGParameterAccessor;
				string text;
				if (!labVIEWNXGParameterAccessor.ValueExprAccessor.TryGetValue(out text))
				{
					text = string.Empty;
				}
				if (buttonId == ElementId.kDgnButtonBase && labVIEWNXGParameterAccessor.Elements.Count > 0)
				{
					return this.Translator.Translate("DELETE_ARRAY_ELEMENTS");
				}
				if (buttonId == ElementId.kDgnButtonBase || buttonId == ElementId.kDgnButton1)
				{
					return this.Translator.Translate("ADD_ARRAY_ITEM");
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Edits a parameter's value expression. For scalar input parameters that have enum values,
		/// it shows a combo of those values. It adds an array-mapping check on top of the base
		/// expression check and allows file browsing for path controls.
		/// </summary>
		private class ParameterValueCellBinder : ExtendedExpressionTextBoxPropertyPanelCellBinder
		{
			public ParameterValueCellBinder(StepLabVIEWNXGModuleSettingsCtrl2020R2 parentControl, IPropertySpecifier propertySpecifier, string commandDescription) : base(propertySpecifier, commandDescription)
			{
				this.mParentControl = parentControl;
			}

			private static LabVIEWNXGParameterAccessor GetParameterAccessor(IPropertySource propertySource)
			{
				return propertySource as LabVIEWNXGParameterAccessor;
			}

			/// <summary>
			/// Builds one combo item per enum value. The display text is the unescaped name, and
			/// the inserted value is the raw name in double quotes, so a value named Red yields
			/// display Red and expression "Red". If there is no PropertyObject array, the list is
			/// empty.
			/// </summary>
			private static ArrayList GetEnumItems(LabVIEWNXGParameterAccessor parameterAccessor)
			{
				ArrayList arrayList = new ArrayList();
				PropertyObject[] array = parameterAccessor.EnumValuesAccessor.Value as PropertyObject[];
				if (array != null)
				{
					foreach (PropertyObject propertyObject in array)
					{
						string displayText = MiscUtil.UnescapeSpecialChars(propertyObject.Name, false);
						arrayList.Add(new TSComboBoxItem(displayText, "\"" + propertyObject.Name + "\""));
					}
				}
				return arrayList;
			}

			/// <summary>
			/// The style is reset to plain edit on every call. A combo set up for one parameter
			/// therefore does not carry over to a parameter with no enum items.
			/// </summary>
			private void UpdateProperties(LabVIEWNXGParameterAccessor parameterAccessor)
			{
				base.ExprTextBoxProperties.Style = NationalInstruments.TestStand.Interop.UI.ExpressionEditStyles.ExpressionEditStyle_Edit;
				// Only input parameters whose category is not an array can get the combo. Outputs
				// and arrays always keep the plain edit style.
				if ((LabVIEWNXGParameterDirections)parameterAccessor.DirectionAccessor.Value == LabVIEWNXGParameterDirections.kLabVIEWNXGParameterInput && !LabVIEWNXGParameterUtils.IsArray((LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value))
				{
					ArrayList enumItems = StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterValueCellBinder.GetEnumItems(parameterAccessor);
					if (enumItems.Count > 0)
					{
						base.ExprTextBoxProperties.Style = NationalInstruments.TestStand.Interop.UI.ExpressionEditStyles.ExpressionEditStyle_EditCombo;
						base.ExprTextBoxProperties.ComboBoxItems = enumItems;
					}
				}
			}

			/// <summary>
			/// Properties are refreshed from the current parameter before the base class creates
			/// the window, so the style matches this row.
			/// </summary>
			public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
			{
				this.UpdateProperties(StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterValueCellBinder.GetParameterAccessor(propertySource));
				return base.CreateInputWindow(createStruct, propertySource);
			}

			/// <summary>
			/// Updated again for each message, because the same binder serves different parameter
			/// rows.
			/// </summary>
			public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
			{
				this.UpdateProperties(StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterValueCellBinder.GetParameterAccessor(propertySource));
				base.MessageItem(ref msg, propertySource);
			}

			/// <summary>
			/// The mapping check runs only when the base expression check passes. Its message then
			/// replaces errorMessage and the result becomes an array-mapping error.
			/// </summary>
			protected override TSError CheckExpression(IPropertySource propertySource, ExpressionEvaluationArgs evaluationArgs, Expression expression, out string errorMessage)
			{
				TSError tserror = base.CheckExpression(propertySource, evaluationArgs, expression, out errorMessage);
				if (tserror == TSError.TS_Err_NoError)
				{
					LabVIEWNXGParameterAccessor parameterAccessor = propertySource as LabVIEWNXGParameterAccessor;
					if (!StepLabVIEWNXGModuleSettingsCtrl2020R2.IsParameterMappingValid(parameterAccessor, out errorMessage))
					{
						tserror = TSError.LVNXGADAPTER_INVALID_ARRAY_MAPPING;
					}
				}
				return tserror;
			}

			/// <summary>
			/// Browsing needs both the path-control category and a type display string equal to
			/// "Path". Either one alone returns false.
			/// </summary>
			internal override bool IsFileBrowseSupported(IPropertySource propertySource)
			{
				LabVIEWNXGParameterAccessor parameterAccessor = StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterValueCellBinder.GetParameterAccessor(propertySource);
				return (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryPathControl && (string)parameterAccessor.TypeDisplayStringAccessor.Value == "Path";
			}

			internal override string GetParameterValue(IPropertySource propertySource)
			{
				// The value expression is returned as a string through a direct cast of the
				// accessor's value.
				return (string)StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterValueCellBinder.GetParameterAccessor(propertySource).ValueExprAccessor.Value;
			}

			/// <summary>
			/// Edits go through the edit manager of the parent control's selected steps.
			/// </summary>
			internal override IEditManager GetEditManager()
			{
				return this.mParentControl.SelectedSteps.EditManager;
			}

			/// <summary>
			/// Writes the new text straight into the value expression.
			/// </summary>
			internal override void SetParameterValue(IPropertySource propertySource, string parameterValue)
			{
				LabVIEWNXGParameterAccessor parameterAccessor = StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterValueCellBinder.GetParameterAccessor(propertySource);
				parameterAccessor.ValueExprAccessor.SetValue(parameterValue);
			}

			private const string PathDisplayValue = "Path";

			private StepLabVIEWNXGModuleSettingsCtrl2020R2 mParentControl;
		}

		/// <summary>
		/// Shows a non-array complex parameter as one read-only text. The text is built by putting
		/// the real and imaginary parts into %1 and %2 of a translated template.
		/// </summary>
		private class LabVIEWNXGParameterComplexValueExprPropertySpecifier : LabVIEWNXGParameterValueExprPropertySpecifier, IPropertySpecifier
		{
			public LabVIEWNXGParameterComplexValueExprPropertySpecifier(ITranslator translator)
			{
				this.displayValueTranslated = translator.Translate("COMPLEX_DISPLAY", "LVNXG_ADAPTER");
			}

			public override object GetValue(object paramObject)
			{
				// Array parameters always show an empty string.
				BetterLVParameter labVIEWNXGParameter = base.GetLabVIEWNXGParameter(paramObject);
				if (!labVIEWNXGParameter.IsArray)
				{
					LabVIEWNXGParameter complexRealPart = labVIEWNXGParameter.ComplexRealPart;
					LabVIEWNXGParameter complexImaginaryPart = labVIEWNXGParameter.ComplexImaginaryPart;
					string text = this.displayValueTranslated;
					// The value expressions are shown when the parameter does not use its default.
					// Otherwise the default values are shown. For example, real "1" and imaginary
					// "2" replace %1 and %2.
					if (!labVIEWNXGParameter.UseDefaultValue)
					{
						if (!string.IsNullOrEmpty(complexRealPart.ValueExpr) || !string.IsNullOrEmpty(complexImaginaryPart.ValueExpr))
						{
							text = text.Replace("%1", complexRealPart.ValueExpr);
							text = text.Replace("%2", complexImaginaryPart.ValueExpr);
						}
						else
						{
							// When both parts are empty, the result is empty rather than a
							// template with empty slots. If only one part is empty, just its
							// placeholder becomes empty.
							text = string.Empty;
						}
					}
					else if (!string.IsNullOrEmpty(complexRealPart.DefaultValue) || !string.IsNullOrEmpty(complexImaginaryPart.DefaultValue))
					{
						text = text.Replace("%1", complexRealPart.DefaultValue);
						text = text.Replace("%2", complexImaginaryPart.DefaultValue);
					}
					else
					{
						text = string.Empty;
					}
					return text;
				}
				return string.Empty;
			}

			/// <summary>
			/// Never editable, since the text is made from the two part values.
			/// </summary>
			public override bool IsEditable(object paramObject)
			{
				return false;
			}

			private string displayValueTranslated;
		}

		/// <summary>
		/// A checkbox that appears only for rows whose parameter can have a default value.
		/// </summary>
		private class ParameterUseDefaultCellBinder : CheckBoxPropertyPanelCellBinder
		{
			public ParameterUseDefaultCellBinder(IPropertySpecifier propertySpecifier, string commandDescription) : base(propertySpecifier, commandDescription)
			{
			}

			/// <summary>
			/// Reads the can-have-default property through the shared specifier. A null value
			/// counts as false.
			/// </summary>
			private static bool CanHaveDefaultValue(IPropertySource propertySource)
			{
				IPropertySpecifier specifier = StepLabVIEWNXGModuleSettingsCtrl2020R2.ArrayElementCanHaveDefaultValuePropertySpecifier;
				object value = propertySource.GetPropertyAccessor(specifier).Value;
				return value != null && (bool)value;
			}

			public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
			{
				if (StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterUseDefaultCellBinder.CanHaveDefaultValue(propertySource))
				{
					return base.CreateInputWindow(createStruct, propertySource);
				}
				// No checkbox window is created for parameters that cannot have a default, so the
				// cell stays empty.
				return null;
			}

			public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
			{
				// Messages are ignored for the same rows that get no window, so the base class
				// never handles a cell it did not create.
				if (StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterUseDefaultCellBinder.CanHaveDefaultValue(propertySource))
				{
					base.MessageItem(ref msg, propertySource);
				}
			}
		}

		/// <summary>
		/// Drives the buttons in a parameter's type cell. They can delete all elements, update a
		/// mismatched cluster mapping, create a custom data type, insert or delete array elements,
		/// or insert after an element.
		/// </summary>
		private class ParameterTypeCellBinder : VariableImageTextButtonPropertyPanelCellBinder
		{
			public ParameterTypeCellBinder(StepLabVIEWNXGModuleSettingsCtrl2020R2 parentControl, IPropertySpecifier propertySpecifier, string commandDescription) : base(propertySpecifier, commandDescription)
			{
				this.mParentControl = parentControl;
			}

			private ITranslator Translator
			{
				get
				{
					return this.mParentControl.Translator;
				}
			}

			private static LabVIEWNXGParameterAccessor GetParameterAccessor(IPropertySource propertySource)
			{
				return propertySource as LabVIEWNXGParameterAccessor;
			}

			/// <summary>
			/// Deletes this element from its parent array at the element's own Index. Returns false
			/// when the accessor has no parent parameter.
			/// </summary>
			private static bool DeleteArrayElement(IUndoControl control, LabVIEWNXGParameterAccessor parameterAccessor)
			{
				int index = parameterAccessor.Index;
				LabVIEWNXGParameterAccessor parentParameter = parameterAccessor.ParentParameter;
				return parentParameter != null && parentParameter.DeleteArrayElementInvoker.Invoke(control, new object[]
				{
					index
				});
			}

			/// <summary>
			/// Inserts right after this element. An element at index 2 gives a new element at index
			/// 3. Returns false without a parent.
			/// </summary>
			private static bool InsertArrayElement(IUndoControl control, LabVIEWNXGParameterAccessor parameterAccessor)
			{
				int index = parameterAccessor.Index + 1;
				LabVIEWNXGParameterAccessor parentParameter = parameterAccessor.ParentParameter;
				return parentParameter != null && parentParameter.InsertArrayElementInvoker.Invoke(control, new object[]
				{
					index
				});
			}

			/// <summary>
			/// Counts the buttons for the row. Complex-part accessors get none. The checks run in
			/// order: parent is an array, then complex, then cluster, then array categories. For a
			/// 1-D plain array with no argument, not using defaults and with 3 elements, the array
			/// branch adds 1 + 1 + 1 = 3.
			/// </summary>
			private short GetNumButtons(IPropertySource propertySource)
			{
				short num = 0;
				CommonLVParameterArrayInfo commonLVParameterArrayInfo;
				LabVIEWNXGParameterAccessor parameterAccessor = StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterTypeCellBinder.GetParameterAccessor(propertySource);
				if (!(parameterAccessor is LabVIEWNXGComplexPartParameterAccessor))
				{
					LabVIEWNXGParameterCategories labVIEWNXGParameterCategories = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
					// The parent-array check comes before the category checks, so element rows get
					// their two buttons (delete element, insert after) whatever their own
					// category. Elements of multi-dimensional arrays get none.
					if (LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out commonLVParameterArrayInfo))
					{
						num = (short)((commonLVParameterArrayInfo.Dimensions == 1) ? 2 : 0);
					}
					else if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryComplex)
					{
						num += 1;
					}
					else if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryCluster)
					{
						num = 1;
						// A cluster whose expression type no longer matches gets a second button
						// for updating the mapping.
						if ((bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(new object[]
						{
							this.mParentControl.SelectedSteps.EditManager.EditContext
						}))
						{
							num += 1;
						}
					}
					else if (LabVIEWNXGParameterUtils.IsArray(labVIEWNXGParameterCategories))
					{
						bool flag = LabVIEWNXGParameterUtils.ArrayHasArgument(parameterAccessor);
						bool useDefaultValue = LabVIEWNXGParameterUtils.GetUseDefaultValue(parameterAccessor);
						// The insert button counts only for 1-D arrays with no argument expression
						// that are not using the default value.
						if ((int)parameterAccessor.ArrayDimensionsAccessor.Value == 1 && !flag && !useDefaultValue)
						{
							num += 1;
						}
						if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryArray || labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryClusterWithRecursiveReferenceArray)
						{
							num += 1;
						}
						// A delete-all button is added only while the array has elements.
						if (parameterAccessor.Elements.Count > 0)
						{
							num += 1;
						}
					}
				}
				return num;
			}

			public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
			{
				// The button count is recomputed for each message, because it depends on the
				// current element count and mapping state.
				base.Elements = new TIWElementArgs(0, 1, this.GetNumButtons(propertySource));
				base.MessageItem(ref msg, propertySource);
			}

			public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
			{
				// Recomputed at creation too, so a new window starts with the right number of
				// buttons.
				base.Elements = new TIWElementArgs(0, 1, this.GetNumButtons(propertySource));
				return base.CreateInputWindow(createStruct, propertySource);
			}

			/// <summary>
			/// Only column 1 gets an image. The first button shows delete-all when the array has
			/// elements, or update-mapping when a cluster mismatches. Otherwise the first or second
			/// button shows a type icon, an insert icon or a delete icon, chosen by category. Any
			/// other button shows insert.
			/// </summary>
			public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
			{
				LabVIEWNXGParameterAccessor labVIEWNXGParameterAccessor = propertySource as LabVIEWNXGParameterAccessor;
				LabVIEWNXGParameterCategories labVIEWNXGParameterCategories = (LabVIEWNXGParameterCategories)labVIEWNXGParameterAccessor.CategoryAccessor.Value;
				bool flag = LabVIEWNXGParameterUtils.IsArray(labVIEWNXGParameterCategories);
				bool flag2 = flag && labVIEWNXGParameterAccessor.Elements.Count > 0;
				bool flag3 = labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryCluster && (bool)labVIEWNXGParameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(new object[]
				{
					this.mParentControl.SelectedSteps.EditManager.EditContext
				});
				args.ImageList = TSImages.ImageList;
				// -1 is the value added when the column is not 1. IndexOfKey also returns -1 for a
				// key that is not in the list.
				int num = -1;
				if (args.ColumnID == 1)
				{
					if (args.ControlID == ElementId.kDgnButtonBase && (flag2 || flag3))
					{
						if (flag2)
						{
							num = TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\ni_DeleteAll.ico");
						}
						else
						{
							num = TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\ni_UpdateMapping.ico");
						}
					}
					else if (args.ControlID == ElementId.kDgnButtonBase || ((flag2 || flag3) && args.ControlID == ElementId.kDgnButton1))
					{
						CommonLVParameterArrayInfo commonLVParameterArrayInfo;
						if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryArray || (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryCluster && !LabVIEWNXGParameterUtils.ParentIsArray(labVIEWNXGParameterAccessor, out commonLVParameterArrayInfo)))
						{
							num = TSImages.ImageList.Images.IndexOfKey("typedef.ico");
						}
						else if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryClusterWithRecursiveReferenceArray || (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryComplex && !LabVIEWNXGParameterUtils.ParentIsArray(labVIEWNXGParameterAccessor, out commonLVParameterArrayInfo)))
						{
							num = TSImages.ImageList.Images.IndexOfKey("typedef.ico");
						}
						else if (flag)
						{
							num = TSImages.ImageList.Images.IndexOfKey("insert.ico");
						}
						else
						{
							// This is reached by the first button on an element row, which deletes
							// that element.
							num = TSImages.ImageList.Images.IndexOfKey("delete.ico");
						}
					}
					else
					{
						num = TSImages.ImageList.Images.IndexOfKey("insert.ico");
					}
				}
				// Exactly one image index is added per call.
				args.ImageIndices.Add(num);
			}

			/// <summary>
			/// Runs the action matching the button's image, using the same condition order as
			/// GetImages. It refreshes the panel and rebuilds column 1's window only when the
			/// action reports success.
			/// </summary>
			protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
			{
				if (inputWindow.ReadOnly)
				{
					return;
				}
				this.mParentControl.mParametersPropertyPanelControl.BeginUpdate();
				StepLabVIEWNXGModuleSettingsCtrl2020R2.LabVIEWNXGParameterRowData labVIEWNXGParameterRowData = rowData as StepLabVIEWNXGModuleSettingsCtrl2020R2.LabVIEWNXGParameterRowData;
				LabVIEWNXGParameterAccessor parameterAccessor = StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterTypeCellBinder.GetParameterAccessor(propertySource);
				LabVIEWNXGParameterCategories labVIEWNXGParameterCategories = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
				bool flag = LabVIEWNXGParameterUtils.IsArray(labVIEWNXGParameterCategories);
				bool flag2 = false;
				// Array-level inserts put the new element at index 0. Element rows insert at
				// Index+1 instead, through InsertArrayElement.
				int index = 0;
				bool flag3 = flag && parameterAccessor.Elements.Count > 0;
				bool flag4 = labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryCluster && (bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(new object[]
				{
					this.mParentControl.SelectedSteps.EditManager.EditContext
				});
				if (button.ButtonId == ElementId.kDgnButtonBase && flag3)
				{
					button.CommandDescription = this.Translator.Translate("DELETE_ARRAY_ELEMENTS");
					flag2 = parameterAccessor.DeleteArrayElementsInvoker.Invoke(button, new object[0]);
				}
				else
				{
					CommonLVParameterArrayInfo commonLVParameterArrayInfo;
					// Updating a mismatched cluster mapping asks for confirmation first. Answering
					// No leaves flag2 false, so nothing is refreshed.
					if (button.ButtonId == ElementId.kDgnButtonBase && flag4)
					{
						string text = this.Translator.Translate("UPDATE_CLUSTER_MAPPING_DLG_CAPTION");
						string text2 = this.Translator.Translate("UPDATE_CLUSTER_MAPPING_EXPLANATION");
						string str;
						parameterAccessor.ValueExprAccessor.TryGetValue(out str);
						if (MessageBox.Show(text2.Replace("%1", str), text, MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
						{
							button.CommandDescription = this.Translator.Translate("UPDATE_CLUSTER_MAPPING");
							flag2 = parameterAccessor.UpdateClusterMappingInvoker.Invoke(button, new object[]
							{
								this.mParentControl.SelectedSteps.EditManager.EditContext
							});
						}
					}
					else if (button.ButtonId == ElementId.kDgnButtonBase || ((flag3 || flag4) && button.ButtonId == ElementId.kDgnButton1))
					{
						// Arrays, and clusters not inside an array, open the custom data type
						// dialog within an edit. RefreshAllViews runs after EndEdit, and only when
						// an application object is set.
						if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryArray || (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryCluster && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out commonLVParameterArrayInfo)))
						{
							if (this.mParentControl.SelectedSteps.EditManager.BeginEdit(button))
							{
								flag2 = parameterAccessor.DisplayCreateCustomDataTypeDialogInvoker.Invoke(button, new object[]
								{
									this.mParentControl.SelectedSteps.EditManager.EditContext
								});
								this.mParentControl.SelectedSteps.EditManager.EndEdit();
								if (this.mParentControl.TSApplication != null)
								{
									this.mParentControl.TSApplication.RefreshAllViews(null, RefreshInfoFlags.kNoFlags);
								}
							}
						}
						else if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryClusterWithRecursiveReferenceArray || (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryComplex && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out commonLVParameterArrayInfo)))
						{
							if (this.mParentControl.SelectedSteps.EditManager.BeginEdit(button))
							{
								flag2 = parameterAccessor.DisplayCreateCustomDataTypeDialogInvoker.Invoke(button, new object[]
								{
									this.mParentControl.SelectedSteps.EditManager.EditContext
								});
								this.mParentControl.SelectedSteps.EditManager.EndEdit();
								if (this.mParentControl.TSApplication != null)
								{
									this.mParentControl.TSApplication.RefreshAllViews(null, RefreshInfoFlags.kNoFlags);
								}
							}
						}
						else if (flag)
						{
							if (this.mParentControl.SelectedSteps.EditManager.BeginEdit(button))
							{
								button.CommandDescription = this.Translator.Translate("ADD_ARRAY_ITEM");
								flag2 = parameterAccessor.InsertArrayElementInvoker.Invoke(button, new object[]
								{
									index
								});
								labVIEWNXGParameterRowData.Expand();
								this.mParentControl.SelectedSteps.EditManager.EndEdit();
							}
						}
						else
						{
							button.CommandDescription = this.Translator.Translate("DELETE_ARRAY_ITEM");
							flag2 = StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterTypeCellBinder.DeleteArrayElement(button, parameterAccessor);
						}
					}
					else if (flag)
					{
						if (this.mParentControl.SelectedSteps.EditManager.BeginEdit(button))
						{
							button.CommandDescription = this.Translator.Translate("ADD_ARRAY_ITEM");
							flag2 = parameterAccessor.InsertArrayElementInvoker.Invoke(button, new object[]
							{
								index
							});
							labVIEWNXGParameterRowData.Expand();
							this.mParentControl.SelectedSteps.EditManager.EndEdit();
						}
					}
					else
					{
						// Any other button on a non-array row, such as the second button of an
						// element, inserts after the current element.
						button.CommandDescription = this.Translator.Translate("ADD_ARRAY_ITEM");
						flag2 = StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterTypeCellBinder.InsertArrayElement(button, parameterAccessor);
					}
				}
				if (flag2)
				{
					((PropertyArrayPropertyPanelManager)this.PropertyPanelControl.Manager).Refresh();
					// Column 1's window is rebuilt because the button count can change after the
					// edit, for example when the first element is added or the last is deleted.
					this.mParentControl.mParametersPropertyPanelControl.RecreateInputWindow(1);
				}
				this.mParentControl.mParametersPropertyPanelControl.EndUpdate();
			}

			/// <summary>
			/// Follows the click order so each tooltip names what the button does. The final
			/// fallback, add-item, covers the insert-after and insert-at-front cases.
			/// </summary>
			protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
			{
				LabVIEWNXGParameterAccessor parameterAccessor = StepLabVIEWNXGModuleSettingsCtrl2020R2.ParameterTypeCellBinder.GetParameterAccessor(propertySource);
				LabVIEWNXGParameterCategories labVIEWNXGParameterCategories = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
				bool flag = LabVIEWNXGParameterUtils.IsArray(labVIEWNXGParameterCategories);
				bool flag2 = flag && parameterAccessor.Elements.Count > 0;
				bool flag3 = labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryCluster && (bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(new object[]
				{
					this.mParentControl.SelectedSteps.EditManager.EditContext
				});
				if (buttonId == ElementId.kDgnButtonBase && flag2)
				{
					return this.Translator.Translate("DELETE_ARRAY_ELEMENTS");
				}
				if (buttonId == ElementId.kDgnButtonBase && flag3)
				{
					return this.Translator.Translate("UPDATE_CLUSTER_MAPPING");
				}
				if (buttonId == ElementId.kDgnButtonBase || ((flag2 || flag3) && buttonId == ElementId.kDgnButton1))
				{
					CommonLVParameterArrayInfo commonLVParameterArrayInfo;
					if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryArray || (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryCluster && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out commonLVParameterArrayInfo)))
					{
						return this.Translator.Translate("CREATE_CUSTOM_DATA_TYPE");
					}
					if (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryClusterWithRecursiveReferenceArray || (labVIEWNXGParameterCategories == LabVIEWNXGParameterCategories.kLabVIEWNXGParameterCategoryComplex && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out commonLVParameterArrayInfo)))
					{
						return this.Translator.Translate("CREATE_CUSTOM_DATA_TYPE");
					}
					if (flag)
					{
						return this.Translator.Translate("ADD_ARRAY_ITEM");
					}
					return this.Translator.Translate("DELETE_ARRAY_ITEM");
				}
				return this.Translator.Translate("ADD_ARRAY_ITEM");
			}

			private StepLabVIEWNXGModuleSettingsCtrl2020R2 mParentControl;
		}

		/// <summary>
		/// Read-only specifier that exposes the parameter's CanHaveDefaultValue flag. Setting the
		/// value and restoring undo state do nothing, and the saved undo state is an empty string.
		/// </summary>
		private class ParameterCanHaveDefaultValuePropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
		{
			public ParameterCanHaveDefaultValuePropertySpecifier() : base("UseDefaultValues")
			{
			}

			public object GetValue(object paramObject)
			{
				return base.GetLabVIEWNXGParameter(paramObject).CanHaveDefaultValue;
			}

			public object GetDefaultValue(object paramObject)
			{
				return null;
			}

			public void SetValue(object paramObject, object newValue)
			{
			}

			public bool IsEditable(object paramObject)
			{
				return false;
			}

			public object GetStateForUndo(object paramObject)
			{
				return "";
			}

			public void RestoreStateForUndo(object paramObject, object stateObject)
			{
			}
		}

		private partial class ParameterUseDefaultValuePropertySpecifier : LabVIEWNXGParameterUseDefaultValuePropertySpecifier
		{
			public ParameterUseDefaultValuePropertySpecifier(ITranslator translator)
			{
				this.mTranslator = translator;
			}

			/// <summary>
			/// PartiallySpecified takes priority and gives Indeterminate. Otherwise the base
			/// boolean maps to Checked or Unchecked, so the checkbox shows three states.
			/// </summary>
			public override object GetValue(object paramObject)
			{
				if (this.GetLabVIEWNXGParameter(paramObject).PartiallySpecified)
				{
					return CheckState.Indeterminate;
				}
				if (!(bool)base.GetValue(paramObject))
				{
					return CheckState.Unchecked;
				}
				return CheckState.Checked;
			}

			private ITranslator mTranslator;

			private int sMaxNumberOfArrayElementsToCreateByDefault = 10000;
		}
	}
}
