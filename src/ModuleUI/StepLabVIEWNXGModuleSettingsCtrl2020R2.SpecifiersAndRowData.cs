/*
 * Adapts the property panel for module parameters: property and method specifiers read, write,
 * validate and snapshot parameter settings, and a row-data class shapes the parameter tree. Each
 * specifier resolves its target with GetLabVIEWNXGParameter or GetModule, and its undo pair clones
 * the affected property object before an edit and swaps the clone back on undo. The method
 * specifiers are called once per selected parameter with a rising index, and fold every answer
 * into one shared return value that becomes null when the selected parameters disagree. The row
 * data maps lookup strings to child rows, creates the matching child rows and picks a cell editor
 * per column from the parameter's category and type.
 */
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.SeqEdit;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

using ModuleUI;

namespace ModuleUI
{
#pragma warning disable 162
#pragma warning disable 168
#pragma warning disable 219
	public partial class StepLabVIEWNXGModuleSettingsCtrl2020R2: StepModuleSettingsCtrlBase,NationalInstruments.TestStand.TSUtils.IHelpSupport
	{
		 private partial class ParameterUseDefaultValuePropertySpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterUseDefaultValuePropertySpecifier
		{
			 public override void SetValue ( object paramObject , object newValue )
			{
				 // The flag is read before the base setter runs because the branch below depends
				 // on the value being replaced, not the new one.
				 bool oldValue = ( bool ) base.GetValue ( paramObject ) ;

				base.SetValue ( paramObject , newValue ) ;

				// Runs whenever the parameter was using its default before this call, whatever the
				// new value. When the default is being turned off, this seeds the now editable
				// value and array elements from the default so the user starts from it.
				if ( oldValue )
				{
					NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter = GetLabVIEWNXGParameter ( paramObject ) ;
					// Only an empty expression is replaced, so a value the user already typed is
					// kept.
					if ( string.IsNullOrEmpty ( parameter.ValueExpr ) )
					{
						parameter.ValueExpr = parameter.DefaultValue ;
					}
					if ( parameter.IsArray )
					{
						bool doIt = true ;
						int arraySize = parameter.DefaultArraySize ;
						// Large default arrays need confirmation. In the message, %1 becomes the
						// limit and %2 the default size, both formatted by MiscUtil.IntToString.
						// The dialog's default button is No (Button2), so pressing Enter skips
						// creating the elements while the flag change above stays in place.
						if ( arraySize > sMaxNumberOfArrayElementsToCreateByDefault )
						{
							string message = mTranslator.Translate ( "CREATE_DEFAULT_ARRAY_ELEMENTS" ) ;
							string caption = mTranslator.Translate ( "CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION" ) ;
							doIt = ( System.Windows.Forms.MessageBox.Show ( message.Replace ( "%1" , MiscUtil.IntToString ( sMaxNumberOfArrayElementsToCreateByDefault , true ) ).Replace ( "%2" , MiscUtil.IntToString ( arraySize , true ) ) , caption , System.Windows.Forms.MessageBoxButtons.YesNo , System.Windows.Forms.MessageBoxIcon.Exclamation , System.Windows.Forms.MessageBoxDefaultButton.Button2 ) == System.Windows.Forms.DialogResult.Yes ) ;
						}
						if ( doIt )
						{
							parameter.CreateDefaultArrayElements ( ) ;
						}
					}
				}
			}

			 /// <summary>
			 /// The snapshot is the whole parameter from GetParameter(), not just the flag, because
			 /// SetValue can also rewrite ValueExpr and create array elements, and undo must revert
			 /// those as well. The wait cursor covers the cost of cloning a possibly large array.
			 /// </summary>
			 public override object GetStateForUndo ( object paramObject )
			{
				 using ( NationalInstruments.TestStand.TSUtils.AutoWaitCursor autoCursor = new NationalInstruments.TestStand.TSUtils.AutoWaitCursor ( ) )
				{
					 return ClonePropertyObject ( GetLabVIEWNXGParameter ( paramObject ).GetParameter ( ).AsPropertyObject ( ) ) ;
				}
			}

			 /// <summary>
			 /// Replaces the parameter's property object with the snapshot taken by
			 /// GetStateForUndo, so undo puts back the flag, the value expression and any created
			 /// elements together.
			 /// </summary>
			 public override void RestoreStateForUndo ( object paramObject , object stateObject )
			{
				 using ( NationalInstruments.TestStand.TSUtils.AutoWaitCursor autoCursor = new NationalInstruments.TestStand.TSUtils.AutoWaitCursor ( ) )
				{
					 ReplacePropertyObject ( GetLabVIEWNXGParameter ( paramObject ).GetParameter ( ).AsPropertyObject ( ) , stateObject as NationalInstruments.TestStand.Interop.API.PropertyObject ) ;
				}
			}
		}

		 private class ParameterUsingDefaultValueForWholeArrayMethodSpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterMethodSpecifier
, NationalInstruments.TestStand.SeqEdit.Support.INonModifyingMethodSpecifier
		{
			/// <summary>
			/// Combines one answer per selected parameter. Index 0 sets the result and the message
			/// in arguments[0]. Each later index either agrees and leaves the result alone, or
			/// disagrees and sets it to null. Once it is null, the outer check skips every
			/// remaining index. Example: answers true, true, false give true, then true, then null.
			/// </summary>
			public void Invoke ( int index , NationalInstruments.TestStand.Interop.API.PropertyObject parameterObject , ref object returnValue , ref object invokeData , object[] arguments )
			{
				if ( ( index == 0 ) || ( returnValue != null ) )
				{
					NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter = GetLabVIEWNXGParameter ( parameterObject ) ;
					bool usingDefault = parameter.UseDefaultValue ;
					bool result = false ;
					string message = "" ;
					try
					{
						// Top-level parameters, and parameters already using their default, are
						// not probed and report false.
						if ( ( ! usingDefault ) && ( ! parameter.IsTopLevelParameter ) )
						{
							// The flag is switched on only so UsingDefaultValueForWholeArray can
							// be asked. The finally block switches it back even if the query
							// throws, so this non-modifying call leaves the parameter unchanged.
							parameter.UseDefaultValue = true ;
							result = parameter.UsingDefaultValueForWholeArray ( out message ) ;
						}
					}
					finally
					{
						if ( parameter.UseDefaultValue != usingDefault )
						{
							parameter.UseDefaultValue = usingDefault ;
						}
					}
					if ( index == 0 )
					{
						returnValue = result ;
						// Only the first parameter's message is kept. Later parameters can change
						// the boolean but never the text.
						arguments [ 0 ] = message ;
					}
					else if ( ( returnValue != null ) && ( ( bool ) returnValue != result ) )
					{
						returnValue = null ;
					}
				}
			}
		}

		 private class ParameterIsMappingValidMethodSpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterMethodSpecifier
, NationalInstruments.TestStand.SeqEdit.Support.INonModifyingMethodSpecifier
		{
			/// <summary>
			/// Follows the same per-index folding as the whole-array query, but also merges
			/// messages while the answers agree.
			/// </summary>
			public void Invoke ( int index , NationalInstruments.TestStand.Interop.API.PropertyObject parameterObject , ref object returnValue , ref object invokeData , object[] arguments )
			{
				if ( ( index == 0 ) || ( returnValue != null ) )
				{
					string message ;
					bool isValid = GetLabVIEWNXGParameter ( parameterObject ).IsParameterMappingValid ( out message ) ;

					if ( index == 0 )
					{
						returnValue = isValid ;
						arguments [ 0 ] = message ;
					}
					else
					{
						// A disagreement makes the combined answer null and clears the message,
						// because no single message describes the whole selection.
						if ( ( bool ) returnValue != isValid )
						{
							returnValue = null ;
							arguments [ 0 ] = string.Empty ;
						}
						else
						{
							// Agreeing parameters add their message on a new line, unless that
							// text already appears. Example: "A", then "B", then "A" produce
							// "A\nB".
							if ( ( ! string.IsNullOrEmpty ( message ) ) && ( ! arguments [ 0 ].ToString ( ).Contains ( message ) ) )
							{
								arguments [ 0 ] = arguments [ 0 ]?.ToString ( ) + "\n" + message ;
							}
						}
					}
				}
			}
		}

		 private class DeleteUnusedArrayElementsMethodSpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterMethodSpecifier
, NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier
, NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier<NationalInstruments.TestStand.Interop.API.PropertyObject>
		{
			/// <summary>
			/// Returns whatever DeleteUnusedArrayElements reports for this one parameter. The undo
			/// pair below snapshots the whole parameter, because elements are removed from it.
			/// </summary>
			public bool Invoke ( int index , NationalInstruments.TestStand.Interop.API.PropertyObject parameterObject , ref object invokeData , object[] arguments )
			{
				return GetLabVIEWNXGParameter ( parameterObject ).DeleteUnusedArrayElements ( ) ;
			}

			public override object GetStateForUndo ( NationalInstruments.TestStand.Interop.API.PropertyObject paramObject , object[] arguments )
			{
				using ( NationalInstruments.TestStand.TSUtils.AutoWaitCursor autoCursor = new NationalInstruments.TestStand.TSUtils.AutoWaitCursor ( ) )
				{
					return ClonePropertyObject ( GetLabVIEWNXGParameter ( paramObject ).GetParameter ( ).AsPropertyObject ( ) ) ;
				}
			}

			public override void RestoreStateForUndo ( NationalInstruments.TestStand.Interop.API.PropertyObject paramObject , object stateObject )
			{
				using ( NationalInstruments.TestStand.TSUtils.AutoWaitCursor autoCursor = new NationalInstruments.TestStand.TSUtils.AutoWaitCursor ( ) )
				{
					ReplacePropertyObject ( GetLabVIEWNXGParameter ( paramObject ).GetParameter ( ).AsPropertyObject ( ) , stateObject as NationalInstruments.TestStand.Interop.API.PropertyObject ) ;
				}
			}
		}

		 /// <summary>
		 /// Shows and edits a parameter's value expression. When the parameter uses its default,
		 /// the default is shown and editing is blocked.
		 /// </summary>
		 private class ParameterValuePropertySpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterValueExprPropertySpecifier
, NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier
		{
			private StepLabVIEWNXGModuleSettingsCtrl2020R2 mParentControl;

			private string mUseConfiguredValueText;
			public ParameterValuePropertySpecifier ( StepLabVIEWNXGModuleSettingsCtrl2020R2 parentControl , string useConfiguredValueText )
			{
				mParentControl = parentControl;
				mUseConfiguredValueText = useConfiguredValueText;
			}

			 /// <summary>
			 /// Returns the default text while the default is in use, otherwise the user's
			 /// expression. For enum-typed parameters, a numeric literal is shown as the matching
			 /// enum name in quotes. Example: an expression "2" with an enum entry Blue whose value
			 /// equals 2 displays "\"Blue\"".
			 /// </summary>
			 public override object GetValue ( object paramObject )
			{
				string ret ;
				NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter = GetLabVIEWNXGParameter ( paramObject ) ;
				if ( parameter.UseDefaultValue )
				{
					ret = parameter.DefaultValue ;
				}
				else
				{
					ret = parameter.ValueExpr ;
				}
				NationalInstruments.TestStand.Interop.API.PropertyObject[] enums = parameter.EnumValues;
				if ( ( enums != null ) && ( enums.Length > 0 ) )
				{
					NationalInstruments.TestStand.TSUtils.ExpressionWrapper valueExpression = new NationalInstruments.TestStand.TSUtils.ExpressionWrapper ( mParentControl.Engine ) ;
					valueExpression.Text = ret ;
					// Only plain numeric literals are looked up. Any other expression is returned
					// as typed, since it cannot be matched without running it.
					if ( CommonUtility.IsNumericLiteral ( valueExpression ) )
					{
						NationalInstruments.TestStand.Interop.API.EvaluationTypes validEvaluationTypes = parameter.ValidEvaluationTypes;
						NationalInstruments.TestStand.Interop.API.PropertyObject resultData = mParentControl.Engine.NewPropertyObject ( NationalInstruments.TestStand.Interop.API.PropertyValueTypes.PropValType_Boolean , false , "" , 0 ) ;
						NationalInstruments.TestStand.Interop.API.PropertyObject valueData = valueExpression.Expression.Evaluate ( resultData , 0 ) ;
						if ( valueData != null )
						{
							// The evaluated literal must have a representation the parameter
							// accepts, or no enum name is substituted.
							if ( System.Array.IndexOf ( validEvaluationTypes.AllowedRepresentations , valueData.Type.Representation ) >= 0 )
							{
								foreach ( NationalInstruments.TestStand.Interop.API.PropertyObject enumObj in enums )
								{
									if ( enumObj.IsEqualTo ( valueData , 0 ) )
									{
										return "\"" + enumObj.Name + "\"";
									}
								}
							}
						}
					}
				}

				return ret ;
			}

			 public override void SetValue ( object paramObject , object newValue )
			{
				 NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter = GetLabVIEWNXGParameter ( paramObject ) ;

				// The new value is stored as text. For clusters, the member mapping is rebuilt
				// against the selected steps' edit context so it matches the new expression.
				parameter.ValueExpr = newValue.ToString ( ) ;
				 if ( parameter.Category == NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster )
				{
					parameter.UpdateClusterMapping ( mParentControl.SelectedSteps.EditManager.EditContext ) ;
				}
			}

			 public override bool IsEditable ( object paramObject )
			{
				 NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter = GetLabVIEWNXGParameter ( paramObject ) ;
				 // Read-only while the default is used, and for partially specified arrays. In
				 // every other case the base class decides.
				 if ( ( parameter.UseDefaultValue ) || ( ( parameter.PartiallySpecified ) && ( parameter.IsArray ) ) )
				{
					 return false ;
				}

				 return base.IsEditable ( paramObject ) ;
			}

			 public override object GetStateForUndo ( object paramObject )
			{
				 // Unlike the default-flag specifier, this snapshot is the parameter's own
				 // property object, taken without a wait cursor.
				 return ClonePropertyObject ( GetLabVIEWNXGParameter ( paramObject ).AsPropertyObject ( ) ) ;
			}

			 public override void RestoreStateForUndo ( object paramObject , object stateObject )
			{
				 ReplacePropertyObject ( GetLabVIEWNXGParameter ( paramObject ).AsPropertyObject ( ) , stateObject as NationalInstruments.TestStand.Interop.API.PropertyObject ) ;
			}
		}

		 private class ParameterPassAsBinaryStringPropertySpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterPassAsBinaryStringPropertySpecifier
		{
			 public override object GetStateForUndo ( object paramObject )
			{
				 return ClonePropertyObject ( GetLabVIEWNXGParameter ( paramObject ).AsPropertyObject ( ) ) ;
			}

			 public override void RestoreStateForUndo ( object paramObject , object stateObject )
			{
				 ReplacePropertyObject ( GetLabVIEWNXGParameter ( paramObject ).AsPropertyObject ( ) , stateObject as NationalInstruments.TestStand.Interop.API.PropertyObject ) ;
			}
		}

		 /// <summary>
		 /// HandlingOption and the empty catch both make a COMException raised while setting the
		 /// project path stop here instead of reaching the caller.
		 /// </summary>
		 internal class CustomLabVIEWNXGModuleProjectPathPropertySpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGModuleProjectPathPropertySpecifier
, NationalInstruments.TestStand.SeqEdit.Support.ICOMExceptionHandler
		{
			public NationalInstruments.TestStand.SeqEdit.Support.COMExceptionHandlingOption HandlingOption
			{
				 get
				{
					 return NationalInstruments.TestStand.SeqEdit.Support.COMExceptionHandlingOption.CatchAndReturn;
				}
			}

			 public override void SetValue ( object stepObject , object newValue )
			{
				try
				{
					 base.SetValue ( stepObject , newValue ) ;
				}
				catch ( System.Runtime.InteropServices.COMException )
				{
				}
			}
		}

		 /// <summary>
		 /// Sets the path through the base class and flags the owning panel when that changes its
		 /// project path.
		 /// </summary>
		 internal class CustomLabVIEWNXGModuleGLLPathPropertySpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGModuleGLLPathPropertySpecifier
, NationalInstruments.TestStand.SeqEdit.Support.ICOMExceptionHandler
		{
			 private StepLabVIEWNXGModuleSettingsCtrl2020R2 mPanel;

			 public CustomLabVIEWNXGModuleGLLPathPropertySpecifier ( StepLabVIEWNXGModuleSettingsCtrl2020R2 stepLabVIEWNXGModuleSettingsCtrl )
			{
				mPanel = stepLabVIEWNXGModuleSettingsCtrl;
			}

			public NationalInstruments.TestStand.SeqEdit.Support.COMExceptionHandlingOption HandlingOption
			{
				 get
				{
					 return NationalInstruments.TestStand.SeqEdit.Support.COMExceptionHandlingOption.CatchAndReturn;
				}
			}

			 public override void SetValue ( object stepObject , object newValue )
			{
				try
				{
					 // The panel's project path is captured before the base setter runs so it can
					 // be compared afterwards.
					 string oldProjectPath = mPanel.ProjectPath;
					base.SetValue ( stepObject , newValue ) ;
					//Determine if we should show the GLL path warning
					if ( oldProjectPath != mPanel.ProjectPath )
					{
						// The flag is only raised here, never lowered, and the panel consumes it
						// elsewhere.
						mPanel.ShowWarningForProjectPathChange = true;
					}
				}
				catch ( System.Runtime.InteropServices.COMException )
				{
				}
			}

			 /// <summary>
			 /// Snapshots the whole module object returned by GetModule, because a path change can
			 /// affect more than one property of it.
			 /// </summary>
			 public override object GetStateForUndo ( object stepObject )
			{
				 return ClonePropertyObject ( GetModule ( stepObject ) as NationalInstruments.TestStand.Interop.API.PropertyObject ) ;
			}

			 public override void RestoreStateForUndo ( object stepObject , object stateObject )
			{
				 ReplacePropertyObject ( GetModule ( stepObject ) as NationalInstruments.TestStand.Interop.API.PropertyObject , stateObject as NationalInstruments.TestStand.Interop.API.PropertyObject ) ;
			}
		}

		 private class ParameterParameterCaptionPropertySpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterParameterCaptionPropertySpecifier
		{
			private NationalInstruments.TestStand.SeqEdit.Support.ITranslator mTranslator;

			 public ParameterParameterCaptionPropertySpecifier ( NationalInstruments.TestStand.SeqEdit.Support.ITranslator translator )
			{
				mTranslator = translator;
			}

			 /// <summary>
			 /// Array parameters get their bounds appended to the caption. Example: caption "data"
			 /// becomes "data " plus the bounds text from GetArrayBoundsDisplayString. Arrays whose
			 /// parent property is named "ComplexParts" (the real and imaginary parts) keep the
			 /// bare caption.
			 /// </summary>
			 public override object GetValue ( object paramObject )
			{
				NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter param = GetLabVIEWNXGParameter ( paramObject ) ;
				string ret = param.ParameterCaption;
				if ( param.IsArray )
				{
					NationalInstruments.TestStand.Interop.API.PropertyObject parentObj = param.AsPropertyObject ( ).Parent;

					if ( parentObj != null )
					{
						if ( parentObj.Name != "ComplexParts" )
						{
							ret = ret + " " + LabVIEWNXGParameterUtils.GetArrayBoundsDisplayString ( param , mTranslator ) ;
						}
					}
				}

				return ret ;
			}
		}

		 /// <summary>
		 /// Inherits the caption specifier only as a base, but reports the parameter's direction as
		 /// translated text instead of the caption.
		 /// </summary>
		 private class ParameterDirectionPropertySpecifier: NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterParameterCaptionPropertySpecifier
		{
			private string directionIn;
			private string directionOut;
			private string directionDefault;

			 public ParameterDirectionPropertySpecifier ( NationalInstruments.TestStand.SeqEdit.Support.ITranslator translator )
			{
				directionIn = translator.Translate ( "PARAMETER_DIRECTION_IN" , "LVNXG_ADAPTER" ) ;
				directionOut = translator.Translate ( "PARAMETER_DIRECTION_OUT" , "LVNXG_ADAPTER" ) ;
				directionDefault = translator.Translate ( "PARAMETER_DIRECTION_DEFAULT" , "LVNXG_ADAPTER" ) ;
			}

			 /// <summary>
			 /// Maps In and Out to their translated labels. Any other direction shows as an empty
			 /// string.
			 /// </summary>
			 public string ConvertDirection ( NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterDirections direction )
			{
				switch ( direction )
				{
					 case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterDirections.LabVIEWNXGParameterDirections_In : return directionIn ;
					 case NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterDirections.LabVIEWNXGParameterDirections_Out : return directionOut ;
					default: return string.Empty ;
				}
			}

			 public override object GetValue ( object paramObject )
			{
				NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter param = GetLabVIEWNXGParameter ( paramObject ) ;
				NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGParameterDirections direction = param.Direction;
				return ConvertDirection ( direction ) ;
			}
		}

		 private partial class LabVIEWNXGParameterRowData: NationalInstruments.TestStand.SeqEdit.Support.ParameterArrayRowData
		{
			 /// <summary>
			 /// A tree row for one parameter, for an array element, or for a complex part.
			 /// parentData links it to the row above, which GetParentBLVData reads back.
			 /// </summary>
			 public LabVIEWNXGParameterRowData ( NationalInstruments.TestStand.SeqEdit.Support.IPropertyObjectAccessor rowPropertySource , DragonNet.Data parentData )
				: base ( rowPropertySource , parentData )
			{
			}

			 public LabVIEWNXGParameterRowData GetParentBLVData ( )
			{
				return GetParentData ( ) as LabVIEWNXGParameterRowData ;
			}

			 /// <summary>
			 /// Null if the row's accessor is not a parameter accessor, in which case the accessor
			 /// properties below would throw.
			 /// </summary>
			 private NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor ParameterAccessor
			{
				 get
				{
					 return PropertyObjectAccessor as NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor ;
				}
			}

			 public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor CaptionAccessor
			{
				 get
				{
					 return ParameterAccessor.ParameterCaptionAccessor ;
				}
			}

			 public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor UseDefaultValueAccessor
			{
				 get
				{
					 return ParameterAccessor.UseDefaultValueAccessor ;
				}
			}

			 public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor CategoryAccessor
			{
				 get
				{
					 return ParameterAccessor.CategoryAccessor ;
				}
			}

			 public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor TypeAccessor
			{
				 get
				{
					 return ParameterAccessor.TypeAccessor ;
				}
			}

			 public NationalInstruments.TestStand.SeqEdit.Support.IPropertyValueAccessor ValueExprAccessor
			{
				 get
				{
					 return ParameterAccessor.ValueExprAccessor ;
				}
			}

			 public NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParametersCollection Elements
			{
				 get
				{
					 return ParameterAccessor.Elements ;
				}
			}

			 /// <summary>
			 /// Computed from the accessor on each read, not cached.
			 /// </summary>
			 public int DefaultArraySize
			{
				 get
				{
					 return LabVIEWNXGParameterUtils.GetDefaultArraySize ( ParameterAccessor ) ;
				}
			}

			 /// <summary>
			 /// Expands only if the panel's ExpandStateChanging handler allows it, and raises
			 /// ExpandStateChanged after the base expansion.
			 /// </summary>
			 public override void Expand ( )
			{
				 if ( PropertyPanelManager.PropertyPanelControl.RaiseExpandStateChanging ( this , IsExpanded ( ) ) )
				{
					base.Expand ( ) ;
					PropertyPanelManager.PropertyPanelControl.RaiseExpandStateChanged ( this , IsExpanded ( ) ) ;
				}
			}

			 /// <summary>
			 /// An array that still uses its default and has no created elements reports its
			 /// default size. This lets the row show as expandable before any elements exist.
			 /// Example: no elements and a default size of 3 gives 3.
			 /// </summary>
			 public override int GetNumChildren ( )
			{
				 int count = GetChildCount ( ) ;
				if ( ( count == 0 ) && ( IsArray ) && ( LabVIEWNXGParameterUtils.GetUseDefaultValue ( ParameterAccessor ) ) )
				{
					count = DefaultArraySize ;
				}

				return count ;
			}

			 //returns false if user chose not to create the default array
			 public bool CreateDefaultArrayElements ( )
			{
				 bool ret = true ;
				int numForLoopIters = DefaultArraySize;
				if ( numForLoopIters > StepLabVIEWNXGModuleSettingsCtrl2020R2.sMaxNumberOfArrayElementsToCreateByDefault )
				{
					string message = PropertyPanelManager.PropertyPanelControl.Translator.Translate ( "EXPANDING_ARRAY_WARNING" , "LVNXG_ADAPTER" ) ;
					string caption = PropertyPanelManager.PropertyPanelControl.Translator.Translate ( "CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION" ) ;
					ret = System.Windows.Forms.MessageBox.Show ( message.Replace ( "%1" , MiscUtil.IntToString ( StepLabVIEWNXGModuleSettingsCtrl2020R2.sMaxNumberOfArrayElementsToCreateByDefault , true ) ).Replace ( "%2" , MiscUtil.IntToString ( numForLoopIters , true ) ) , caption , System.Windows.Forms.MessageBoxButtons.YesNo , System.Windows.Forms.MessageBoxIcon.Exclamation , System.Windows.Forms.MessageBoxDefaultButton.Button2 ) == System.Windows.Forms.DialogResult.Yes ;
				}
				if ( ret )
				{
					// Going through the expand undo control, captioned with the translated text,
					// makes the element creation a single undoable step.
					NationalInstruments.TestStand.SeqEdit.Support.IUndoControl undoControl = this.GetExpandControl ( PropertyPanelManager.PropertyPanelControl.Translator.Translate ( "CREATE_DEFAULT_ARRAY_ELEMENTS_CAPTION" ) ) ;
					ret = ParameterAccessor.CreateDefaultArrayElementsInvoker.Invoke ( undoControl , new object[ 0 ] ) ;
				}

				return ret ;
			}

			 public LabVIEWNXGParameterCategories Category
			{
				 get
				{
					 // Starts at Undefined and stays there when TryGetValue fails, so a missing
					 // category reads as Undefined instead of throwing.
					 LabVIEWNXGParameterCategories categoryValue = LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Undefined ;
					CategoryAccessor.TryGetValue ( out categoryValue ) ;

					return categoryValue ;
				}
			}

			 public bool IsArray
			{
				 get
				{
					 LabVIEWNXGParameterCategories categoryValue = LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Undefined ;
					// True for exactly eight array categories: numeric, string, boolean, path,
					// complex, waveform, refnum and time. Cluster and scalar categories are false,
					// and so is a failed read.
					return ( ( CategoryAccessor.TryGetValue ( out categoryValue ) ) && ( ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_NumericArray ) || ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_StringArray ) || ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_BooleanArray ) || ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_PathArray ) || ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_ComplexArray ) || ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_WaveformArray ) || ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_RefnumArray ) || ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_TimeArray ) ) ) ;
				}
			}

			 public bool IsWaveformArray
			{
				 get
				{
					 LabVIEWNXGParameterCategories categoryValue = LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Undefined ;
					// True only for a waveform array whose element type is Int16, Int32 or SGL. A
					// failed category or type read gives false.
					if ( CategoryAccessor.TryGetValue ( out categoryValue ) && ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_WaveformArray ) )
					{
						 LabVIEWNXGParameterTypes typeValue = LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_Undefined ;
						if ( TypeAccessor.TryGetValue ( out typeValue ) )
						{
							return ( ( typeValue == LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_Int16 ) || ( typeValue == LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_Int32 ) || ( typeValue == LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_SGL ) ) ;
						}
					}

					 return false ;
				}
			}

			 public bool IsCluster
			{
				 get
				{
					 return ( Category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Cluster ) ;
				}
			}

			 public bool IsComplexArray
			{
				 get
				{
					 LabVIEWNXGParameterCategories categoryValue = LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Undefined ;
					return ( ( CategoryAccessor.TryGetValue ( out categoryValue ) ) && ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_ComplexArray ) ) ;
				}
			}

			 public bool IsComplex
			{
				 get
				{
					 LabVIEWNXGParameterCategories categoryValue = LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Undefined ;
					return ( ( CategoryAccessor.TryGetValue ( out categoryValue ) ) && ( categoryValue == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Complex ) ) ;
				}
			}

			 /// <summary>
			 /// Finds the child row for a lookup string. Multi-dimensional arrays use a child-array
			 /// tag followed by an index list. Example: after the tag, "[1][2].Value" gives the
			 /// offset string "[1][2]" and the remainder "Value", and the first selected object
			 /// turns that offset into a flat row index.
			 /// </summary>
			 private int GetArrayElementRowIndex ( string lookupString , out string remainingLookupString )
			{
				 int rowIndex = -1 ;
				remainingLookupString = lookupString;
				 int arrayDims = 0 ;

				// find out what the row is, i.e. the offset/index to the array that this row represents
				 if ( ( IsArray ) && ( ParameterAccessor.ArrayDimensionsAccessor.TryGetValue ( out arrayDims ) && ( arrayDims > 1 ) ) )
				{
					 // special case, its from an actual array, maybe from a cluster, so we need to check the lookupstring
					 // to see if it starts with _NI_ArrayChild{...} and if so use it to find out the row index

					string childArrayTag = PropertyPanelManager.ChildArrayLookupString;
					// A one-dimensional array, or a string without the tag, skips this block and
					// goes to the base lookup.
					if ( MiscUtil.LookupStringStartsWith ( lookupString , childArrayTag ) )
					{
						remainingLookupString = lookupString.Substring ( childArrayTag.Length ) ;
						if ( ( remainingLookupString [ 0 ] == '[' ) && ( remainingLookupString.IndexOf ( '.' ) > 0 ) )
						{
							string offsetStr = remainingLookupString.Substring ( 0 , remainingLookupString.IndexOf ( '.' ) ) ;
							remainingLookupString = remainingLookupString.Substring ( remainingLookupString.IndexOf ( '.' ) + 1 ) ;
							System.Collections.IEnumerator enumerator = PropertyObjectAccessor.SelectedObjects.GetEnumerator();
							if ( enumerator.MoveNext ( ) )
							{
								// Only the first selected object is asked for the offset, so all
								// selected parameters are taken to share the same layout.
								rowIndex = ( enumerator.Current as NationalInstruments.TestStand.Interop.API.PropertyObject ).GetArrayOffset ( childArrayTag , 0 , offsetStr ) ;
							}
						}
					}
				}

				if ( rowIndex == -1 )
				{
					// The fallback uses the original, untrimmed lookup string and overwrites any
					// partial remainder set above.
					rowIndex = base.GetRowIndexFromLookupString ( lookupString , out remainingLookupString ) ;
				}

				return rowIndex ;
			}

			 protected override int GetRowIndexFromLookupString ( string lookupString , out string remainingLookupString )
			{
				int rowIndex = -1;

				// Complex rows put the real part at row 0 and the imaginary part at row 1, with
				// array elements from row 2. CreateChildData and GetChildCount use the same
				// layout, so a change here must be made in all three.
				if ( ( IsComplex ) || ( IsComplexArray ) )
				{
					if ( NationalInstruments.TestStand.TSUtils.MiscUtil.LookupStringStartsWith ( lookupString , "ComplexParts.Real." ) )
					{
						remainingLookupString = lookupString.Substring ( "ComplexParts.Real.".Length ) ;
						rowIndex = 0;
					}
					else if ( NationalInstruments.TestStand.TSUtils.MiscUtil.LookupStringStartsWith ( lookupString , "ComplexParts.Imaginary." ) )
					{
						remainingLookupString = lookupString.Substring ( "ComplexParts.Imaginary.".Length ) ;
						rowIndex = 1;
					}
					else
					{
						rowIndex = GetArrayElementRowIndex ( lookupString , out remainingLookupString ) ;
						if ( rowIndex >= 0 )
						{
							// Shifts element rows past the two part rows. Example: element index 3
							// becomes row 5.
							rowIndex += 2;
						}
					}
				}
				else
				{
					rowIndex = GetArrayElementRowIndex ( lookupString , out remainingLookupString ) ;
				}

				return rowIndex;
			}

			 /// <summary>
			 /// Builds the row for an index under the layout above. Rows 0 and 1 of complex
			 /// parameters wrap the part accessors, and every other row wraps Elements at the index
			 /// minus 2.
			 /// </summary>
			 public override DragonNet.Data CreateChildData ( int rowIndex )
			{
				if ( ( IsComplexArray ) || ( IsComplex ) )
				{
					NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor accessor = PropertyObjectAccessor as NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor ;
					if ( rowIndex == 0 )
					{
						return new LabVIEWNXGParameterRowData ( accessor.ComplexRealPartAccessor , this ) ;
					}
					else if ( rowIndex == 1 )
					{
						return new LabVIEWNXGParameterRowData ( accessor.ComplexImaginaryPartAccessor , this ) ;
					}

					rowIndex -= 2;
				}

				return new LabVIEWNXGParameterRowData ( Elements [ rowIndex ] , this ) ;
			}

			 public override int GetChildCount ( )
			{
				// Complex parameters add two rows for the real and imaginary parts. Example: a
				// complex array with 4 elements reports 6 children.
				int count = Elements.Count;
				if ( ( IsComplex ) || ( IsComplexArray ) )
				{
					count += 2;
				}

				return count ;
			}

			 // this determines what control gets used for the cells, each column may
			// have a differnet cell control based on the raw data in the column
			 protected override PropertyPanelCell GetPropertyCellBinder ( int columnId )
			{
				 LabVIEWNXGParameterCategories category = Category;
				switch ( ( ColumnId ) columnId )
				{
					 case ColumnId.Type :
					{
						 LabVIEWNXGParameterTypes typeValue = LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_Undefined;
						// The raw value is read first so a missing type can be told apart from a
						// real type that happens to match the default value of typeValue.
						object rawTypeValue = TypeAccessor.Value;
						if ( TypeAccessor.TryGetValue ( out typeValue ) )
						{
							typeValue = ( LabVIEWNXGParameterTypes ) TypeAccessor.Value;
						}
						switch ( category )
						{
							 case LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Path :
							{
								 // Path parameters that are not VI references use the plain string
								 // editor, unless the row is an element of an array parameter.
								 // Elements and VI references keep the base binder.
								 if ( ( rawTypeValue == null ) || ( ( typeValue != LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_VIReferenceInput ) && ( typeValue != LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_VIReferenceOutput ) ) )
								{
									LabVIEWNXGParameterRowData parent = GetParentBLVData ( ) ;
									if ( ( parent == null ) || ( ! parent.IsArray ) )
									{
										return GetPropertyCellBinder ( ColumnId.String ) ;
									}
								}

								break ;
							}

							 case LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_PathArray :
							{
								 if ( ( rawTypeValue == null ) || ( ( typeValue != LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_VIReferenceInput ) && ( typeValue != LabVIEWNXGParameterTypes.LabVIEWNXGParameterTypes_VIReferenceOutput ) ) )
								{
									 // Path arrays that are not VI references use the string-array
									 // editor.
									 return GetPropertyCellBinder ( ColumnId.StringArray ) ;
								}

								break ;
							}
						}

						break ;
					}

					 case ColumnId.Value :
					{
						 // Complex values and complex arrays use the complex editor in the value
						 // column.
						 if ( ( category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_Complex ) || ( category == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategories_ComplexArray ) )
						{
							 return GetPropertyCellBinder ( ColumnId.Complex ) ;
						}

						 break ;
					}
				}

				return base.GetPropertyCellBinder ( columnId ) ;
			}
		}
	}
#pragma warning restore 219
#pragma warning restore 168
#pragma warning restore 162
}
