namespace NationalInstruments.TestStand.SeqEdit.Support
{
	using System.Resources;

	using NationalInstruments.TestStand.Interop.API;


//==================================================================================================
// PythonModuleClassInstanceLocationExprPropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.PythonModule.ClassInstanceLocationExpr"/> property of a Python module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.PythonModule.ClassInstanceLocationExpr"/>
public class PythonModuleClassInstanceLocationExprPropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// PythonModuleClassInstanceLocationExprPropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public PythonModuleClassInstanceLocationExprPropertySpecifier() : base("TS.SData.PythonCall.ClassInstanceLocation")
{
}


public virtual object GetValue(object stepObject)
{
	// The lookup string ends in ClassInstanceLocation, while the API property read here is
	// ClassInstanceLocationExpr.
	return GetPythonModule(stepObject).ClassInstanceLocationExpr;
}


public virtual object GetDefaultValue(object stepObject)
{
	// The default comes from the type definition of the Python module, not from the step instance.
	return GetPythonModuleType(stepObject).ClassInstanceLocationExpr;
}


public virtual void SetValue(object stepObject, object newValue)
{
	// newValue must be a string or null; any other type throws InvalidCastException.
	GetPythonModule(stepObject).ClassInstanceLocationExpr = (string)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


public virtual object GetStateForUndo(object stepObject)
{
	// Only the expression string is captured, so undo restores this field alone.
	return GetValue(stepObject);
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// Undo goes back through SetValue with the saved string.
	SetValue(stepObject, stateObject);
}
}


//==================================================================================================
// PythonModuleClassNamePropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.PythonModule.ClassName"/> property of a Python module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.PythonModule.ClassName"/>
public class PythonModuleClassNamePropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// PythonModuleClassNamePropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public PythonModuleClassNamePropertySpecifier() : base("TS.SData.PythonCall.ClassName")
{
}


public virtual object GetValue(object stepObject)
{
	// The value comes from the step's own Python module instance.
	return GetPythonModule(stepObject).ClassName;
}


public virtual object GetDefaultValue(object stepObject)
{
	// The default comes from the type definition of the Python module.
	return GetPythonModuleType(stepObject).ClassName;
}


public virtual void SetValue(object stepObject, object newValue)
{
	// newValue must be a string or null; any other type throws InvalidCastException.
	GetPythonModule(stepObject).ClassName = (string)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


public virtual object GetStateForUndo(object stepObject)
{
	// Only the class name string is captured, so undo restores this field alone.
	return GetValue(stepObject);
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// Undo goes back through SetValue with the saved string.
	SetValue(stepObject, stateObject);
}
}

}
