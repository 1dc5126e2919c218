namespace NationalInstruments.TestStand.SeqEdit.Support
{
	using System;
	using System.Windows.Forms;
	using System.Resources;

	using NationalInstruments.TestStand.Interop.API;
	using NationalInstruments.TestStand.Interop.UI;
	using NationalInstruments.TestStand.Interop.UI.Support;
	using NationalInstruments.TestStand.Interop.Controls;


//==================================================================================================
// ModuleCollection Class
//==================================================================================================
/// <summary>
/// <para>Provides an easy way to gain acccess to specialized <see cref="IPropertyValueAccessor"/>, <see cref="IDataValueAccessor"/>, <see cref="IReferenceValueAccessor"/>, <see cref="ModifyingMethodInvoker"/>, and <see cref="NonModifyingMethodInvoker"/> objects that accept as a parameter sequence files or other objects that implement the <see cref="ISequenceFileAccessor"/> interface. This hides the complexity associated with directly accessing an <see cref="ISequenceFile"/>.</para>
/// </summary>
/// <seealso cref="Module"/>
/// <seealso cref="ModuleBase"/>
public class ModuleCollection : ModuleCollectionBase
{

//==================================================================================================
// ModuleCollection Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a <see cref="ModuleCollection"/> object based on the specified <see cref="StepCollectionBase"/> object.</para>
/// </summary>
/// <param name="stepCollection">
/// <para>The <see cref="StepCollectionBase"/> object.</para>
/// </param>
public ModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
{
}

/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="NationalInstruments.TestStand.Interop.API.Module.IsPrototypeIncompatible"/> property of a given module located in a parent sequence.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accesing <see cref="NationalInstruments.TestStand.Interop.API.Module.IsPrototypeIncompatible"/> properties.</para>
/// </value>
/// <seealso cref="IsPrototypeIncompatibleAccessor"/>
public static IPropertySpecifier IsPrototypeIncompatibleSpecifier
{
	// The instance is created on first use and shared by every ModuleCollection and its
	// subclasses.
	get
	{
		// The specifier is read-only; it reports IsPrototypeIncompatible and refuses writes.
		if (sIsPrototypeIncompatibleSpecifier == null)
		{
			sIsPrototypeIncompatibleSpecifier = new ModuleIsPrototypeIncompatiblePropertySpecifier();
		}
		return sIsPrototypeIncompatibleSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> object that provides an easy way for TestStand to get and set the <see cref="NationalInstruments.TestStand.Interop.API.Module.IsPrototypeIncompatible"/> property of all modules located in a parent sequence in a <see cref="ModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="NationalInstruments.TestStand.Interop.API.Module.IsPrototypeIncompatible"/> properties.</para>
/// </value>
/// <seealso cref="IsPrototypeIncompatibleSpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.API.Module.IsPrototypeIncompatible"/>
public virtual IPropertyValueAccessor IsPrototypeIncompatibleAccessor
{
	// Callers must check IsEditable before setting through this accessor, because the set throws.
	get
	{
		return GetPropertyAccessor(IsPrototypeIncompatibleSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="ModifyingMethodInvoker"/> object for the <see cref="NationalInstruments.TestStand.Interop.API.Module.EditCode"/> method for modules located in a parent sequence.</para>
/// </summary>
private static ModuleEditCodeMethodSpecifier EditCodeSpecifier
{
	// The specifier is private and created once; callers use EditCodeInvoker.
	get
	{
		if (sEditCodeSpecifier == null)
		{
			sEditCodeSpecifier = new ModuleEditCodeMethodSpecifier();
		}
		return sEditCodeSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="ModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="NationalInstruments.TestStand.Interop.API.Module.EditCode"/> method on modules located in a sequence file.</para>
/// </summary>
/// <value>
/// <para>The <see cref="ModifyingMethodInvoker"/> for invoking the <see cref="NationalInstruments.TestStand.Interop.API.Module.EditCode"/> method.</para>
/// </value>
/// <seealso cref="EditCodeSpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.API.Module.EditCode"/>
public virtual ModifyingMethodInvoker EditCodeInvoker
{
	get
	{
		// The invoker is a modifying invoker, because editing code can update the step, for
		// example its prototype.
		return GetModifyingMethodInvoker(EditCodeSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="ModifyingMethodInvoker"/> object for the <see cref="NationalInstruments.TestStand.Interop.API.Module.CreateCode"/> method for modules located in a parent sequence.</para>
/// </summary>
private static ModuleCreateCodeMethodSpecifier CreateCodeSpecifier
{
	// The specifier is private and created once; callers use CreateCodeInvoker.
	get
	{
		if (sCreateCodeSpecifier == null)
		{
			sCreateCodeSpecifier = new ModuleCreateCodeMethodSpecifier();
		}
		return sCreateCodeSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="ModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="NationalInstruments.TestStand.Interop.API.Module.CreateCode"/> method on modules located in a sequence file.</para>
/// </summary>
/// <value>
/// <para>The <see cref="ModifyingMethodInvoker"/> for invoking the <see cref="NationalInstruments.TestStand.Interop.API.Module.CreateCode"/> method.</para>
/// </value>
/// <seealso cref="CreateCodeSpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.API.Module.CreateCode"/>
public virtual ModifyingMethodInvoker CreateCodeInvoker
{
	get
	{
		// The invoker is a modifying invoker, because creating code writes into the step's module.
		return GetModifyingMethodInvoker(CreateCodeSpecifier);
	}
}



/// <summary>
/// <para>Gets the <see cref="ModifyingMethodInvoker"/> object for the <see cref="NationalInstruments.TestStand.Interop.API.Module.LoadPrototype"/> method.</para>
/// </summary>
private static ModuleLoadPrototypeMethodSpecifier LoadPrototypeSpecifier
{
	// The specifier is private and created once; callers use LoadPrototypeInvoker.
	get
	{
		if (sLoadPrototypeSpecifier == null)
		{
			sLoadPrototypeSpecifier = new ModuleLoadPrototypeMethodSpecifier();
		}
		return sLoadPrototypeSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="ModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="NationalInstruments.TestStand.Interop.API.Module.LoadPrototype"/> method on modules located in a sequence file.</para>
/// </summary>
/// <value>
/// <para>The <see cref="ModifyingMethodInvoker"/> for invoking the <see cref="NationalInstruments.TestStand.Interop.API.Module.LoadPrototype"/> method.</para>
/// </value>
/// <seealso cref="LoadPrototypeSpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.API.Module.LoadPrototype"/>
public virtual ModifyingMethodInvoker LoadPrototypeInvoker
{
	get
	{
		// The invoker is a modifying invoker, because loading a prototype rewrites the module's
		// parameters.
		return GetModifyingMethodInvoker(LoadPrototypeSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="NonModifyingMethodInvoker"/> object for the <see cref="NationalInstruments.TestStand.Interop.API.Module.ClearUnmappedArguments"/> method for modules located in a parent sequence.</para>
/// </summary>
private static ModuleClearUnmappedArgumentsMethodSpecifier ClearUnmappedArgumentsSpecifier
{
	// The specifier is private and created once; callers use ClearUnmappedArgumentsInvoker.
	get
	{
		if (sClearUnmappedArgumentsSpecifier == null)
		{
			sClearUnmappedArgumentsSpecifier = new ModuleClearUnmappedArgumentsMethodSpecifier();
		}
		return sClearUnmappedArgumentsSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="NonModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="NationalInstruments.TestStand.Interop.API.Module.ClearUnmappedArguments"/> method on modules located in a sequence file.</para>
/// </summary>
/// <value>
/// <para>The <see cref="NonModifyingMethodInvoker"/> for invoking the <see cref="NationalInstruments.TestStand.Interop.API.Module.ClearUnmappedArguments"/> method.</para>
/// </value>
/// <seealso cref="ClearUnmappedArgumentsSpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.API.Module.ClearUnmappedArguments"/>
public virtual NonModifyingMethodInvoker ClearUnmappedArgumentsInvoker
{
	get
	{
		// This is a non-modifying invoker, even though the method's name says it clears arguments.
		return GetNonModifyingMethodInvoker(ClearUnmappedArgumentsSpecifier);
	}
}


//==================================================================================================
// ModuleCollection Instance Variables
//==================================================================================================
	
static ModuleCreateCodeMethodSpecifier sCreateCodeSpecifier;
/// <summary>
/// The static specifier fields start null and are filled by their getters; they are shared by all
/// instances and subclasses.
/// </summary>
static ModuleClearUnmappedArgumentsMethodSpecifier sClearUnmappedArgumentsSpecifier;
static IPropertySpecifier sIsPrototypeIncompatibleSpecifier;
static ModuleEditCodeMethodSpecifier sEditCodeSpecifier;
static ModuleLoadPrototypeMethodSpecifier sLoadPrototypeSpecifier;
}


//==================================================================================================
// ModuleIsPrototypeIncompatiblePropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.API.Module.IsPrototypeIncompatible"/> property of a modules located in a parent sequence. Refer to the <see cref="IPropertySpecifier"/> Help Topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.API.Module.IsPrototypeIncompatible"/>
public class ModuleIsPrototypeIncompatiblePropertySpecifier : ModulePropertySpecifier, IPropertySpecifier
{
//==================================================================================================
// ModuleIsPrototypeIncompatiblePropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public ModuleIsPrototypeIncompatiblePropertySpecifier() : base("")
{
}


public virtual object GetValue(object stepObject)
{
	// The value comes straight from the Module API, so the empty lookup string given to the base
	// constructor is not used to read it.
	return GetModule(stepObject).IsPrototypeIncompatible;
}


public virtual object GetDefaultValue(object stepObject)
{
	// There is no default value, so null is returned.
	return null;
}


public virtual void SetValue(object stepObject, object newValue)
{
	// Editors must not call this, because IsEditable always returns false.
	throw new System.Exception("The method or operation is not implemented.");
}


public virtual bool IsEditable(object stepObject)
{
	// A false result keeps editors from calling SetValue and the undo members, all of which throw.
	return false;
}


public virtual object GetStateForUndo(object stepObject)
{
	// A read-only property produces no undo state; this member throws.
	throw new System.Exception("The method or operation is not implemented.");
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// A read-only property produces no undo state; this member throws.
	throw new System.Exception("The method or operation is not implemented.");
}
}
}
