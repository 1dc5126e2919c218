namespace NationalInstruments.TestStand.SeqEdit.Support
{
	using System;
	using System.Resources;

	using NationalInstruments.TestStand.Interop.API;
	using NationalInstruments.TestStand.Interop.AdapterAPI;


//==================================================================================================
// LabVIEWNXGModuleCollection Class
//==================================================================================================
/// <summary>
/// <para>Provides an easy way to gain acccess to specialized <see cref="IPropertyValueAccessor"/>, <see cref="IDataValueAccessor"/>, <see cref="IReferenceValueAccessor"/>, <see cref="ModifyingMethodInvoker"/>, and <see cref="NonModifyingMethodInvoker"/> objects that accept as a parameter sequence files or other objects that implement the <see cref="ISequenceFileAccessor"/> interface. This hides the complexity associated with directly accessing an <see cref="ISequenceFile"/>.</para>
/// </summary>
/// <seealso cref="LabVIEWNXGModule"/>
/// <seealso cref="Module"/>
/// <seealso cref="ModuleBase"/>
public class LabVIEWNXGModuleCollection : ModuleCollection
{
	// Access to collection from LabVIEWNXGModule
public const string ParametersLookupString = "TS.SData.GVICall.Parameters";


//==================================================================================================
// LabVIEWNXGModuleCollection Methods
//==================================================================================================
/// <summary>
/// <para>Creates a <see cref="LabVIEWNXGModuleCollection"/> object based on the specified <see cref="StepCollectionBase"/> object.</para>
/// </summary>
/// <param name="stepCollection">
/// <para>The <see cref="StepCollectionBase"/> object.</para>
/// </param>
public LabVIEWNXGModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
{
	// The parameters collection reads the step's parameters through ParametersLookupString, so
	// each module collection owns one parameters collection for its own step collection.
	mParameters = new LabVIEWNXGParametersCollection(stepCollection, ParametersLookupString); 
}


/// <summary>
/// <para>Gets a <see cref="LabVIEWNXGParametersCollection"/> object that accepts as a parameter a LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="LabVIEWNXGParametersCollection"/> object that accepts as a parameter a LabVIEW NXG code module.</para>
/// </value>
public virtual LabVIEWNXGParametersCollection Parameters
{
	// The same instance is returned on every call, so anything cached on the parameters collection
	// lasts as long as this module collection.
	get
	{
		return mParameters;
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.ProjectPath"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.ProjectPath"/> properties.</para>
/// </value>
/// <seealso cref="ProjectPathAccessor"/>
public static IPropertySpecifier ProjectPathSpecifier
{
	get
	{
		// The specifier is created on first use and then shared by every
		// LabVIEWNXGModuleCollection, so it must not hold per-step or per-file state.
		if (sProjectPathSpecifier == null)
		{
			sProjectPathSpecifier = new LabVIEWNXGModuleProjectPathPropertySpecifier();
		}
		return sProjectPathSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.ProjectPath"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.ProjectPath"/> properties.</para>
/// </value>
/// <seealso cref="ProjectPathSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.ProjectPath"/>
public virtual IPropertyValueAccessor ProjectPathAccessor
{
	get
	{
		// The specifier is static and shared; the base class pairs it with this collection's steps
		// to build the accessor.
		return GetPropertyAccessor(ProjectPathSpecifier);
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.GLLPath"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.GLLPath"/> properties.</para>
/// </value>
/// <seealso cref="GLLPathAccessor"/>
public static IPropertySpecifier GLLPathSpecifier
{
	get
	{
		// The instance is created on first use and shared across all collections. GLLPath is
		// snapshotted for undo as a plain value.
		if (sGLLPathSpecifier == null)
		{
			sGLLPathSpecifier = new LabVIEWNXGModuleGLLPathPropertySpecifier();
		}
		return sGLLPathSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.GLLPath"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.GLLPath"/> properties.</para>
/// </value>
/// <seealso cref="GLLPathSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.GLLPath"/>
public virtual IPropertyValueAccessor GLLPathAccessor
{
	get
	{
		// The specifier is shared; only the accessor built from it is tied to this collection.
		return GetPropertyAccessor(GLLPathSpecifier);
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.GVIPath"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.GVIPath"/> properties.</para>
/// </value>
/// <seealso cref="GVIPathAccessor"/>
public static IPropertySpecifier GVIPathSpecifier
{
	get
	{
		// GVIPath uses the generic lookup-string specifier rather than a
		// LabVIEWNXGModulePropertySpecifier, so its get, set and undo behaviour comes from that
		// base class.
		if (sGVIPathSpecifier == null)
		{
			sGVIPathSpecifier = new LabVIEWNXGModuleGVIPathPropertySpecifier();
		}
		return sGVIPathSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.GVIPath"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.GVIPath"/> properties.</para>
/// </value>
/// <seealso cref="GVIPathSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.GVIPath"/>
public virtual IPropertyValueAccessor GVIPathAccessor
{
	get
	{
		// The specifier is shared; only the accessor built from it is tied to this collection.
		return GetPropertyAccessor(GVIPathSpecifier);
	}
}



/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.QualifiedName"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.QualifiedName"/> properties.</para>
/// </value>
/// <seealso cref="QualifiedNameAccessor"/>
public static IPropertySpecifier QualifiedNameSpecifier
{
	get
	{
		// The instance is created on first use and shared. Its undo state is a clone of the whole
		// module, not only the name.
		if (sQualifiedNameSpecifier == null)
		{
			sQualifiedNameSpecifier = new LabVIEWNXGModuleQualifiedNamePropertySpecifier();
		}
		return sQualifiedNameSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.QualifiedName"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.QualifiedName"/> properties.</para>
/// </value>
/// <seealso cref="QualifiedNameSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.QualifiedName"/>
public virtual IPropertyValueAccessor QualifiedNameAccessor
{
	get
	{
		// The specifier is shared; only the accessor built from it is tied to this collection.
		return GetPropertyAccessor(QualifiedNameSpecifier);
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.ModuleQualifiedName"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.ModuleQualifiedName"/> properties.</para>
/// </value>
/// <seealso cref="ModuleQualifiedNameAccessor"/>
public static IPropertySpecifier ModuleQualifiedNameSpecifier
{
	get
	{
		// The instance is created on first use and shared. Its undo state is a clone of the whole
		// module.
		if (sModuleQualifiedNameSpecifier == null)
		{
			sModuleQualifiedNameSpecifier = new LabVIEWNXGModuleModuleQualifiedNamePropertySpecifier();
		}
		return sModuleQualifiedNameSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.ModuleQualifiedName"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.ModuleQualifiedName"/> properties.</para>
/// </value>
/// <seealso cref="ModuleQualifiedNameSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.ModuleQualifiedName"/>
public virtual IPropertyValueAccessor ModuleQualifiedNameAccessor
{
	get
	{
		// The specifier is shared; only the accessor built from it is tied to this collection.
		return GetPropertyAccessor(ModuleQualifiedNameSpecifier);
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.ShowFrontPanel"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.ShowFrontPanel"/> properties.</para>
/// </value>
/// <seealso cref="ShowFrontPanelAccessor"/>
public static IPropertySpecifier ShowFrontPanelSpecifier
{
	get
	{
		// The instance is created on first use and shared. This specifier exposes VICallOptions
		// with bit value 2 masked off, not a plain boolean.
		if (sShowFrontPanelSpecifier == null)
		{
			sShowFrontPanelSpecifier = new LabVIEWNXGModuleShowFrontPanelPropertySpecifier();
		}
		return sShowFrontPanelSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.ShowFrontPanel"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.ShowFrontPanel"/> properties.</para>
/// </value>
/// <seealso cref="ShowFrontPanelSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.ShowFrontPanel"/>
public virtual IPropertyValueAccessor ShowFrontPanelAccessor
{
	get
	{
		// Values set through this accessor are ints, because the specifier casts newValue to int.
		return GetPropertyAccessor(ShowFrontPanelSpecifier);
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.AutoDetectLVNXGRT"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.AutoDetectLVNXGRT"/> properties.</para>
/// </value>
/// <seealso cref="AutoDetectLVNXGRTAccessor"/>
public static IPropertySpecifier AutoDetectLVNXGRTSpecifier
{
	get
	{
		// The instance is created on first use and shared across all collections.
		if (sAutoDetectLVNXGRTSpecifier == null)
		{
			sAutoDetectLVNXGRTSpecifier = new LabVIEWNXGModuleAutoDetectLVNXGRTPropertySpecifier();
		}
		return sAutoDetectLVNXGRTSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.AutoDetectLVNXGRT"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.AutoDetectLVNXGRT"/> properties.</para>
/// </value>
/// <seealso cref="AutoDetectLVNXGRTSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.AutoDetectLVNXGRT"/>
public virtual IPropertyValueAccessor AutoDetectLVNXGRTAccessor
{
	get
	{
		// The specifier is shared; only the accessor built from it is tied to this collection.
		return GetPropertyAccessor(AutoDetectLVNXGRTSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="ModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.LoadLabVIEWNXGPrototype"/> method.</para>
/// </summary>
private static LabVIEWNXGLoadPrototypeMethodSpecifier LoadLabVIEWNXGPrototypeSpecifier
{
	get
	{
		// The specifier is private; callers reach it only through LoadLabVIEWNXGPrototypeInvoker.
		if (sLoadLabVIEWNXGPrototypeSpecifier == null)
		{
			sLoadLabVIEWNXGPrototypeSpecifier = new LabVIEWNXGLoadPrototypeMethodSpecifier();
		}
		return sLoadLabVIEWNXGPrototypeSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="ModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.LoadLabVIEWNXGPrototype"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="ModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.LoadLabVIEWNXGPrototype"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.LoadLabVIEWNXGPrototype"/>
public virtual ModifyingMethodInvoker LoadLabVIEWNXGPrototypeInvoker
{
	get
	{
		// The invoker is a modifying invoker, because loading a prototype changes the step and has
		// to take part in undo and the modified state of the file.
		return GetModifyingMethodInvoker(LoadLabVIEWNXGPrototypeSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="NonModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.EditProject"/> method.</para>
/// </summary>
private static LabVIEWNXGEditProjectMethodSpecifier EditProjectSpecifier
{
	get
	{
		// The specifier is private and created once; callers use EditProjectInvoker.
		if (sEditProjectSpecifier == null)
		{
			sEditProjectSpecifier = new LabVIEWNXGEditProjectMethodSpecifier();
		}
		return sEditProjectSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="NonModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.EditProject"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="NonModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.EditProject"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.EditProject"/>
public virtual NonModifyingMethodInvoker EditProjectInvoker
{
	get
	{
		// The invoker is non-modifying: opening the project for editing does not change step data
		// here.
		return GetNonModifyingMethodInvoker(EditProjectSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="ModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.CreateProject"/> method.</para>
/// </summary>
private static LabVIEWNXGCreateProjectMethodSpecifier CreateProjectSpecifier
{
	get
	{
		// The specifier is private and created once; callers use CreateProjectInvoker.
		if (sCreateProjectSpecifier == null)
		{
			sCreateProjectSpecifier = new LabVIEWNXGCreateProjectMethodSpecifier();
		}
		return sCreateProjectSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="ModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.CreateProject"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="ModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.CreateProject"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.CreateProject"/>
public virtual ModifyingMethodInvoker CreateProjectInvoker
{
	get
	{
		// The invoker is a modifying invoker, because creating a project stores its result in the
		// step.
		return GetModifyingMethodInvoker(CreateProjectSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="NonModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.DisplaySelectGVIFromProjectDialog"/> method.</para>
/// </summary>
private static LabVIEWNXGDisplaySelectGVIFromProjectDialogMethodSpecifier DisplaySelectGVIFromProjectDialogSpecifier
{
	get
	{
		// The specifier is private and created once; callers use
		// DisplaySelectGVIFromProjectDialogInvoker.
		if (sDisplaySelectGVIFromProjectDialogSpecifier == null)
		{
			sDisplaySelectGVIFromProjectDialogSpecifier = new LabVIEWNXGDisplaySelectGVIFromProjectDialogMethodSpecifier();
		}
		return sDisplaySelectGVIFromProjectDialogSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="NonModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.DisplaySelectGVIFromProjectDialog"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="NonModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.DisplaySelectGVIFromProjectDialog"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.DisplaySelectGVIFromProjectDialog"/>
public virtual NonModifyingMethodInvoker DisplaySelectGVIFromProjectDialogInvoker
{
	get
	{
		// The invoker is non-modifying: showing the dialog alone is not treated as a change to the
		// step.
		return GetNonModifyingMethodInvoker(DisplaySelectGVIFromProjectDialogSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="NonModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.EditGVI"/> method.</para>
/// </summary>
private static LabVIEWNXGEditGVIMethodSpecifier EditGVISpecifier
{
	get
	{
		// The specifier is private and created once; callers use EditGVIInvoker.
		if (sEditGVISpecifier == null)
		{
			sEditGVISpecifier = new LabVIEWNXGEditGVIMethodSpecifier();
		}
		return sEditGVISpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="NonModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.EditGVI"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="NonModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.EditGVI"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.EditGVI"/>
public virtual NonModifyingMethodInvoker EditGVIInvoker
{
	get
	{
		// The invoker is non-modifying: editing the GVI source does not change step data through
		// this path.
		return GetNonModifyingMethodInvoker(EditGVISpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="ModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.CreateGVI"/> method.</para>
/// </summary>
private static LabVIEWNXGCreateGVIMethodSpecifier CreateGVISpecifier
{
	get
	{
		// The specifier is private and created once; callers use CreateGVIInvoker.
		if (sCreateGVISpecifier == null)
		{
			sCreateGVISpecifier = new LabVIEWNXGCreateGVIMethodSpecifier();
		}
		return sCreateGVISpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="ModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.CreateGVI"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="ModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.CreateGVI"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.CreateGVI"/>
public virtual ModifyingMethodInvoker CreateGVIInvoker
{
	get
	{
		// The invoker is a modifying invoker, because creating a GVI updates the step's module
		// settings.
		return GetModifyingMethodInvoker(CreateGVISpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="ModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.StorePropertyNodeSettings"/> method.</para>
/// </summary>
private static LabVIEWNXGStorePropertyNodeSettingsMethodSpecifier StorePropertyNodeSettingsSpecifier
{
	get
	{
		// The specifier is private and created once; callers use StorePropertyNodeSettingsInvoker.
		if (sStorePropertyNodeSettingsSpecifier == null)
		{
			sStorePropertyNodeSettingsSpecifier = new LabVIEWNXGStorePropertyNodeSettingsMethodSpecifier();
		}
		return sStorePropertyNodeSettingsSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="ModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.StorePropertyNodeSettings"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="ModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.StorePropertyNodeSettings"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.StorePropertyNodeSettings"/>
public virtual ModifyingMethodInvoker StorePropertyNodeSettingsInvoker
{
	get
	{
		// The invoker is a modifying invoker, because storing property node settings writes into
		// the step.
		return GetModifyingMethodInvoker(StorePropertyNodeSettingsSpecifier);
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get the <see cref="LabVIEWNXGModule.VIDescription"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.VIDescription"/> properties.</para>
/// </value>
/// <seealso cref="VIDescriptionAccessor"/>
public static IPropertySpecifier VIDescriptionSpecifier
{
	get
	{
		// The instance is created on first use and shared. This specifier is read-only: IsEditable
		// is always false, and SetValue and both undo members throw.
		if (sVIDescriptionSpecifier == null)
		{
			sVIDescriptionSpecifier = new LabVIEWNXGModuleVIDescriptionPropertySpecifier();
		}
		return sVIDescriptionSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.VIDescription"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.VIDescription"/> properties.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.VIDescription"/>

public virtual IPropertyValueAccessor VIDescriptionAccessor
{
	get
	{
		// Callers must check IsEditable before writing through this accessor, because a set on
		// this property throws.
		return GetPropertyAccessor(VIDescriptionSpecifier);
	}
}



/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.NodeTypeName"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.NodeTypeName"/> properties.</para>
/// </value>
/// <seealso cref="NodeTypeNameAccessor"/>
public static IPropertySpecifier NodeTypeNameSpecifier
{
	get
	{
		// The instance is created on first use and shared across all collections.
		if (sNodeTypeNameSpecifier == null)
		{
			sNodeTypeNameSpecifier = new LabVIEWNXGModuleNodeTypeNamePropertySpecifier();
		}
		return sNodeTypeNameSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.NodeTypeName"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.NodeTypeName"/> properties.</para>
/// </value>
/// <seealso cref="NodeTypeNameSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.NodeTypeName"/>
public virtual IPropertyValueAccessor NodeTypeNameAccessor
{
	get
	{
		// The specifier is shared; only the accessor built from it is tied to this collection.
		return GetPropertyAccessor(NodeTypeNameSpecifier);
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.NodeClassName"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.NodeClassName"/> properties.</para>
/// </value>
/// <seealso cref="NodeClassNameAccessor"/>
public static IPropertySpecifier NodeClassNameSpecifier
{
	get
	{
		// The instance is created on first use and shared across all collections.
		if (sNodeClassNameSpecifier == null)
		{
			sNodeClassNameSpecifier = new LabVIEWNXGModuleNodeClassNamePropertySpecifier();
		}
		return sNodeClassNameSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.NodeClassName"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.NodeClassName"/> properties.</para>
/// </value>
/// <seealso cref="NodeClassNameSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.NodeClassName"/>
public virtual IPropertyValueAccessor NodeClassNameAccessor
{
	get
	{
		// The specifier is shared; only the accessor built from it is tied to this collection.
		return GetPropertyAccessor(NodeClassNameSpecifier);
	}
}


/// <summary>
/// <para>Gets a <see cref="IPropertySpecifier"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.NodeOperationMode"/> property of a given LabVIEW NXG code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertySpecifier"/> for accessing <see cref="LabVIEWNXGModule.NodeOperationMode"/> properties.</para>
/// </value>
/// <seealso cref="NodeOperationModeAccessor"/>
public static IPropertySpecifier NodeOperationModeSpecifier
{
	get
	{
		// The instance is created on first use and shared. Its values are
		// LabVIEWNXGNodeOperationModes, not ints.
		if (sNodeOperationModeSpecifier == null)
		{
			sNodeOperationModeSpecifier = new LabVIEWNXGModuleNodeOperationModePropertySpecifier();
		}
		return sNodeOperationModeSpecifier;
	}
}


/// <summary>
/// <para>Gets an <see cref="IPropertyValueAccessor"/> instance that provides an easy way for TestStand property-related methods to get and set the <see cref="LabVIEWNXGModule.NodeOperationMode"/> property of all of the LabVIEW NXG code modules in a <see cref="LabVIEWNXGModuleCollection"/> object.</para>
/// </summary>
/// <value>
/// <para>The <see cref="IPropertyValueAccessor"/> for accessing <see cref="LabVIEWNXGModule.NodeOperationMode"/> properties.</para>
/// </value>
/// <seealso cref="NodeOperationModeSpecifier"/>
/// <seealso cref="LabVIEWNXGModule.NodeOperationMode"/>
public virtual IPropertyValueAccessor NodeOperationModeAccessor
{
	get
	{
		// Values set through this accessor must be LabVIEWNXGNodeOperationModes or a boxed value
		// the cast to that enum accepts.
		return GetPropertyAccessor(NodeOperationModeSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="NonModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.BuildComponent"/> method.</para>
/// </summary>
private static LabVIEWNXGBuildComponentMethodSpecifier BuildComponentSpecifier
{
	get
	{
		// The specifier is private and created once; callers use BuildComponentInvoker.
		if (sBuildComponentSpecifier == null)
		{
			sBuildComponentSpecifier = new LabVIEWNXGBuildComponentMethodSpecifier();
		}
		return sBuildComponentSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="NonModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.BuildComponent"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="NonModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.BuildComponent"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.BuildComponent"/>
public virtual NonModifyingMethodInvoker BuildComponentInvoker
{
	get
	{
		// The invoker is non-modifying: building does not change step data through this path.
		return GetNonModifyingMethodInvoker(BuildComponentSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="NonModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.HavePropertiesChanged"/> method.</para>
/// </summary>
private static LabVIEWNXGHavePropertiesChangedMethodSpecifier HavePropertiesChangedSpecifier
{
	get
	{
		// The specifier is private and created once; callers use HavePropertiesChangedInvoker.
		if (sHavePropertiesChangedSpecifier == null)
		{
			sHavePropertiesChangedSpecifier = new LabVIEWNXGHavePropertiesChangedMethodSpecifier();
		}
		return sHavePropertiesChangedSpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="NonModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.HavePropertiesChanged"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="NonModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.HavePropertiesChanged"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.HavePropertiesChanged"/>
public virtual NonModifyingMethodInvoker HavePropertiesChangedInvoker
{
	get
	{
		// The invoker is non-modifying because it only queries state.
		return GetNonModifyingMethodInvoker(HavePropertiesChangedSpecifier);
	}
}


/// <summary>
/// <para>Gets the <see cref="ModifyingMethodInvoker"/> object for the <see cref="LabVIEWNXGModule.ScriptLabVIEWNXGPropertyNodeVI"/> method.</para>
/// </summary>
private static ScriptLabVIEWNXGPropertyNodeVIMethodSpecifier ScriptLabVIEWNXGPropertyNodeVISpecifier
{
	get
	{
		// The specifier is private and created once; callers use
		// ScriptLabVIEWNXGPropertyNodeVIInvoker.
		if (sScriptLabVIEWNXGPropertyNodeVISpecifier == null)
		{
			sScriptLabVIEWNXGPropertyNodeVISpecifier = new ScriptLabVIEWNXGPropertyNodeVIMethodSpecifier();
		}
		return sScriptLabVIEWNXGPropertyNodeVISpecifier;
	}
}


/// <summary>
/// <para>Gets a <see cref="ModifyingMethodInvoker"/> object that provides an easy way for TestStand methods to invoke the <see cref="LabVIEWNXGModule.ScriptLabVIEWNXGPropertyNodeVI"/> method on a given code module.</para>
/// </summary>
/// <value>
/// <para>The <see cref="ModifyingMethodInvoker"/> for invoking the <see cref="LabVIEWNXGModule.ScriptLabVIEWNXGPropertyNodeVI"/> method.</para>
/// </value>
/// <seealso cref="LabVIEWNXGModule.ScriptLabVIEWNXGPropertyNodeVI"/>
public virtual ModifyingMethodInvoker ScriptLabVIEWNXGPropertyNodeVIInvoker
{
	get
	{
		// The invoker is a modifying invoker, because scripting the VI updates the step.
		return GetModifyingMethodInvoker(ScriptLabVIEWNXGPropertyNodeVISpecifier);
	}
}

//==================================================================================================
// LabVIEWNXGModuleCollection Instance Variables
//==================================================================================================
	
static LabVIEWNXGLoadPrototypeMethodSpecifier sLoadLabVIEWNXGPrototypeSpecifier;
/// <summary>
/// The static specifier fields start null and are filled lazily by their getters; they are shared
/// by every instance of the class.
/// </summary>
static IPropertySpecifier sGVIPathSpecifier;
static IPropertySpecifier sNodeOperationModeSpecifier;
static IPropertySpecifier sVIDescriptionSpecifier;
static LabVIEWNXGCreateProjectMethodSpecifier sCreateProjectSpecifier;
static IPropertySpecifier sNodeTypeNameSpecifier;
static LabVIEWNXGStorePropertyNodeSettingsMethodSpecifier sStorePropertyNodeSettingsSpecifier;
static IPropertySpecifier sModuleQualifiedNameSpecifier;
static LabVIEWNXGDisplaySelectGVIFromProjectDialogMethodSpecifier sDisplaySelectGVIFromProjectDialogSpecifier;
static IPropertySpecifier sAutoDetectLVNXGRTSpecifier;
static IPropertySpecifier sProjectPathSpecifier;
/// <summary>
/// mParameters is the only per-instance field and is set once in the constructor.
/// </summary>
LabVIEWNXGParametersCollection mParameters;
static LabVIEWNXGCreateGVIMethodSpecifier sCreateGVISpecifier;
static LabVIEWNXGEditProjectMethodSpecifier sEditProjectSpecifier;
static IPropertySpecifier sShowFrontPanelSpecifier;
static IPropertySpecifier sNodeClassNameSpecifier;
static LabVIEWNXGEditGVIMethodSpecifier sEditGVISpecifier;
static LabVIEWNXGBuildComponentMethodSpecifier sBuildComponentSpecifier;
static IPropertySpecifier sGLLPathSpecifier;
static LabVIEWNXGHavePropertiesChangedMethodSpecifier sHavePropertiesChangedSpecifier;
static ScriptLabVIEWNXGPropertyNodeVIMethodSpecifier sScriptLabVIEWNXGPropertyNodeVISpecifier;
static IPropertySpecifier sQualifiedNameSpecifier;
/// <summary>
/// The base class reaches parameters through this override, so a subclass that overrides Parameters
/// also changes what the base class sees.
/// </summary>
protected override ParametersCollectionBase GetParameters()
{
	return Parameters;
}
}


//==================================================================================================
// LabVIEWNXGModuleGVIPathPropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.GVIPath"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.GVIPath"/>
public class LabVIEWNXGModuleGVIPathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
{


/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleGVIPathPropertySpecifier() : base("TS.SData.GVICall.GVIPath")
{
}
}


//==================================================================================================
// LabVIEWNXGModuleGLLPathPropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.GLLPath"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.GLLPath"/>
public class LabVIEWNXGModuleGLLPathPropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleGLLPathPropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleGLLPathPropertySpecifier() : base("TS.SData.GVICall.GLLPath")
{
}


/// <summary>
/// GetLabVIEWNXGModule uses an "as" cast, so a step whose module is not a LabVIEWNXGModule gives
/// null here, and the property access throws NullReferenceException.
/// </summary>
public virtual object GetValue(object stepObject)
{
	return GetLabVIEWNXGModule(stepObject).GLLPath;
}


/// <summary>
/// The default is read from the module's type definition, not the instance, so it reflects the
/// type's value even after the step has been edited.
/// </summary>
public virtual object GetDefaultValue(object stepObject)
{
	return GetLabVIEWNXGModuleType(stepObject).GLLPath;
}


/// <summary>
/// newValue must be a string or null; any other type throws InvalidCastException.
/// </summary>
public virtual void SetValue(object stepObject, object newValue)
{
	GetLabVIEWNXGModule(stepObject).GLLPath = (string)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}

/// <summary>
/// Only the GLLPath string is captured, so undo restores that one field and leaves the other module
/// fields as they are.
/// </summary>
public virtual object GetStateForUndo(object stepObject)
{
	return GetValue(stepObject);
}


/// <summary>
/// Undo goes back through SetValue, so it is subject to the same cast and null module rules.
/// </summary>
public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	SetValue(stepObject, stateObject);
}

}


//==================================================================================================
// LabVIEWNXGModuleProjectPathPropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.ProjectPath"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.ProjectPath"/>
public class LabVIEWNXGModuleProjectPathPropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleProjectPathPropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleProjectPathPropertySpecifier() : base("TS.SData.GVICall.ProjectPath")
{
}


/// <summary>
/// The value comes from the step's own module instance.
/// </summary>
public virtual object GetValue(object stepObject)
{
	return GetLabVIEWNXGModule(stepObject).ProjectPath;
}


/// <summary>
/// The default is read from the type definition of the module, not from the step.
/// </summary>
public virtual object GetDefaultValue(object stepObject)
{
	return GetLabVIEWNXGModuleType(stepObject).ProjectPath;
}


/// <summary>
/// newValue must be a string or null; any other type throws InvalidCastException.
/// </summary>
public virtual void SetValue(object stepObject, object newValue)
{
	GetLabVIEWNXGModule(stepObject).ProjectPath = (string)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


/// <summary>
/// The whole module is cloned rather than just the path, so undo also rolls back any other module
/// fields that change along with the project path.
/// </summary>
public virtual object GetStateForUndo(object stepObject)
{
	return ClonePropertyObject(GetModule(stepObject) as PropertyObject);
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// The live module is replaced by the clone from GetStateForUndo, so every module field
	// reverts, not only ProjectPath.
	ReplacePropertyObject(GetModule(stepObject) as PropertyObject, stateObject as PropertyObject);
}
}


//==================================================================================================
// LabVIEWNXGModuleQualifiedNamePropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.QualifiedName"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.QualifiedName"/>
public class LabVIEWNXGModuleQualifiedNamePropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleQualifiedNamePropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleQualifiedNamePropertySpecifier() : base("TS.SData.GVICall.GVIQualifiedName")
{
}


/// <summary>
/// The lookup string is GVIQualifiedName, while the API property read here is QualifiedName.
/// </summary>
public virtual object GetValue(object stepObject)
{
	return GetLabVIEWNXGModule(stepObject).QualifiedName;
}


/// <summary>
/// The default is read from the type definition of the module.
/// </summary>
public virtual object GetDefaultValue(object stepObject)
{
	return GetLabVIEWNXGModuleType(stepObject).QualifiedName;
}


/// <summary>
/// newValue must be a string or null; any other type throws InvalidCastException.
/// </summary>
public virtual void SetValue(object stepObject, object newValue)
{
	GetLabVIEWNXGModule(stepObject).QualifiedName = (string)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


/// <summary>
/// The whole module is cloned for undo, so changes that follow a new qualified name are rolled back
/// too.
/// </summary>
public virtual object GetStateForUndo(object stepObject)
{
	return ClonePropertyObject(GetModule(stepObject) as PropertyObject);
}


/// <summary>
/// Restoring replaces the entire module with the clone taken by GetStateForUndo.
/// </summary>
public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	ReplacePropertyObject(GetModule(stepObject) as PropertyObject, stateObject as PropertyObject);
}
}


//==================================================================================================
// LabVIEWNXGModuleModuleQualifiedNamePropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.ModuleQualifiedName"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.ModuleQualifiedName"/>
public class LabVIEWNXGModuleModuleQualifiedNamePropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleModuleQualifiedNamePropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleModuleQualifiedNamePropertySpecifier() : base("TS.SData.GVICall.ModuleQualifiedName")
{
}


public virtual object GetValue(object stepObject)
{
	// The value comes from the step's own module instance.
	return GetLabVIEWNXGModule(stepObject).ModuleQualifiedName;
}


public virtual object GetDefaultValue(object stepObject)
{
	// The default is read from the type definition of the module.
	return GetLabVIEWNXGModuleType(stepObject).ModuleQualifiedName;
}


public virtual void SetValue(object stepObject, object newValue)
{
	// newValue must be a string or null; any other type throws InvalidCastException.
	GetLabVIEWNXGModule(stepObject).ModuleQualifiedName = (string)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


public virtual object GetStateForUndo(object stepObject)
{
	// The whole module is cloned for undo, as for ProjectPath and QualifiedName.
	return ClonePropertyObject(GetModule(stepObject) as PropertyObject);
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// Restoring replaces the entire module with the clone.
	ReplacePropertyObject(GetModule(stepObject) as PropertyObject, stateObject as PropertyObject);
}
}


//==================================================================================================
// LabVIEWNXGModuleShowFrontPanelPropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.ShowFrontPanel"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.ShowFrontPanel"/>
public class LabVIEWNXGModuleShowFrontPanelPropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleShowFrontPanelPropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleShowFrontPanelPropertySpecifier() : base("TS.SData.GVICall.ShowFrontPanel")
{
}


public virtual object GetValue(object stepObject)
{
	// The value is VICallOptions with bit value 2 cleared, and all other bits are kept. For
	// example, options 7 give 5, and options 2 give 0.
	return GetLabVIEWNXGModule(stepObject).VICallOptions & ~2;
}


public virtual object GetDefaultValue(object stepObject)
{
	// The default goes through the same mask, so it compares like for like with GetValue.
	return GetLabVIEWNXGModuleType(stepObject).VICallOptions & ~2;
}


public virtual void SetValue(object stepObject, object newValue)
{
	// The bit with value 2 is not exposed by GetValue, so its current state is read here to carry
	// it over the write.
	bool originalValue = ((GetLabVIEWNXGModule(stepObject).VICallOptions & 2) > 0);
	// newValue must be a boxed int; a bool or an enum box throws InvalidCastException.
	int requestedValue = (int)newValue;
	// Bit 2 is only added back, never cleared. For example, with options 6, setting 4 writes 6;
	// with options 4, setting 1 writes 1.
	if(originalValue)
	{
		requestedValue = requestedValue | 2;
	}
	// The module is fetched again rather than reused, so an exception in the cast above leaves
	// VICallOptions unchanged.
	GetLabVIEWNXGModule(stepObject).VICallOptions = requestedValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


public virtual object GetStateForUndo(object stepObject)
{
	// The undo state is the masked int, so restoring it through SetValue keeps whatever bit 2
	// holds at restore time.
	return GetValue(stepObject);
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// Undo goes back through SetValue, so it follows the same rule of keeping bit 2.
	SetValue(stepObject, stateObject);
}
}


//==================================================================================================
// LabVIEWNXGModuleVIDescriptionPropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.VIDescription"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.VIDescription"/>
public class LabVIEWNXGModuleVIDescriptionPropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleVIDescriptionPropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleVIDescriptionPropertySpecifier() : base("TS.SData.GVICall.GVIDescription")
{
}


public virtual object GetValue(object stepObject)
{
	// The value comes from the module instance only; the property has no default and cannot be
	// written.
	return GetLabVIEWNXGModule(stepObject).VIDescription;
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


//==================================================================================================
// LabVIEWNXGModuleNodeTypeNamePropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.NodeTypeName"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.NodeTypeName"/>
public class LabVIEWNXGModuleNodeTypeNamePropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleNodeTypeNamePropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleNodeTypeNamePropertySpecifier() : base("TS.SData.GVICall.NodeTypeName")
{
}


public virtual object GetValue(object stepObject)
{
	// The value comes from the step's own module instance.
	return GetLabVIEWNXGModule(stepObject).NodeTypeName;
}


public virtual object GetDefaultValue(object stepObject)
{
	// The default is read from the type definition of the module.
	return GetLabVIEWNXGModuleType(stepObject).NodeTypeName;
}


public virtual void SetValue(object stepObject, object newValue)
{
	// newValue must be a string or null; any other type throws InvalidCastException.
	GetLabVIEWNXGModule(stepObject).NodeTypeName = (string)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


public virtual object GetStateForUndo(object stepObject)
{
	// Only the string value is captured, so undo restores this field alone.
	return GetValue(stepObject);
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// Undo goes back through SetValue with the saved string.
	SetValue(stepObject, stateObject);
}
}


//==================================================================================================
// LabVIEWNXGModuleNodeClassNamePropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.NodeClassName"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.NodeClassName"/>
public class LabVIEWNXGModuleNodeClassNamePropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleNodeClassNamePropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleNodeClassNamePropertySpecifier() : base("TS.SData.GVICall.NodeClassName")
{
}


public virtual object GetValue(object stepObject)
{
	// The value comes from the step's own module instance.
	return GetLabVIEWNXGModule(stepObject).NodeClassName;
}


public virtual object GetDefaultValue(object stepObject)
{
	// The default is read from the type definition of the module.
	return GetLabVIEWNXGModuleType(stepObject).NodeClassName;
}


public virtual void SetValue(object stepObject, object newValue)
{
	// newValue must be a string or null; any other type throws InvalidCastException.
	GetLabVIEWNXGModule(stepObject).NodeClassName = (string)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


public virtual object GetStateForUndo(object stepObject)
{
	// Only the string value is captured, so undo restores this field alone.
	return GetValue(stepObject);
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// Undo goes back through SetValue with the saved string.
	SetValue(stepObject, stateObject);
}
}


//==================================================================================================
// LabVIEWNXGModuleNodeOperationModePropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of the <see cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.NodeOperationMode"/> property of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule.NodeOperationMode"/>
public class LabVIEWNXGModuleNodeOperationModePropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModuleNodeOperationModePropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class.</para>
/// </summary>
public LabVIEWNXGModuleNodeOperationModePropertySpecifier() : base("TS.SData.GVICall.NodeOperationMode")
{
}


public virtual object GetValue(object stepObject)
{
	// The value is returned boxed as LabVIEWNXGNodeOperationModes.
	return GetLabVIEWNXGModule(stepObject).NodeOperationMode;
}


public virtual object GetDefaultValue(object stepObject)
{
	// The default is read from the type definition of the module.
	return GetLabVIEWNXGModuleType(stepObject).NodeOperationMode;
}


public virtual void SetValue(object stepObject, object newValue)
{
	// The unboxing cast needs a boxed LabVIEWNXGNodeOperationModes, or a boxed value of its
	// underlying type; anything else throws InvalidCastException.
	GetLabVIEWNXGModule(stepObject).NodeOperationMode = (LabVIEWNXGNodeOperationModes)newValue;
}


public virtual bool IsEditable(object stepObject)
{
	return IsPropertyEditable(stepObject);
}


public virtual object GetStateForUndo(object stepObject)
{
	// The saved state is the boxed enum, so it passes the cast in SetValue on restore.
	return GetValue(stepObject);
}


public virtual void RestoreStateForUndo(object stepObject, object stateObject)
{
	// Undo goes back through SetValue with the saved enum value.
	SetValue(stepObject, stateObject);
}
}


//==================================================================================================
// LabVIEWNXGModulePropertySpecifier Class
//==================================================================================================
/// <summary>
/// <para>This class provides an easy way for TestStand property-related methods to access the value of a LabVIEW NXG code module. Refer to the <see cref="IPropertySpecifier"/> Help Topic for more information on this class.</para>
/// </summary>
/// <seealso cref="IPropertySpecifier"/>
/// <seealso cref="LabVIEWNXGModule"/>
public class LabVIEWNXGModulePropertySpecifier : ModulePropertySpecifier
{

//==================================================================================================
// LabVIEWNXGModulePropertySpecifier Methods
//==================================================================================================
/// <summary>
/// <para>Initializes a new instance of this class with the display string to use for the edit field and the list item for the property in steps that use the specified module adapter. This constructor is for properties that are case sensitive.</para>
/// </summary>
/// <param name="propertyLookupString">
/// <para>The TestStand property lookup string of the properties handled by this class.</para>
/// </param>
public LabVIEWNXGModulePropertySpecifier(string propertyLookupString) : base(propertyLookupString)
{
}

/// <summary>
/// <para>Initializes a new instance of this class with the display string to use for the edit field and the list item for the property in steps that use the specified module adapter. This constructor allows you to specify whether the property is case sensitive.</para>
/// </summary>
/// <param name="propertyLookupString">
/// <para>The TestStand property lookup string of the properties handled by this class.</para>
/// </param>
/// <param name="ignoreCase">
/// <para><c>true</c> indicates that the property is <b>not</b> case sensitive, <c>false</c> indicates that the property is case sensitive.</para>
/// </param>
public LabVIEWNXGModulePropertySpecifier(string propertyLookupString, bool ignoreCase) : base(propertyLookupString, ignoreCase)
{
}



/// <summary>
/// <para>Initializes a new instance of this class with the display string to use for the edit field and the list item for the property in steps that use the specified module adapter. This constructor is for properties that are case sensitive.</para>
/// </summary>
/// <param name="propertyLookupString">
/// <para>The TestStand property lookup string of the properties handled by this class.</para>
/// </param>
/// <param name="extraLookupStrings">
/// <para>Any additional TestStand property lookup strings for the module adapter that this specifier provides access to. You should use the <i>extraLookupStrings</i> parameter if the module adapter this specifier handles properties for has multiple versions of the same property. A good example of this is for a computed property when you want to provide ease of use across multiple versions. In the case of many of the DotNetAssemblyCall adapter properties, they have multiple versions that exist in a step they are just named uniquely based on the design of the module. Thus, you should provide each of these names into the <i>extraLookupStrings</i> parameter.</para>
/// </param>
public LabVIEWNXGModulePropertySpecifier(string propertyLookupString, params string[] extraLookupStrings) : base(propertyLookupString, false, extraLookupStrings)
{
}



/// <summary>
/// <para>Initializes a new instance of this class with the display string to use for the edit field and the list item for the property in steps that use the specified module adapter. This constructor allows you to specify whether the property is case sensitive.</para>
/// </summary>
/// <param name="propertyLookupString">
/// <para>The TestStand property lookup string of the properties handled by this class.</para>
/// </param>
/// <param name="ignoreCase">
/// <para><c>true</c> indicates that the property is <b>not</b> case sensitive, <c>false</c> indicates that the property is case sensitive.</para>
/// </param>
/// <param name="extraLookupStrings">
/// <para>Any additional TestStand property lookup strings for the module adapter that this specifier provides access to. You should use the <i>extraLookupStrings</i> parameter if the module adapter this specifier handles properties for has multiple versions of the same property. A good example of this is for a computed property when you want to provide ease of use across multiple versions. In the case of many of the DotNetAssemblyCall adapter properties, they have multiple versions that exist in a step they are just named uniquely based on the design of the module. Thus, you should provide each of these names into the <i>extraLookupStrings</i> parameter.</para>
/// </param>
public LabVIEWNXGModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings) : base(propertyLookupString, ignoreCase, extraLookupStrings)
{
}


/// <summary>
/// <para>Gets the code module from the specified asynchronously executing sequence step.</para>
/// </summary>
/// <param name="stepObject">
/// <para>The asynchronously executing sequence step.</para>
/// </param>
/// <returns>
/// <para>The code module from the specified asynchronously executing sequence step.</para>
/// </returns>
public virtual LabVIEWNXGModule GetLabVIEWNXGModule(object stepObject)
{
	// The result is null when the step has no module or the module is of another adapter type;
	// callers dereference it without checking.
	return GetModule(stepObject) as LabVIEWNXGModule;
}


/// <summary>
/// <para>Gets the code module type from the specified step.</para>
/// </summary>
/// <param name="stepObject">
/// <para>The sequence step.</para>
/// </param>
/// <returns>
/// <para>The code module type from the specified step or <c>null</c> (Nothing in Basic) if the module adapter in the specified step does not use a module object of the type handled by this class.</para>
/// </returns>
public virtual LabVIEWNXGModule GetLabVIEWNXGModuleType(object stepObject)
{
	// GetModule may return null, for example for a step without a module, and that case is handled
	// below.
	Module module = GetModule(stepObject);
	// A null module gives a null type instead of throwing, but callers such as GetDefaultValue
	// then dereference it.
	if (module == null)
	{
		return null;
	}
	else
	{
		// The empty lookup string with options 0 asks for the type definition of the module object
		// itself. The "as" cast gives null if that definition is not a LabVIEWNXGModule.
		return module.AsPropertyObject().GetTypeDefinition("", 0) as LabVIEWNXGModule;
	}
}
}


}
