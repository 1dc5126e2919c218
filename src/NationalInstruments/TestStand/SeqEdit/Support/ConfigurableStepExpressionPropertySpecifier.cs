using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Binds a step property whose value is itself an expression string, reading and writing it
	/// directly rather than through the instance-settings attribute.
	/// </summary>
	class ConfigurableStepExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		private readonly ConfigurableStepUserControl mSeqEditUserControl;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control">The ConfigurableStepUserControl that contains this propery specifier.</param>
		/// <param name="path">The path to the correlated step property from the step object. This can 
		/// contain both {Indices} and ^Tabs.</param>
		public ConfigurableStepExpressionPropertySpecifier(ConfigurableStepUserControl control, string path) :
			base(path)
		{
			mSeqEditUserControl = control;
		}

		private string Path
		{
			get
			{
				return PrimaryPropertyObjectPartDescriptor.PropertyLookupString;
			}
		}

		/// <summary>
		/// Performs a get on the property based on the root property object.
		/// </summary>
		/// <param name="root">The root property object, in this case a step.</param>
		/// <returns>An object containing the value of the property as a string.</returns>
		public object GetValue(object root)
		{
			PropertyObject rootProperty = (PropertyObject)root;
			// While the use-default flag is set, the cell shows the type's default instead of the
			// stored string, so edits made before the flag was set stay hidden but kept.
			if (!AutoPropsUtilities.IsUseDefaultAttributeSet(root, Path))
			{
				return rootProperty.GetValString(Path, 0);
			}

			object value = UseDefaultPropertySpecifier.GetDefaultValue(mSeqEditUserControl, rootProperty, Path);
			return value;
		}

		/// <summary>
		/// Performs a set on the property based on the root property object.
		/// </summary>
		/// <param name="root">The root property object, in this case a step.</param>
		/// <param name="newValue">Holds the new expression string.</param>
		public void SetValue(object root, object newValue)
		{
			PropertyObject property = root as PropertyObject;
			// Writes the stored string even when use-default is set; IsEditable is what keeps the
			// panel from calling this in that state.
			property.SetValString(Path, 0, (string)newValue);
		}

		/// <summary>
		/// Gets the default value for the property.
		/// </summary>
		/// <param name="curObject">The current property object.</param>
		/// <returns></returns>
		public object GetDefaultValue(object curObject)
		{
			return AutoPropsUtilities.GetBasicTypeDefaultValue((PropertyObject)curObject, Path, true);
		}

		/// <summary>
		/// Indicates if a property is editable based on Step Settings properities.
		/// </summary>
		/// <param name="root">The root object, in this case a step.</param>
		/// <returns>True if the property is editable.</returns>
		public bool IsEditable(object root)
		{
			return IsPropertyEditable(root) && (!AutoPropsUtilities.IsUseDefaultAttributeSet(root, Path));
		}

		/// <summary>
		/// Undo captures the stored string, not the shown default, so restoring never writes a
		/// default back as an instance value.
		/// </summary>
		public object GetStateForUndo(object root)
		{
			PropertyObject rootProperty = root as PropertyObject;
			return rootProperty.GetValString(Path, 0);
		}

		public void RestoreStateForUndo(object root, object stateObject)
		{
			PropertyObject rootProperty = root as PropertyObject;
			rootProperty.SetValString(Path, 0, (string)stateObject);
		}
	}
}
