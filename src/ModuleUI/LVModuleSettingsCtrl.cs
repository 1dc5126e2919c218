using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using Infragistics.Win.UltraWinToolbars;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

using DragonNet;

namespace ModuleUI
{
	public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
	{
		private partial class ParameterUseDefaultValuePropertySpecifier : LabVIEWParameterUseDefaultValuePropertySpecifier
		{
			/// <summary>
			/// Switching to the default value can change the value of the whole parameter tree. The
			/// root is therefore captured, not just this node.
			/// </summary>
			public override object GetStateForUndo(object paramObject) 
			{
				using (new AutoWaitCursor())
				{
					// clone the root parameter because this could affect its value
					return ClonePropertyObject(this.GetLabVIEWParameter(paramObject).GetParameter().AsPropertyObject());
				}
			}
			public override void RestoreStateForUndo(object paramObject, object stateObject) 
			{
				using (new AutoWaitCursor())
				{
					ReplacePropertyObject(this.GetLabVIEWParameter(paramObject).GetParameter().AsPropertyObject(), stateObject as PropertyObject);
				}
			}
		}
		/// <summary>
		/// Read-only indicator. It is true only when the parameter may take a default and the node
		/// is not already using defaults. Setting it and restoring it from undo do nothing.
		/// </summary>
		private class ParameterCanHaveDefaultValuePropertySpecifier : LabVIEWParameterPropertySpecifier, IPropertySpecifier
		{
			public ParameterCanHaveDefaultValuePropertySpecifier() : base("UseDefaultValues") {}
			// IPropertySpecifier implementation
			public object GetValue(object paramObject)
			{
				bool nodeUsingDefault = this.GetLabVIEWParameter(paramObject).IsNodeUsingDefault();
				return this.GetLabVIEWParameter(paramObject).CanHaveDefaultValue && !nodeUsingDefault;
			}
			public object GetDefaultValue(object paramObject)
			{
				return null;
			}
			public void SetValue(object paramObject, object newValue)
			{
				// do nothing, read only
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
		private class ParameterUsingDefaultValueForWholeArrayMethodSpecifier : LabVIEWParameterMethodSpecifier, INonModifyingMethodSpecifier
		{
			/// <summary>
			/// Runs once for each selected object. Index 0 seeds the result, and each later object
			/// that disagrees turns it to null. Once it is null, the remaining objects are skipped.
			/// </summary>
			public void Invoke(int index, PropertyObject parameterObject, ref object returnValue, ref object invokeData, object[] arguments) 
			{
				if (index == 0 || returnValue != null)
				{
					LVParameter parameter = this.GetLabVIEWParameter(parameterObject);
					bool oldUseDefaultValue = parameter.UseDefaultValue;
					bool usingDefaultValueForWholeArray = false;
					string reasonForWholeArrayUsingDefault = "";

					// UseDefaultValue must be put back even if the query throws, or the probe
					// would leave the parameter switched to defaults.
					try
					{
						// Temporarily set the UseDefaultValue  flag so we can find out what the node will look like if we use the default value
						if ( !oldUseDefaultValue && !parameter.IsTopLevelParameter ) 
						{
							// We need to find out what the node will look like if we use defaults, if the call to 
							// UsingDefaultValueForWholeArray returns true this parameter can use default values.
							// For the top level parameter this call doesn't make sense, just proceed without update
							// the flag.
							parameter.UseDefaultValue = true;
							// For the top-level parameter, or when defaults are already in use,
							// this stays false and the reason stays empty.
							usingDefaultValueForWholeArray = parameter.UsingDefaultValueForWholeArray(out reasonForWholeArrayUsingDefault);
						}
					}
					finally
					{
						if (parameter.UseDefaultValue != oldUseDefaultValue)
						{
							// Restore the original value of the UseDefaultValue flag.
							parameter.UseDefaultValue = oldUseDefaultValue;
						}
					}

					if (index == 0)
					{
						returnValue = usingDefaultValueForWholeArray;
						arguments[0] = reasonForWholeArrayUsingDefault;
					}
					else if (returnValue != null && ((bool)returnValue) != usingDefaultValueForWholeArray)
					{
						// return null if the results among multi-object types are different
						returnValue = null;
					}
				}
			}
		}
		/// Method specifier to get the mapping valid parameter
		private class ParameterIsMappingValidMethodSpecifier : LabVIEWParameterMethodSpecifier, INonModifyingMethodSpecifier
		{
			/// <summary>
			/// The same multi-object pattern applies: index 0 seeds the result and the message, and
			/// a later mismatch makes the result null and clears the message.
			/// </summary>
			public void Invoke(int index, PropertyObject parameterObject, ref object returnValue, ref object invokeData, object[] arguments) 
			{
				if ( index == 0 || returnValue != null )
				{
					string errorMessage = null;
					bool mappingValid = GetLabVIEWParameter(parameterObject).IsParameterMappingValid(out errorMessage);
					if (index == 0)
					{
						returnValue = mappingValid;
						arguments[0] = errorMessage;
					}
					// Make sure the results are matched among multi-object types, return null if they don't match
					else if ((bool)returnValue != mappingValid)
					{
						returnValue = null;
						arguments[0] = string.Empty;
					}
					// Append the result if we aren't combining
					else if (!string.IsNullOrEmpty(errorMessage) && !arguments[0].ToString().Contains(errorMessage))
					{
						arguments[0] += '\n' + errorMessage;
					}
				}
			}
		}
		
		private class DeleteUnusedArrayElementsMethodSpecifier : LabVIEWParameterMethodSpecifier, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments) 
			{
				return GetLabVIEWParameter(parameterObject).DeleteUnusedArrayElements();
			}
			/// <summary>
			/// Deleting elements reshapes the array under the root parameter, so undo restores the
			/// whole root from a clone.
			/// </summary>
			public override object GetStateForUndo(PropertyObject paramObject, object[] arguments) 
			{
				using (new AutoWaitCursor())
				{
					// clone the root parameter because this could affect its value
					return ClonePropertyObject(this.GetLabVIEWParameter(paramObject).GetParameter().AsPropertyObject());
				}
			}
			public override void RestoreStateForUndo(PropertyObject paramObject, object stateObject) 
			{
				using (new AutoWaitCursor())
				{
					ReplacePropertyObject(this.GetLabVIEWParameter(paramObject).GetParameter().AsPropertyObject(), stateObject as PropertyObject);
				}
			}
		}
		// checkbox editor for toggling UseDefaultValue setting
		private class ParameterUseDefaultCellBinder : CheckBoxPropertyPanelCellBinder
		{
			public ParameterUseDefaultCellBinder(IPropertySpecifier propertySpecifier, string commandDescription) : base (propertySpecifier, commandDescription) {}
			/// <summary>
			/// A null accessor value reads as false, so with mixed or unknown state the checkbox
			/// gives no editor and ignores messages.
			/// </summary>
			private static bool CanHaveDefaultValue(IPropertySource propertySource) 
			{
				IPropertySpecifier propertySpecifier = StepLVModuleSettingsCtrl.ArrayElementCanHaveDefaultValuePropertySpecifier;
				object canHaveDefaultValue = propertySource.GetPropertyAccessor(propertySpecifier).Value;

				return canHaveDefaultValue != null && ((bool)canHaveDefaultValue);
			}

			public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource) 
			{
				if (CanHaveDefaultValue(propertySource))
				{
					return base.CreateInputWindow (createStruct, propertySource);
				}
				else
				{
					return null;
				}
			}
			public override void  MessageItem(ref TIWMsg msg, IPropertySource propertySource) 
			{
				if (CanHaveDefaultValue(propertySource))
				{
					base.MessageItem(ref msg, propertySource);
				}
			}
		}
		/// Cell binder for VI parameter value
		private	class ParameterValuePropertySpecifier : LabVIEWParameterValueExprPropertySpecifier, IPropertySpecifier
		{
			StepLVModuleSettingsCtrl mParentControl = null;
			string mUseConfiguredValueText = null;
			public ParameterValuePropertySpecifier(StepLVModuleSettingsCtrl parentControl, string useConfiguredValueText)
			{
				mParentControl = parentControl;
				mUseConfiguredValueText = useConfiguredValueText;
			}
			public override object GetValue(object paramObject)
			{
				string displayValue;

				LVParameter parameter = GetLabVIEWParameter(paramObject);

				// With defaults in use, a step with a VI type set shows the configured-value text
				// instead of the raw default.
				if (parameter.UseDefaultValue)
				{
					LabVIEWVITypes modifiedVITypes;
					mParentControl.Modules.VITypeAccessor.TryGetValue(out modifiedVITypes);
					
					// Displays the default value in all cases except when this node is the top level node for a step type.
					// VI and ClassPath steps use "Use Configured Value" as the value even when sequence parameters are being
					// passed in, because the real default value for these cases are <Not A Path>.
					if (modifiedVITypes == LabVIEWVITypes.None)
						displayValue = parameter.DefaultValue;
					else
						displayValue = mUseConfiguredValueText;
				}
				else
				{
					displayValue = parameter.ValueExpr;
				}

				PropertyObject[] enumValues = parameter.EnumValues;
				if (enumValues != null && enumValues.Length > 0)
				{
					ExpressionWrapper value = new ExpressionWrapper(mParentControl.Engine);
					value.Text = displayValue;
					// A numeric literal is shown as the quoted enum name only when its evaluated
					// representation is one the parameter allows and it equals an enum entry.
					// Otherwise the text is shown as it is.
					if (CommonUtility.IsNumericLiteral(value) )
					{
						EvaluationTypes evalPropertyType = parameter.ValidEvaluationTypes;
					    
						PropertyObject tempPropObj = this.mParentControl.Engine.NewPropertyObject(PropertyValueTypes.PropValType_Number, false, "", 0);
						PropertyObject numericPropertyObj = value.Expression.Evaluate(tempPropObj, (uint) 0); 

						if (numericPropertyObj != null &&  ( Array.IndexOf(evalPropertyType.AllowedRepresentations, numericPropertyObj.Type.Representation) >= 0 ) )
						{
							foreach (PropertyObject enumDef in enumValues)
							{
								if ( enumDef.IsEqualTo(numericPropertyObj, (uint) 0) )
								{
									return "\""+enumDef.Name+"\"";
								}
							}
						}
					}
				}
				return displayValue;
			}
			public override void SetValue(object paramObject, object newValue)
			{
				LVParameter parameter = GetLabVIEWParameter(paramObject);
				// For clusters, the mapping is refreshed after the new expression is stored so it
				// matches the new value.
				parameter.ValueExpr = newValue.ToString();
				if (parameter.Category == LabVIEWParameterCategories.Cluster)
					parameter.UpdateClusterMapping(this.mParentControl.SelectedSteps.EditManager.EditContext);
			}
			public override bool IsEditable(object paramObject) 
			{
				LVParameter parameter = GetLabVIEWParameter(paramObject);
				// Values cannot be typed while defaults are in use, or for an array that is only
				// partly specified, since its elements are edited one by one.
				if (parameter.UseDefaultValue == true || (parameter.PartiallySpecified && parameter.IsArray))
					return false;

				return base.IsEditable(paramObject);
			}
			public override object GetStateForUndo(object paramObject)
			{
				return ClonePropertyObject(GetLabVIEWParameter(paramObject).AsPropertyObject());
			}
			public override void RestoreStateForUndo(object paramObject, object stateObject)
			{
				ReplacePropertyObject(GetLabVIEWParameter(paramObject).AsPropertyObject(), stateObject as PropertyObject);
			}
		}
		/// Cell binder for VI parameter value
		private class ParameterValueCellBinder : ExtendedExpressionTextBoxPropertyPanelCellBinder
		{
			private StepLVModuleSettingsCtrl mParentControl = null;
			private const string PathDisplayValue = "Path";

			public ParameterValueCellBinder(StepLVModuleSettingsCtrl parentControl, IPropertySpecifier propertySpecifier, string commandDescription)
				: base (propertySpecifier, commandDescription)
			{
				mParentControl = parentControl;
			}

			static private LabVIEWParameterAccessor GetParameterAccessor(IPropertySource propertySource)
			{
				return propertySource as LabVIEWParameterAccessor;
			}

			static private ArrayList GetEnumItems(LabVIEWParameterAccessor parameterAccessor)
			{
				ArrayList enumValues = new ArrayList();
				PropertyObject[] enums = parameterAccessor.EnumValuesAccessor.Value as PropertyObject[];
				if (enums != null)
				{
					foreach (PropertyObject enuma in enums)
					{
						string name = MiscUtil.UnescapeSpecialChars(enuma.Name, false);
						// The list shows the unescaped name but inserts the quoted, escaped name
						// as the expression.
						enumValues.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(name, "\"" + enuma.Name + "\""));
					}
				}

				return enumValues;
			}

			/// <summary>
			/// The binder serves every row. The style is reset to a text box each time so that one
			/// row's enum combo box does not carry over to the next. Enum choices apply only to
			/// non-array source parameters.
			/// </summary>
			private void UpdateProperties(LabVIEWParameterAccessor parameterAccessor)
			{
				// Determine the list of enums and only enable editor for sources
                ExprTextBoxProperties.Style = ExpressionEditStyles.eTextBox;
				LabVIEWParameterDirections dir = (LabVIEWParameterDirections)parameterAccessor.DirectionAccessor.Value;
				if (dir == LabVIEWParameterDirections.Source && LVParameterUtils.IsArray((LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value) == false)
				{
					ArrayList enumItems = GetEnumItems(parameterAccessor);
					if (enumItems.Count > 0)
					{
                        ExprTextBoxProperties.Style = ExpressionEditStyles.eComboBox;
						ExprTextBoxProperties.ComboBoxItems = enumItems;
					}
				}
			}
			public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
			{
				UpdateProperties(GetParameterAccessor(propertySource)); 
				return base.CreateInputWindow(createStruct, propertySource);
			}

			public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
			{
				UpdateProperties(GetParameterAccessor(propertySource));
				base.MessageItem(ref msg, propertySource);
			}

			protected override NationalInstruments.TestStand.Interop.API.TSError CheckExpression(IPropertySource propertySource, ExpressionEvaluationArgs evaluationArgs, NationalInstruments.TestStand.Interop.API.Expression expression, out string errorMessage)
			{
				NationalInstruments.TestStand.Interop.API.TSError tsError = base.CheckExpression(propertySource, evaluationArgs, expression, out errorMessage);
				// The mapping check runs only after the expression itself passes, and a failure
				// reports the cluster-mapping error code.
				if (tsError == NationalInstruments.TestStand.Interop.API.TSError.TS_OK)
				{
					if (StepLVModuleSettingsCtrl.IsParameterMappingValid(propertySource as LabVIEWParameterAccessor, out errorMessage) == false)
					{
						tsError = NationalInstruments.TestStand.Interop.API.TSError.StepLVE_DiagramMustBeConsistentWithClustersTerminalMapping;
					}
				}

				return tsError;
			}

			internal override bool IsFileBrowseSupported(IPropertySource propertySource)
			{
				LabVIEWParameterAccessor accessor = GetParameterAccessor(propertySource);
				// Browsing is offered only for path parameters whose type shows exactly as "Path".
				if (((LabVIEWParameterCategories)accessor.CategoryAccessor.Value) ==  LabVIEWParameterCategories.Path && ((string)accessor.TypeDisplayStringAccessor.Value) == PathDisplayValue)
				{
					return true;
				}
				return false;
			}

			internal override string GetParameterValue(IPropertySource propertySource)
			{
				return (string)GetParameterAccessor(propertySource).ValueExprAccessor.Value;
			}

			internal override IEditManager GetEditManager()
			{
				return mParentControl.SelectedSteps.EditManager;
			}	

			internal override void SetParameterValue(IPropertySource propertySource, string parameterValue)
			{
				GetParameterAccessor(propertySource).ValueExprAccessor.SetValue(parameterValue);
			}
		}
		private class LVParameterComplexValueExprPropertySpecifier : LabVIEWParameterValueExprPropertySpecifier, IPropertySpecifier
		{
			string displayValueTranslated = null;
			public LVParameterComplexValueExprPropertySpecifier(ITranslator translator)
			{
				displayValueTranslated = translator.Translate("COMPLEX_DISPLAY", "FLEXG_ADAPTER");
			}
			public override object GetValue(object paramObject)
			{
				LVParameter parameter = GetLabVIEWParameter(paramObject);
				// Arrays have no single complex pair, so they show empty text. Scalars fill %1
				// with the real part and %2 with the imaginary part.
				if (!parameter.IsArray)
				{
					LabVIEWParameterElement realPart = parameter.ComplexRealPartElement;
					LabVIEWParameterElement imaginaryPart = parameter.ComplexImaginaryPartElement;
					string ret = this.displayValueTranslated;
					if (!parameter.UseDefaultValue)
					{
						ret = ret.Replace("%1", realPart.ValueExpr);
						ret = ret.Replace("%2", imaginaryPart.ValueExpr);
					}
					else
					{
						ret = ret.Replace("%1", realPart.DefaultValue);
						ret = ret.Replace("%2", imaginaryPart.DefaultValue);
					}
					return ret;
				}
				return string.Empty;
			}
			public override bool IsEditable(object paramObject)
			{
				return false;
			}
		}
		
		private delegate void LVInitializationCompleteDelegate();

		[FlagsAttribute]
		internal enum StatusFlags : long
		{
			StatusClear						= 0L,
			ReadOnly						= 1L << 0, // The sequence file is read only
			LVNotResponding					= 1L << 1, // We are unable to talk to LabVIEW
			LVServerNotAnEditor				= 1L << 2, // The LabVIEW server is not an editor

			MultipleStepsSelected			= 1L << 3, // More than one LV module step is selected

			MultipleDifferentCallTypesSelected  = 1L << 4, // Multiple steps with different call types (e.g. VICall and PropertyCall) selected.
			
			MultipleVIPathSelected			= 1L << 5, // Multiple VI calls with different VI paths selected.
			MultipleClassPathSelected		= 1L << 6, // Multiple Class calls with different VI paths selected.
			MultipleProjectPathSelected	    = 1L << 7, // Multiple Project calls with different VI paths selected.

			LVVersion_ClassNotSupported = 1L << 9,	// LabVIEW version does not support class calls
			LVVersion_PropertyNodeNotSupported = 1L << 10, // Labview version does not support property node calls

			CannotCreateCode				= 1L << 11, // We cannot create any code
			CannotEditCode					= 1L << 12, // We cannot edit any code
			
			InvalidProjectPath				= 1L << 13, // Project path is not valid
			InvalidClassPath				= 1L << 14, // Class path is not valid
			InvalidClassMember				= 1L << 15,  // Class member is not valid
			InvalidVIPath					= 1L << 16,  // The VI Path is not valid
			ProjectNotInUse					= 1L << 17, // Project is not in use
			ProjectInUse					= 1L << 18, // Project is in use
			ProjectNotFound					= 1L << 19, // Project not found
			VIInPackedLibrary				= 1L << 20, // The VI lives in a packed library
			VIInPackedLibraryWithoutProject  = 1L << 21, // The VI lives in a packed library with no project
			ContainsExpressVI				= 1L << 22, // The VI contains an Express VI, so loading it would pop up an Express VI configuation dialog
			NoExpressVI						= 1L << 23, // The step does not contain an express vi.
			PropertyNodeNotUsingLVClass		= 1L << 24, // Property node does not use an LVClass input
			NoPropertyNodeVI				= 1L << 25, // The step does not contain a property node VI.
			ContainsRemoteHost				= 1L << 26, // VI contains a reference to a remote host
			NoVIHelpDocumentation			= 1L << 27, // VI does not have help documentation

			CallType_NotVICall              = 1L << 28,
			CallType_NotClassMemberCall     = 1L << 29,
			CallType_NotPropertyNodeCall    = 1L << 30,

			LVRTENotFound					= 1L << 31,  // The step is disconnected because LVRT was not found
			VILaunchable                    = 1L << 32, // The VI can be launched
			MultipleOverrideVIPathSelected			= 1L << 33, // Multiple VI calls with different Override VI paths selected.
			MultipleOverrideClassPathSelected		= 1L << 34, // Multiple Class calls with different Override VI paths selected.
			MultipleOverrideProjectPathSelected	    = 1L << 35, // Multiple Project calls with different Override VI paths selected.
			InvalidOverrideProjectPath				= 1L << 36, // Override Project path is not valid
			InvalidOverrideClassPath				= 1L << 37, // Override Class path is not valid
			InvalidOverrideVIPath					= 1L << 38, // The Override VI Path is not valid
			OverrideProjectInUse					= 1L << 39, // Override Project is in use
			OverrideProjectNotFound					= 1L << 40, // Override Project not found
			InvalidBuildSpec						= 1L << 41, // Build Specification is invalid
			BinaryOverrideProjectInUse              = 1L << 42, // Binary Override Project is in use
			InvalidBinaryOverrideProjectPath        = 1L << 43, // Binary Override Project path is not valid
			BinaryOverrideProjectNotFound           = 1L << 44, // Binary Override Project not found
			VIInClassInPackedLibrary                    = 1L << 45, // The VI in class lives in a packed library
			VIInClassInPackedLibraryWithoutProject      = 1L << 46, // The VI in class lives in a packed library with no project
			ExecutionsRunning						= 1L << 8, // Executions are running
			// The names StepLVModuleSettingsCtrl.TooltipsAndButtons.cs uses for the flags above
			NotLVEditor = LVServerNotAnEditor, MultipleProjectPathsSelected = MultipleProjectPathSelected,
			MultipleClassPathsSelected = MultipleClassPathSelected, MultipleVIPathsSelected = MultipleVIPathSelected,
			ClassNotSupportedInLVVersion = LVVersion_ClassNotSupported, PropertyNodeNotSupportedInLVVersion = LVVersion_PropertyNodeNotSupported,
			CallTypeNotVICall = CallType_NotVICall, CallTypeNotClassMemberCall = CallType_NotClassMemberCall,
			CallTypeNotPropertyNodeCall = CallType_NotPropertyNodeCall, InvalidLVClassPath = InvalidClassPath,
			NotUsingExpressVI = NoExpressVI, UsingExpressVI = ContainsExpressVI, LVClassNotUsed = PropertyNodeNotUsingLVClass,
			ProjectNotUsed = ProjectNotInUse, CannotCreateVIInPackedLibrary = VIInPackedLibraryWithoutProject,
			VIHelpDocumentation = NoVIHelpDocumentation
		}
	}

	internal class LoadVIInfoResult
	{
		public bool mPrototypeMatches = true;
	}

	[Serializable()]
	public class LabVIEWModuleLayout
	{
		private int	mNameColumnWidth = 0;
		private int	mTypeColumnWidth = 0;
		private int	mInOutColumnWidth = 0;
		private int	mDefaultColumnWidth = 0;
		private int	mLogColumnWidth = 0;
		private int	mValueColumnWidth = 0;
		private double mParametersSplitterRatio = 0.0;
		private System.Drawing.Size mFloatingHelpFormSize;
		private System.Drawing.Point mFloatingHelpFormLocation;
		private bool mHelpWindowDocked;

		public LabVIEWModuleLayout(DragonNet.HeaderManager.ColumnCollection columns, double parameterSplitterRatio, System.Drawing.Size helpFormSize, System.Drawing.Point helpFormLocation, bool helpFormDocked)
		{
			mNameColumnWidth = columns.GetColumnById(ColumnId.Name).Width;
			mTypeColumnWidth = columns.GetColumnById(ColumnId.Type).Width;
			mInOutColumnWidth = columns.GetColumnById(ColumnId.Direction).Width;
			mDefaultColumnWidth = columns.GetColumnById(ColumnId.Default).Width;
			mValueColumnWidth = columns.GetColumnById(ColumnId.Value).Width;
			// To maintain layout save backwards compatibility, only update the log column width if it exists
			// Otherwise, evenly distribute the log column width to the value column
			if (columns.Contains(ColumnId.Log))
			{
				mLogColumnWidth = columns.GetColumnById(ColumnId.Log).Width;
			}
			else
			{ // just use the default widths
				mLogColumnWidth = 45;
				mValueColumnWidth -= mLogColumnWidth;
			}
			
			
			mParametersSplitterRatio = parameterSplitterRatio;

			mFloatingHelpFormLocation = helpFormLocation;
			mFloatingHelpFormSize = helpFormSize;
			
			mHelpWindowDocked = helpFormDocked;
		}

		public LabVIEWModuleLayout()
		{
			SetDefaultValues();
		}

		/// <summary>
		/// Defaults are set before the fields are read. Fields absent from an older saved layout
		/// then keep these values instead of zero.
		/// </summary>
		[OnDeserializing()]
		private void OnDeserializing(StreamingContext context)
		{
			SetDefaultValues();
		}
		private void SetDefaultValues()
		{
			mNameColumnWidth = 150;
			mTypeColumnWidth = 100;
			mInOutColumnWidth = 50;
			mDefaultColumnWidth = 70;
			mLogColumnWidth = 45;
			mValueColumnWidth = 150;
			mParametersSplitterRatio = 0.7;
			mHelpWindowDocked = true;
			mFloatingHelpFormSize = new System.Drawing.Size(330, 250);
			mFloatingHelpFormLocation = new System.Drawing.Point(10, 10);
		}

		public int NameColumnWidth
		{
			get
			{
				return mNameColumnWidth;
			}
			set
			{
				mNameColumnWidth = value;
			}
		}
		public int TypeColumnWidth
		{
			get
			{
				return mTypeColumnWidth;
			}
			set
			{
				mTypeColumnWidth = value;
			}
		}
		public int InOutColumnWidth
		{
			get
			{
				return mInOutColumnWidth;
			}
			set
			{
				mInOutColumnWidth = value;
			}
		}
		public int DefaultColumnWidth
		{
			get
			{
				return mDefaultColumnWidth;
			}
			set
			{
				mDefaultColumnWidth = value;
			}
		}
		public int LogColumnWidth
		{
			get
			{
				return mLogColumnWidth;
			}
			set
			{
				mLogColumnWidth = value;
			}
		}
		public int ValueColumnWidth
		{
			get
			{
				return mValueColumnWidth;
			}
			set
			{
				mValueColumnWidth = value;
			}
		}
		public double ParametersSplitterRatio
		{
			get
			{
				return mParametersSplitterRatio;
			}
			set
			{
				mParametersSplitterRatio = value;
			}
		}
		public System.Drawing.Size FloatingHelpFormSize
		{
			get
			{
				return mFloatingHelpFormSize;
			}
			set
			{
				mFloatingHelpFormSize = value;
			}
		}
		public System.Drawing.Point FloatingHelpFormLocation
		{
			get
			{
				return mFloatingHelpFormLocation;
			}
			set
			{
				mFloatingHelpFormLocation = value;
			}
		}
		public bool HelpWindowDocked
		{
			get
			{
				return mHelpWindowDocked;
			}
			set
			{
				mHelpWindowDocked = value;
			}
		}
	}

	internal static class LVParameterUtils
	{
		// UTILITIES

		//--------------------------------------------------------------------------------
		//  Create a .NET rectangle from a LV cluster
		//--------------------------------------------------------------------------------
		public static Rectangle CreateRectangleFromObject( PropertyObject rect )
		{
			// The cluster holds edges, not a size. Width and height are taken as right - left and
			// bottom - top, so Left 10 and Right 40 give a width of 30.
			int left = (int) rect.GetValNumber( "Left", 0 );
			int top = (int) rect.GetValNumber( "Top", 0 );
			int right = (int) rect.GetValNumber( "Right", 0 );
			int bottom = (int) rect.GetValNumber( "Bottom", 0 );

			return new Rectangle( left, top, right - left, bottom - top );
		}

		static public bool GetUseDefaultValue(LabVIEWParameterAccessor parameterAccessor)
		{
			bool result = false;
			// A null value reads as false, so a missing or mixed value never counts as using the
			// default.
			object value = parameterAccessor.UseDefaultValueAccessor.Value;
			if (value != null)
				result = (bool)value;
			return result;
		}

		static public bool IsArray(LabVIEWParameterCategories category)
		{
			return  category == LabVIEWParameterCategories.Numeric1DArray            ||
					category == LabVIEWParameterCategories.Numeric2DArray            ||
					category == LabVIEWParameterCategories.ComplexN_DArray           ||
					category == LabVIEWParameterCategories.Cluster1DArray            ||
					category == LabVIEWParameterCategories.NDArray                   ||
					category == LabVIEWParameterCategories.Cluster2DArray            ||
					category == LabVIEWParameterCategories.Numeric1DGrowableArray    ||
					category == LabVIEWParameterCategories.Cluster1DGrowableArray    ||
					category == LabVIEWParameterCategories.NDGrowableArray;
		}

		/// <summary>
		/// Returns the total element count as the product of the default dimension sizes, so 2 by 3
		/// gives 6. Any dimension with no size gives 0, and so do zero dimensions.
		/// </summary>
		static public int GetDefaultArraySize(LabVIEWParameterAccessor parameterAccessor)
		{
			int result = 0;
			int arrayDimensions = (int)parameterAccessor.ArrayDimensionsAccessor.Value;
			for (int i = 0; i < arrayDimensions; i++)
			{
				object size = parameterAccessor.GetDefaultArrayDimensionSizeInvoker.Invoke((object)i);
				if (size != null)
				{
					if (i == 0)
					{
						result = (int)size;
					}
					else
					{
						result *= (int)size;
					}
				}
				else
				{
					result = 0;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Treats a null expression as an argument being present. Only an empty expression, or the
		/// use of default values, counts as no argument.
		/// </summary>
		static public bool ArrayHasArgument(LabVIEWParameterAccessor parameterAccessor)
		{
			bool usingDefaultValue = GetUseDefaultValue(parameterAccessor);
			object valueExpr = parameterAccessor.ValueExprAccessor.Value;
			// A complex array keeps its expression on its parts. The real part is tried first,
			// then the imaginary part when the real one is null.
			if ((LabVIEWParameterCategories)parameterAccessor.CategoryAccessor.Value == LabVIEWParameterCategories.ComplexN_DArray )
			{
				valueExpr = parameterAccessor.ComplexRealPartAccessor.ValueExprAccessor.Value;
				if ( valueExpr == null )
					valueExpr = parameterAccessor.ComplexImaginaryPartAccessor.ValueExprAccessor.Value;
			}

			return ((valueExpr == null) || !string.IsNullOrEmpty((string)valueExpr)) && !usingDefaultValue;
		}
		
		public static bool ParentIsArray(LabVIEWParameterAccessor parameterAccessor, out CommonLVParameterArrayInfo arrayInfo)
		{
			bool retVal = false;
			LabVIEWParameterAccessor parent = parameterAccessor.ParentParameter;
			arrayInfo = new CommonLVParameterArrayInfo();
			if (parent != null)
			{
				retVal = IsArray((LabVIEWParameterCategories)parent.CategoryAccessor.Value);
				if (retVal)
				{
					arrayInfo.Dimensions = (int)parent.ArrayDimensionsAccessor.Value;
					arrayInfo.DefaultArraySize = GetDefaultArraySize(parent);
				}
				// This is set whenever a parent exists, even when the parent is not an array.
				// Dimensions and size are filled only for array parents.
				arrayInfo.HasArgumentSpecified = !string.IsNullOrEmpty((string)parent.ValueExprAccessor.Value);
			}

			return retVal;
		}
		/// <summary>
		/// Parses an index string such as "[2][][5]" into one entry per bracket pair, giving {2,
		/// -1, 5}; an empty pair becomes -1. Returns null for strings shorter than two characters
		/// or when a bracket holds anything but digits, and an empty array when the text does not
		/// start with '['.
		/// </summary>
		public static int[] GetArrayBounds(string arrayBoundsString)
		{
			ArrayList elements = new ArrayList();
			char[] startTrimChars = { '[', ' ' };
			char[] endTrimChars = { ' ', ']' };

			// trim whitespace from ends
			string remainingString = arrayBoundsString.Trim();
			if (remainingString.Length < 2)
				return null;

			while (!string.IsNullOrEmpty(remainingString) && remainingString[0] == '[')
			{
				remainingString = remainingString.TrimStart(startTrimChars);
				if (remainingString[0] == ']')
				{
					// add empty element
					elements.Add(-1);
				}
				else if(char.IsDigit(remainingString[0]))
				{
					// add the specified size
					int endIndex = remainingString.IndexOf(']');
					// The digits run up to the closing bracket, so "[12]" gives 12. Remove leaves
					// the ']' in place for the trim below to drop.
					int nextSize = Convert.ToInt32(remainingString.Substring(0, endIndex), CultureInfo.InvariantCulture);
					elements.Add(nextSize);
					remainingString = remainingString.Remove(0, endIndex);
				}
				else
				{
					// invalid element
					return null;
				}
				// Drops the closing bracket and any spaces so the loop sees the next '[' or ends.
				remainingString = remainingString.TrimStart(endTrimChars);
			}

			return (int[])elements.ToArray(typeof(int)); 
		}

		public static string GetArrayBoundsDisplayString(LVParameter parameter, ITranslator translator)
		{
			int[] paramBounds = null;
			string descriptionString = translator.Translate("BOUNDS_DESCRIPTION", "OBJECT TYPES");

			int dimensions = parameter.ArrayDimensions;
			bool default1D = parameter.UseDefaultValue;

			if (!default1D)
			{
				int elements = parameter.Elements.Count;
				if (elements > 0)
				{
					// The index string of the last element holds the highest index in each
					// dimension, so each bound is a last index, not a count.
					paramBounds = GetArrayBounds(parameter.GetArrayIndexString(elements - 1));
				}
				else
				{
					// use the expected ND element array string
					string elementArrayString = "";
					// With no elements, every dimension reads as empty: two dimensions give
					// "[][]", which parses to {-1, -1} and shows the empty-index text. With zero
					// dimensions the string is "", GetArrayBounds returns null, and the method
					// returns an empty string.
					for (int k = 0; k < dimensions; k++)
					{
						elementArrayString += "[]";
					}
					paramBounds = GetArrayBounds(elementArrayString);
				}

				if (paramBounds == null)
					return string.Empty;
			}

			// Build N-1 Dim parts
			int i;
			// Each pass replaces every %1, %2 and %3 in the text. Later dimensions only get their
			// own markers if the inserted multi-dimension text brings new ones, so the template
			// text must keep that shape.
			for (i = 0; i < dimensions - 1; i++)
			{
				descriptionString = descriptionString.Replace("%1", translator.Translate("MULTI_DIMENSION_DESCRIPTION", "OBJECT TYPES"));
				descriptionString = descriptionString.Replace("%2", "0");

				int lastElementIndex;
				// A default size of 3 gives last index 2. A size of 0 gives -1, which shows the
				// empty-index text.
				if (default1D)
					lastElementIndex = parameter.GetDefaultArrayDimensionSize(i) - 1;
				else
					lastElementIndex = paramBounds[i];

				if (lastElementIndex < 0)
					descriptionString = descriptionString.Replace("%3", translator.Translate("EMPTY_INDEX", "OBJECT TYPES"));
				else
					descriptionString = descriptionString.Replace("%3", MiscUtil.IntToString(lastElementIndex, true));
			}

			// Build last Dim part
			descriptionString = descriptionString.Replace("%1", translator.Translate("SINGLE_DIMENSION_DESCRIPTION", "OBJECT TYPES"));
			descriptionString = descriptionString.Replace("%2", "0");
			// After the loop, i equals dimensions - 1 and selects the last dimension.
			int lastIndex;
			if (default1D)
				lastIndex = parameter.GetDefaultArrayDimensionSize(i) - 1;
			else
				lastIndex = paramBounds[i];

			if (lastIndex < 0)
				descriptionString = descriptionString.Replace("%3", translator.Translate("EMPTY_INDEX", "OBJECT TYPES"));
			else
				descriptionString = descriptionString.Replace("%3", MiscUtil.IntToString(lastIndex, true));

			return descriptionString;
		}
}
}
