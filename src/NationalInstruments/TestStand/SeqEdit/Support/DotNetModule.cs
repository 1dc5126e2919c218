/*
 * Property specifiers read single values from a DotNetCall, and method specifiers run changing
 * operations on it with undo snapshots. Most property specifiers return a DotNetCall member
 * directly, while a few derive a value from flags, parameters, validity or the next-call class
 * name. The method specifiers reload or load a prototype, or create or edit code. Before each
 * change they clone either the call's parent or the DotNetModule found by walking up Parent, and
 * on undo they put that clone back. EnumerationItem pairs display text with a value, and
 * EnumerationInfoHelper translates the display text through a static Engine that must be set
 * before Translate is called.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class DotNetCallClassNamePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallClassNamePropertySpecifier() : base("ClassName")
		{
		}

		public object GetValue(object rootProperty)
		{
			// This is a direct read. Like every specifier here, the cast throws
			// InvalidCastException if rootProperty is not a DotNetCall.
			return ((DotNetCall)rootProperty).ClassName;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallClassHelpStringPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallClassHelpStringPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			return ((DotNetCall)rootProperty).ClassHelpString;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallClassNameForNextCallPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallClassNameForNextCallPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			// Returns the class name used for the following call.
			// DotNetCallReturnsCallableObjectPropertySpecifier tests this same value for null or
			// empty.
			return ((DotNetCall)rootProperty).ClassNameForNextCall;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallMemberNamePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallMemberNamePropertySpecifier() : base("MemberName")
		{
		}

		public object GetValue(object rootProperty)
		{
			return ((DotNetCall)rootProperty).MemberName;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallMemberTypePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallMemberTypePropertySpecifier() : base("MemberType")
		{
		}

		public object GetValue(object rootProperty)
		{
			return ((DotNetCall)rootProperty).MemberType;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallMemberFlagsPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallMemberFlagsPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			// Returns the full flag set. DotNetCallStaticPropertySpecifier reads the same flags
			// but exposes only the Static bit.
			return ((DotNetCall)rootProperty).MemberFlags;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallMemberHelpStringPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallMemberHelpStringPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			return ((DotNetCall)rootProperty).MemberHelpString;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallStaticPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallStaticPropertySpecifier() : base("Static")
		{
		}

		public object GetValue(object rootProperty)
		{
			// The result is a boxed bool that tests only the Static bit. Flags containing Static
			// plus other bits give true, and flags without the Static bit give false whatever else
			// is set.
			DotNetCallFlags flags = ((DotNetCall)rootProperty).MemberFlags;
			return (flags & DotNetCallFlags.Static) == DotNetCallFlags.Static;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallHasReturnValuePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallHasReturnValuePropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			// The count is checked first, and && short-circuits, so a call with zero parameters
			// returns false without indexing Parameters[0].
			DotNetCall Call = (DotNetCall)rootProperty;
			// Only the first parameter is examined. The test is true when any bit of OutReturn is
			// present in its Direction.
			return (Call.Parameters.Count > 0 && (Call.Parameters[0].Direction & DotNetParameterDirection.OutReturn) > 0);
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallSignaturePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallSignaturePropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			return ((DotNetCall)rootProperty).Signature;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallIsPrototypeIncompatiblePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallIsPrototypeIncompatiblePropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			return ((DotNetCall)rootProperty).IsPrototypeIncompatible;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallUnmappedArgumentValuesPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallUnmappedArgumentValuesPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			return ((DotNetCall)rootProperty).UnmappedArgumentValues;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallIsCallValidPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallIsCallValidPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			// IsCallValid's bool is returned and the description is discarded.
			// DotNetCallInvalidCallDescriptionPropertySpecifier makes its own separate IsCallValid
			// call to read that text.
			string InvalidCallDescription;
			return ((DotNetCall)rootProperty).IsCallValid(out InvalidCallDescription);
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallInvalidCallDescriptionPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallInvalidCallDescriptionPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			// This repeats the IsCallValid check but keeps the out description and ignores the
			// bool result.
			string InvalidCallDescription;
			((DotNetCall)rootProperty).IsCallValid(out InvalidCallDescription);
			return InvalidCallDescription;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallIndexPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallIndexPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			return ((DotNetCall)rootProperty).CallIndex;
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallReturnsCallableObjectPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		public DotNetCallReturnsCallableObjectPropertySpecifier() : base("")
		{
		}

		public object GetValue(object rootProperty)
		{
			// Yields true for any non-empty class name for the next call, and false when that name
			// is null or empty.
			return !String.IsNullOrEmpty(((DotNetCall)rootProperty).ClassNameForNextCall);
		}

		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}

		public bool IsEditable(object rootProperty)
		{
			return IsPropertyEditable(rootProperty);
		}

		public void SetValue(object rootProperty, object newValue)
		{
		}

		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
		}
	}

	public class DotNetCallReloadPrototypeMethodSpecifier : IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
	{
		public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
		{
			// arguments[0] is unboxed to int. It must be a boxed int, or the cast throws.
			return((DotNetCall)rootPropertyObject).ReloadPrototype((int)arguments[0]);
		}

		public object GetStateForUndo(PropertyObject rootPropertyObject, object[] arguments)
		{
			// The snapshot is a clone of the call's Parent, not of the call. Restoring therefore
			// swaps the whole parent object back, which also covers any changes the reload made
			// beside the call itself.
			return PropertySpecifierBase.ClonePropertyObject(rootPropertyObject.Parent);
		}

		public void RestoreStateForUndo(PropertyObject rootPropertyObject, object stateObject)
		{
			PropertySpecifierBase.ReplacePropertyObject(rootPropertyObject.Parent, stateObject as PropertyObject);
		}

		public bool UseUndoStateForRedo()
		{
			// Returns false. The CreateCode and EditCode specifiers return true.
			return false;
		}
	}

	public class DotNetCallLoadPrototypeFromSignatureMethodSpecifier : IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
	{
		public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
		{
			DotNetCall Call = (DotNetCall)rootPropertyObject;
			// The as cast gives null when arguments[0] is not a string, and that null is passed on
			// to both LoadPrototypeFromSignature and SetIncompleteSignature.
			String Signature = arguments[0] as String;
			bool Result = true;
			try
			{
				// arguments[1] must be a boxed bool and arguments[2] a boxed int. An unboxing
				// failure here is not a COMException, so it is not caught.
				Result = Call.LoadPrototypeFromSignature(Signature, (bool)arguments[1], (int)arguments[2]);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// A COM failure while loading is handled the same way as a false result.
				Result = false;
			}

			// When the load fails or throws, the signature text is handed to
			// SetIncompleteSignature instead of being dropped.
			if (!Result)
			{
				Call.SetIncompleteSignature(Signature);
	
			}
			// Invoke reports true whatever the load result was. Failure shows only through the
			// SetIncompleteSignature call above.
			return true;
		}

		public object GetStateForUndo(PropertyObject rootPropertyObject, object[] arguments)
		{
			return PropertySpecifierBase.ClonePropertyObject(rootPropertyObject.Parent);
		}

		public void RestoreStateForUndo(PropertyObject rootPropertyObject, object stateObject)
		{
			PropertySpecifierBase.ReplacePropertyObject(rootPropertyObject.Parent, stateObject as PropertyObject);
		}

		public bool UseUndoStateForRedo()
		{
			return false;
		}
	}

	public class DotNetCallCreateCodeMethodSpecifier : IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
	{
		public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
		{
			return((DotNetCall)rootPropertyObject).CreateCode();
		}

		public virtual object GetStateForUndo(PropertyObject rootPropertyObject, object[] arguments)
		{
			// The snapshot covers the enclosing DotNetModule rather than the call or its direct
			// parent. If no DotNetModule is found, null is passed to ClonePropertyObject.
			return PropertySpecifierBase.ClonePropertyObject(GetModule(rootPropertyObject));
		}

		public virtual void RestoreStateForUndo(PropertyObject rootPropertyObject, object stateObject)
		{
			// This uses the same GetModule walk as GetStateForUndo, so the clone replaces the same
			// module object that was captured.
			PropertySpecifierBase.ReplacePropertyObject(GetModule(rootPropertyObject), stateObject as PropertyObject);
		}

		public virtual bool UseUndoStateForRedo()
		{
			return true;
		}

		/// <summary>
		/// Walks upward starting with the object itself and returns the first object that is a
		/// DotNetModule. For example, call → X → module returns the module on the third step. If
		/// the Parent chain reaches null first, the result is null.
		/// </summary>
		private PropertyObject GetModule(PropertyObject rootPropertyObject)
		{
			while (rootPropertyObject != null)
			{
				if (rootPropertyObject is DotNetModule)
					return rootPropertyObject;
				
				rootPropertyObject = rootPropertyObject.Parent;
			}

			return null;
		}
	}

	public class DotNetCallEditCodeMethodSpecifier : IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
	{
		public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
		{
			// Editing code uses the same module-level undo snapshot as
			// DotNetCallCreateCodeMethodSpecifier.
			return((DotNetCall)rootPropertyObject).EditCode();
		}

		public virtual object GetStateForUndo(PropertyObject rootPropertyObject, object[] arguments)
		{
			return PropertySpecifierBase.ClonePropertyObject(GetModule(rootPropertyObject));
		}

		public virtual void RestoreStateForUndo(PropertyObject rootPropertyObject, object stateObject)
		{
			PropertySpecifierBase.ReplacePropertyObject(GetModule(rootPropertyObject), stateObject as PropertyObject);
		}

		public virtual bool UseUndoStateForRedo()
		{
			return true;
		}

		/// <summary>
		/// Same walk as DotNetCallCreateCodeMethodSpecifier.GetModule: it checks the object itself,
		/// then each Parent in turn, and returns null if no DotNetModule is found.
		/// </summary>
		private PropertyObject GetModule(PropertyObject rootPropertyObject)
		{
			while (rootPropertyObject != null)
			{
				if (rootPropertyObject is DotNetModule)
					return rootPropertyObject;
				
				rootPropertyObject = rootPropertyObject.Parent;
			}

			return null;
		}
	}

	// Helper class implements IEnumerationItem interface.
	public class EnumerationItem : IEnumerationItem
	{
		/// <summary>
		/// The text shown for the item. ToString returns it, and Translate replaces it.
		/// </summary>
		private String mDisplayText;
		/// <summary>
		/// The underlying value. Translate carries this reference unchanged into the items it
		/// builds.
		/// </summary>
		private Object mEnumValue;

		/// <summary>
		/// The display text comes from enumValue.ToString(), so a null enumValue throws
		/// NullReferenceException.
		/// </summary>
		public EnumerationItem(Object enumValue) : this(enumValue.ToString(), enumValue)
		{
		}

		public EnumerationItem (String displayText, Object enumValue)
		{
			mDisplayText = displayText;
			mEnumValue = enumValue;
		}

		public String DisplayText
		{
			get { return mDisplayText; }
			set { mDisplayText = value; }
		}

		public Object EnumValue
		{
			get { return mEnumValue; }
			set { mEnumValue = value; }
		}

		/// <summary>
		/// Returning DisplayText means that anything which renders the item through ToString shows
		/// the current, possibly translated, text.
		/// </summary>
		public override String ToString()
		{
			return DisplayText;
		}
	}

	// This helper class defines a static Translate method that accepts a string
	// plus a resource category and translates the string to another language. The translator
	// function returns the translation or the original string if there is no translation entry
	// in the selected language.
	public sealed class EnumerationInfoHelper
	{
		/// <summary>
		/// A single static engine is shared by every caller. It is null until the Engine setter
		/// runs, and Translate dereferences it without a check.
		/// </summary>
		private static Engine sEngine;

		private EnumerationInfoHelper() {} // Hide default constructor

		public static Engine Engine
		{
			get { return sEngine; }
			set { sEngine = value; }
		}

		public static string Translate(string textToTranslate, string resourceCategory)
		{
			object found;
			// The text is passed both as the lookup key and as the default argument. The found
			// flag is discarded, so callers cannot tell a translated result from a fallback.
			return sEngine.GetResourceString(resourceCategory, textToTranslate, textToTranslate, out found);
		}

		public static EnumerationItem[] Translate(EnumerationItem[] items, string resourceCategory)
		{
			// Builds a new array of the same length and leaves the input items untouched. An empty
			// input gives an empty result.
			EnumerationItem[] returnItems = new EnumerationItem[items.Length];
			for (int i = 0; i < items.Length; i++) 
			{
				String translatedText = Translate(items[i].DisplayText, resourceCategory);
				// Each new item keeps the original EnumValue reference and gets only new display
				// text.
				returnItems[i] = new EnumerationItem(translatedText, items[i].EnumValue);
			}
			return returnItems;
		}
	}
}
