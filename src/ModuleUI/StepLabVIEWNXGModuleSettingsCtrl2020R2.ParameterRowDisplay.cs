/*
 * Supplies the row and root data behind the LabVIEW NXG parameter table. The root overrides row
 * creation so every row is a LabVIEWNXGParameterRowData. Each row decides per column whether it
 * can be edited: it first checks its own category and type, then its parent row's array, cluster
 * and argument state, and finally asks the parent's own GetEnabled. That last call repeats the
 * checks up the tree, so a disabled ancestor disables all of its descendants.
 */
namespace ModuleUI
{
    partial class StepLabVIEWNXGModuleSettingsCtrl2020R2
    {
        private partial class LabVIEWNXGParameterRowData : NationalInstruments.TestStand.SeqEdit.Support.ParameterArrayRowData
        {
            public override bool GetEnabled(int columnId)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories myCategory = Category;
                if (TypeAccessor.Value != null)
                {
                    // Repeated-block rows are disabled in every column. Cluster-typed rows are
                    // also disabled unless their category is Default or Array.
                    if (myCategory == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.kCategoryRepeatedBlock
                        || ((NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes)TypeAccessor.Value == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterTypes.kCluster
                        && myCategory != NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.kCategoryDefault
                        && myCategory != NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.kCategoryArray))
                    {
                        return false;
                    }
                }
                DragonNet.Data parentData = GetParentData();
                if (parentData != null && parentData is LabVIEWNXGParameterRowData)
                {
                    LabVIEWNXGParameterRowData parentRowData = (parentData as LabVIEWNXGParameterRowData);
                    string valueExprFormula = parentRowData.ValueExprAccessor.Value as string;
                    if (parentRowData.IsArray)
                    {
                        LabVIEWNXGParameterRowData realPartRowData = null;
                        LabVIEWNXGParameterRowData imagePartRowData = null;
                        if (parentRowData.IsComplexArray)
                        {
                            realPartRowData = parentRowData.GetChild(0) as LabVIEWNXGParameterRowData;
                            imagePartRowData = parentRowData.GetChild(1) as LabVIEWNXGParameterRowData;
                            // In a complex array, child 0 is the real-part row and child 1 is the
                            // imaginary-part row. Those two rows keep the array's own formula. For
                            // any other child, the argument is read from the real part, and from
                            // the imaginary part only if the real part is empty.
                            if (this != realPartRowData && this != imagePartRowData)
                            {
                                valueExprFormula = realPartRowData.ValueExprAccessor.Value as string;
                                if (valueExprFormula == string.Empty)
                                {
                                    valueExprFormula = imagePartRowData.ValueExprAccessor.Value as string;
                                }
                            }
                        }
                        // Only an empty string counts as no argument here. A null formula, from a
                        // non-string value, is treated as specified.
                        if (valueExprFormula != string.Empty)
                        {
                            if (!LabVIEWNXGParameterUtils.GetUseDefaultValue(parentRowData.ParameterAccessor))
                            {
                                return false;  // Only enable array elements if the parent array above it has default set to true (use default value).
                            }
                        }
                    }
                    // Direction and Log stay enabled past the cluster check. Every other column is
                    // disabled when the parent cluster has an argument.
                    switch (columnId)
                    {
                        case (int)ColumnId.Direction:
                        case (int)ColumnId.Log:
                            break;
                        default:
                            if (parentRowData.IsCluster && !string.IsNullOrEmpty(valueExprFormula))
                            {
                                return false;  // This row represents a cluster input, and an include or import arg is resolving the default value
                            }
                            break;
                    }
                    // Calling the parent's GetEnabled recurses to the top-level row, so any rule
                    // that disables an ancestor in this column also disables this row.
                    if (!parentRowData.GetEnabled(columnId))
                    {
                        return false;
                    }
                }
                else if (IsWaveformArray && (int)ParameterAccessor.ArrayDimensionsAccessor.Value != 1)
                {
                    // Top-level waveform array rows are editable only when the array has exactly
                    // one dimension. For example, a 2D waveform array is disabled in every column.
                    return false;
                }
                return base.GetEnabled(columnId);
            }

            // Overrides
            public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
            {
                base.GetTextAttributes(textAttr);
                if (textAttr.ColumnID == (int)ColumnId.Value)
                {
                    bool useDefaultValue;
                    string valueExpr;
                    ValueExprAccessor.TryGetValue(out valueExpr);
                    UseDefaultValueAccessor.TryGetValue(out useDefaultValue);
                    // A Value cell is drawn in the theme's error color when the row does not use
                    // its default and its expression equals the translated unspecified-argument
                    // text.
                    if (!useDefaultValue && valueExpr == PropertyPanelManager.PropertyPanelControl.Translator.Translate("STEP_DESC_UNSPECIFIED_ARG", "LVNXG_ADAPTER"))
                    {
                        textAttr.color = NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices.UITheme.ErrorTextForegroundColor;
                    }
                }
            }
        }

        private class LabVIEWNXGParameterRootData : NationalInstruments.TestStand.SeqEdit.Support.ParameterArrayRootData
        {
            public LabVIEWNXGParameterRootData(CommonLabVIEWPropertyPanelManager propertyPanelManager)
            : base(propertyPanelManager)
            {
            }

            /// <summary>
            /// Each row of this table is built as LabVIEWNXGParameterRowData, so the enabling and
            /// coloring rules above apply to every parameter row.
            /// </summary>
            protected override DragonNet.Data CreateRowData(NationalInstruments.TestStand.SeqEdit.Support.IPropertyObjectAccessor rowPropertyAccessor)
            {
                return new LabVIEWNXGParameterRowData(rowPropertyAccessor, this);
            }
        }

        private delegate void BLVInitializationCompleteDelegate();
    }
}
