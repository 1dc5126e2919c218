/*
 * Nested helpers that the LabVIEW NXG step settings control uses to show and edit module
 * parameters in a property-panel grid: three cell binders (value expression, use-default checkbox,
 * and the type column's image buttons) plus property and method specifiers that supply or derive
 * per-parameter values. The grid hands each binder an IPropertySource, which the binders cast to a
 * LabVIEWNXGParameterAccessor and query on every CreateInputWindow or MessageItem call, because
 * one binder instance serves every row. The type binder's GetNumButtons, GetImages, OnButtonClick
 * and GetButtonToolTip must agree on the same button layout. Edits go through the parent control's
 * SelectedSteps.EditManager and its mParametersPropertyPanelControl.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.IO;
using DragonNet;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;
using Application = System.Windows.Forms.Application;
using CheckState = System.Windows.Forms.CheckState;
using ElementId = DragonNet.ElementId;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace ModuleUI
{
    public partial class StepLabVIEWNXGModuleSettingsCtrl : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport
    {

        #region ParameterValueCellBinder

        /// <summary>
        /// Binds the value-expression cell of each parameter row, switching the expression box
        /// between a plain edit box and an enum combo box, adding a mapping check to expression
        /// validation, and offering file browsing for path parameters.
        /// </summary>
        private class ParameterValueCellBinder : ExtendedExpressionTextBoxPropertyPanelCellBinder
        {
            /// <summary>
            /// Exact type display string a Path-category parameter must have before
            /// IsFileBrowseSupported offers file browsing; any other string under that category
            /// gets no browse.
            /// </summary>
            private const string PathDisplayValue = "Path";

            /// <summary>
            /// Owning settings control, used for its SelectedSteps edit manager.
            /// </summary>
            private StepLabVIEWNXGModuleSettingsCtrl mParentControl;

            public ParameterValueCellBinder(StepLabVIEWNXGModuleSettingsCtrl parentControl, NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier propertySpecifier,
                                       string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
                mParentControl = parentControl;
            }

            /// <summary>
            /// A plain "as" cast, so a source that is not a LabVIEWNXGParameterAccessor yields
            /// null; callers in this class dereference the result directly.
            /// </summary>
            private static NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor GetParameterAccessor(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                return propertySource as NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor;
            }

            /// <summary>
            /// Builds combo-box items from the parameter's enum values; a null or non-array
            /// EnumValuesAccessor value gives an empty list, which UpdateProperties treats as "not
            /// an enum".
            /// </summary>
            private static ArrayList GetEnumItems(NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor)
            {
                ArrayList enumItems = new ArrayList();
                // The "as" cast turns any value that is not a PropertyObject array into null, so
                // it falls through to the empty list.
                PropertyObject[] enumArray = parameterAccessor.EnumValuesAccessor.Value as PropertyObject[];
                if (enumArray != null)
                {
                    foreach (PropertyObject propObj in enumArray)
                    {
                        // Each item shows the unescaped name but stores the raw name wrapped in
                        // double quotes, so choosing an entry named Red writes the string
                        // expression "Red" into the cell.
                        string displayName = NationalInstruments.TestStand.TSUtils.MiscUtil.UnescapeSpecialChars(propObj.Name, false);
                        enumItems.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(displayName, "\"" + propObj.Name + "\""));
                    }
                }
                return enumItems;
            }

            /// <summary>
            /// Recomputes the shared ExprTextBoxProperties for the row being handled; only input
            /// parameters that are not arrays and have at least one enum value get a combo box.
            /// </summary>
            private void UpdateProperties(NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor)
            {
                // Reset to a plain edit box first, so a combo-box style set for a previous enum
                // row does not carry over to this row.
                ExprTextBoxProperties.Style = ExpressionEditStyles.ExpressionEditStyle_Edit;
                LabVIEWNXGParameterDirections direction = (LabVIEWNXGParameterDirections)parameterAccessor.DirectionAccessor.Value;
                LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
                // Output parameters and arrays keep the edit style even if enum values exist.
                if (direction == LabVIEWNXGParameterDirections.LabVIEWNXGParameterDirections_In &&
                    !LabVIEWNXGParameterUtils.IsArray(category))
                {
                    ArrayList enumItems = GetEnumItems(parameterAccessor);
                    // An empty enum list leaves the edit style chosen above.
                    if (enumItems.Count > 0)
                    {
                        ExprTextBoxProperties.Style = ExpressionEditStyles.ExpressionEditStyle_ComboBox;
                        ExprTextBoxProperties.ComboBoxItems = enumItems;
                    }
                }
            }

            /// <summary>
            /// Properties are refreshed before the base creates the window so the new window picks
            /// up this row's edit or combo style.
            /// </summary>
            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                UpdateProperties(GetParameterAccessor(propertySource));
                return base.CreateInputWindow(createStruct, propertySource);
            }

            /// <summary>
            /// Refreshes properties on every message as well, since the same binder handles
            /// messages for different rows.
            /// </summary>
            public override void MessageItem(ref DragonNet.TIWMsg msg, NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                UpdateProperties(GetParameterAccessor(propertySource));
                base.MessageItem(ref msg, propertySource);
            }

            /// <summary>
            /// Runs the base expression check first and only then the mapping check, so a base
            /// error code and message are returned unchanged.
            /// </summary>
            protected override TSError CheckExpression(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource, NationalInstruments.TestStand.SeqEdit.Support.ExpressionEvaluationArgs evaluationArgs,
                                                       Expression expression, out string errorMessage)
            {
                TSError macroExpandResult = base.CheckExpression(propertySource, evaluationArgs, expression, out errorMessage);
                if (macroExpandResult == TSError.TS_Err_NoError)
                {
                    // IsParameterMappingValid overwrites errorMessage through its out argument; on
                    // failure the code becomes TS_ExampleModuleBadValue while the message comes
                    // from the mapping check.
                    if (!IsParameterMappingValid(propertySource as NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor, out errorMessage))
                    {
                        macroExpandResult = TSError.TS_ExampleModuleBadValue;
                    }
                }
                return macroExpandResult;
            }

            /// <summary>
            /// Browsing is offered only when the category is Path and the type display string
            /// equals PathDisplayValue exactly; every other parameter returns false.
            /// </summary>
            internal override bool IsFileBrowseSupported(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
                LabVIEWNXGParameterCategories parameterCategory = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
                if (parameterCategory == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Path)
                {
                    string parameterTypeDisplayString = (string)parameterAccessor.TypeDisplayStringAccessor.Value;
                    return (parameterTypeDisplayString == PathDisplayValue);
                }
                return false;
            }

            /// <summary>
            /// Reads the value expression straight from the accessor; the cast assumes the stored
            /// value is a string.
            /// </summary>
            internal override string GetParameterValue(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                return (string)GetParameterAccessor(propertySource).ValueExprAccessor.Value;
            }

            /// <summary>
            /// Edits for this binder go through the edit manager of the parent control's current
            /// step selection.
            /// </summary>
            internal override NationalInstruments.TestStand.SeqEdit.Support.IEditManager GetEditManager()
            {
                return mParentControl.SelectedSteps.EditManager;
            }
            
            /// <summary>
            /// Writes the new expression text directly through the accessor's value-expression
            /// property.
            /// </summary>
            internal override void SetParameterValue(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource, string parameterValue)
            {
                GetParameterAccessor(propertySource).ValueExprAccessor.SetValue(parameterValue);
            }
        }
        #endregion

        #region LabVIEWNXGParameterComplexValueExprPropertySpecifier

        /// <summary>
        /// Supplies the read-only summary shown for a complex parameter row; the real and imaginary
        /// parts are edited in their own rows.
        /// </summary>
        private class LabVIEWNXGParameterComplexValueExprPropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterValueExprPropertySpecifier, NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier
        {
            /// <summary>
            /// Translated display template containing %1 and %2 placeholders for the real and
            /// imaginary parts.
            /// </summary>
            private string displayValueTranslated;

            public LabVIEWNXGParameterComplexValueExprPropertySpecifier(NationalInstruments.TestStand.SeqEdit.Support.ITranslator translator)
            {
                // Looked up once at construction, so every later GetValue reuses the same
                // template.
                displayValueTranslated = translator.Translate("COMPLEX_DISPLAY", "LVNXG_ADAPTER");
            }

            /// <summary>
            /// Fills the template from either the value expressions or the default values,
            /// depending on UseDefaultValue.
            /// </summary>
            public override object GetValue(object paramObject)
            {
                NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter = GetLabVIEWNXGParameter(paramObject);
                // Arrays of complex values get no summary and return an empty string.
                if (!parameter.IsArray)
                {
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameter realPart = parameter.ComplexRealPart;
                    NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameter imagPart = parameter.ComplexImaginaryPart;
                    string returnString = displayValueTranslated;
                    // When the parameter does not use its default, the explicit value expressions
                    // are shown; for example real "1" and imaginary "2" replace %1 with 1 and %2
                    // with 2 in the template.
                    if (!parameter.UseDefaultValue)
                    {
                        // If both parts are empty the row shows nothing rather than a template
                        // with blanks; if only one is empty that placeholder is replaced with an
                        // empty string.
                        if (!string.IsNullOrEmpty(realPart.ValueExpr) || !string.IsNullOrEmpty(imagPart.ValueExpr))
                        {
                            returnString = returnString.Replace("%1", realPart.ValueExpr);
                            returnString = returnString.Replace("%2", imagPart.ValueExpr);
                        }
                        else
                            returnString = string.Empty;
                    }
                    else
                    {
                        // Same substitution, but with the parts' default values because the
                        // parameter is set to use its default.
                        if (!string.IsNullOrEmpty(realPart.DefaultValue) || !string.IsNullOrEmpty(imagPart.DefaultValue))
                        {
                            returnString = returnString.Replace("%1", realPart.DefaultValue);
                            returnString = returnString.Replace("%2", imagPart.DefaultValue);
                        }
                        else
                            returnString = string.Empty;
                    }

                    return returnString;
                }
                return string.Empty;
            }

            public override bool IsEditable(object paramObject)
            {
                return false;//parameter is not directly settable. Set the real and imaginary part.
            }
        }
        #endregion

        #region ParameterUseDefaultCellBinder

        /// <summary>
        /// Checkbox binder for the use-default column that shows no checkbox for rows whose
        /// parameter cannot have a default value.
        /// </summary>
        private class ParameterUseDefaultCellBinder : NationalInstruments.TestStand.SeqEdit.Support.CheckBoxPropertyPanelCellBinder
        {

            public ParameterUseDefaultCellBinder(NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier propertySpecifier, string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
            }

            /// <summary>
            /// Reads the can-have-default flag through
            /// ArrayElementCanHaveDefaultValuePropertySpecifier on the row's property source.
            /// </summary>
            private static bool CanHaveDefaultValue(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier propertySpecifier = ArrayElementCanHaveDefaultValuePropertySpecifier;
                object value = propertySource.GetPropertyAccessor(propertySpecifier).Value;
                // A null value counts as false, so rows that return no value also get no checkbox.
                return (value != null && (bool)value);
            }

            /// <summary>
            /// Returns null instead of a window when defaults are not supported, leaving the cell
            /// empty.
            /// </summary>
            public override InputWindow CreateInputWindow(TIWCreate createStruct, NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                if (CanHaveDefaultValue(propertySource))
                    return base.CreateInputWindow(createStruct, propertySource);
                return null;
            }

            /// <summary>
            /// Messages for rows without default support are dropped, so the checkbox cannot be
            /// toggled there.
            /// </summary>
            public override void MessageItem(ref TIWMsg msg, NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                if (CanHaveDefaultValue(propertySource))
                    base.MessageItem(ref msg, propertySource);
            }
        }
        #endregion

        #region ParameterTypeCellBinder

        /// <summary>
        /// Binds the type column, which shows the type text plus zero to three image buttons per
        /// row for array, cluster and custom-type operations.
        /// </summary>
        private class ParameterTypeCellBinder : NationalInstruments.TestStand.SeqEdit.Support.VariableImageTextButtonPropertyPanelCellBinder
        {
            /// <summary>
            /// Owning settings control, used for its translator, edit manager, application and
            /// parameters panel.
            /// </summary>
            private StepLabVIEWNXGModuleSettingsCtrl mParentControl;

            public ParameterTypeCellBinder(StepLabVIEWNXGModuleSettingsCtrl parentControl, NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier propertySpecifier,
                string commandDescription)
                : base(propertySpecifier, commandDescription)
            {
                mParentControl = parentControl;
            }

            /// <summary>
            /// Forwards to the parent control's translator so tool tips and command descriptions
            /// share its strings.
            /// </summary>
            private NationalInstruments.TestStand.SeqEdit.Support.ITranslator Translator
            {
                get { return mParentControl.Translator; }
            }

            private static NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor GetParameterAccessor(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                return propertySource as NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor;
            }

            /// <summary>
            /// Deletes this element from its parent array at the element's own index; an accessor
            /// with no parent returns false without doing anything.
            /// </summary>
            private static bool DeleteArrayElement(NationalInstruments.TestStand.SeqEdit.Support.IUndoControl control,
                                                              NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor)
            {

                // The element's position inside its parent array, used as the delete index.
                int index = parameterAccessor.Index;
                NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parentAccessor = parameterAccessor.ParentParameter;
                return (parentAccessor != null && parentAccessor.DeleteArrayElementInvoker.Invoke(control, index));
            }

            /// <summary>
            /// Inserts a new element right after this one; for an element at index 3 the insert
            /// happens at index 4.
            /// </summary>
            private static bool InsertArrayElement(NationalInstruments.TestStand.SeqEdit.Support.IUndoControl control,
                                                              NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor)
            {
                // Index + 1 places the new element after the current one instead of before it.
                int index = parameterAccessor.Index + 1;
                NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parentAccessor = parameterAccessor.ParentParameter;
                return (parentAccessor != null && parentAccessor.InsertArrayElementInvoker.Invoke(control, index));
            }

            /// <summary>
            /// Counts the image buttons for a row; the cases are exclusive and checked in order:
            /// array element, custom cluster, cluster, array.
            /// </summary>
            private short GetNumButtons(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                short numButtons = 0;
                CommonLVParameterArrayInfo parentArrayInfo;
                NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
                // Real and imaginary part rows are complex-part accessors and get zero buttons.
                if (!(parameterAccessor is NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGComplexPartParameterAccessor)) // no buttons for real & imaginary parts of complex
                {
                    LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
                    // Elements of a one-dimensional array get delete and insert buttons; elements
                    // of multi-dimensional arrays get none.
                    if (LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out parentArrayInfo))
                    {
                        numButtons = (short)(parentArrayInfo.Dimensions == 1 ? 2 : 0); // 1d arrays can delete or create; 2d arrays cannot
                    }
                    else if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomCluster)
                    {
                        // A custom cluster that is not an array element gets one button, the
                        // create-custom-type button.
                        numButtons += 1;
                    }
                    else if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster)
                    {
                        // A cluster starts with one button and gains a second, update-mapping,
                        // when its expression's cluster type does not match.
                        numButtons = 1;
                        // The mismatch is evaluated against the current edit context on every
                        // call, so the count can change as expressions change.
                        if ((bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(mParentControl.SelectedSteps.EditManager.EditContext))
                        {
                            numButtons++;
                        }
                    }
                    else if (LabVIEWNXGParameterUtils.IsArray(category))
                    {
                        // An array can gain up to three buttons; for example a one-dimensional
                        // custom numeric array with elements, no expression or argument and not
                        // using its default gets 1 + 1 + 1 = 3.
                        bool hasExprOrCatArg = LabVIEWNXGParameterUtils.ArrayHasArgument(parameterAccessor);
                        bool useDefaultValue = LabVIEWNXGParameterUtils.GetUseDefaultValue(parameterAccessor);
                        // The insert button appears only for one-dimensional arrays that have no
                        // expression or argument and are not using their default value.
                        if (((int)parameterAccessor.ArrayDimensionsAccessor.Value == 1) &&
                            !hasExprOrCatArg &&
                            !useDefaultValue)
                        {
                            numButtons += 1;
                        }
                        // Custom cluster and custom numeric arrays add the create-custom-type
                        // button.
                        if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomClusterArray ||
                            category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomNumericArray)
                        {
                            numButtons += 1;
                        }
                        // A non-empty array adds the delete-all-elements button.
                        if (parameterAccessor.Elements.Count > 0)
                            numButtons += 1;
                    }
                }
                return numButtons;
            }

            /// <summary>
            /// Button counts are recomputed on every message because they depend on the row and on
            /// its current data.
            /// </summary>
            public override void MessageItem(ref TIWMsg msg, NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                Elements = new TIWElementArgs(0, (short)1, GetNumButtons(propertySource));
                base.MessageItem(ref msg, propertySource);
            }

            /// <summary>
            /// Same recomputation before a window is created, so the new window has the right
            /// number of buttons.
            /// </summary>
            public override DragonNet.InputWindow CreateInputWindow(TIWCreate createStruct, NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                Elements = new TIWElementArgs(0, (short)1, GetNumButtons(propertySource));
                return base.CreateInputWindow(createStruct, propertySource);
            }

            /// <summary>
            /// Chooses the icon for the button being drawn, using the same branch order as
            /// OnButtonClick and GetButtonToolTip so each button's icon matches its action and tip.
            /// </summary>
            public override void GetImages(TIWImageArgs args, NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor = propertySource as NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor;
                LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
                bool isArray = LabVIEWNXGParameterUtils.IsArray(category);
                // When the first button is taken by delete-all or update-mapping, the remaining
                // buttons move one position to the right.
                bool hasArrayElements = isArray && parameterAccessor.Elements.Count > 0;
                bool hasClusterMappingMismatch = category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster &&
                    (bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(mParentControl.SelectedSteps.EditManager.EditContext);

                args.ImageList = TSImages.ImageList;
                int imageIndex = -1;
                // Other columns get index -1, meaning no image.
                if (args.ColumnID == 1) // only draw image for the value column
                {
                    // The first button shows delete-all when the array has elements, otherwise
                    // update-mapping for a mismatched cluster.
                    if ((args.ControlID == ElementId.kDgnButtonBase) && (hasArrayElements || hasClusterMappingMismatch))
                    {
                        if (hasArrayElements)
                        {
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\ni_DeleteAll.ico");
                        }
                        else
                        {
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\ni_UpdateMapping.ico");
                        }
                    }
                    else if ((args.ControlID == ElementId.kDgnButtonBase) ||
                                (((hasArrayElements || hasClusterMappingMismatch) && (args.ControlID == ElementId.kDgnButton1))) )

                    {
                        // Out value required by ParentIsArray; only its boolean result is used
                        // here.
                        CommonLVParameterArrayInfo parentArrayProps;

                        // Custom cluster arrays and clusters that are not array elements show the
                        // custom-type icon.
                        if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomClusterArray ||
                            ((category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster) && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out parentArrayProps)))
                        {
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("typedef.ico");
                        }
                        else if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomNumericArray ||
                            ((category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomCluster) && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out parentArrayProps)))
                        {
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("typedef.ico");
                        }
                        else if (isArray)
                        {
                            // A plain array at this position shows insert.
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("insert.ico");
                        }
                        else
                        {
                            // A non-array at this position is an array element, so its first
                            // button is delete; for an element of a 1D array the buttons read
                            // delete then insert.
                            imageIndex = TSImages.ImageList.Images.IndexOfKey("delete.ico");
                        }
                    }
                    else
                    {
                        // Any later button is the insert button.
                        imageIndex = TSImages.ImageList.Images.IndexOfKey("insert.ico");
                    }
                }

                // Exactly one index is added per call, possibly -1.
                args.ImageIndices.Add(imageIndex);
            }

            /// <summary>
            /// Performs the action of the clicked button, picking the branch the same way GetImages
            /// and GetButtonToolTip do, and refreshes the panel only once at the end if something
            /// changed.
            /// </summary>
            protected override void OnButtonClick(NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellButton button,
                                                  DragonNet.InputWindow inputWindow,
                                                  NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource,
                                                  DragonNet.Data rowData,
                                                  Point mousePosition)
            {
                // Read-only windows ignore clicks; this returns before BeginUpdate, so no
                // EndUpdate is needed on this path.
                if (inputWindow.ReadOnly)
                {
                    return;
                }

                // BeginUpdate here is balanced by the EndUpdate at the end of the method on every
                // path after the read-only check.
                mParentControl.mParametersPropertyPanelControl.BeginUpdate();

                LabVIEWNXGParameterRowData rowDataObj = rowData as LabVIEWNXGParameterRowData;
                NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
                LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
                bool isArray = LabVIEWNXGParameterUtils.IsArray(category);

                bool refreshView = false;

                int index = 0;
                bool hasArrayElements = isArray && parameterAccessor.Elements.Count > 0;
                bool hasClusterMappingMismatch = category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster &&
                    (bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(mParentControl.SelectedSteps.EditManager.EditContext);
                // Delete-all removes every element of a non-empty array, with the translated text
                // as the undo command description.
                if ((button.ButtonId == ElementId.kDgnButtonBase) && hasArrayElements)
                {
                    button.CommandDescription = Translator.Translate("DELETE_ARRAY_ELEMENTS");
                    refreshView = parameterAccessor.DeleteArrayElementsInvoker.Invoke(button);
                }
                else if ((button.ButtonId == ElementId.kDgnButtonBase) && hasClusterMappingMismatch)
                {
                    // Asks the user before updating a mismatched cluster mapping; the cluster's
                    // value expression is substituted for %1 in the explanation.
                    string caption = Translator.Translate("UPDATE_CLUSTER_MAPPING_DLG_CAPTION");
                    string msg = Translator.Translate("UPDATE_CLUSTER_MAPPING_EXPLANATION");
                    string labVIEWParamName;
                    parameterAccessor.ValueExprAccessor.TryGetValue(out labVIEWParamName);
                    msg = msg.Replace("%1", labVIEWParamName);
                    // Only a Yes answer updates the mapping; No leaves refreshView false, so
                    // nothing is redrawn.
                    if (MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        button.CommandDescription = Translator.Translate("UPDATE_CLUSTER_MAPPING");
                        refreshView = parameterAccessor.UpdateClusterMappingInvoker.Invoke(button, mParentControl.SelectedSteps.EditManager.EditContext);
                    }
                }
                else if ((button.ButtonId == ElementId.kDgnButtonBase) ||
                            ((hasArrayElements || hasClusterMappingMismatch) && (button.ButtonId == ElementId.kDgnButton1)))
                {
                    // Out value required by ParentIsArray; only its boolean result is used.
                    CommonLVParameterArrayInfo parentArrayProps;
                    if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomClusterArray ||
                            ((category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster) && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out parentArrayProps)))
                    {
                        // The custom-type dialog runs inside an edit started on the edit manager
                        // and ended right after; if BeginEdit fails nothing happens.
                        if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
                        {
                            refreshView = parameterAccessor.DisplayCreateCustomDataTypeDialogInvoker.Invoke(button, mParentControl.SelectedSteps.EditManager.EditContext);
                            mParentControl.SelectedSteps.EditManager.EndEdit();
                            // All views are refreshed after the dialog, since a new custom type
                            // can affect more than this panel.
                            if (mParentControl.TSApplication != null)
                            {
                                mParentControl.TSApplication.RefreshAllViews(null, RefreshInfoFlags.None);
                            }
                        }
                    }
                    else if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomNumericArray ||
                            ((category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomCluster) && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out parentArrayProps)))
                    {
                        if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
                        {
                            refreshView = parameterAccessor.DisplayCreateCustomDataTypeDialogInvoker.Invoke(button, mParentControl.SelectedSteps.EditManager.EditContext);
                            mParentControl.SelectedSteps.EditManager.EndEdit();
                            if (mParentControl.TSApplication != null)
                            {
                                mParentControl.TSApplication.RefreshAllViews(null, RefreshInfoFlags.None);
                            }
                        }
                    }
                    else if (isArray) //if the array is empty, we cannot delete the last element. Convert array to empty.
                    {
                        // Inserts at index 0, then expands the row so the new element is visible,
                        // all inside one edit.
                        if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
                        {
                            button.CommandDescription = Translator.Translate("ADD_ARRAY_ITEM");
                            refreshView = parameterAccessor.InsertArrayElementInvoker.Invoke(button, index);
                            rowDataObj.Expand();
                            mParentControl.SelectedSteps.EditManager.EndEdit();
                        }
                    }
                    else // if not an array, on delete, convert to complex type. Cannot delete a non-array.
                    {
                        // This row is an array element, so its first button deletes it from the
                        // parent array.
                        button.CommandDescription = Translator.Translate("DELETE_ARRAY_ITEM");
                        refreshView = DeleteArrayElement(button, parameterAccessor);
                    }
                }
                else if (isArray)
                {
                    // Insert button on an array row: adds an element at index 0 and expands the
                    // row.
                    if (mParentControl.SelectedSteps.EditManager.BeginEdit(button))
                    {
                        button.CommandDescription = Translator.Translate("ADD_ARRAY_ITEM");
                        refreshView = parameterAccessor.InsertArrayElementInvoker.Invoke(button, index);
                        rowDataObj.Expand();
                        mParentControl.SelectedSteps.EditManager.EndEdit();
                    }
                }
                else
                {
                    // Insert button on an array element: adds a new element just after it in the
                    // parent array.
                    button.CommandDescription = Translator.Translate("ADD_ARRAY_ITEM");
                    refreshView = InsertArrayElement(button, parameterAccessor);
                }

                // Do this just once at the very end
                if (refreshView)
                {
                    ((NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayPropertyPanelManager)PropertyPanelControl.Manager).Refresh();

                    // We need to recalculate the size of cells in the value column
                    mParentControl.mParametersPropertyPanelControl.RecreateInputWindow(1); 
                }

                // Closes the update batch opened before the button was handled.
                mParentControl.mParametersPropertyPanelControl.EndUpdate();
            }

            /// <summary>
            /// Returns the tip for a button using the same branch order as GetImages and
            /// OnButtonClick, so tips match icons and actions.
            /// </summary>
            protected override string GetButtonToolTip(DragonNet.ElementId buttonId, NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
            {
                NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
                LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
                bool isArray = LabVIEWNXGParameterUtils.IsArray(category);
                bool hasArrayElements = isArray && parameterAccessor.Elements.Count > 0;
                bool hasClusterMappingMismatch = category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster &&
                    (bool)parameterAccessor.ExprClusterTypeMismatchInvoker.Invoke(mParentControl.SelectedSteps.EditManager.EditContext);

                // The first button is delete-all on a non-empty array, otherwise update-mapping on
                // a mismatched cluster.
                if ((buttonId == ElementId.kDgnButtonBase) && hasArrayElements)
                {
                    return Translator.Translate("DELETE_ARRAY_ELEMENTS");
                }
                else if ((buttonId == ElementId.kDgnButtonBase) && hasClusterMappingMismatch)
                {
                    return Translator.Translate("UPDATE_CLUSTER_MAPPING");
                }
                else if ((buttonId == ElementId.kDgnButtonBase) ||
                            ((hasArrayElements || hasClusterMappingMismatch) && (buttonId == ElementId.kDgnButton1)))
                {
                    CommonLVParameterArrayInfo parentArrayProps;
                    if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomClusterArray ||
                            ((category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster) && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out parentArrayProps)))
                    {
                        return Translator.Translate("CREATE_CUSTOM_DATA_TYPE");
                    }
                    else if (category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomNumericArray ||
                            ((category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_CustomCluster) && !LabVIEWNXGParameterUtils.ParentIsArray(parameterAccessor, out parentArrayProps)))
                    {
                        return Translator.Translate("CREATE_CUSTOM_DATA_TYPE");
                    }
                    else if (isArray)
                    {
                        return Translator.Translate("ADD_ARRAY_ITEM");
                    }
                    return Translator.Translate("DELETE_ARRAY_ITEM");
                }
                // Every later button is the insert button.
                return Translator.Translate("ADD_ARRAY_ITEM");
            }
        }

        #endregion

        #region ParameterCanHaveDefaultValuePropertySpecifier

        //This is simply used to indicate whether the parameter type accepts/supports default values.
        private class ParameterCanHaveDefaultValuePropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterPropertySpecifier, NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier
        {
            /// <summary>
            /// Read-only specifier exposing whether the parameter type supports default values,
            /// registered under the base name "UseDefaultValues".
            /// </summary>
            public ParameterCanHaveDefaultValuePropertySpecifier()
                : base("UseDefaultValues")
            {
            }

            /// <summary>
            /// Boxes the parameter's CanHaveDefaultValue flag; this is the value the use-default
            /// checkbox binder reads.
            /// </summary>
            public object GetValue(object paramObject)
            {
                return GetLabVIEWNXGParameter(paramObject).CanHaveDefaultValue;
            }

            public object GetDefaultValue(object paramObject)
            {
                return null;
            }

            /// <summary>
            /// Writes are ignored because the value is derived from the parameter type.
            /// </summary>
            public void SetValue(object paramObject, object newValue)
            {

            }

            public bool IsEditable(object paramObject)
            {
                return false;
            }

            /// <summary>
            /// No state is stored for undo; restoring is a no-op to match.
            /// </summary>
            public object GetStateForUndo(object paramObject)
            {
                return "";
            }

            public void RestoreStateForUndo(object paramObject, object stateObject)
            {

            }
        }
        #endregion

        #region ParameterUseDefaultValuePropertySpecifier

        /// <summary>
        /// Tri-state use-default specifier that also fills in a value expression and default array
        /// elements when a parameter stops using its default.
        /// </summary>
        private class ParameterUseDefaultValuePropertySpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterUseDefaultValuePropertySpecifier
        {
            private NationalInstruments.TestStand.SeqEdit.Support.ITranslator mTranslator;
            /// <summary>
            /// Largest default array size created without asking the user.
            /// </summary>
            int sMaxNumberOfArrayElementsToCreateByDefault = 10000;

            public ParameterUseDefaultValuePropertySpecifier(NationalInstruments.TestStand.SeqEdit.Support.ITranslator translator)
            {
                mTranslator = translator;
            }

            /// <summary>
            /// Partially specified parameters show the indeterminate checkbox state; others show
            /// checked or unchecked from the base value.
            /// </summary>
            public override object GetValue(object paramObject)
            {
                if (GetLabVIEWNXGParameter(paramObject).PartiallySpecified)
                {
                    return CheckState.Indeterminate;
                }
                else
                {
                    return (bool)base.GetValue(paramObject) ? CheckState.Checked : CheckState.Unchecked;
                }
            }

            /// <summary>
            /// Reads the old value before the base write so the follow-up steps run only when the
            /// parameter was using its default before this call.
            /// </summary>
            public override void SetValue(object paramObject, object newValue)
            {
                bool previousValue = (bool)base.GetValue(paramObject);

                base.SetValue(paramObject, newValue);
                // Copies the default into an empty value expression, then for arrays creates the
                // default elements.
                if (previousValue)//just switched from use default value to false. Default creation of array
                {
                    NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter = GetLabVIEWNXGParameter(paramObject);
                    // An existing non-empty expression is kept as is.
                    if (String.IsNullOrEmpty(parameter.ValueExpr))
                    {
                        parameter.ValueExpr = parameter.DefaultValue;
                    }
                    if (parameter.IsArray)
                    {
                        bool shouldCreate = true;

                        // Sizes up to the limit are created without a prompt; for example 500
                        // elements are created at once, while 25000 triggers the warning.
                        int defaultArraySize = parameter.DefaultArraySize;

                        //We have a limit of elements that we're willing to create automatically to avoid choking the PC
                        if (defaultArraySize > sMaxNumberOfArrayElementsToCreateByDefault)
                        {
                            string message = mTranslator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS");
                            string caption = mTranslator.Translate("CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION");
                            // %1 becomes the limit and %2 the requested size; No is the default
                            // button, so dismissing with Enter skips creation.
                            shouldCreate = MessageBox.Show(message.Replace("%1", NationalInstruments.TestStand.TSUtils.MiscUtil.IntToString(sMaxNumberOfArrayElementsToCreateByDefault, true)).Replace("%2", NationalInstruments.TestStand.TSUtils.MiscUtil.IntToString(defaultArraySize, true)), caption,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                        }

                        // Declining leaves the array without its default elements while the value
                        // change above stays applied.
                        if (shouldCreate)
                            parameter.CreateDefaultArrayElements();
                    }
                }
            }

            /// <summary>
            /// Undo captures a clone of the whole parameter object, not just the flag, since
            /// SetValue can also change the value expression and array elements; the wait cursor
            /// covers the copy.
            /// </summary>
            public override object GetStateForUndo(object paramObject)
            {

                using (new NationalInstruments.TestStand.TSUtils.AutoWaitCursor())
                {
                    return ClonePropertyObject(GetLabVIEWNXGParameter(paramObject).GetParameter().AsPropertyObject());
                }
            }

            /// <summary>
            /// Restores by replacing the parameter's property object with the clone saved by
            /// GetStateForUndo.
            /// </summary>
            public override void RestoreStateForUndo(object paramObject, object stateObject)
            {

                using (new NationalInstruments.TestStand.TSUtils.AutoWaitCursor())
                {
                    ReplacePropertyObject(GetLabVIEWNXGParameter(paramObject).GetParameter().AsPropertyObject(), stateObject as NationalInstruments.TestStand.Interop.API.PropertyObject);
                }
            }
        }
        #endregion

        #region ParameterUsingDefaultValueForWholeArrayMethodSpecifier

        /// <summary>
        /// Reports, without leaving the parameter changed, whether switching this parameter to its
        /// default would mean the whole array uses its default value, and why.
        /// </summary>
        private class ParameterUsingDefaultValueForWholeArrayMethodSpecifier : NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterMethodSpecifier, NationalInstruments.TestStand.SeqEdit.Support.INonModifyingMethodSpecifier
        {
            /// <summary>
            /// Called once per selected object, starting at index 0; returnValue carries the
            /// combined result across calls and becomes null when objects disagree.
            /// </summary>
            public void Invoke(int index, NationalInstruments.TestStand.Interop.API.PropertyObject parameterObject, ref object returnValue, ref object invokeData, object[] arguments)
            {
                // After a disagreement sets returnValue to null, later calls skip all work.
                if (index == 0 || returnValue != null)
                {
                    NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter = GetLabVIEWNXGParameter(parameterObject);
                    bool useDefaultValue = parameter.UseDefaultValue;
                    bool usingDefaultValue = false;
                    string reason = "";
                    try
                    {
                        // Top-level parameters and parameters already using the default give false
                        // and an empty reason without being touched.
                        if (!useDefaultValue && !parameter.IsTopLevelParameter)
                        {
                            // The flag is switched on only so UsingDefaultValueForWholeArray sees
                            // the would-be state.
                            parameter.UseDefaultValue = true; //Temporary switch so UsingDefaultValueForWholeArray picks up new value.
                            usingDefaultValue = parameter.UsingDefaultValueForWholeArray(out reason);
                        }
                    }
                    finally
                    {
                        // Runs even if the query throws, so the parameter always ends with its
                        // original UseDefaultValue.
                        if (parameter.UseDefaultValue != useDefaultValue)
                            parameter.UseDefaultValue = useDefaultValue;
                    }

                    // The first object sets the result and the reason in arguments[0]; later
                    // objects only compare and never replace the reason.
                    if (index == 0)
                    {
                        returnValue = usingDefaultValue;
                        arguments[0] = reason;
                    }
                    else
                    {
                        // A later object with a different answer sets returnValue to null, for
                        // example true for the first step and false for the second gives null.
                        if (returnValue != null)
                        {
                            if ((bool)returnValue != usingDefaultValue)
                                returnValue = null;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
