 /*
  * Exposes the boolean UseContextOfNewThread attribute of a step's GVIModule as an editable,
  * undoable property. A missing attribute reads as false, although the default reported is true.
  * Setting the value writes through the module's Attributes, and ChangesStructure reports true.
  * Undo snapshots and restores the whole step.
  */
 using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;


namespace NationalInstruments.TestStand.LVNXGStepTypesUI
{
	public class UseContextOfNewThreadLVNXGSpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		public UseContextOfNewThreadLVNXGSpecifier()
			: base("GVIModule.Attributes.UseContextOfNewThread" /* SRExcluded */)
		{
		}

		public override bool ChangesStructure
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns null when the module has no attributes or lacks the entry. HasAttributes is
		/// checked first, before Attributes is read.
		/// </summary>
		private PropertyObject GetAttributeProperty(PropertyObject property)
		{
			if (property.HasAttributes && property.Attributes.Exists("UseContextOfNewThread", 0))
				return property.Attributes.GetPropertyObject("UseContextOfNewThread", 0);
			return null;
		}

		public object GetValue(object stepObject)
		{
			PropertyObject stepPropertyObject = stepObject as PropertyObject;
			// Throws if stepObject is not a PropertyObject, because the as-cast yields null.
			PropertyObject attributeProperty = GetAttributeProperty(stepPropertyObject.GetPropertyObject("GVIModule", 0));
			if (attributeProperty != null)
				return attributeProperty.GetValBoolean("", 0);
			return false;
		}

		public object GetDefaultValue(object stepObject)
		{
			return true;
		}

		/// <summary>
		/// When the attribute exists, editability defers to the base class's IsPropertyEditable.
		/// </summary>
		public bool IsEditable(object stepObject)
		{
			PropertyObject stepPropertyObject = stepObject as PropertyObject;
			if (GetAttributeProperty(stepPropertyObject.GetPropertyObject("GVIModule", 0)) != null)
				return IsPropertyEditable(stepObject);
			// With no attribute yet, editability follows the PropFlags_ReadOnly flag of GVIModule: the
			// value is editable only while that flag is clear.
			return (stepPropertyObject.GetPropertyObject("GVIModule", 0).GetFlags("", 0) & PropertyFlags.PropFlags_ReadOnly) == 0;
		}

		/// <summary>
		/// The (bool) cast throws if newValue is not a boolean.
		/// </summary>
		public void SetValue(object stepObject, object newValue)
		{
			(stepObject as PropertyObject).GetPropertyObject("GVIModule", 0).Attributes.SetValBoolean("UseContextOfNewThread", 1, (bool)newValue);
		}

		/// <summary>
		/// Clones the entire step rather than just the attribute, so restoring replaces every step
		/// property.
		/// </summary>
		public object GetStateForUndo(object stepObject)
		{
			return ClonePropertyObject(stepObject as PropertyObject);
		}

		public void RestoreStateForUndo(object stepObject, object stateObject)
		{
			ReplacePropertyObject(stepObject as PropertyObject, stateObject as PropertyObject);
		}
	}
}
