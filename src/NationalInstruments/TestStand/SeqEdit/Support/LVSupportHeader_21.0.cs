namespace NationalInstruments.TestStand.SeqEdit.Support
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;
	using NationalInstruments;
	using NationalInstruments.TestStand.Interop.API;
	using NationalInstruments.TestStand.Interop.UI;
	using NationalInstruments.TestStand.Interop.AdapterAPI;
	using NationalInstruments.TestStand.Interop.Controls;
	using NationalInstruments.TestStand.Interop.Controls.AxControls;
	using NationalInstruments.TestStand.Interop.UI.AxControls;
	using NationalInstruments.TestStand.TSUtils;

    //==============================================================================
    // StepSwitchExecEnabledPropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepSwitchExecEnabledPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepSwitchExecEnabledPropertySpecifier () : base ( "TS.SwitchEnabled" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).SwitchExecEnabled;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			// The default comes from the step type rather than the step, so a step's edited value
			// can be compared with its type's value.
			return GetStepType (stepObject).SwitchExecEnabled;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// The cast throws InvalidCastException unless newValue is a boxed bool. Null also
			// throws, because it cannot be unboxed to bool.
			GetStep (stepObject).SwitchExecEnabled = (bool)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			// The undo state is the current value itself, a boxed bool. RestoreStateForUndo passes
			// it straight back to SetValue.
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepSwitchExecMulticonnectModePropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepSwitchExecMulticonnectModePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepSwitchExecMulticonnectModePropertySpecifier () : base ( "TS.MulticonnectMode" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).SwitchExecMulticonnectMode;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).SwitchExecMulticonnectMode;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// newValue must be a boxed SwitchExecMulticonnectModes value or its underlying integer
			// type. Any other boxed type throws when the cast unboxes it.
			GetStep (stepObject).SwitchExecMulticonnectMode = (NationalInstruments.TestStand.Interop.API.SwitchExecMulticonnectModes)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepSwitchExecOperationOrderPropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepSwitchExecOperationOrderPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepSwitchExecOperationOrderPropertySpecifier () : base ( "TS.OperationOrder" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).SwitchExecOperationOrder;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).SwitchExecOperationOrder;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// The unboxing cast needs the exact enum or its underlying integer type.
			GetStep (stepObject).SwitchExecOperationOrder = (NationalInstruments.TestStand.Interop.API.SwitchExecOperationOrders)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepSwitchExecOperationPropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepSwitchExecOperationPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepSwitchExecOperationPropertySpecifier () : base ( "TS.SwitchOperation" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).SwitchExecOperation;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).SwitchExecOperation;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// The unboxing cast needs the exact enum or its underlying integer type.
			GetStep (stepObject).SwitchExecOperation = (NationalInstruments.TestStand.Interop.API.SwitchExecOperations)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepSwitchExecRoutesToConnectPropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepSwitchExecRoutesToConnectPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepSwitchExecRoutesToConnectPropertySpecifier () : base ( "TS.RouteGroupConnect" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).SwitchExecRoutesToConnect;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).SwitchExecRoutesToConnect;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// A null string passes this cast unchanged. Any non-string object throws.
			GetStep (stepObject).SwitchExecRoutesToConnect = (string)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepSwitchExecRoutesToDisconnectPropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepSwitchExecRoutesToDisconnectPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepSwitchExecRoutesToDisconnectPropertySpecifier () : base ( "TS.RouteGroupDisconnect" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).SwitchExecRoutesToDisconnect;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).SwitchExecRoutesToDisconnect;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// A null string passes this cast unchanged. Any non-string object throws.
			GetStep (stepObject).SwitchExecRoutesToDisconnect = (string)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepSwitchExecVirtualDevicePropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepSwitchExecVirtualDevicePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepSwitchExecVirtualDevicePropertySpecifier () : base ( "TS.VirtualDeviceName" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).SwitchExecVirtualDevice;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).SwitchExecVirtualDevice;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// A null string passes this cast unchanged. Any non-string object throws.
			GetStep (stepObject).SwitchExecVirtualDevice = (string)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepSwitchExecWaitForDebouncePropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepSwitchExecWaitForDebouncePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepSwitchExecWaitForDebouncePropertySpecifier () : base ( "TS.WaitForDebounce" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).SwitchExecWaitForDebounce;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).SwitchExecWaitForDebounce;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// Only a boxed bool is accepted. Null or any other type throws.
			GetStep (stepObject).SwitchExecWaitForDebounce = (bool)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepUniqueStepIdPropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepUniqueStepIdPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepUniqueStepIdPropertySpecifier () : base (null)
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			// The base is constructed with a null lookup string because this value does not come
			// from a step-type property.
			return GetStep (stepObject).UniqueStepId;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			// no default value for this property
			return null;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// The unique step id can only be read. Callers must check IsEditable, which always
			// returns false here, before calling SetValue.
			throw new Exception ("The method or operation is not implemented.");
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			// this property is read only
			return false;
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			// Undo is not supported for the step id. Undo code must not record state for this
			// specifier.
			throw new Exception ("The method or operation is not implemented.");
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			// This throws for the same reason as GetStateForUndo, so it must never be reached
			// through undo.
			throw new Exception ("The method or operation is not implemented.");
		}
	}

    //==============================================================================
    // StepUseMutexPropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepUseMutexPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepUseMutexPropertySpecifier () : base ( "TS.UseMutex" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).UseMutex;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).UseMutex;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// Only a boxed bool is accepted. Null or any other type throws.
			GetStep (stepObject).UseMutex = (bool)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			// The undo snapshot is the boxed bool read now. Restoring writes it back through
			// SetValue.
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}

    //==============================================================================
    // StepWindowActivationPropertySpecifier
    /// <summary>
    /// Property Specifier
    /// </summary>
	public class StepWindowActivationPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public StepWindowActivationPropertySpecifier () : base ( "TS.WindowActivation" )
		{
		}

		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public virtual object GetValue ( object stepObject )
		{
			return GetStep (stepObject).WindowActivation;
		}

		/// <summary>
		/// </summary>
		public virtual object GetDefaultValue ( object stepObject )
		{
			return GetStepType (stepObject).WindowActivation;
		}

		/// <summary>
		/// </summary>
		public virtual void SetValue ( object stepObject, object newValue )
		{
			// newValue must be a boxed WindowActivationOptions value or its underlying integer
			// type.
			GetStep (stepObject).WindowActivation = (NationalInstruments.TestStand.Interop.API.WindowActivationOptions)newValue;
		}

		/// <summary>
		/// </summary>
		public virtual bool IsEditable ( object stepObject )
		{
			return IsPropertyEditable (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual object GetStateForUndo ( object stepObject )
		{
			return GetValue (stepObject);
		}

		/// <summary>
		/// </summary>
		public virtual void RestoreStateForUndo ( object stepObject, object stateObject )
		{
			SetValue (stepObject, stateObject);
		}
	}	//==============================================================================
	// LabVIEWParameterPropertySpecifier
	/// <summary>
	/// Property Specifier
	/// </summary>
	public class LabVIEWParameterPropertySpecifier : ParameterPropertySpecifier
	{
//---------------------------------------------------------------------
		// Constructors / Destructors / Dispose Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		public LabVIEWParameterPropertySpecifier(string propertyLookupString)
			: base (propertyLookupString)
		{
		}

		/// <summary>
		/// </summary>
		public LabVIEWParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
			: base (propertyLookupString,ignoreCase)
		{
		}

		/// <summary>
		/// </summary>
		public LabVIEWParameterPropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
			: base (propertyLookupString,false,extraLookupStrings)
		{
		}




		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		protected virtual LVParameter GetLabVIEWParameter(object paramObject)
		{
			// Any object that is not a LabVIEWParameter is treated as an element. If it is not a
			// LabVIEWParameterElement either, the "as" cast passes null to the wrapper.
			if ( paramObject is LabVIEWParameter )
				return new LVTopParameter(paramObject as LabVIEWParameter);
			else
				return new LVParameterElement(paramObject as LabVIEWParameterElement);
		}

		/// <summary>
		/// </summary>
		protected virtual LVParameter GetLabVIEWParameterType(object paramObject)
		{
			PropertyObject propObj = paramObject as PropertyObject;

			// The type definition is wrapped in the same way as the instance, so callers can
			// compare the current values with the type's values. If paramObject is not a
			// PropertyObject, propObj is null and this call throws.
			return GetLabVIEWParameter (propObj.GetTypeDefinition ());
		}		}

	//==============================================================================
	// LabVIEWParameterMethodSpecifier
	/// <summary>
	/// Method Specifier
	/// </summary>
	public class LabVIEWParameterMethodSpecifier : ParameterMethodSpecifier
	{
		//---------------------------------------------------------------------
		// Instance Methods
		//---------------------------------------------------------------------

		/// <summary>
		/// </summary>
		protected virtual LVParameter GetLabVIEWParameter(object paramObject)
		{
			// The parameter is resolved through the base class first. After that, the same
			// top-level or element split is used as in the property specifier.
			PropertyObject param = (PropertyObject) GetParameter(paramObject);

			if ( param is LabVIEWParameter )
				return new LVTopParameter(param as LabVIEWParameter);
			else
				return new LVParameterElement(param as LabVIEWParameterElement);
		}
	}

    //==============================================================================
    // LVParameter
    /// <summary>
    /// Base abstract class for LabVIEWParameter and LabVIEWParameterElement
    /// It wraps LabVIEWParameter and LabVIEWParameterElement and provides the
    /// properties and methods needed to pass to the LabVIEW Parameter UI.
    /// </summary>
    public abstract class LVParameter
    {
        //--------------------------------------------------------------
        // LVParameter Public Read Only Properties
        //--------------------------------------------------------------
        /// <summary>
        /// The number of Array dimensions. May change as elements are added or subtracted.
        /// </summary>
        public abstract int ArrayDimensions{ get; }
        /// <summary>
        /// Parameter category
        /// </summary>
        public abstract LabVIEWParameterCategories Category{get;}
        /// <summary>
        /// The LabVIEW Default Value for a parameter or element.
        /// Generally not used for inputs since any given VI instance can have a different
        /// value from the parent Parameter. Inputs will not return a useful result.
        /// </summary>
        public abstract string DefaultValue{get;}
        /// <summary>
        /// Returns the current default size of the array, since it can change as we add or subtract
        /// elements. This is not necessarily the current actual full size of the array.
        /// </summary>
        public abstract int DefaultArraySize{ get; }
        /// <summary>
        /// Direction of this Parameter (input, output or inout)
        /// </summary>
        public abstract LabVIEWParameterDirections Direction{get;}
        /// <summary>
        /// List of defined values for an enumerated data type (only valid if Type == LabVIEWParameterTypes.LabVIEWTypeEnum)
        /// </summary>
        public abstract PropertyObject[] EnumValues{get;}
        /// <summary>
        /// Returns the display name of the parameter.
        /// </summary>
        public abstract string ParameterCaption { get; }
        /// <summary>
        /// Returns true if the VIs cluster element connector pane doesn't match the TypeDef.
        /// This is a warning to the user that something is wrong with their parameter mapping.
        /// </summary>
        public abstract bool PartiallySpecified { get; }
        /// <summary>
        /// If true the value of a string will be passed to LabVIEW as an unconverted string of bytes rather than
        /// assuming they are path or ascii strings and need to be converted to a LabVIEW String
        /// </summary>
        public abstract bool PassAsBinaryString { get; set; }
        /// <summary>
        /// The data type of a parameter (such as Boolean, Double, etc.)
        /// </summary>
        public abstract LabVIEWParameterTypes Type { get; }
        /// <summary>
        /// Display name of the data type (such as "Double Precision Floating Point Number" as opposed to "Double", etc.)
        /// </summary>
        public abstract string TypeDisplayString { get; }
        /// <summary>
        /// Cluster elements can be set to not use the specified value, either because there is a default value set inside
        /// the VI or because we are trying to pass null.
        /// </summary>
        public abstract bool UseDefaultValue { get; set; }
        /// <summary>
        /// Possible evaluation types for this parameter. Pass this enumeration to the ChooseValueTypeDialog class
        /// to limit what choices are available.
        /// </summary>
        public abstract EvaluationTypes ValidEvaluationTypes{get;}
        /// <summary>
        /// The expression string containing the actual value
        /// </summary>
        public abstract string ValueExpr  { get; set; }
        /// <summary>
        /// The minimum requirement on how this parameter must be used within the VI.
        /// Wires can be required (this a node-terminal) or not required. If they are not required the same
        /// parameter can be set up (in the UI) with both a value and a wire. In such cases the wire takes
        /// precedence over the value, but the last thing set in the UI is what is actually passed to LabVIEW.
        /// </summary>
        public abstract LabVIEWParameterWireRequirements WireRequirement { get; }
        /// <summary>
        /// The sub-elements of a cluster.
        /// There are three types of cluster elements - elements within typedefs, typedefs, and controls.
        /// </summary>
        public abstract LabVIEWParameterElements Elements{get;}
        /// <summary>
        /// Returns true if the parameter can have a default value
        /// </summary>
        public abstract bool CanHaveDefaultValue { get; }
        /// <summary>
        /// If the parameter type is complex this property returns the real part element of the parameter.
        /// </summary>
        public abstract LabVIEWParameterElement ComplexRealPartElement { get; }
        /// <summary>
        /// If the parameter type is complex this property returns the imaginary part element of the parameter.
        /// </summary>
        public abstract LabVIEWParameterElement ComplexImaginaryPartElement { get; }
        /// <summary>
        /// Returns true if the parameter is of an array type
        /// </summary>
        public abstract bool IsArray { get; }
        /// <summary>
        /// Top level parameter (type descriptor) is always true. Elements are false.
        /// </summary>
        public abstract bool IsTopLevelParameter { get; }

        //--------------------------------------------------------------
        // LVParameter Public Methods
        //--------------------------------------------------------------
        /// <summary>
        /// Gets the default dimension size for the the specified dimension of the array, where the first dimension is 0.
        /// </summary>
        public abstract int GetDefaultArrayDimensionSize(int dimension);

        /// <summary>
        /// Checks for a type mismatch if the LabVIEWParameter uses expression based mapping and the current mapping
        /// is an enumerated type that maps to a numeric type.
        /// </summary>
        /// <param name="sequenceContext"></param>
        /// <returns></returns>
        public abstract bool ExprClusterTypeMismatch(SequenceContext sequenceContext);
        
        /// <summary>
        /// Implementations may change the cluster's mapping as a side effect of checking it, not
        /// just report on it.
        /// </summary>
        public abstract bool UpdateClusterMapping(SequenceContext sequenceContext);

        /// <summary>
        /// Displays the create custom data type dialog
        /// </summary>
        /// <param name="sequenceContext">the sequenceContext in which to evaluate the new custom data type values</param>
        public abstract bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext);

        /// <summary>
        /// Creates the default array elements
        /// </summary>
        /// <returns>True if the elements were created successfully.</returns>
        public abstract bool CreateDefaultArrayElements();

        /// <summary>
        /// Deletes any created array elements
        /// </summary>
        /// <returns>True if some elements were deleted, false if nothing happened.</returns>
        public abstract bool DeleteArrayElements();

        /// <summary>
        /// Deletes any created array elements that aren't being used.
        /// </summary>
        /// <returns>True if some elements were deleted, false if nothing happened.</returns>
        public abstract bool DeleteUnusedArrayElements();

        /// <summary>
        /// Deletes a single array element at the specified index. Works whether the index is within
        /// the default or the created set of array elements.
        /// </summary>
        /// <param name="index">The index of the array element to be deleted.</param>
        public abstract void DeleteArrayElement(int index);

        /// <summary>
        /// Inserts a single array element at the specified index. If the index is equal to 
        /// ParameterSettings.ArrayElements.Count, it just appends an array element at the end.
        /// </summary>
        /// <param name="index">The index of the array element to be added.</param>
        public abstract void InsertArrayElement(int index);

        /// <summary>
        /// Gets the array index formatted properly for this particular array and dimension.
        /// </summary>
        /// <returns>The array index.</returns>
        public abstract string GetArrayIndexString(int index);

        /// <summary>
        /// Checks if this element or any of its ancestors are array type parameters, and if so
        /// if the use default flag is set to true for one of those array type ancestors.
        /// </summary>
        public abstract bool UsingDefaultValueForWholeArray(out string parentArrayName);

        /// <summary>
        /// Returns whether the parameter mapping specified for the "top level" parameter is valid.
        /// </summary>
        /// <param name="reasonNotValid">if the mapping is not valid, a string that describes why not.</param>
        /// <returns>True if the mapping is valid; otherwise; false.</returns>
        public abstract bool IsParameterMappingValid(out string reasonNotValid);

        /// <summary>
        /// Returns true if this parameter specifies UseDefaultValue = True. This has no effect
        /// for adapter arguments (the usual place a parameter tree is used).
        /// </summary>
        public abstract bool IsNodeUsingDefault();

        /// <summary>
        /// Returns a the embedded parameter data behind the LVParameter interface.
        /// </summary>
        /// <returns>The IPropertyObject interface to the parameter data.</returns>
        public abstract PropertyObject AsPropertyObject();
        /// <summary>
        /// Every implementation must return the underlying top-level LabVIEWParameter object.
        /// </summary>
        public abstract LabVIEWParameter GetParameter();

        //--------------------------------------------------------------
        // LVParameter Protected Methods and Properties
        //--------------------------------------------------------------

        /// <summary>
        /// Is the category passed in an array? Does not actually evaluate the array type, only
        /// the category.
        /// </summary>
        protected bool IsArrayParameter(LabVIEWParameterCategories category)
        {
            // This checks only the category. The element type inside the array is not evaluated.
            return category == LabVIEWParameterCategories.LabVIEW1DArray ||
                category == LabVIEWParameterCategories.LabVIEW1DArrayElement ||
                category == LabVIEWParameterCategories.LabVIEW2DArray ||
                category == LabVIEWParameterCategories.LabVIEW2DArrayElement ||
                category == LabVIEWParameterCategories.LabVIEW3DArray ||
                category == LabVIEWParameterCategories.LabVIEW3DArrayElement ||
                category == LabVIEWParameterCategories.LabVIEW4DArray ||
                category == LabVIEWParameterCategories.LabVIEW4DArrayElement ||
                category == LabVIEWParameterCategories.LabVIEW5DArray;
        }

        /// <summary>
        /// Recursively delete any unused array elements.
        /// </summary>
        /// <returns>True if some elements were deleted, false if nothing happened.</returns>
        private bool DeleteUnusedArrayElements(LabVIEWParameterElement parameter)
        {
            // This stays false unless at least one nested delete reports that it removed
            // something. It is the value returned to the caller.
            bool somethingDeleted = false;

            // So we can't just use the UsingDefaultValue flag on these parameters
            // to tell that we are deleting them. We need to check to see if any of our 
            // ancestors are array elements.
            LabVIEWParameterElements elements = parameter.Elements;
            // The count is read once before the loop. The deletions only touch the children of
            // each element, not this collection.
            for (int i = 0, n = elements.Count; i < n; i++)
            {
                LabVIEWParameterElement parameterElement = elements[i];
                LabVIEWParameterCategories elementCategory = parameterElement.Category;

                // An array element that uses its default value gets all of its created elements
                // removed. Its children are not visited, because the whole subtree is discarded.
                if (IsArrayParameter(elementCategory)
                    && parameterElement.UseDefaultValue)
                {
                    // The call comes before "|| somethingDeleted" so it always runs. With the
                    // operands swapped, short-circuiting would skip deletions once something had
                    // already been deleted.
                    somethingDeleted = parameterElement.DeleteArrayElements() || somethingDeleted;
                }
                else if (elementCategory == LabVIEWParameterCategories.LabVIEWCluster ||
                    elementCategory == LabVIEWParameterCategories.LabVIEW1DArray)
                {
                    // Clusters and 1D arrays are walked recursively because their children can be
                    // arrays that have their own default-value flag. As above, the recursive call
                    // comes first so it is never skipped.
                    somethingDeleted = DeleteUnusedArrayElements(parameterElement) || somethingDeleted;
                }
            }

            return somethingDeleted;
        }

        /// <summary>
        /// Recursively delete any unused array elements.
        /// </summary>
        /// <returns>True if some elements were deleted, false if nothing happened.</returns>
        protected bool DeleteUnusedArrayElements(LabVIEWParameter parameter)
        {
            bool somethingDeleted = false;
            LabVIEWParameterCategories category = parameter.Category;

            // So we can't just use the UsingDefaultValue flag on these parameters
            // to tell that we are deleting them. We need to check to see if any of our 
            // ancestors are array elements.
            if (IsArrayParameter(category) && parameter.UseDefaultValue)
            {
                // The top-level parameter is handled first. Its children are still visited below
                // even when its own array elements were deleted here.
                somethingDeleted = parameter.DeleteArrayElements();
            }

            // Only clusters and 1D arrays are looked into. Other categories have no children worth
            // checking for unused array elements.
            if (category == LabVIEWParameterCategories.LabVIEWCluster ||
                category == LabVIEWParameterCategories.LabVIEW1DArray)
            {
                LabVIEWParameterElements elements = parameter.Elements;
                for (int i = 0, n = elements.Count; i < n; i++)
                {
                    LabVIEWParameterElement parameterElement = elements[i];
                    // This reuses the local variable that held the parent's category. It holds the
                    // current child's category from this point on.
                    category = parameterElement.Category;

                    if (IsArrayParameter(category) && parameterElement.UseDefaultValue)
                    {
                        // The deleting call comes before "||" so every qualifying child is
                        // processed, whatever earlier children returned.
                        somethingDeleted = parameterElement.DeleteArrayElements() || somethingDeleted;
                    }
                    else if (category == LabVIEWParameterCategories.LabVIEWCluster ||
                        category == LabVIEWParameterCategories.LabVIEW1DArray)
                    {
                        // This hands off to the private overload, which keeps walking nested
                        // clusters and arrays below this level.
                        somethingDeleted = DeleteUnusedArrayElements(parameterElement) || somethingDeleted;
                    }
                }
            }

            return somethingDeleted;
        }

    }


    //==============================================================================
    // LVTopParameter
    /// <summary>
    /// Wraps the LabVIEWParameter class. Is essentially the same as LVParameterElement,
    /// which wraps LabVIEWParameterElement, except this wraps the top-level Parameters
    /// </summary>
    public class LVTopParameter : LVParameter
    {
        /// <summary>
        /// This is set once in the constructor and never reassigned. Every member forwards to it.
        /// </summary>
        LabVIEWParameter _parameter;

        /// <summary>
        /// Constructor. Takes a LabVIEWParameter as its argument.
        /// </summary>
        /// <param name="parameter">The parameter to wrap</param>
		public LVTopParameter( LabVIEWParameter parameter ) => this._parameter = parameter;

        //--------------------------------------------------------------
        // LVTopParameter Public Read Only Properties
        //--------------------------------------------------------------
        /// <summary>
        /// Returns the display name of the parameter.
        /// </summary>
        public override string ParameterCaption =>
				this._parameter.ParameterCaption;

        /// <summary>
        /// The number of Array dimensions. May change as elements are added or subtracted.
        /// </summary>
        public override int ArrayDimensions => this._parameter.ArrayDimensions;

		/// <summary>
        /// Parameter category
        /// </summary>
        public override LabVIEWParameterCategories Category =>
			this._parameter.Category;

        /// <summary>
        /// The LabVIEW Default Value for a parameter. 
        /// Generally not used for inputs since any given VI instance can have a different
        /// value from the parent Parameter. Inputs will not return a useful result.
        /// </summary>
        public override string DefaultValue =>
				this._parameter.DefaultValue;

        /// <summary>
        /// If the parameter is an array type, returns the current default size of the array
        /// at the time of this call. This value is based on the dimensions of inputs that are
        /// arrays, so may be inaccurate if the VI controls are changed while this panel is open.
        /// </summary>
        public override int DefaultArraySize
        {
            get
            {
                int arraySize = 0;
                // The default size is the product of all dimension sizes. For example, a 2D array
                // with default sizes 3 and 4 gives 12. Zero dimensions gives 0, and any dimension
                // of size 0 makes the product 0.
                for (int i=0  , n = this._parameter.ArrayDimensions; i < n; i++)
                {
                    int dimSize = this._parameter.GetDefaultArrayDimensionSize(i);
                    // The first dimension seeds the product. Starting from the initial 0 and
                    // multiplying would always give 0.
                    if (i == 0)
                        arraySize = dimSize;
                    else
                        arraySize = arraySize * dimSize;
                }
                return arraySize;
            }
        }

		/// <summary>
        /// Direction of this Parameter (input, output or inout)
        /// </summary>
        public override LabVIEWParameterDirections Direction =>
			this._parameter.Direction;

		/// <summary>
        /// List of defined values for an enumerated data type (only valid if Type == LabVIEWParameterTypes.LabVIEWTypeEnum)
        /// </summary>
        public override PropertyObject[] EnumValues =>
				this._parameter.GetEnumValues();

        /// <summary>
        /// Returns true if the VIs cluster element connector pane doesn't match the TypeDef
        /// This is a warning to the user that something is wrong with their parameter mapping
        /// </summary>
        public override bool PartiallySpecified =>
				this._parameter.PartiallySpecified;

        /// <summary>
        /// If true the value of a string will be passed to LabVIEW as an unconverted string of bytes rather than
        /// assuming they are path or ascii strings and need to be converted to a LabVIEW String
        /// </summary>
        public override bool PassAsBinaryString
        {
            // Reads and writes go straight to the wrapped parameter. The wrapper caches nothing.
            get => this._parameter.PassAsBinaryString;
			set => this._parameter.PassAsBinaryString = value;
		}

		/// <summary>
        /// The data type of a parameter (such as Boolean, Double, etc.)
        /// </summary>
        public override LabVIEWParameterTypes Type =>
			this._parameter.Type;

		/// <summary>
        /// Display name of the data type (such as "Double Precision Floating Point Number" as opposed to "Double", etc.)
        /// </summary>
        public override string TypeDisplayString =>
			this._parameter.TypeDisplayString;

		/// <summary>
        /// Cluster elements can be set to not use the specified value, either because there is a default value set inside 
        /// the VI or because we are trying to pass null.
        /// </summary>
        public override bool UseDefaultValue
        {
            // Changing this on an array parameter decides whether DeleteUnusedArrayElements
            // removes its created elements.
            get => this._parameter.UseDefaultValue;
			set => this._parameter.UseDefaultValue = value;
		}

		/// <summary>
        /// Possible evaluation types for this parameter. Pass this enumeration to the ChooseValueTypeDialog class
        /// to limit what choices are available.
        /// </summary>
        public override EvaluationTypes ValidEvaluationTypes =>
			this._parameter.ValidEvaluationTypes;

		/// <summary>
        /// The expression string containing the actual value
        /// </summary>
        public override string ValueExpr
        {
            get => this._parameter.ValueExpr;
			set => this._parameter.ValueExpr = value;
		}

		/// <summary>
        /// The minimum requirement on how this parameter must be used within the VI. 
        /// Wires can be required (this a node-terminal) or not required. If they are not required the same
        /// parameter can be set up (in the UI) with both a value and a wire. In such cases the wire takes
        /// precedence over the value, but the last thing set in the UI is what is actually passed to LabVIEW.
        /// </summary>
        public override LabVIEWParameterWireRequirements WireRequirement =>
			this._parameter.WireRequirement;

		/// <summary>
        /// Returns the tree structure of the parameter ( not the expression which is ValueExpr). Gives access
        /// to sub-elements of Complex or Clusters, for example.
        /// </summary>
        public override LabVIEWParameterElements Elements =>
				this._parameter.Elements;

		/// <summary>
        /// Returns true if the parameter can have a default value
        /// </summary>
        public override bool CanHaveDefaultValue
        {
            get
            {
                // you can have a default value if:
                // 1) it's an input parameter
                // 2) it doesn't have to have a wire
                bool bInput =	this._parameter.Direction == LabVIEWParameterDirections.LabVIEWParamInput;
                // The result depends on both Direction and WireRequirement. Output and in/out
                // parameters always return false.
                bool bIsWireOptional = this._parameter.WireRequirement == LabVIEWParameterWireRequirements.LabVIEWIsWireOptional;
                return bInput && bIsWireOptional;
            }
        }

        /// <summary>
        /// If the parameter type of complex this property returns the real part element of the parameter
        /// </summary>
        public override LabVIEWParameterElement ComplexRealPartElement =>
				this._parameter.ComplexRealPartElement;

		/// <summary>
        /// If the parameter type is complex this property returns the imaginary part element of the parameter
        /// </summary>
        public override LabVIEWParameterElement ComplexImaginaryPartElement => 
				this._parameter.ComplexImaginaryPartElement;

		/// <summary>
        /// Returns true if the parameter is of an array type
        /// </summary>
        public override bool IsArray =>
			this.IsArrayParameter( this._parameter.Category );

        /// <summary>
        /// Top level parameter (type descriptor) is always true. Elements are false.
        /// </summary>
        public override bool IsTopLevelParameter => true;

		//--------------------------------------------------------------
        // LVTopParameter Public Methods
        //--------------------------------------------------------------
        /// <summary>
        /// Returns true if the parameter is an array that uses its default value as a whole.
        /// </summary>
        public override bool UsingDefaultValueForWholeArray(out string parentArrayName)
        {
            // Only a top-level array that uses its own default value counts here. Top-level
            // parameters have no ancestors to check.
            bool usingDefault = IsArray && this.UseDefaultValue;
            // The caption is always written out, even when the method returns false, because an
            // out parameter must be assigned.
            parentArrayName = this.ParameterCaption;
            return usingDefault;
        }

        /// <summary>
        /// Returns whether the parameter mapping specified for the "top level" parameter is valid. It does
        /// so by calling the LabVIEWParameterSimple.IsParameterMappingValid with the unnamed
        /// parser.
        /// </summary>
        /// <param name="reasonNotValid">if the mapping is not valid, a string that describes why not.</param>
        /// <returns>True if the mapping is valid; otherwise; false.</returns>
        public override bool IsParameterMappingValid(out string reasonNotValid)
        {
            return this._parameter.IsParameterMappingValid(out reasonNotValid);
        }

        /// <summary>
        /// Returns true if the UseDefaultValue flag has been set for the parameter. No effect for other types of parameters.
        /// </summary>
        public override bool IsNodeUsingDefault()
        {
            return this._parameter.IsNodeUsingDefault;
        }

        /// <summary>
        /// Gets the default dimension size for the the specified dimension of the array, where the first dimension is 0.
        /// </summary>
        public override int GetDefaultArrayDimensionSize(int dimension)
        {
            return this._parameter.GetDefaultArrayDimensionSize(dimension);
        }

        /// <summary>
        /// Checks for a type mismatch if the LabVIEWParameter uses expression based mapping and the current mapping
        /// is an enumerated type that maps to a numeric type.
        /// </summary>
        /// <param name="sequenceContext"></param>
        /// <returns></returns>
        public override bool ExprClusterTypeMismatch(SequenceContext sequenceContext)
        {
            return this._parameter.ExprClusterTypeMismatch(sequenceContext);
        }

        /// <summary>
        /// This method checks to see if the expression is an enumerated type being assigned to an expression mapped
        /// cluster, and if it is it will update the mapping of that cluster to try and match. This is useful as a convenience 
        /// but might come as a surprising change to the user.
        /// </summary>
        /// <param name="sequenceContext"></param>
        /// <returns></returns>
        public override bool UpdateClusterMapping(SequenceContext sequenceContext)
        {
            return this._parameter.UpdateClusterMapping(sequenceContext);
        }

        /// <summary>
        /// Displays the create custom data type dialog
        /// </summary>
        /// <param name="sequenceContext">the sequenceContext in which to evaluate the new custom data type values</param>
        public override bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext)
        {
            return this._parameter.DisplayCreateCustomDataTypeDialog(sequenceContext);
        }

        /// <summary>
        /// Creates the default array elements
        /// </summary>
        /// <returns>True if the elements were created successfully.</returns>
        public override bool CreateDefaultArrayElements()
        {
            return this._parameter.CreateDefaultArrayElements();
        }

        /// <summary>
        /// Deletes any created array elements
        /// </summary>
        /// <returns>True if some elements were deleted, false if nothing happened.</returns>
        public override bool DeleteArrayElements()
        {
            return this._parameter.DeleteArrayElements();
        }

        /// <summary>
        /// Deletes any created array elements that aren't being used.
        /// </summary>
        /// <returns>True if some elements were deleted, false if nothing happened.</returns>
        public override bool DeleteUnusedArrayElements()
        {
            return DeleteUnusedArrayElements(this._parameter);
        }

        /// <summary>
        /// Deletes a single array element at the specified index. 
        /// </summary>
        /// <param name="index">The index of the array element to be deleted.</param>
        public override void DeleteArrayElement(int index)
        {
            // Running this within its own thread resolves crashes that are apparently caused by SendMessaqe calls made from a
            // readonly thread to the STA threads responsible for the user interface
            if (index < this._parameter.Elements.Count)
            {
                // The deletion runs on a separate thread that is joined at once, so the caller
                // still blocks until it finishes. The existing comment above gives the reason:
                // calling straight from a read-only thread caused crashes in the UI.
                System.Threading.Thread thread = new System.Threading.Thread(new ParameterizedThreadStart(this.DeleteArrayElementInWorkerThread));
                // The index is passed boxed as an object because ParameterizedThreadStart only
                // accepts an object argument. The worker unboxes it back to int.
                thread.Start(index);
                // Join keeps the call synchronous. Callers can read Elements right after returning
                // and see the element already gone.
                thread.Join();
            }
        }

        private void DeleteArrayElementInWorkerThread(object index)
        {
            try
            {
                // Any exception here is thrown on the worker thread. If it were not caught, it
                // would end the process instead of reaching the caller of DeleteArrayElement.
                _parameter.DeleteArrayElement((int)index);
            }
            catch (Exception ex)
            {
                // The error is shown from inside the worker, so the caller never learns that the
                // delete failed. A new engine object is created only to display the message.
                MiscUtil.DisplayException((Engine)new EngineClass(), ex);
            }
        }

        /// <summary>
        /// Inserts a single array element at the specified index. If the index is equal to 
        /// ParameterSettings.ArrayElements.Count, it just appends an array element at the end.
        /// </summary>
        /// <param name="index">The index of the array element to be added.</param>
        public override void InsertArrayElement(int index)
        {
            this._parameter.InsertArrayElement(index);
        }

        /// <summary>
        /// Gets the array index formatted properly for this particular array and dimension.
        /// </summary>
        /// <returns>The array index.</returns>
        public override string GetArrayIndexString(int index)
        {
            // The second argument is fixed at 0, so the index is always formatted for the first
            // dimension.
            return this._parameter.GetArrayIndex(index,0);
        }

        /// <summary>
        /// This returns the wrapped parameter's own property-object view. It does not return this
        /// wrapper.
        /// </summary>
        public override PropertyObject AsPropertyObject()
        {
            // All LabVIEWParameter and LabVIEWParameterElement classes expose
            // the IPropertyObject interface necessary for the property browser.
            return this._parameter.AsPropertyObject();
        }

        /// <summary>
        /// This gives the wrapped LabVIEWParameter back unchanged, the same instance that was
        /// passed to the constructor.
        /// </summary>
        public override LabVIEWParameter GetParameter()
        {
            return this._parameter;
        }
    }
}
