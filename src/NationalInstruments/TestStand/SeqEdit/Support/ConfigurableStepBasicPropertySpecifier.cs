/*
 * Reads and writes one basic-typed step property through its lookup path, and shows the type's
 * default value while the property's use-default attribute is set. The basic type is fixed at
 * construction; the public constructor derives it from a property object. That type chooses which
 * typed getter GetValue calls. SetValue converts the .NET value without consulting that type. Undo
 * stores the value GetValue returns and replays it through SetValue, and IsEditable refuses edits
 * while use-default is set.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.DotNetAdapterSupport;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	internal class ConfigurableStepBasicPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		private readonly ConfigurableStepUserControl mSeqEditUserControl;
		protected readonly ConfigurableStepUserControl.BasicType mType;

		protected Engine Engine { get { return mSeqEditUserControl.Engine; } }

		protected ConfigurableStepBasicPropertySpecifier(ConfigurableStepUserControl control, string path, ConfigurableStepUserControl.BasicType type) :
			base(path)
		{
			mSeqEditUserControl = control;
			mType = type;
		}

		public ConfigurableStepBasicPropertySpecifier(ConfigurableStepUserControl control, string path, PropertyObject prop) :
			this(control, path, AutoPropsUtilities.GetBasicType(prop))
		{
		}

		protected string LookupString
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
		/// <returns>An object containing the value of the property.</returns>
		public virtual object GetValue(object root)
		{
			// Checked first so that a set use-default flag overrides whatever value is stored on
			// the instance; the shown value then comes from UseDefaultPropertySpecifier.
			if (AutoPropsUtilities.IsUseDefaultAttributeSet(root, LookupString))
				return GetDefaultValueFromType(root);

			object value = null;
			PropertyObject property = (PropertyObject)root;

			// A basic type with no case here leaves value null, so GetValue returns null for it.
			switch (mType)
			{
				case ConfigurableStepUserControl.BasicType.kNumber_Float64:
					value = property.GetValNumber(LookupString, 0);
					break;
				case ConfigurableStepUserControl.BasicType.kNumber_Int64:
					value = property.GetValInteger64(LookupString, 0);
					break;
				case ConfigurableStepUserControl.BasicType.kNumber_UInt64:
					value = property.GetValUnsignedInteger64(LookupString, 0);
					break;
				case ConfigurableStepUserControl.BasicType.kString:
					value = property.GetValString(LookupString, 0);
					break;
				case ConfigurableStepUserControl.BasicType.kBoolean:
					value = property.GetValBoolean(LookupString, 0);
					break;
			}

			return value;
		}

		public virtual void SetValue(object root, object newValue)
		{
			// Conversion is left to AutoPropsSupport from the runtime type of newValue, so mType
			// plays no part in writing.
			AutoPropsSupport.SetValueFromDotNetObject((PropertyObject)root, LookupString, 0, newValue);
		}

		public virtual object GetDefaultValue(object curObject)
		{
			// Passes false as the last flag, where the expression specifiers in this code pass
			// true.
			return AutoPropsUtilities.GetBasicTypeDefaultValue((PropertyObject)curObject, LookupString, false);
		}

		public bool IsEditable(object root)
		{
			return IsPropertyEditable(root) && (!AutoPropsUtilities.IsUseDefaultAttributeSet(root, LookupString));
		}

		/// <summary>
		/// Because this goes through GetValue, a property with use-default set yields its default,
		/// and restoring writes that default back as an instance value.
		/// </summary>
		public object GetStateForUndo(object root)
		{
			return GetValue(root);
		}

		public void RestoreStateForUndo(object root, object stateObject)
		{
			SetValue(root, stateObject);
		}

		private object GetDefaultValueFromType(object root)
		{
			return UseDefaultPropertySpecifier.GetDefaultValue(mSeqEditUserControl, (PropertyObject)root, LookupString);
		}
	}
}
