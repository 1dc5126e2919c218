using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	//==========================================================================
	// PythonModuleCollection class
	//==========================================================================

	/// <summary>Represents the collection of steps that configure the Python Module step type.
	/// To get the StepTypeExtensionServices for the Python module associated with the current step,
	/// use the <see cref="IStepTypeExtensionContext.StepTypeExtensionServices" /> property of the underlying casting
	/// interface.
	/// </summary>
	public class PythonModuleCollection : ModuleCollection
	{
										
        /// <summary>Constructs a new PythonModuleCollection object.</summary>
        /// <param name="stepCollection">The collection of steps that make up the module for the current step.</param>
        public PythonModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
        {
            // The parameters collection is built once, per module collection, with the same lookup
            // string that the Parameters property specifier uses, so both address the same step
            // data.
            mParameters = new PythonParametersCollection(stepCollection, ParametersLookupString);
        }

        /// <summary>The collection of steps that are the parameters.</summary>
        public virtual PythonParametersCollection Parameters
        {
            get
            {
                return mParameters;
            }
        }

        /// <summary>Property specifier for <see cref="PythonModule.UseAdapterSettingsForInterpreterSession" />.</summary>
        /// <seealso cref="PythonModule.UseAdapterSettingsForInterpreterSession" />
        public static IPropertySpecifier UseAdapterSettingsForInterpreterSessionSpecifier
        {
            get
            {
                // The specifier is created lazily on first access and then shared by every module
                // collection. It holds only the lookup string, so sharing it carries no per-step
                // state.
                if (sUseAdapterSettingsForInterpreterSessionSpecifier == null)
                {
                    sUseAdapterSettingsForInterpreterSessionSpecifier = new PythonModuleUseAdapterSettingsForInterpreterSessionPropertySpecifier();
                }
                return sUseAdapterSettingsForInterpreterSessionSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.UseAdapterSettingsForInterpreterSession" />.</summary>
        /// <seealso cref="PythonModule.UseAdapterSettingsForInterpreterSession" />
        public virtual IPropertyValueAccessor UseAdapterSettingsForInterpreterSessionAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(UseAdapterSettingsForInterpreterSessionSpecifier != null);
                // The accessor pairs the shared specifier with this collection's steps. A new
                // accessor may come back on each call, depending on GetPropertyAccessor.
                return GetPropertyAccessor(UseAdapterSettingsForInterpreterSessionSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.InterpreterSessionScope" />.</summary>
        /// <seealso cref="PythonModule.InterpreterSessionScope" />
        public static IPropertySpecifier InterpreterSessionScopeSpecifier
        {
            get
            {
                if (sInterpreterSessionScopeSpecifier == null)
                {
                    sInterpreterSessionScopeSpecifier = new PythonModuleInterpreterSessionScopePropertySpecifier();
                }
                return sInterpreterSessionScopeSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.InterpreterSessionScope" />.</summary>
        /// <seealso cref="PythonModule.InterpreterSessionScope" />
        public virtual IPropertyValueAccessor InterpreterSessionScopeAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(InterpreterSessionScopeSpecifier != null);
                return GetPropertyAccessor(InterpreterSessionScopeSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.PythonVersion" />.</summary>
        /// <seealso cref="PythonModule.PythonVersion" />
        public static IPropertySpecifier PythonVersionSpecifier
        {
            get
            {
                if (sPythonVersionSpecifier == null)
                {
                    sPythonVersionSpecifier = new PythonModulePythonVersionPropertySpecifier();
                }
                return sPythonVersionSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.PythonVersion" />.</summary>
        /// <seealso cref="PythonModule.PythonVersion" />
        public virtual IPropertyValueAccessor PythonVersionAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(PythonVersionSpecifier != null);
                return GetPropertyAccessor(PythonVersionSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.PythonVirtualEnvironmentPath" />.</summary>
        /// <seealso cref="PythonModule.PythonVirtualEnvironmentPath" />
        public static IPropertySpecifier PythonVirtualEnvironmentPathSpecifier
        {
            get
            {
                if (sPythonVirtualEnvironmentPathSpecifier == null)
                {
                    sPythonVirtualEnvironmentPathSpecifier = new PythonModulePythonVirtualEnvironmentPathPropertySpecifier();
                }
                return sPythonVirtualEnvironmentPathSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.PythonVirtualEnvironmentPath" />.</summary>
        /// <seealso cref="PythonModule.PythonVirtualEnvironmentPath" />
        public virtual IPropertyValueAccessor PythonVirtualEnvironmentPathAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(PythonVirtualEnvironmentPathSpecifier != null);
                return GetPropertyAccessor(PythonVirtualEnvironmentPathSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.InterpreterReferenceExpr" />.</summary>
        /// <seealso cref="PythonModule.InterpreterReferenceExpr" />
        public static IPropertySpecifier InterpreterReferenceExprSpecifier
        {
            get
            {
                if (sInterpreterReferenceExprSpecifier == null)
                {
                    sInterpreterReferenceExprSpecifier = new PythonModuleInterpreterReferenceExprPropertySpecifier();
                }
                return sInterpreterReferenceExprSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.InterpreterReferenceExpr" />.</summary>
        /// <seealso cref="PythonModule.InterpreterReferenceExpr" />
        public virtual IPropertyValueAccessor InterpreterReferenceExprAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(InterpreterReferenceExprSpecifier != null);
                return GetPropertyAccessor(InterpreterReferenceExprSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.CreateInterpreterSessionIfDoesNotExist" />.</summary>
        /// <seealso cref="PythonModule.CreateInterpreterSessionIfDoesNotExist" />
        public static IPropertySpecifier CreateInterpreterSessionIfDoesNotExistSpecifier
        {
            get
            {
                if (sCreateInterpreterSessionIfDoesNotExistSpecifier == null)
                {
                    sCreateInterpreterSessionIfDoesNotExistSpecifier = new PythonModuleCreateInterpreterSessionIfDoesNotExistPropertySpecifier();
                }
                return sCreateInterpreterSessionIfDoesNotExistSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.CreateInterpreterSessionIfDoesNotExist" />.</summary>
        /// <seealso cref="PythonModule.CreateInterpreterSessionIfDoesNotExist" />
        public virtual IPropertyValueAccessor CreateInterpreterSessionIfDoesNotExistAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(CreateInterpreterSessionIfDoesNotExistSpecifier != null);
                return GetPropertyAccessor(CreateInterpreterSessionIfDoesNotExistSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.OperationType" />.</summary>
        /// <seealso cref="PythonModule.OperationType" />
        public static IPropertySpecifier OperationTypeSpecifier
        {
            get
            {
                if (sOperationTypeSpecifier == null)
                {
                    sOperationTypeSpecifier = new PythonModuleOperationTypePropertySpecifier();
                }
                return sOperationTypeSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.OperationType" />.</summary>
        /// <seealso cref="PythonModule.OperationType" />
        public virtual IPropertyValueAccessor OperationTypeAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(OperationTypeSpecifier != null);
                return GetPropertyAccessor(OperationTypeSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.OperationScope" />.</summary>
        /// <seealso cref="PythonModule.OperationScope" />
        public static IPropertySpecifier OperationScopeSpecifier
        {
            get
            {
                if (sOperationScopeSpecifier == null)
                {
                    sOperationScopeSpecifier = new PythonModuleOperationScopePropertySpecifier();
                }
                return sOperationScopeSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.OperationScope" />.</summary>
        /// <seealso cref="PythonModule.OperationScope" />
        public virtual IPropertyValueAccessor OperationScopeAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(OperationScopeSpecifier != null);
                return GetPropertyAccessor(OperationScopeSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.ClassName" />.</summary>
        /// <seealso cref="PythonModule.ClassName" />
        public static IPropertySpecifier ClassNameSpecifier
        {
            get
            {
                if (sClassNameSpecifier == null)
                {
                    sClassNameSpecifier = new PythonModuleClassNamePropertySpecifier();
                }
                return sClassNameSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.ClassName" />.</summary>
        /// <seealso cref="PythonModule.ClassName" />
        public virtual IPropertyValueAccessor ClassNameAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(ClassNameSpecifier != null);
                return GetPropertyAccessor(ClassNameSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.ClassInstanceLocationExpr" />.</summary>
        /// <seealso cref="PythonModule.ClassInstanceLocationExpr" />
        public static IPropertySpecifier ClassInstanceLocationExprSpecifier
        {
            get
            {
                if (sClassInstanceLocationExprSpecifier == null)
                {
                    sClassInstanceLocationExprSpecifier = new PythonModuleClassInstanceLocationExprPropertySpecifier();
                }
                return sClassInstanceLocationExprSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.ClassInstanceLocationExpr" />.</summary>
        /// <seealso cref="PythonModule.ClassInstanceLocationExpr" />
        public virtual IPropertyValueAccessor ClassInstanceLocationExprAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(ClassInstanceLocationExprSpecifier != null);
                return GetPropertyAccessor(ClassInstanceLocationExprSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.FunctionOrAttributeName" />.</summary>
        /// <seealso cref="PythonModule.FunctionOrAttributeName" />
        public static IPropertySpecifier FunctionOrAttributeNameSpecifier
        {
            get
            {
                if (sFunctionOrAttributeNameSpecifier == null)
                {
                    sFunctionOrAttributeNameSpecifier = new PythonModuleFunctionOrAttributeNamePropertySpecifier();
                }
                return sFunctionOrAttributeNameSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.FunctionOrAttributeName" />.</summary>
        /// <seealso cref="PythonModule.FunctionOrAttributeName" />
        public virtual IPropertyValueAccessor FunctionOrAttributeNameAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(FunctionOrAttributeNameSpecifier != null);
                return GetPropertyAccessor(FunctionOrAttributeNameSpecifier);
            }
        }
	
        /// <summary>
        /// Provides read-only access to the Parameters array property.
        /// See <see cref="ModuleCollection.ParametersAccessor" /> for more information.
        /// </summary>
        /// <seealso cref="ModuleCollection.ParametersAccessor" />
        public static IPropertySpecifier ParametersSpecifier
        {
            get
            {
                if (sParametersSpecifier == null)
                {
                    sParametersSpecifier = new PythonModuleParametersPropertySpecifier();
                }
                return sParametersSpecifier;
            }
        }

        /// <summary>
        /// Property value accessor for <see cref="PythonModule.Parameters" />.
        /// </summary>
        /// <seealso cref="PythonModule.Parameters" />
        public virtual IPropertyValueAccessor ParametersAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(ParametersSpecifier != null);
                return GetPropertyAccessor(ParametersSpecifier);
            }
        }
	
        /// <summary>Property specifier for <see cref="PythonModule.ModulePath" />.</summary>
        /// <seealso cref="PythonModule.ModulePath" />
        public static IPropertySpecifier ModulePathSpecifier
        {
            get
            {
                if (sModulePathSpecifier == null)
                {
                    sModulePathSpecifier = new PythonModuleModulePathPropertySpecifier();
                }
                return sModulePathSpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.ModulePath" />.</summary>
        /// <seealso cref="PythonModule.ModulePath" />
        public virtual IPropertyValueAccessor ModulePathAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(ModulePathSpecifier != null);
                return GetPropertyAccessor(ModulePathSpecifier);
            }
        }
	
		/// <summary>
		/// Returns the method specifier for <see cref="PythonModule.MoveParameter" />.
		/// </summary>
		private static PythonMoveParameterMethodSpecifier MoveParameterSpecifier
		{
			get
			{
				// The method specifier is created once on first use and reused afterwards.
				if (sMoveParameterSpecifier == null)
				{
					sMoveParameterSpecifier = new PythonMoveParameterMethodSpecifier();
				}
				return sMoveParameterSpecifier;
			}
		}

		/// <summary>
		/// Returns a <see cref="ModifyingMethodInvoker" /> for the <see cref="PythonModule.MoveParameter" />
		/// method of the adapter module.
		/// </summary>
		public virtual ModifyingMethodInvoker MoveParameterInvoker
		{
			get
			{
				// The method specifier is private, so callers can change parameters only through
				// this invoker. That keeps the edit inside the base class's modifying-method
				// handling.
				return GetModifyingMethodInvoker(PythonModuleCollection.MoveParameterSpecifier);
			}
		}

		/// <summary>
		/// Returns the method specifier for <see cref="PythonModule.DeleteParameter" />.
		/// </summary>
		private static PythonDeleteParameterMethodSpecifier DeleteParameterSpecifier
		{
			get
			{
				// The method specifier is created once on first use and reused afterwards.
				if (sDeleteParameterSpecifier == null)
				{
					sDeleteParameterSpecifier = new PythonDeleteParameterMethodSpecifier();
				}
				return sDeleteParameterSpecifier;
			}
		}

		/// <summary>
		/// Returns a <see cref="ModifyingMethodInvoker" /> for the <see cref="PythonModule.DeleteParameter" />
		/// method of the adapter module.
		/// </summary>
		public virtual ModifyingMethodInvoker DeleteParameterInvoker
		{
			get
			{
				// Deleting a parameter goes through the modifying invoker, because the Parameters
				// specifier refuses direct sets.
				return GetModifyingMethodInvoker(PythonModuleCollection.DeleteParameterSpecifier);
			}
		}

		/// <summary>
		/// Returns the method specifier for <see cref="PythonModule.NewParameter" />.
		/// </summary>
		private static PythonNewParameterMethodSpecifier NewParameterSpecifier
		{
			get
			{
				// The method specifier is created once on first use and reused afterwards.
				if (sNewParameterSpecifier == null)
				{
					sNewParameterSpecifier = new PythonNewParameterMethodSpecifier();
				}
				return sNewParameterSpecifier;
			}
		}

		/// <summary>
		/// Returns a <see cref="ModifyingMethodInvoker" /> for the <see cref="PythonModule.NewParameter" />
		/// method of the adapter module.
		/// </summary>
		public virtual ModifyingMethodInvoker NewParameterInvoker
		{
			get
			{
				// New parameters are added only through this invoker. The Parameters property
				// itself is read-only here.
				return GetModifyingMethodInvoker(PythonModuleCollection.NewParameterSpecifier);
			}
		}
	
        /// <summary>Property specifier for <see cref="PythonModule.DefaultParameterCategoryForArray" />.</summary>
        /// <seealso cref="PythonModule.DefaultParameterCategoryForArray" />
        public static IPropertySpecifier DefaultParameterCategoryForArraySpecifier
        {
            get
            {
                if (sDefaultParameterCategoryForArraySpecifier == null)
                {
                    sDefaultParameterCategoryForArraySpecifier = new PythonModuleDefaultParameterCategoryForArrayPropertySpecifier();
                }
                return sDefaultParameterCategoryForArraySpecifier;
            }
        }

        /// <summary>Property accessor for <see cref="PythonModule.DefaultParameterCategoryForArray" />.</summary>
        /// <seealso cref="PythonModule.DefaultParameterCategoryForArray" />
        public virtual IPropertyValueAccessor DefaultParameterCategoryForArrayAccessor
        {
            get
            {
                System.Diagnostics.Debug.Assert(DefaultParameterCategoryForArraySpecifier != null);
                return GetPropertyAccessor(DefaultParameterCategoryForArraySpecifier);
            }
        }
		
        /// <summary>Overridden to implement type-specific method code.</summary>
        /// <returns>The <see cref="ParametersCollectionBase" /> object for this step.</returns>
        protected override ParametersCollectionBase GetParameters()
        {
            // The base class reaches the Python-specific parameter collection through this
            // override. It returns the instance built in the constructor.
            return Parameters;
        }
		
		#region Child objects

		// Step collection class
		private PythonParametersCollection mParameters;
		
		/// <summary>
		/// This string has to match the lookup string in PythonModuleParametersPropertySpecifier.
		/// If either one changes alone, the collection and the specifier would point at different
		/// properties.
		/// </summary>
		public const string ParametersLookupString = "TS.SData.PythonCall.Parameters";
		#endregion

		#region Property specifiers

		private static IPropertySpecifier sUseAdapterSettingsForInterpreterSessionSpecifier;
		private static IPropertySpecifier sInterpreterSessionScopeSpecifier;
		private static IPropertySpecifier sPythonVersionSpecifier;
		private static IPropertySpecifier sPythonVirtualEnvironmentPathSpecifier;
		private static IPropertySpecifier sInterpreterReferenceExprSpecifier;
		private static IPropertySpecifier sCreateInterpreterSessionIfDoesNotExistSpecifier;
		private static IPropertySpecifier sOperationTypeSpecifier;
		private static IPropertySpecifier sOperationScopeSpecifier;
		private static IPropertySpecifier sClassNameSpecifier;
		private static IPropertySpecifier sClassInstanceLocationExprSpecifier;
		private static IPropertySpecifier sFunctionOrAttributeNameSpecifier;
		private static IPropertySpecifier sParametersSpecifier;
		private static IPropertySpecifier sModulePathSpecifier;
		private static PythonMoveParameterMethodSpecifier sMoveParameterSpecifier;
		private static PythonDeleteParameterMethodSpecifier sDeleteParameterSpecifier;
		private static PythonNewParameterMethodSpecifier sNewParameterSpecifier;
		private static IPropertySpecifier sDefaultParameterCategoryForArraySpecifier;
		#endregion
	}

	/// <summary>Property specifier for <see cref="PythonModule.CreateInterpreterSessionIfDoesNotExist"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.CreateInterpreterSessionIfDoesNotExistSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     bool returnVal = (bool) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.CreateInterpreterSessionIfDoesNotExistSpecifier"/>
	/// <seealso cref="PythonModule.CreateInterpreterSessionIfDoesNotExist"/>
	public class PythonModuleCreateInterpreterSessionIfDoesNotExistPropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModuleCreateInterpreterSessionIfDoesNotExistPropertySpecifier object.</summary>
		public PythonModuleCreateInterpreterSessionIfDoesNotExistPropertySpecifier() : base("TS.SData.PythonCall.CreateIfInterpreterDoesNotExist")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			// The value comes back boxed as bool. SetValue and RestoreStateForUndo cast it back
			// with (bool), so the types must stay paired.
			return GetPythonModule(stepObject).CreateInterpreterSessionIfDoesNotExist;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition, not from the step itself.
			return GetPythonModuleType(stepObject).CreateInterpreterSessionIfDoesNotExist;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast requires a boxed bool. Any other type throws InvalidCastException.
			GetPythonModule(stepObject).CreateInterpreterSessionIfDoesNotExist = (bool) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			// Editability is decided by the shared base check, so every Python property follows
			// the same rule.
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// The undo state is simply the current value, and RestoreStateForUndo writes it back
			// through SetValue.
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			// Restoring uses the same path as a user edit, so it also goes through the module's
			// property setter.
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.DefaultParameterCategoryForArray"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.DefaultParameterCategoryForArraySpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories returnVal = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.DefaultParameterCategoryForArraySpecifier"/>
	/// <seealso cref="PythonModule.DefaultParameterCategoryForArray"/>
	public class PythonModuleDefaultParameterCategoryForArrayPropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModuleDefaultParameterCategoryForArrayPropertySpecifier object.</summary>
		public PythonModuleDefaultParameterCategoryForArrayPropertySpecifier() : base("TS.SData.PythonCall.DefaultParamCategoryForArray")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).DefaultParameterCategoryForArray;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition.
			return GetPythonModuleType(stepObject).DefaultParameterCategoryForArray;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast requires a boxed PythonParameterCategories value, which is what GetValue
			// returns for undo.
			GetPythonModule(stepObject).DefaultParameterCategoryForArray = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonParameterCategories) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.FunctionOrAttributeName"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.FunctionOrAttributeNameSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     string returnVal = (string) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.FunctionOrAttributeNameSpecifier"/>
	/// <seealso cref="PythonModule.FunctionOrAttributeName"/>
	public class PythonModuleFunctionOrAttributeNamePropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModuleFunctionOrAttributeNamePropertySpecifier object.</summary>
		public PythonModuleFunctionOrAttributeNamePropertySpecifier() : base("TS.SData.PythonCall.FunctionOrAttributeName")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).FunctionOrAttributeName;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			return GetPythonModuleType(stepObject).FunctionOrAttributeName;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// Any string, including an empty one, is stored unchanged. A non-string value throws
			// at the cast.
			GetPythonModule(stepObject).FunctionOrAttributeName = (string) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.InterpreterReferenceExpr"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.InterpreterReferenceExprSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     string returnVal = (string) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.InterpreterReferenceExprSpecifier"/>
	/// <seealso cref="PythonModule.InterpreterReferenceExpr"/>
	public class PythonModuleInterpreterReferenceExprPropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModuleInterpreterReferenceExprPropertySpecifier object.</summary>
		public PythonModuleInterpreterReferenceExprPropertySpecifier() : base("TS.SData.PythonCall.InterpreterLocation")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).InterpreterReferenceExpr;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			return GetPythonModuleType(stepObject).InterpreterReferenceExpr;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The expression is stored as text. This code does not evaluate it.
			GetPythonModule(stepObject).InterpreterReferenceExpr = (string) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.InterpreterSessionScope"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.InterpreterSessionScopeSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     NationalInstruments.TestStand.Interop.AdapterAPI.PythonInterpreterSessionScopes returnVal = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonInterpreterSessionScopes) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.InterpreterSessionScopeSpecifier"/>
	/// <seealso cref="PythonModule.InterpreterSessionScope"/>
	public class PythonModuleInterpreterSessionScopePropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModuleInterpreterSessionScopePropertySpecifier object.</summary>
		public PythonModuleInterpreterSessionScopePropertySpecifier() : base("TS.SData.PythonCall.InterpreterSessionScope")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).InterpreterSessionScope;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			return GetPythonModuleType(stepObject).InterpreterSessionScope;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast expects a boxed PythonInterpreterSessionScopes value. Undo round-trips
			// through GetValue, which supplies exactly that type.
			GetPythonModule(stepObject).InterpreterSessionScope = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonInterpreterSessionScopes) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.ModulePath"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.ModulePathSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     string returnVal = (string) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.ModulePathSpecifier"/>
	/// <seealso cref="PythonModule.ModulePath"/>
	public class PythonModuleModulePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Constructs a new PythonModuleModulePathPropertySpecifier object.
		/// </summary>
		public PythonModuleModulePathPropertySpecifier() : base("TS.SData.PythonCall.ModulePath")
		{
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.OperationScope"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.OperationScopeSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationScopes returnVal = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationScopes) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.OperationScopeSpecifier"/>
	/// <seealso cref="PythonModule.OperationScope"/>
	public class PythonModuleOperationScopePropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModuleOperationScopePropertySpecifier object.</summary>
		public PythonModuleOperationScopePropertySpecifier() : base("TS.SData.PythonCall.OperationScope")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).OperationScope;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			return GetPythonModuleType(stepObject).OperationScope;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast expects a boxed PythonOperationScopes value, as produced by GetValue.
			GetPythonModule(stepObject).OperationScope = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationScopes) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.OperationType"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.OperationTypeSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationTypes returnVal = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationTypes) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.OperationTypeSpecifier"/>
	/// <seealso cref="PythonModule.OperationType"/>
	public class PythonModuleOperationTypePropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModuleOperationTypePropertySpecifier object.</summary>
		public PythonModuleOperationTypePropertySpecifier() : base("TS.SData.PythonCall.OperationType")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).OperationType;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			return GetPythonModuleType(stepObject).OperationType;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast expects a boxed PythonOperationTypes value, as produced by GetValue.
			GetPythonModule(stepObject).OperationType = (NationalInstruments.TestStand.Interop.AdapterAPI.PythonOperationTypes) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>
	/// Read-only property specifier for <see cref="PythonModule.Parameters" />.
	/// </summary>
	/// <seealso cref="PythonModuleCollection.ParametersAccessor" />
    public class PythonModuleParametersPropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
    {
		/// <summary>
		/// Constructs a new PythonModuleParametersPropertySpecifier object.
		/// </summary>
		public PythonModuleParametersPropertySpecifier() : base("TS.SData.PythonCall.Parameters")
		{
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			// The live parameter array object is returned, not a copy made by this code.
			return GetPythonModule(stepObject).Parameters;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// No type default is defined for the parameter array, so reset has nothing to restore.
			return null;
		}

		/// <summary>
		/// The property is read-only, so this method is not needed.
		/// </summary>
		/// <param name="stepObject">Not used.</param>
		/// <param name="newValue">Not used.</param>
		/// <returns>Nothing.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// Parameters change only through the New, Delete and Move parameter invokers. A direct
			// set always throws.
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns false, since the property is read-only.
		/// </summary>
		/// <param name="stepObject">Not used.</param>
		/// <returns>Returns false.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			// This stays false so the editor never offers a direct edit, reset or undo that would
			// reach the throwing members below.
			return false;
		}

		/// <summary>
		/// The property is read-only, so this method is not needed.
		/// </summary>
		/// <param name="stepObject">Not used.</param>
		/// <returns>Nothing.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// Undo state for the array is never captured here. Parameter edits go through the
			// modifying method invokers instead.
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The property is read-only, so this method is not needed.
		/// </summary>
		/// <param name="stepObject">Not used.</param>
		/// <param name="stateObject">Not used.</param>
		/// <returns>Nothing.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			// This always throws, because no undo state is ever produced for this property.
			throw new Exception("The method or operation is not implemented.");
		}
    }

	/// <summary>
	/// A utility class for retrieving the <see cref="PythonModule" /> instance associated with a step.
	/// </summary>
	public class PythonModulePropertySpecifier : ModulePropertySpecifier
	{
		/// <summary>Constructs a new PythonModulePropertySpecifier.</summary>
        /// <param name="propertyLookupString">
        /// The lookup string for the property.
        /// </param>
        public PythonModulePropertySpecifier(string propertyLookupString) : base(propertyLookupString)
		{
		}

        /// <summary>Constructs a new PythonModulePropertySpecifier.</summary>
        /// <param name="propertyLookupString">
        /// The lookup string for the property.
        /// </param>
        /// <param name="ignoreCase">
        /// Matching of operation name is case-sensitive if false, and case-insensitive if true.
        /// This applies to all lookup strings.
        /// </param>
        public PythonModulePropertySpecifier(string propertyLookupString, bool ignoreCase) : base(propertyLookupString, ignoreCase)
		{
		}

        /// <summary>Constructs a new PythonModulePropertySpecifier.</summary>
        /// <param name="propertyLookupString">
        /// The lookup string for the property.
        /// </param>
        /// <param name="extraLookupStrings">
        /// Additional lookup strings to use if the property is not found using the <paramref name="propertyLookupString" />.
        /// </param>
        public PythonModulePropertySpecifier(string propertyLookupString, params string[] extraLookupStrings) : base(propertyLookupString, false, extraLookupStrings)
		{
		}

        /// <summary>Constructs a new PythonModulePropertySpecifier.</summary>
        /// <param name="propertyLookupString">
        /// The lookup string for the property.
        /// </param>
        /// <param name="ignoreCase">
        /// Matching of operation name is case-sensitive if false, and case-insensitive if true.
        /// This applies to all lookup strings.
        /// </param>
        /// <param name="extraLookupStrings">
        /// Additional lookup strings to use if the property is not found using the <paramref name="propertyLookupString" />.
        /// </param>
        public PythonModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings) : base(propertyLookupString, ignoreCase, extraLookupStrings)
		{
		}

		/// <summary>
		/// Returns the <see cref="PythonModule" /> instance associated with the
		/// specified step object.
		/// </summary>
		/// <param name="stepObject">The step object passed by TestStand into various <see cref="IPropertySpecifier" /> methods.</param>
		/// <returns>The <see cref="PythonModule" /> instance associated with the step object.</returns>
		public virtual PythonModule GetPythonModule(object stepObject)
		{
			// The "as" cast returns null when the step's module is not a PythonModule. Callers
			// then fail on the member access rather than at this cast.
			return GetModule(stepObject) as PythonModule;
		}

		/// <summary>
		/// Returns the Python module's type definition.
		/// </summary>
		/// <param name="stepObject">The step object passed by TestStand into
		/// the IPropertySpecifier methods.</param>
		/// <returns>The Python module's type definition.</returns>
		public virtual PythonModule GetPythonModuleType(object stepObject)
		{
			Module module = GetModule(stepObject);
			// A step with no module yields null here, not an exception. Callers that dereference
			// the result still fail in that case.
			if (module == null)
				return null;
			// The type definition holds the step type's default values for this module.
			// GetDefaultValue overrides read their defaults from here rather than from the step's
			// own values.
			return module.AsPropertyObject().GetTypeDefinition("", 0) as PythonModule;
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.PythonVersion"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.PythonVersionSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     string returnVal = (string) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.PythonVersionSpecifier"/>
	/// <seealso cref="PythonModule.PythonVersion"/>
	public class PythonModulePythonVersionPropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModulePythonVersionPropertySpecifier object.</summary>
		public PythonModulePythonVersionPropertySpecifier() : base("TS.SData.PythonCall.PythonVersion")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).PythonVersion;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			return GetPythonModuleType(stepObject).PythonVersion;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The version text is stored as given. This code does not validate it.
			GetPythonModule(stepObject).PythonVersion = (string) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.PythonVirtualEnvironmentPath"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.PythonVirtualEnvironmentPathSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     string returnVal = (string) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.PythonVirtualEnvironmentPathSpecifier"/>
	/// <seealso cref="PythonModule.PythonVirtualEnvironmentPath"/>
	public class PythonModulePythonVirtualEnvironmentPathPropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModulePythonVirtualEnvironmentPathPropertySpecifier object.</summary>
		public PythonModulePythonVirtualEnvironmentPathPropertySpecifier() : base("TS.SData.PythonCall.PythonVirtualEnvironmentPath")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).PythonVirtualEnvironmentPath;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			return GetPythonModuleType(stepObject).PythonVirtualEnvironmentPath;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The path is stored as given. This code neither checks nor normalizes it.
			GetPythonModule(stepObject).PythonVirtualEnvironmentPath = (string) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>Property specifier for <see cref="PythonModule.UseAdapterSettingsForInterpreterSession"/>.</summary>
	/// <example>
	/// Use this code to get the value of the property for the current .NET Support adapter step.
	/// <code>
	/// using NationalInstruments.TestStand.Interop.API;
	/// using NationalInstruments.TestStand.Interop.UI;
	/// using NationalInstruments.TestStand.SeqEdit.Support;
	/// 
	/// private void GetValueExample(object stepObject)
	/// {
	/// 
	///     // Get the IPropertySpecifier for the property.
	///     IPropertySpecifier propertySpecifier = PythonModuleCollection.UseAdapterSettingsForInterpreterSessionSpecifier;
	///     
	///     // Get the step, casting interface for the .NET Support adapter step.
	///     TSModuleStep moduleStep = (TSModuleStep) stepObject;
	///     
	///     // Get the value of the property.
	///     bool returnVal = (bool) propertySpecifier.GetValue(moduleStep);
	/// }
	/// </code>
	/// </example>
	/// <seealso cref="PythonModuleCollection.UseAdapterSettingsForInterpreterSessionSpecifier"/>
	/// <seealso cref="PythonModule.UseAdapterSettingsForInterpreterSession"/>
	public class PythonModuleUseAdapterSettingsForInterpreterSessionPropertySpecifier : PythonModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>Constructs a new PythonModuleUseAdapterSettingsForInterpreterSessionPropertySpecifier object.</summary>
		public PythonModuleUseAdapterSettingsForInterpreterSessionPropertySpecifier() : base("TS.SData.PythonCall.UseAdapterSettingsForInterpreterSession")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			return GetPythonModule(stepObject).UseAdapterSettingsForInterpreterSession;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			return GetPythonModuleType(stepObject).UseAdapterSettingsForInterpreterSession;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast requires a boxed bool, as produced by GetValue.
			GetPythonModule(stepObject).UseAdapterSettingsForInterpreterSession = (bool) newValue;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}

	/// <summary>
	/// Provides read/write access to the "New Thread Options" property in the Async
	/// Operation tab of the .NET Sequence Call Module step Results view.
	/// This can be retrieved from the .NET Sequence Call Module step using the
	/// <see cref="SequenceCallModuleCollection.AutomaticallyWaitForCompletionSpecifier" />
	/// property specifier.
	/// </summary>
	/// <seealso cref="SequenceCallModuleCollection.AutomaticallyWaitForCompletionSpecifier" />
	public class SequenceCallModuleAutomaticallyWaitForCompletionPropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Constructs a new SequenceCallModuleAutomaticallyWaitForCompletionPropertySpecifier object.
		/// </summary>
		public SequenceCallModuleAutomaticallyWaitForCompletionPropertySpecifier() : base("TS.SData.AutoWaitAsync")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			// Only bit 1 of NewThreadOptions carries this option, and the other bits are left
			// alone. For example, options 3 give true and options 2 give false.
			return (GetSequenceCallModule(stepObject).NewThreadOptions & 1) != 0;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition with the same bit test, so a
			// reset restores only this bit's default state.
			return (GetSequenceCallModuleType(stepObject).NewThreadOptions & 1) != 0;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast expects a boxed bool, from the editor or from GetStateForUndo. Any other
			// type throws InvalidCastException.
			if ((bool) newValue)
			{
				// OR sets bit 1 and keeps every other new-thread option. For example, 2 becomes 3.
				GetSequenceCallModule(stepObject).NewThreadOptions |= 1;
			}
			else
			{
				// ANDing with ~1 clears only bit 1. For example, 3 becomes 2. Assigning a plain 0
				// or 1 here would wipe the other options stored in the same field.
				GetSequenceCallModule(stepObject).NewThreadOptions &= ~1;
			}
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// Undo state is the boolean alone, not the whole options word. Restoring it rewrites
			// only bit 1, so changes made to other bits in the meantime survive an undo.
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}
	/// <summary>
	/// Provides read/write access to the "Close Window When Done" property in the Window
	/// Options tab of the .NET Sequence Call Module step Results view.
	/// This can be retrieved from the .NET Sequence Call Module step using the
	/// <see cref="SequenceCallModuleCollection.CloseWindowWhenDoneSpecifier" />
	/// property specifier.
	/// </summary>
	/// <seealso cref="SequenceCallModuleCollection.CloseWindowWhenDoneSpecifier" />
	public class SequenceCallModuleCloseWindowWhenDonePropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// Constructs a new SequenceCallModuleCloseWindowWhenDonePropertySpecifier object.
		/// </summary>
		public SequenceCallModuleCloseWindowWhenDonePropertySpecifier() : base("TS.SData.ExecTypeMask")
		{
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetValue(object stepObject)
		{
			// This option shares NewExecutionTypeMask with other flags. Only bit 0x10 is tested.
			// For example, a mask of 0x13 gives true and 0x03 gives false.
			return (GetSequenceCallModule(stepObject).NewExecutionTypeMask & 0x10) != 0;
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should return a property value.</param>
		/// <returns>No return value.</returns>
		public virtual object GetDefaultValue(object stepObject)
		{
			// The default comes from the type definition's mask, masked the same way, so the other
			// bits of the default have no effect here.
			return (GetSequenceCallModuleType(stepObject).NewExecutionTypeMask & 0x10) != 0;
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should set a property value.</param>
		/// <returns>No return value.</returns>
		public virtual void SetValue(object stepObject, object newValue)
		{
			// The unboxing cast requires a bool. A null or non-bool value throws before the mask
			// is touched.
			if ((bool) newValue)
			{
				// OR adds 0x10 without touching the other flags in the mask. For example, 0x03
				// becomes 0x13.
				GetSequenceCallModule(stepObject).NewExecutionTypeMask |= 0x10;
			}
			else
			{
				// ~0x10 clears just this flag. For example, 0x13 becomes 0x03, and a mask without
				// the flag is unchanged.
				GetSequenceCallModule(stepObject).NewExecutionTypeMask &= ~0x10;
			}
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step for which the specifier should determine if the property value is editable.</param>
		/// <returns>No return value.</returns>
		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}
		
		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <returns>No return value.</returns>
		public virtual object GetStateForUndo(object stepObject)
		{
			// Only the bit's boolean is kept for undo, so undo never disturbs the other
			// execution-type flags.
			return GetValue(stepObject);
		}

		/// <summary>Used internally by TestStand through the IPropertySpecifier interface.</summary>
		/// <param name="stepObject">An object that hosts the step.</param>
		/// <param name="stateObject">An opaque object for what to restore.  This was created by GetValueForUndo.</param>
		/// <returns>No return value.</returns>
		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}
	}
}
