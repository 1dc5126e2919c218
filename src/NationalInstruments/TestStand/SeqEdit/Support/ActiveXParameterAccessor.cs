namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Defines helper methods used to get an object that provides access the parameters in an ActiveXAdapter step.
	/// </summary>
	public class ActiveXParameterAccessor : ParameterAccessorBase
	{
		#region Static property specifiers

		/// <summary>
		/// The specifiers are shared by all instances and created lazily by the static properties
		/// below. The null check is not locked, so two threads can each create a specifier, which
		/// is harmless because the specifiers hold no per-instance state.
		/// </summary>
		private static IPropertySpecifier sEnumTypeNameSpecifier;
		private static IPropertySpecifier sEnumValuesSpecifier;
		private static IPropertySpecifier sIsOptionalSpecifier;
		private static IPropertySpecifier sValidEvaluationTypesSpecifier;
		private static IPropertySpecifier sUseDefaultSpecifier;
		private static IPropertySpecifier sValueExprSpecifier;
		private static IPropertySpecifier sDirectionSpecifier;

		#endregion

		/// <summary>
		/// The collection that created this accessor; it is exposed through ParentCollection.
		/// </summary>
		private ActiveXParametersCollection mParentParameterCollection;

		private static IPropertySpecifier sParameterNameSpecifier;
		private static IPropertySpecifier sDisplayTypeSpecifier;
		private static IPropertySpecifier sDefaultValueSpecifier;


		public ActiveXParameterAccessor(int index, StepCollectionBase stepCollection, string parameterLookupString, IPropertySource propertySource, ActiveXParametersCollection parentParameterCollection)
			: base(index, stepCollection, parameterLookupString, propertySource)
		{
			// Stored as given; a null parent is not rejected here.
			mParentParameterCollection = parentParameterCollection;
		}

		public virtual ActiveXParametersCollection ParentCollection
		{
			get
			{
				return mParentParameterCollection;
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the ParameterName property.
		/// </summary>
		public static IPropertySpecifier ParameterNameSpecifier
		{
			get
			{
				// Creates the specifier on first use; later calls return the same shared instance.
				if (sParameterNameSpecifier == null)
					sParameterNameSpecifier = new ActiveXParameterParameterNamePropertySpecifier();
				return sParameterNameSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the ParameterName property.
		/// </summary>
		public virtual IPropertyValueAccessor ParameterNameAccessor
		{
			get
			{
				// Each call asks the base class for an accessor that pairs this parameter with the
				// shared specifier.
				return GetPropertyAccessor(ParameterNameSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the DisplayType property.
		/// </summary>
		public static IPropertySpecifier DisplayTypeSpecifier
		{
			get
			{
				if (sDisplayTypeSpecifier == null)
					sDisplayTypeSpecifier = new ActiveXParameterDisplayTypePropertySpecifier();
				return sDisplayTypeSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the DisplayType property.
		/// </summary>
		public virtual IPropertyValueAccessor DisplayTypeAccessor
		{
			get
			{
				return GetPropertyAccessor(DisplayTypeSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the Direction property.
		/// </summary>
		public static IPropertySpecifier DirectionSpecifier
		{
			get
			{
				if (sDirectionSpecifier == null)
					sDirectionSpecifier = new ActiveXParameterDirectionPropertySpecifier();
				return sDirectionSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the Direction property.
		/// </summary>
		public virtual IPropertyValueAccessor DirectionAccessor
		{
			get
			{
				return GetPropertyAccessor(DirectionSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the ValidEvaluationTypes property.
		/// </summary>
		public static IPropertySpecifier ValidEvaluationTypesSpecifier
		{
			get
			{
				if (sValidEvaluationTypesSpecifier == null)
					sValidEvaluationTypesSpecifier = new ActiveXParameterValidEvaluationTypesPropertySpecifier();
				return sValidEvaluationTypesSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the ValidEvaluationTypes property.
		/// </summary>
		public virtual IPropertyValueAccessor ValidEvaluationTypesAccessor
		{
			get
			{
				return GetPropertyAccessor(ValidEvaluationTypesSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the EnumTypeName property.
		/// </summary>
		public static IPropertySpecifier EnumTypeNameSpecifier
		{
			get
			{
				if (sEnumTypeNameSpecifier == null)
					sEnumTypeNameSpecifier = new ActiveXParameterEnumTypeNamePropertySpecifier();
				return sEnumTypeNameSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the EnumTypeName property.
		/// </summary>
		public virtual IPropertyValueAccessor EnumTypeNameAccessor
		{
			get
			{
				return GetPropertyAccessor(EnumTypeNameSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the EnumValues property.
		/// </summary>
		public static IPropertySpecifier EnumValuesSpecifier
		{
			get
			{
				if (sEnumValuesSpecifier == null)
					sEnumValuesSpecifier = new ActiveXParameterEnumValuesPropertySpecifier();
				return sEnumValuesSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the EnumValues property.
		/// </summary>
		public virtual IPropertyValueAccessor EnumValuesAccessor
		{
			get
			{
				return GetPropertyAccessor(EnumValuesSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the DefaultValue property.
		/// </summary>
		public static IPropertySpecifier DefaultValueSpecifier
		{
			get
			{
				if (sDefaultValueSpecifier == null)
					sDefaultValueSpecifier = new ActiveXParameterDefaultValuePropertySpecifier();
				return sDefaultValueSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the DefaultValue property.
		/// </summary>
		public virtual IPropertyValueAccessor DefaultValueAccessor
		{
			get
			{
				return GetPropertyAccessor(DefaultValueSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the IsServerOptional property.
		/// </summary>
		public static IPropertySpecifier IsOptionalSpecifier
		{
			get
			{
				// The specifier reads the adapter's IsOptional property, but its lookup string is
				// IsServerOptional.
				if (sIsOptionalSpecifier == null)
					sIsOptionalSpecifier = new ActiveXParameterIsOptionalPropertySpecifier();
				return sIsOptionalSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the IsServerOptional property.
		/// </summary>
		public virtual IPropertyValueAccessor IsOptionalAccessor
		{
			get
			{
				return GetPropertyAccessor(IsOptionalSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the Value property.
		/// </summary>
		public static IPropertySpecifier ValueExprSpecifier
		{
			get
			{
				if (sValueExprSpecifier == null)
					sValueExprSpecifier = new ActiveXParameterValueExprPropertySpecifier();
				return sValueExprSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the Value property.
		/// </summary>
		public virtual IPropertyValueAccessor ValueExprAccessor
		{
			get
			{
				return GetPropertyAccessor(ValueExprSpecifier);
			}
		}

		/// <summary>
		/// Gets the property specifier for accessing the UseDefault property.
		/// </summary>
		public static IPropertySpecifier UseDefaultSpecifier
		{
			get
			{
				if (sUseDefaultSpecifier == null)
					sUseDefaultSpecifier = new ActiveXParameterUseDefaultPropertySpecifier();
				return sUseDefaultSpecifier;
			}
		}

		/// <summary>
		/// Gets an object for accessing the UseDefault property.
		/// </summary>
		public virtual IPropertyValueAccessor UseDefaultAccessor
		{
			get
			{
				return GetPropertyAccessor(UseDefaultSpecifier);
			}
		}
	}
}
