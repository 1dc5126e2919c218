/*
 * Maps sequence call step settings to property specifiers that can read a value, write it, read
 * the type's default, and save and restore undo state. Each specifier names one or more TS.SData
 * lookup strings. The step's module is resolved through SequenceCallModulePropertySpecifier, which
 * narrows GetModule's result to SequenceCallModule and reads defaults from the module's type
 * definition. Most specifiers forward a single module property, but Restartable and
 * UseSingleThreadedApartment each toggle one bit of a mask. SequenceComment is read-only, and the
 * four classes derived from ModuleGenericLookupStringPropertySpecifier only supply a lookup
 * string.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.AsSequenceCall.NewExecutionWaitForCompletion property.
	/// </summary>
	public class SequenceCallModuleNewExecutionWaitForCompletionPropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Two lookup strings are given. The second goes through the params constructor as an extra
		/// lookup string, with ignoreCase fixed at false.
		/// </summary>
		public SequenceCallModuleNewExecutionWaitForCompletionPropertySpecifier()
			: base("TS.SData.ExecSync", "TS.SData.AutoWaitAsync")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).NewExecutionWaitForCompletion;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			// The default is read from the module's type definition, not from the step instance.
			return GetSequenceCallModuleType(stepObject).NewExecutionWaitForCompletion;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// newValue must unbox to SeqCallWaitForExecOptions, such as a value returned earlier
			// by GetValue or GetStateForUndo.
			GetSequenceCallModule(stepObject).NewExecutionWaitForCompletion = (NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallWaitForExecOptions)newValue;
		}

		public virtual bool IsEditable(object stepObject)
		{
			// Editability is decided by the base class's IsPropertyEditable, not by this
			// specifier.
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			// The undo state is just the current enum value. RestoreStateForUndo writes it back
			// through SetValue, so the snapshot must keep the type that SetValue casts to.
			return GetValue(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}

		#endregion
	}

	/// <summary>
	/// Base for the sequence call specifiers. Its constructors forward lookup strings to
	/// ModulePropertySpecifier, and its two helpers narrow the step's module to SequenceCallModule.
	/// </summary>
	public class SequenceCallModulePropertySpecifier : ModulePropertySpecifier
	{
		public SequenceCallModulePropertySpecifier(string propertyLookupString)
			: base(propertyLookupString)
		{
		}

		public SequenceCallModulePropertySpecifier(string propertyLookupString, bool ignoreCase)
			: base(propertyLookupString, ignoreCase)
		{
		}

		/// <summary>
		/// When extra lookup strings are given without ignoreCase, ignoreCase is passed as false.
		/// </summary>
		public SequenceCallModulePropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
			: base(propertyLookupString, false, extraLookupStrings)
		{
		}

		public SequenceCallModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings)
			: base(propertyLookupString, ignoreCase, extraLookupStrings)
		{
		}

        public virtual NationalInstruments.TestStand.Interop.AdapterAPI.SequenceCallModule GetSequenceCallModule(object stepObject)
        {
            // Because the cast uses as, this returns null when the module exists but is not a
            // SequenceCallModule.
            return GetModule(stepObject) as NationalInstruments.TestStand.Interop.AdapterAPI.SequenceCallModule;
        }
         
        public virtual NationalInstruments.TestStand.Interop.AdapterAPI.SequenceCallModule GetSequenceCallModuleType(object stepObject)
        {
            // Unlike GetSequenceCallModule, this helper reads the type definition, through
            // GetTypeDefinition with an empty lookup string and 0 options.
            NationalInstruments.TestStand.Interop.API.Module module = GetModule(stepObject);

            // The null check keeps AsPropertyObject from being called on a missing module. A type
            // definition that is not a SequenceCallModule also gives null through the as cast.
            if (module == null)
                return null;
            else
                return module.AsPropertyObject().GetTypeDefinition(String.Empty, 0) as NationalInstruments.TestStand.Interop.AdapterAPI.SequenceCallModule;
        }
	}

	public class SequenceCallModuleRemoteHostExprPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Adds no members; all access to TS.SData.RemoteHostExpr comes from
		/// ModuleGenericLookupStringPropertySpecifier.
		/// </summary>
		public SequenceCallModuleRemoteHostExprPropertySpecifier()
			: base("TS.SData.RemoteHostExpr")
		{
		}
	}

	public class SequenceCallModuleRemoteHostPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Only supplies the TS.SData.RemoteHost lookup string; the base class does all reading and
		/// writing.
		/// </summary>
		public SequenceCallModuleRemoteHostPropertySpecifier()
			: base("TS.SData.RemoteHost")
		{
		}
	}

	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.AsSequenceCall.Restartable property.
	/// </summary>
	public class SequenceCallModuleRestartablePropertySpecifier : SequenceCallModulePropertySpecifier, IPropertySpecifier
	{
		/// <summary>
		/// The restartable setting is stored as one bit of the execution type mask, looked up as
		/// TS.SData.ExecTypeMask.
		/// </summary>
		public SequenceCallModuleRestartablePropertySpecifier()
			: base("TS.SData.ExecTypeMask")
		{
		}

		/// <summary>
		/// The bit tested in NewExecutionTypeMask. A set bit makes the property read as false.
		/// </summary>
		const int kSeqCallStepTypeMask_RestartAble = 8;


		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			// The test is inverted. A mask of 0 gives true, while a mask of 8 or 12 gives false
			// because bit 8 is set.
			return (GetSequenceCallModule(stepObject).NewExecutionTypeMask & kSeqCallStepTypeMask_RestartAble) == 0;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			// The same inverted test, applied to the type definition's mask.
			return (GetSequenceCallModuleType(stepObject).NewExecutionTypeMask & kSeqCallStepTypeMask_RestartAble) == 0;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// Writing false sets the bit and writing true clears it, which mirrors GetValue.
			// Starting from mask 4, SetValue(false) gives 12 and SetValue(true) returns it to 4;
			// the other bits are not changed.
			if ((bool)newValue == false)
				GetSequenceCallModule(stepObject).NewExecutionTypeMask |= kSeqCallStepTypeMask_RestartAble;
			else
				GetSequenceCallModule(stepObject).NewExecutionTypeMask &= ~kSeqCallStepTypeMask_RestartAble;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			// Undo stores only the boolean, not the whole mask, so restoring changes bit 8 alone.
			return GetValue(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}

		#endregion
	}


	/// <summary>
	/// Defines the property specifier class used for reading and writing the SequenceCallStep.SequenceComment property.
	/// </summary>
	public class SequenceCallModuleSequenceCommentPropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Two lookup strings are given, TS.SData.SeqComment and TS.SData.SeqCommentExpr, with
		/// ignoreCase false.
		/// </summary>
		public SequenceCallModuleSequenceCommentPropertySpecifier()
			: base("TS.SData.SeqComment", "TS.SData.SeqCommentExpr")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).SequenceComment;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			// No type default is reported.
			return(null);
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// This specifier is read-only: SetValue and both undo methods throw an Exception, and
			// IsEditable returns false.
			throw new Exception("The method or operation is not implemented.");
		}

		public virtual bool IsEditable(object stepObject)
		{
			return false;
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}

	public class SequenceCallModuleSequenceFilePathExprPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Only supplies the TS.SData.SFPathExpr lookup string to the generic base.
		/// </summary>
		public SequenceCallModuleSequenceFilePathExprPropertySpecifier()
			: base("TS.SData.SFPathExpr")
		{
		}
	}

	public class SequenceCallModuleSequenceFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
	{
		/// <summary>
		/// Only supplies the TS.SData.SFPath lookup string to the generic base.
		/// </summary>
		public SequenceCallModuleSequenceFilePathPropertySpecifier()
			: base("TS.SData.SFPath")
		{
		}
	}



	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.SequenceName property.
	/// </summary>
	public class SequenceCallModuleSequenceNamePropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Two lookup strings are given, TS.SData.SeqName and the extra TS.SData.SeqNameExpr.
		/// </summary>
		public SequenceCallModuleSequenceNamePropertySpecifier()
			: base("TS.SData.SeqName", "TS.SData.SeqNameExpr")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).SequenceName;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			return GetSequenceCallModuleType(stepObject).SequenceName;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast accepts a string or null; any other type throws InvalidCastException.
			GetSequenceCallModule(stepObject).SequenceName = (string)newValue;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			// Unlike most specifiers here, the undo state comes from the base's
			// GetPropertyObjectValues instead of GetValue.
			return GetPropertyObjectValues(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			// stateObject must be the object returned by GetStateForUndo, because
			// SetPropertyObjectValues restores it rather than SetValue.
			SetPropertyObjectValues(stepObject, stateObject);
		}

		#endregion
	}


	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.AsSequenceCall.SpecifyByExpression property.
	/// </summary>
	public class SequenceCallModuleSpecifyByExpressionPropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers the TS.SData.SpecifyByExpr lookup string.
		/// </summary>
		public SequenceCallModuleSpecifyByExpressionPropertySpecifier()
			: base("TS.SData.SpecifyByExpr")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).SpecifyByExpression;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			return GetSequenceCallModuleType(stepObject).SpecifyByExpression;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// Unboxing to bool throws NullReferenceException for null and InvalidCastException for
			// other types.
			GetSequenceCallModule(stepObject).SpecifyByExpression = (bool)newValue;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			// The undo snapshot is the current bool, and restoring it goes back through SetValue.
			return GetValue(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}

		#endregion
	}


	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.AsSequenceCall.SpecifyHostByExpression property.
	/// </summary>
	public class SequenceCallModuleSpecifyHostByExpressionPropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers the TS.SData.SpecifyHostByExpr lookup string.
		/// </summary>
		public SequenceCallModuleSpecifyHostByExpressionPropertySpecifier()
			: base("TS.SData.SpecifyHostByExpr")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).SpecifyHostByExpression;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			return GetSequenceCallModuleType(stepObject).SpecifyHostByExpression;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// Requires a boxed bool, as SpecifyByExpression does.
			GetSequenceCallModule(stepObject).SpecifyHostByExpression = (bool)newValue;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}

		#endregion
	}


	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.AsSequenceCall.StoreActiveXReferenceExpr property.
	/// </summary>
	public class SequenceCallModuleStoreActiveXReferenceExprPropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// The StoreActiveXReferenceExpr property is looked up as TS.SData.AsyncThreadExpr; the
		/// lookup string and the property name differ.
		/// </summary>
		public SequenceCallModuleStoreActiveXReferenceExprPropertySpecifier()
			: base("TS.SData.AsyncThreadExpr")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).StoreActiveXReferenceExpr;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			return GetSequenceCallModuleType(stepObject).StoreActiveXReferenceExpr;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// The cast accepts a string or null.
			GetSequenceCallModule(stepObject).StoreActiveXReferenceExpr = (string)newValue;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}

		#endregion
	}


	/// <summary>
	/// Defines the property specifier class used for reading and writing the SequenceCallStep.TraceSetting property.
	/// </summary>
	public class SequenceCallModuleTraceSettingPropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers the TS.SData.Trace lookup string.
		/// </summary>
		public SequenceCallModuleTraceSettingPropertySpecifier()
			: base("TS.SData.Trace")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).TraceSetting;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			return GetSequenceCallModuleType(stepObject).TraceSetting;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// newValue must unbox to SeqCallTraceSettings, such as a value returned earlier by
			// GetValue.
			GetSequenceCallModule(stepObject).TraceSetting = (NationalInstruments.TestStand.Interop.AdapterAPI.SeqCallTraceSettings)newValue;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			// Like SequenceName, undo uses the base's GetPropertyObjectValues and
			// SetPropertyObjectValues instead of this class's GetValue and SetValue.
			return GetPropertyObjectValues(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetPropertyObjectValues(stepObject, stateObject);
		}

		#endregion
	}


	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.AsSequenceCall.UseCurrentFile property.
	/// </summary>
	public class SequenceCallModuleUseCurrentFilePropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers the TS.SData.UseCurFile lookup string.
		/// </summary>
		public SequenceCallModuleUseCurrentFilePropertySpecifier()
			: base("TS.SData.UseCurFile")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).UseCurrentFile;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			return GetSequenceCallModuleType(stepObject).UseCurrentFile;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// Requires a boxed bool; a null newValue throws NullReferenceException on unboxing.
			GetSequenceCallModule(stepObject).UseCurrentFile = (bool)newValue;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}

		#endregion
	}


	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.AsSequenceCall.UseSequenceParameterPrototype property.
	/// </summary>
	public class SequenceCallModuleUseSequenceParameterPrototypePropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// Registers the TS.SData.UsePrototype lookup string.
		/// </summary>
		public SequenceCallModuleUseSequenceParameterPrototypePropertySpecifier()
			: base("TS.SData.UsePrototype")
		{
		}

		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			return GetSequenceCallModule(stepObject).UseSequenceParameterPrototype;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			return GetSequenceCallModuleType(stepObject).UseSequenceParameterPrototype;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// Requires a boxed bool, as the other flag specifiers here do.
			GetSequenceCallModule(stepObject).UseSequenceParameterPrototype = (bool)newValue;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			return GetValue(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}

		#endregion
	}


	/// <summary>
	/// Defines the property specifier class used for reading and writing the Step.AsSequenceCall.UseSingleThreadedApartment property.
	/// </summary>
	public class SequenceCallModuleUseSingleThreadedApartmentPropertySpecifier : SequenceCallModulePropertySpecifier, 
		IPropertySpecifier
	{
		/// <summary>
		/// The apartment setting is stored as one bit of NewThreadOptions, looked up as
		/// TS.SData.AsyncApartmentThreaded.
		/// </summary>
		public SequenceCallModuleUseSingleThreadedApartmentPropertySpecifier()
			: base("TS.SData.AsyncApartmentThreaded")
		{
		}


		/// <summary>
		/// The bit tested and toggled in NewThreadOptions. Unlike the restartable bit, a set bit
		/// here reads as true.
		/// </summary>
		const int kNewThreadOptions_STA = 4;


		#region IPropertySpecifier Members

		public virtual object GetValue(object stepObject)
		{
			// Options 5 give 5 & 4 = 4, which is true; options 1 give 0, which is false.
			return (GetSequenceCallModule(stepObject).NewThreadOptions & kNewThreadOptions_STA) != 0;
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			// The same bit test, applied to the type definition's NewThreadOptions.
			return (GetSequenceCallModuleType(stepObject).NewThreadOptions & kNewThreadOptions_STA) != 0;
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// Writing true ORs in bit 4, and writing false clears it with ~4. Options 5 become 1,
			// and the other bits are kept.
			if ((bool)newValue == true)
				GetSequenceCallModule(stepObject).NewThreadOptions |= kNewThreadOptions_STA;
			else
				GetSequenceCallModule(stepObject).NewThreadOptions &= ~kNewThreadOptions_STA;
		}

		public virtual bool IsEditable(object stepObject)
		{
			return IsPropertyEditable(stepObject);
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			// Undo stores only the bool, so restoring reapplies bit 4 through SetValue and leaves
			// the other option bits as they are.
			return GetValue(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetValue(stepObject, stateObject);
		}

		#endregion
	}
}
