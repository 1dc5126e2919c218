using System;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Describes how to get/set any part of a PropertyObject, that is, its
	/// name, comment, value or flags.
	/// </summary>
	public class PropertyObjectPartDescriptor : IEquatable<PropertyObjectPartDescriptor>
	{
		/// <summary>
		/// Created once by Initialize and never replaced, so the lookup string cannot change after
		/// construction.
		/// </summary>
		private PropertyObjectDescriptor mPropertyObjectDescriptor;
		private PropertyObjectElements mPropertyObjectPart;

		/// <summary>
		/// Construct a PropertyObjectPartDescriptor.
		/// </summary>
		/// <param name="propertyLookupString">
		/// The lookupString used to access this property in a PropertyObject.
		/// </param>
		/// <param name="part">
		/// Identifies the part of the property (tsPropObjElement_Value, etc.) that
		/// is being described.
		/// </param>
		public PropertyObjectPartDescriptor(string propertyLookupString, PropertyObjectElements part)
		{
			Initialize(propertyLookupString, part);			
		}

		private void Initialize(string propertyLookupString, PropertyObjectElements part)
		{
			mPropertyObjectDescriptor = new PropertyObjectDescriptor(propertyLookupString);
			mPropertyObjectPart = part;
		}

		/// <summary>
		/// Returns the lookupString used to access this property in a PropertyObject.
		/// </summary>
		public string PropertyLookupString
		{
			get { return mPropertyObjectDescriptor.PropertyLookupString; }
		}

		/// <summary>
		/// Returns the part of the property (PropObjElement_Value, etc.) that
		/// is being described.
		/// </summary>
		public PropertyObjectElements PropertyObjectPart
		{
			get { return mPropertyObjectPart; }
		}

		/// <summary>
		/// Returns the property descriptor for the root property.
		/// </summary>
		protected PropertyObjectDescriptor PropertyObjectDescriptor
		{
			get { return mPropertyObjectDescriptor; }
		}

		/// <summary>
		/// Returns the isObject output of GetType; the array flag and type name are ignored.
		/// </summary>
		private static bool PropertyObjectIsObject(PropertyObject propertyObject)
		{
			bool isObject;
			bool isArray;
			string typeName;
			propertyObject.GetType("", 0, out isObject, out isArray, out typeName);
			return isObject;
		}

		/// <summary>
		/// Returns true if this part of the property is editable.
		/// </summary>
		public bool IsEditable(PropertyObject rootPropertyObject)
		{
			// Parts not listed below, including All, stay non-editable.
			bool isEditable = false;
			switch (mPropertyObjectPart)
			{
				case PropertyObjectElements.tsPropObjElement_Comment:
					isEditable = mPropertyObjectDescriptor.IsCommentEditable(rootPropertyObject);
					break;
				case PropertyObjectElements.tsPropObjElement_Name:
					isEditable = mPropertyObjectDescriptor.IsNameEditable(rootPropertyObject);
					break;
				// Flags, numeric format and representation share the value's editability bit; they
				// have no bits of their own.
				case PropertyObjectElements.tsPropObjElement_Value:
				case PropertyObjectElements.tsPropObjElement_Flags:
				case PropertyObjectElements.tsPropObjElement_NumericFormat:
				case PropertyObjectElements.tsPropObjElement_Representation:
					isEditable = mPropertyObjectDescriptor.IsValueEditable(rootPropertyObject);
					break;
				case PropertyObjectElements.tsPropObjElement_All:
				default:
					// Never show an editbox for this case.
					break;
			}
			return isEditable;
		}

		/// <summary>
		/// Returns the appropriate part(value, flags, comment, name, etc.) of this
		/// property object descriptor.
		/// </summary>
		public object GetValue(PropertyObject rootPropertyObject)
		{
			// Any part not handled below (for example All) returns null.
			object retVal = null;
			switch (mPropertyObjectPart)
			{
				case PropertyObjectElements.tsPropObjElement_Comment:
					retVal = mPropertyObjectDescriptor.GetComment(rootPropertyObject);
					break;
				case PropertyObjectElements.tsPropObjElement_Name:
					retVal = mPropertyObjectDescriptor.GetName(rootPropertyObject);
					break;
				case PropertyObjectElements.tsPropObjElement_Value:
					retVal = mPropertyObjectDescriptor.GetValue(rootPropertyObject);
					break;
				case PropertyObjectElements.tsPropObjElement_Flags:
					retVal = mPropertyObjectDescriptor.GetFlags(rootPropertyObject);
					break;
				case PropertyObjectElements.tsPropObjElement_NumericFormat:
					retVal = mPropertyObjectDescriptor.GetNumericFormat(rootPropertyObject);
					break;
				case PropertyObjectElements.tsPropObjElement_Representation:
					retVal = mPropertyObjectDescriptor.GetRepresentation(rootPropertyObject);
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Returns true when a meaningful default value can be retrieved for this part of
		/// the PropertyObject.
		/// </summary>
		public virtual bool HasDefaultValue
		{
			// The name has no separate default: GetDefaultValue returns the current name, so
			// comparing against it always shows the value unchanged.
			get { return mPropertyObjectPart != PropertyObjectElements.tsPropObjElement_Name; }
		}	

		/// <summary>
		/// Returns the default value for the described part of the property.
		/// Typically the default value refers to the name or value of the TypeDef for a given property.
		/// Returns null if a default value is not available or meaningful.
		/// </summary>
		public object GetDefaultValue(PropertyObject rootPropertyObject)
		{
			object retVal = null;
			switch (mPropertyObjectPart)
			{
				// The current name is returned as its own default.
				case PropertyObjectElements.tsPropObjElement_Name:
					retVal = GetValue(rootPropertyObject);
					break;
				case PropertyObjectElements.tsPropObjElement_Comment:
				case PropertyObjectElements.tsPropObjElement_Value:
				case PropertyObjectElements.tsPropObjElement_Flags:
				case PropertyObjectElements.tsPropObjElement_NumericFormat:
				case PropertyObjectElements.tsPropObjElement_Representation:
					{
						PropertyObject typeDefObject = null;
						// A type definition is looked up only when PropertyObjectIsObject is true;
						// otherwise the result is null.
						if (PropertyObjectIsObject(rootPropertyObject))
						{
							typeDefObject = rootPropertyObject.GetTypeDefinition("", 0);
						}
						// The same part is read from the type definition instead of from the
						// instance, so both are read through the same lookup string.
						retVal = (typeDefObject != null) ? GetValue(typeDefObject) : null;
						break;
					}
			}
			return retVal;
		}

		/// <summary>
		/// Sets the appropriate part(value, flags, comment, name, etc.) of this
		/// property object descriptor.
		/// </summary>
		public void SetValue(PropertyObject rootPropertyObject, object newValue)
		{
			// A part not listed below is ignored without error.
			switch (mPropertyObjectPart)
			{
				case PropertyObjectElements.tsPropObjElement_Comment:
					{
						mPropertyObjectDescriptor.SetComment(rootPropertyObject, newValue);
						break;
					}
				case PropertyObjectElements.tsPropObjElement_Name:
					{
						mPropertyObjectDescriptor.SetName(rootPropertyObject, newValue);
						break;
					}
				case PropertyObjectElements.tsPropObjElement_Value:
					{
						mPropertyObjectDescriptor.SetValue(rootPropertyObject, newValue);
						break;
					}
				case PropertyObjectElements.tsPropObjElement_Flags:
					{
						mPropertyObjectDescriptor.SetFlags(rootPropertyObject, newValue);
						break;
					}
				case PropertyObjectElements.tsPropObjElement_NumericFormat:
					{
						mPropertyObjectDescriptor.SetNumericFormat(rootPropertyObject, newValue);
						break;
					}
				case PropertyObjectElements.tsPropObjElement_Representation:
					{
						mPropertyObjectDescriptor.SetRepresentation(rootPropertyObject, newValue);
						break;
					}
			}
		}

		// Override the default implementations of Equals in Object.
		public override bool Equals(object obj)
		{
			PropertyObjectPartDescriptor other = obj as PropertyObjectPartDescriptor;
			if (other == null) return false;
            return Equals(other);
        }
		public override int GetHashCode()
		{
			// Uses the same two fields as Equals, so equal descriptors hash alike. A null lookup
			// string throws here, even though Equals would accept it.
			return PropertyObjectPart.GetHashCode() ^ PropertyLookupString.GetHashCode();
		}
		public bool Equals(PropertyObjectPartDescriptor other)
		{
			if (ReferenceEquals(other, null)) return false;
			// Two descriptors are equal when the lookup string (ordinal, case-sensitive) and the
			// part match; the object's identity is not compared.
			return PropertyLookupString == other.PropertyLookupString && PropertyObjectPart == other.PropertyObjectPart;
		}
	}
}
