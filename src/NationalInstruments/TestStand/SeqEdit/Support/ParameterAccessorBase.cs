/*
 * Serves as the base accessor for one parameter across a collection of steps, keeping the
 * parameter's index, its lookup string and the step collection it was built for. It adds two kinds
 * of helpers: a read-only property specifier that reports whether the parameter has attributes,
 * and modifying-method specifiers that open the attributes dialog or a step's additional results
 * dialog. Each specifier is created on first access, kept in a static field and shared by every
 * accessor. The instance properties hand that specifier to the base class, which returns an
 * accessor or invoker for this parameter.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class ParameterAccessorBase : PropertyObjectAccessor, IPropertyObjectAccessor, IPropertySource
	{
		protected string mParameterLookupString;
		protected StepCollectionBase mStepCollection;
		protected int mIndex = 0;

		protected ParameterAccessorBase(int index, StepCollectionBase steps, string parameterLookupString,
									    IPropertySource propertySource)
			: base(propertySource)
		{
			mIndex = index;
			mStepCollection = steps;
			mParameterLookupString = parameterLookupString;
		}

		public string LookupString
		{
			get
			{
				return mParameterLookupString;
			}
		}

		public int Index
		{
			get
			{
				return mIndex;
			}
		}

		/// <summary>
		/// Created lazily by HasAttributesSpecifier and then shared by all instances of this class.
		/// </summary>
		private static IPropertySpecifier sHasAttributesSpecifier = null;

		private static IPropertySpecifier HasAttributesSpecifier
		{
			get
			{
				if (sHasAttributesSpecifier == null)
				{
					sHasAttributesSpecifier = new ParameterHasAttributesPropertySpecifier();
				}
				return sHasAttributesSpecifier;
			}
		}

		public virtual IPropertyValueAccessor HasAttributesAccessor
		{
			get
			{
				return GetPropertyAccessor(HasAttributesSpecifier);
			}
		}

		/// <summary>
		/// The specifier is read-only: IsEditable is false and the value is computed, so setting
		/// the value or saving or restoring undo state throws.
		/// </summary>
		private class ParameterHasAttributesPropertySpecifier : ParameterPropertySpecifier, IPropertySpecifier
		{
			public ParameterHasAttributesPropertySpecifier() : base(null) { }

			#region IPropertySpecifier Members

			public virtual object GetValue(object paramObject)
			{
				Interop.API.PropertyObject propertyObject = (Interop.API.PropertyObject)paramObject;
				// The result is true when the object has attributes of its own or attributes that
				// come from its type.
				return propertyObject.HasAttributes || propertyObject.HasTypeAttributes;
			}

			public virtual object GetDefaultValue(object paramObject)
			{
				return null;
			}

			public virtual void SetValue(object paramObject, object newValue)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public virtual bool IsEditable(object paramObject)
			{
				return false;
			}

			public virtual object GetStateForUndo(object paramObject)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			public virtual void RestoreStateForUndo(object paramObject, object stateObject)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			#endregion
		}

		private static IModifyingMethodSpecifier sDisplayAttributesDialogMethodSpecifier = null;

		private static IModifyingMethodSpecifier DisplayAttributesMethodSpecifier
		{
			get
			{
				if (sDisplayAttributesDialogMethodSpecifier == null)
				{
					sDisplayAttributesDialogMethodSpecifier = new DisplayAttributesDialogMethodSpecifier();
				}
				return sDisplayAttributesDialogMethodSpecifier;
			}
		}

		public virtual ModifyingMethodInvokerBase DisplayAttributesDialogMethodInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(DisplayAttributesMethodSpecifier);
			}
		}

		/// <summary>
		/// Opens the attributes dialog on the selected object; the caller must pass the property
		/// name, a PropertyObjectFile and an integer usage code as arguments 0, 1 and 2.
		/// </summary>
		private class DisplayAttributesDialogMethodSpecifier : ParameterMethodSpecifier, IModifyingMethodSpecifier
		{
			#region IModifyingMethodSpecifier<Parameter> Members

			public override bool UseUndoStateForRedo()
			{
				return true;
			}

			public bool Invoke(int index, PropertyObject selectedObject, ref object invokeData, object[] arguments)
			{
				// The as casts give null for a wrong type, while the unboxing of argument 2 throws
				// unless it is a boxed int.
				string propertyName = arguments[0] as string;
				PropertyObjectFile propertyObjectFile = arguments[1] as PropertyObjectFile;
				int stepDisplayUsageTypeCode = (int)(arguments[2]);
				return selectedObject.DisplayAttributesDialog(propertyName, propertyObjectFile, stepDisplayUsageTypeCode);
			}

			#endregion
		}

		// AdditionalResultsDialog...

		private static IModifyingMethodSpecifier sDisplayAdditionalResultsDialogMethodSpecifier = null;

		private static IModifyingMethodSpecifier DisplayAdditionalResultsMethodSpecifier
		{
			get
			{
				if (sDisplayAdditionalResultsDialogMethodSpecifier == null)
				{
					sDisplayAdditionalResultsDialogMethodSpecifier = new DisplayAdditionalResultsDialogMethodSpecifier();
				}
				return sDisplayAdditionalResultsDialogMethodSpecifier;
			}
		}

		public virtual ModifyingMethodInvokerBase DisplayAdditionalResultsDialogMethodInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(DisplayAdditionalResultsMethodSpecifier);
			}
		}

		/// <summary>
		/// Unlike the attributes dialog, this one acts on the Step given as argument 0, not on the
		/// selected object; arguments 1 and 2 are the property name and an integer flags value.
		/// </summary>
		private class DisplayAdditionalResultsDialogMethodSpecifier : ParameterMethodSpecifier, IModifyingMethodSpecifier
		{
			#region IModifyingMethodSpecifier<Parameter> Members

			public override bool UseUndoStateForRedo()
			{
				return true;
			}

			public bool Invoke(int index, PropertyObject selectedObject, ref object invokeData, object[] arguments)
			{
                // These are direct casts, so an argument of the wrong type throws instead of
                // becoming null.
                Step step = (Step)arguments[0];
                string propertyName = (string)arguments[1];
                int stepTypeStatusAreaViewFormatServiceSupportFlags = (int)(arguments[2]);
                return step.DisplayAdditionalResultsDialog(propertyName, stepTypeStatusAreaViewFormatServiceSupportFlags);
			}

			#endregion
		}
	}
}
