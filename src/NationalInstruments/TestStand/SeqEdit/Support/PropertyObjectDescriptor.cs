using System;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Describes how to get/set and check editability of
	/// any PropertyObject value.
	/// </summary>
	public class PropertyObjectDescriptor
	{
		/// <summary>
		/// Property lookup string, fixed at construction; every accessor resolves it against the
		/// root object passed to that call.
		/// </summary>
		private string mPropertyLookupString;

		/// <summary>
		/// Construct a PropertyObjectDescriptor.
		/// </summary>
		/// <param name="propertyLookupString">
		/// The lookupString used to access this property in a PropertyObject.
		/// </param>
		public PropertyObjectDescriptor(string propertyLookupString)
		{
			mPropertyLookupString = propertyLookupString;
		}

		/// <summary>
		/// Returns the lookupString used to access this property in a PropertyObject.
		/// </summary>
		public string PropertyLookupString
		{
			get { return mPropertyLookupString; }
		}

		/// <summary>
		/// Returns true if the value of the specified property is editable.
		/// </summary>
		public bool IsValueEditable(PropertyObject rootPropertyObject)
		{
			// A property counts as editable only while this flag bit is clear.
			int flags = rootPropertyObject.GetFlags(PropertyLookupString, 0); 
			return (flags & 0x1) == 0;
		}

		/// <summary>
		/// Returns true if the comment of the specified property is editable.
		/// </summary>
		public bool IsCommentEditable(PropertyObject rootPropertyObject)
		{
			int flags = rootPropertyObject.GetFlags(PropertyLookupString, 0); 
			// The comment has its own flag bit, separate from the value's, so the value can be
			// locked while the comment stays editable.
			return (flags & 0x1000000) == 0;
		}

		/// <summary>
		/// Returns true if the name of the property can be edited. In general, this
		/// is the same thing as IsValueEditable for every property row except for
		/// boolean, enum, and mapped-string properties. Names of items in these
		/// property types typically cannot be changed or deleted.
		/// </summary>
		public bool IsNameEditable(PropertyObject rootPropertyObject)
		{
			int flags = rootPropertyObject.GetFlags(PropertyLookupString, 0); 
			// The name has its own flag bit, separate from the value's, so the name can be locked
			// while the value stays editable.
			return (flags & 0x4000000) == 0;
		}
		
		/// <summary>
		/// Returns the name of the specified property.
		/// </summary>
		public string GetName(PropertyObject rootPropertyObject)
		{
			return GetPropertyObject(rootPropertyObject).Name;
		}
		
		/// <summary>
		/// Sets the specified property to the specified name.
		/// </summary>
		public void SetName(PropertyObject rootPropertyObject, object name)
		{
			// The name must be a string. A value of any other type throws InvalidCastException
			// here, before anything is set.
			GetPropertyObject(rootPropertyObject).Name = (string)name;
		}
		
		/// <summary>
		/// Returns the comment of the specified property.
		/// </summary>
		public string GetComment(PropertyObject rootPropertyObject)
		{
			return GetPropertyObject(rootPropertyObject).Comment;
		}
		
		/// <summary>
		/// Sets the specified property to the specified comment.
		/// </summary>
		public void SetComment(PropertyObject rootPropertyObject, object comment)
		{
			GetPropertyObject(rootPropertyObject).Comment = (string)comment;
		}
		
		/// <summary>
		/// Returns the value of the specified property.
		/// </summary>
		public object GetValue(PropertyObject rootPropertyObject)
		{
			// A missing property yields null instead of throwing, so null can mean either absent
			// or a null value.
			if (!rootPropertyObject.Exists(PropertyLookupString, 0))
				return null;

			// An enum is returned as a cloned PropertyObject rather than as a variant. This keeps
			// its type, which PropertyValueComparer needs to compare enums by type name and
			// string.
			if (GetPropertyObject(rootPropertyObject).Type.ValueType == PropertyValueTypes.tsPropValType_Enum)
				return rootPropertyObject.Clone(PropertyLookupString, 0);

			return rootPropertyObject.GetValVariant(PropertyLookupString, 0);
		}
		
		/// <summary>
		/// Sets the specified property to the specified value.
		/// </summary>
		public void SetValue(PropertyObject rootPropertyObject, object newValue)
		{
			// This option value is passed unchanged on every set; it governs how the API handles
			// the assignment, so change it only on purpose.
			rootPropertyObject.SetValVariant(PropertyLookupString, 0x301F8, newValue);
		}
		
		/// <summary>
		/// Returns the flags of the specified property.
		/// </summary>
		public int GetFlags(PropertyObject rootPropertyObject)
		{
			return rootPropertyObject.GetFlags(PropertyLookupString, 0);
		}
		
		/// <summary>
		/// Sets the flags of the specified property to the specified value.
		/// </summary>
		public void SetFlags(PropertyObject rootPropertyObject, object flags)
		{
			// The flags must be passed as a boxed int; any other boxed type throws
			// InvalidCastException.
			rootPropertyObject.SetFlags(PropertyLookupString, 0, (int)flags);
		}
		
		/// <summary>
		/// Returns the numeric format specified for the value of the specified property.
		/// </summary>
		public string GetNumericFormat(PropertyObject rootPropertyObject)
		{
			return GetPropertyObject(rootPropertyObject).NumericFormat;
		}
		
		/// <summary>
		/// Sets the numeric format for the value of the specified property to the specified numeric format.
		/// </summary>
		public void SetNumericFormat(PropertyObject rootPropertyObject, object numericFormat)
		{
			GetPropertyObject(rootPropertyObject).NumericFormat = (string)numericFormat;
		}
		
		/// <summary>
		/// Returns the representation of the specified property.
		/// </summary>
		public PropertyRepresentations GetRepresentation(PropertyObject rootPropertyObject)
		{
			// Reads the representation from the type of the object returned by an empty lookup,
			// not from the property's own type directly.
			return GetPropertyObject(rootPropertyObject).GetPropertyObject("", 0).Type.Representation;
		}
		
		/// <summary>
		/// Sets the representation of the children objects for the specified
		/// property to the specified representation.
		/// </summary>
		public void SetRepresentation(PropertyObject rootPropertyObject, object representation)
		{
			// Changing this writes to a Type object, so its effect may reach beyond this one
			// property.
			GetPropertyObject(rootPropertyObject).GetPropertyObject("", 0).Type.Representation = (PropertyRepresentations)representation;
		}
		
		/// <summary>
		/// Invokes the specified method on an object of the specified type.                                                                 
		/// </summary>
		public object InvokeAPIMethod(PropertyObject rootPropertyObject, Type thisPropertyObjectType, string methodName, params object[] args)
		{
			PropertyObject thisPropertyObject = GetPropertyObject(rootPropertyObject);
			if (thisPropertyObjectType == null) thisPropertyObjectType = typeof(PropertyObject);
			// Late-bound call under the invariant culture, so argument conversion does not depend
			// on the user's locale. A wrong name or wrong arguments fail only at run time.
			return thisPropertyObjectType.InvokeMember(methodName, System.Reflection.BindingFlags.InvokeMethod, null, thisPropertyObject, args, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Gets the specified property from an object of the specified type.                                                                 
		/// </summary>
		public object GetAPIProperty(PropertyObject rootPropertyObject, Type thisPropertyObjectType, string propertyName)
		{
			PropertyObject thisPropertyObject = GetPropertyObject(rootPropertyObject);
			if (thisPropertyObjectType == null) thisPropertyObjectType = typeof(PropertyObject);
			// GetProperty returns null for an unknown name, which makes this line throw
			// NullReferenceException.
			return thisPropertyObjectType.GetProperty(propertyName).GetValue(thisPropertyObject, null);
		}

		/// <summary>
		/// Sets the specified property to the specified value on an object of the specified type.                                                                 
		/// </summary>
		public void SetAPIProperty(PropertyObject rootPropertyObject, Type thisPropertyObjectType, string propertyName, object newValue)
		{
			PropertyObject thisPropertyObject = GetPropertyObject(rootPropertyObject);
			if (thisPropertyObjectType == null) thisPropertyObjectType = typeof(PropertyObject);
			thisPropertyObjectType.GetProperty(propertyName).SetValue(thisPropertyObject, newValue, null);
		}
		
		/// <summary>
		/// Throws if the lookup string does not resolve; GetValue is the only member here that
		/// checks Exists first.
		/// </summary>
		public PropertyObject GetPropertyObject(PropertyObject rootPropertyObject)
		{
			return rootPropertyObject.GetPropertyObject(PropertyLookupString, 0);
		}
	}
}
