using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// The designer cannot create an abstract type. This provider describes the class as a
	/// SeqEditUserControl, so derived panels can still open in the designer.
	/// </summary>
	[System.ComponentModel.TypeDescriptionProvider(typeof(AbstractControlDescriptionProvider<SweepParametersControl, SeqEditUserControl>))]
	public abstract class SweepParametersControl : SeqEditUserControl
	{
		#region Constants

		/// <summary>
		/// The property name to access the list of parameters.
		/// </summary>
		public const string Parameters_LookupString = "Parameters";

		/// <summary>
		/// The property name to access if we are creating a DAQmx session.
		/// </summary>
		public const string Parameters_NumberOfIOSessions = "NumberOfIOSessions";

		/// <summary>
		/// The property name to access the array of enabled test vectors.
		/// </summary>
		public const string ParameterEnabledTestVectors_LookupString = "EnabledTestVectors";

		/// <summary>
		/// These text tokens stand for infinite sweep bounds. Any code that reads or writes those
		/// bounds must use exactly these spellings.
		/// </summary>
		public const string PositiveInf = "INF";
		public const string NegativeInf = "-INF";

		/// <summary>
		/// The property name to access the specification string
		/// </summary>
		public const string ParameterSpecification_LookupString = "Specification";

		/// <summary>
		/// The property name to access the specification data type.
		/// </summary>
		public const string ParameterSpecificationDataType_LookupString = "SpecificationDataType";
		/// <summary>
		/// This is the attribute name looked up on the specification data type property. It must
		/// match the name stored in the type definition.
		/// </summary>
		public const string ParameterSpecificationDataType_EnumTypeHolderAttributeName = "NI_EnumTypeHolder";

		/// <summary>
		/// The property name to get the location data.
		/// </summary>
		public const string ParameterLocation_LookupString = "Location";

		/// <summary>
		/// The property name to get the ExpressionSettings, a sub property of a parameter.
		/// </summary>
		public const string ParameterExpressionSettings_LookupString = "ExpressionSettings";

		/// <summary>
		/// The property name to get the ValueExpr, a sub property of a parameter.
		/// </summary>
		public const string ParamExprSettings_ValueExpr_LookupString = "ExpressionSettings.ValueExpr";

		/// <summary>
		/// The property name to get the SessionSettings, a sub property of the 
		/// DAQmx parameter.
		/// </summary>
		public const string ParameterSessionSettings_LookupString = "SessionSettings";

		/// <summary>
		/// The property name to get the Sweep Level, a sub property of the
		/// DAQmx parameter.
		/// </summary>
		public const string ParameterLevel_LookupString = "Level";

		/// <summary>
		/// The property name to get the enabled bit of the parameter.
		/// </summary>
		public const string ParameterEnabled_LookupString = "Enabled";

		/// <summary>
		/// The property name to get the ParameterStrategy, a sub property
		/// of the DAQmx parameter.
		/// </summary>
		public const string ParameterStrategy_LookupString = "ParameterStrategy";

		/// <summary>
		/// The property name to get the StrategyType, a sub property of the
		/// ParameterStrategy property.
		/// </summary>
		public const string ParameterStrategyType_LookupString = "StrategyType";

		/// <summary>
		/// The property name to the the value of the NumericFormat field.
		/// </summary>
		public const string ParameterNumericFormat_LookupString = "NumericFormat";

		/// <summary>
		/// The property name to the the start expression.
		/// </summary>
		public const string ParameterStartExpr_LookupString = "StartExpr";

		/// <summary>
		/// The property name to the the stop expression.
		/// </summary>
		public const string ParameterStopExpr_LookupString = "StopExpr";

		/// <summary>
		/// The property name to the the step expression.
		/// </summary>
		public const string ParameterStepExpr_LookupString = "StepExpr";

		/// <summary>
		/// The property name to the the step operation.
		/// </summary>
		public const string ParameterStepOperation_LookupString = "ParameterStepOperation";

		/// <summary>
		/// The property name to get the SweepPointsExpr, a sub property of a pattern parm.
		/// </summary>
		public const string ParameterSweepPoints_LookupString = "SweepPointsExpr";

		/// <summary>
		/// The property name to get the ConstantExpr, a sub property of a pattern parm.
		/// </summary>
		public const string ParameterConstantExpr_LookupString = "ConstantExpr";

		/// <summary>
		/// The property name to get the ArrayExpr, a sub property of an array input params.
		/// </summary>
		public const string ParameterArrayExpr_LookupString = "ArrayExpr";

		/// <summary>
		/// The property name to the the input field expression.
		/// </summary>
		public const string ParameterInputFieldExpr_LookupString = "InputFieldExpr";

		/// <summary>
		/// The property name to get the logging enabled bit of the parameter.
		/// </summary>
		public const string ParameterLog_LookupString = "Log";

		/// <summary>
		/// The property name to get the channel, a sub property of the
		/// DAQmx Session parameter.
		/// </summary>
		public const string ParamSessionSettings_Channel_LookupString = "SessionSettings.Channel";
		
		/// <summary>
		/// The property name to get the attribute, a sub property of the
		/// DAQmx Session parameter.
		/// </summary>
		public const string ParamSessionSettings_Attribute_LookupString = "SessionSettings.Attribute";

		/// <summary>
		/// The property name to get the variable, a sub property of the
		/// DAQmx Session parameter.
		/// </summary>
		public const string ParamSessionSettings_Variable_LookupString = "SessionSettings.ExportVariable";

		/// <summary>
		/// The property name to get the attribute index, a sub property of the
		/// DAQmx Session parameter.
		/// </summary>
		public const string ParamSessionSettings_AttributeIndex_LookupString = "SessionSettings.AttributeIndex";

		/// <summary>
		/// The property name to get the session, a sub property of the
		/// DAQmx Session parameter.
		/// </summary>
		public const string ParamSessionSettings_Value_LookupString = "SessionSettings.SessionVariable";

		/// <summary>
		/// The property name to get the attribute value, a sub property of the
		/// DAQmx Session parameter.
		/// </summary>
		public const string ParamSessionSettings_AttributeValue_LookupString = "SessionSettings.AttributeValue";
		#endregion

		#region overridden abstract methods
		/// <summary>
		/// Each sweep step panel supplies its own iteration summary, session handling and
		/// configuration control. This base only declares what every derived panel must provide.
		/// </summary>
		internal abstract string GetTotalIterationsText();
		/// <summary>
		/// Derived panels return the session manager their sweep uses. The base expects one to
		/// exist whenever sessions are involved.
		/// </summary>
		internal abstract SessionManager SweepSessionManager { get; }
		/// <summary>
		/// This reports whether the given property source is a session parameter rather than a
		/// plain one. Derived panels decide that from their own step layout.
		/// </summary>
		internal abstract bool IsSession(IPropertySource propertySource);
		internal abstract SweepParameterConfigurationControl SweepParameterConfigurationControl { get; }
		/// <summary>
		/// Unlike IsSession, this asks whether a usable session is actually present on the property
		/// source, not just whether the parameter is of session kind.
		/// </summary>
		internal abstract bool IsValidSessionPresent(IPropertySource propertySource);
		#endregion

		/// <summary>
		/// rStringCategory goes straight to the base, as StreamLoopUserControl does with its own
		/// category name.
		/// </summary>
		public SweepParametersControl(string rStringCategory) : base(rStringCategory)
		{
		}

		#region Shared Parameter type flags

		/// <summary>
		/// Defines the supported types of sweep parameters
		/// </summary>
		internal static int SupportedParamterTypeFlags
		{
			// One fixed value is shared by every derived panel. Changing it changes the supported
			// parameter types for all sweep steps at once, not for one step type.
			get
			{
				return 131079;
			}
		}

		/// <summary>
		/// The numeric representations a sweep parameter takes: double, signed and unsigned 64-bit integers.
		/// </summary>
		internal static PropertyRepresentations[] SupportedParameterRepresentations
		{
			get
			{
				return new PropertyRepresentations[] { PropertyRepresentations.PropType_Number64, PropertyRepresentations.PropType_Int64, PropertyRepresentations.PropType_UInt64 };
			}
		}
		#endregion

	}
}
