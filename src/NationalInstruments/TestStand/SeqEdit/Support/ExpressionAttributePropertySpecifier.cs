using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Bindings for properties that may be edited by expression (auto-prop properties).
	/// </summary>
	class ExpressionAttributePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		protected readonly ConfigurableStepUserControl mSeqEditUserControl;

		protected Engine Engine { get { return mSeqEditUserControl.Engine; } }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="control">The ConfigurableStepUserControl that contains this propery specifier.</param>
		/// <param name="path">The path to the correlated step property from the step object. This can 
		/// contain both {Indices} and ^Tabs.</param>
		public ExpressionAttributePropertySpecifier(ConfigurableStepUserControl control, string path) :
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
			// Unlike the plain expression specifier, the value shown comes from the instance
			// attribute that overrides the property, not from the property itself.
			PropertyObject rootProperty = (PropertyObject)root;
			PropertyObject property = rootProperty.GetPropertyObject(Path, 0);
			if (!AutoPropsUtilities.IsUseDefaultAttributeSet(root, Path))
				return AutoPropsUtilities.GetExpressionFromInstanceAttribute(property);

			object value = UseDefaultPropertySpecifier.GetDefaultValue(mSeqEditUserControl, rootProperty, Path);
			return value;
		}

		/// <summary>
		/// Makes an expression on the property of the form "<cp TypeString>newValue</cp>"
		/// </summary>
		/// <param name="property">The property that will get a new expression</param>
		/// <param name="newValue">A string that contains the new expression that will be given to the property. In some cases,
		/// LV friendly TypeStrings need to be converted back to valid TestStand TypeStrings before calling this function</param>
		/// <param name="engine">The TestStand engine</param>
		public static void SetExpressionOnInstanceAttribute(PropertyObject property, Engine engine, object newValue)
		{
			// An element of an array of non-containers has no attributes of its own, so its
			// expression lives in a parallel array on the parent's attributes, addressed by the
			// same index.
			string nonContainerArrayIndex = AutoPropsUtilities.GetNonContainerArrayIndex(property);
			bool propertyIsInsideNonContainerArray = !string.IsNullOrEmpty(nonContainerArrayIndex);
			PropertyObject instanceAttributes = propertyIsInsideNonContainerArray ? property.Parent.Attributes : property.Attributes;

			string lookupString = "NI.AutoPropsPanelInstanceSettings";
			// Creates the settings container only if absent; the last argument is the creation
			// option passed through unchanged, and later calls reuse the existing container.
			instanceAttributes.NewSubProperty(lookupString, PropertyValueTypes.PropValType_Container,
				false, "NI_AutoPropsPanelInstanceSettings", 4);
			if (propertyIsInsideNonContainerArray)
			{
				lookupString += ".ArrayOfExpression";
				// The parallel array is resized to the parent's dimensions before indexing, so an
				// element added to the parent after an earlier write still has a slot.
				PropertyObjectUtilities.AssignArrayDimensions(instanceAttributes.GetPropertyObject(lookupString, 0), property.Parent);
				lookupString += nonContainerArrayIndex;
			}
			else
			{
				lookupString += ".Expression";
			}

			// The attribute is always stored as a string; a non-string newValue throws on the
			// cast.
			instanceAttributes.SetValString(lookupString, 0, (string)newValue);
		}

		/// <summary>
		/// Performs a set on the property based on the root property object.
		/// </summary>
		/// <param name="root">The root property object, in this case a step.</param>
		/// <param name="newValue">Holds the new expression string.</param>
		public void SetValue(object root, object newValue)
		{
			PropertyObject property = ((PropertyObject)root).GetPropertyObject(Path, 0);
			SetExpressionOnInstanceAttribute(property, Engine, newValue);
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
		/// Undo captures the expression stored in the instance attribute, not the displayed
		/// default, so restoring writes back the stored expression.
		/// </summary>
		public object GetStateForUndo(object root)
		{
			PropertyObject property = ((PropertyObject)root).GetPropertyObject(Path, 0);
			return AutoPropsUtilities.GetExpressionFromInstanceAttribute(property);
		}

		public void RestoreStateForUndo(object root, object stateObject)
		{
			SetValue(root, stateObject);
		}
	}
}
