using System;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// This class provides functionality for a control (that exposes the IControlPropertyInterface inteface) to display and edit a
	/// property value.
	/// </summary>
	public abstract class ControlPropertyBinder : IControlPropertyInterface
	{
		#region Private Variables

		/// <summary>
		/// Resolved lazily on each access so the binding follows whatever source and specifier are
		/// current; nothing here caches the accessor.
		/// </summary>
		private IPropertySpecifier mPropertySpecifier;
		private IPropertySource mPropertySource;
		private System.Windows.Forms.Control mControl; 
		private bool mOperationInProgress;
		#endregion

		/// <summary>
		/// Constructor for the binder. A control must be specified whose property will be bound to. 
		/// The control is used to find the underlying IPropertySource object by calling the TSContainer.GetParentTSContainer(control) method.
		/// </summary>
		/// <param name="control">Control whose parent TSContainer is used to locate the IPropertySource</param>
		public ControlPropertyBinder( Control control )
		{
			mControl = control;
		}

		#region IsBoundToProperty
		/// <summary>
		/// Returns true if control is mapped to a property value
		/// </summary>
		public bool IsBoundToProperty { get { return ( PropertyAccessor != null ); } }
		#endregion

		#region BeginEdit
		/// <summary>
		/// If an edit manager is configured, then a new edit is begun using that edit manager. By default the control will auto enable itself 
		/// when an edit is in progress. Refer to the AutoEnable property.
		/// </summary>
		/// <returns>Returns true if an edit can be begun. Returns false if the edit was cancelled, or if the control failed to confirm becoming editable.</returns>
		public bool BeginEdit()
		{
			// An unbound control has nothing to guard, so the edit is always allowed to begin.
			if( !IsBoundToProperty )
			{
				return true;
			}

			// The control is passed only if it implements IUndoControl; otherwise null goes to the
			// edit manager.
			IEditManager editManager = EditManager;
			return editManager == null || editManager.BeginEdit( mControl as IUndoControl );
		}
		#endregion

		#region EndEdit
		/// <summary>
		/// If an edit manager is configured, then the current edit is ended using that edit manager. If a current edit isn't  
		/// in progress, then there is no effect.
		/// </summary>
		public void EndEdit()
		{
			if( IsBoundToProperty )
			{
				IEditManager editManager = EditManager;
				if( editManager != null )
				{
					editManager.EndEdit();
				}
			}
		}
		#endregion

		#region IControlPropertyInterface Members

		/// <summary>
		/// Returns the IControlPropertyInterface for this object. Derived classes can override this and return their own IControlPropertyInterface obejct.
		/// </summary>
		public virtual IControlPropertyInterface ControlPropertyInterface
		{
			get { return this; }
		}

		/// <summary>
		/// Property that specifies which properties in the sequence session this control is bound to.
		/// </summary>

		public virtual IPropertySpecifier PropertySpecifier
		{
			get { return mPropertySpecifier; }
			set { mPropertySpecifier = value; }
		}

		protected bool mAutoEnable = true;
		public virtual bool AutoEnable
		{
			get { return mAutoEnable; }
			set { mAutoEnable = value; }
		}

		protected bool mHighlightNonDefaultValues = true;
		public virtual bool HighlightNonDefaultValues {
			get { return mHighlightNonDefaultValues; }
			set { mHighlightNonDefaultValues = value; }
		}

		/// <summary>
		/// Resetting is offered only when a default exists and the control's current value differs
		/// from it.
		/// </summary>
		public virtual bool CanResetToDefault( Object currentControlValue ) {
			bool canResetToDefault = false;
			if( HasADefaultValue ) {
				canResetToDefault = !PropertyValueComparer.ValuesAreEqual( currentControlValue, DefaultValue, true );
			}
			return canResetToDefault;
		}
		
		public virtual bool ResetToDefault() {
			if( IsBoundToProperty ) {
				this.ResetControlValueToDefault();
			}
			// Always reports success, even when unbound and nothing was reset.
			return true;
		}

		/// <summary>
		/// Refreshes the value of the control by reading the value from the property source.
		/// </summary>
		public void RefreshControlValue() {
			if( IsBoundToProperty ) {
				// Value is refreshed before appearance, since appearance such as default-value
				// highlighting depends on the value just read.
				RefreshControlValueFromProperty();
				RefreshControlAppearanceFromProperty();
			}
		}

		public void RefreshControlAppearance() {
			if( IsBoundToProperty ) {
				RefreshControlAppearanceFromProperty();
			}
		}
		#endregion

		#region Private methods
		
		private TSContainer GetParentTSContainer()
		{
			return TSContainer.GetParentTSContainer( mControl );
		}

		#endregion

		#region IControlPropertyInterface Abstract Members
		protected abstract void RefreshControlAppearanceFromProperty();
		protected abstract void RefreshControlValueFromProperty();
		protected abstract void ResetControlValueToDefault();
		#endregion
		
		#region PropertySource Property

		/// <summary>
		/// Property of the IPropertySource object.
		/// </summary>
		public IPropertySource PropertySource
		{
			get
			{
				// An explicitly assigned source wins; otherwise the parent TSContainer's source is
				// looked up on every read and never stored, so reparenting the control changes the
				// result.
				IPropertySource propertySource = mPropertySource;
				if( propertySource == null )
				{
					TSContainer container =  GetParentTSContainer();
					if( container != null && container.TestStandData != null )
					{
						propertySource = container.TestStandData.PropertySource;
					}
				}

				return propertySource;
			}
			set
			{
				mPropertySource = value;
			}
		}
		#endregion
		
		#region PropertyAccessor property

		/// <summary>
		/// Null whenever the specifier or the source is missing; IsBoundToProperty depends on
		/// exactly this.
		/// </summary>
		private IPropertyValueAccessor PropertyAccessor
		{
			get
			{
				IPropertyValueAccessor propertyAccessor = null;
				

				if( PropertySpecifier != null  )
				{
					IPropertySource propertySource = PropertySource;

					if( propertySource != null )
					{
						propertyAccessor = propertySource.GetPropertyAccessor( PropertySpecifier );			
					}
				}

				return propertyAccessor;
			}
		}
		#endregion

        #region OperationInProgress Property
        /// <summary>
        /// True while this binder is setting or confirming a value, or while the edit manager is
        /// confirming editability, so change handlers can ignore events raised by those operations.
        /// </summary>
        public bool OperationInProgress 
		{ 
			get 
			{
				if( !mOperationInProgress )
				{
					if( !IsBoundToProperty )
					{
						return false;
					}

					IEditManager editManager = EditManager;
					return editManager != null && editManager.IsConfirmingIsEditable;
				}

				return true;
			} 
		}
		#endregion
		
		#region PropertyValue property
		public virtual object PropertyValue
		{
			get
			{
				object value = null;

				IPropertyValueAccessor propertyAccessor = PropertyAccessor;
				if( propertyAccessor != null )
				{
					// With several selected items holding different values there is no common
					// value, and null is returned instead.
					if( propertyAccessor.HasCommonValue )
					{
						value = propertyAccessor.Value;
					}
				}

				return value;
			}
		}
		#endregion
		
		#region SetPropertyValue Methods

		public bool SetPropertyValue( object newValue )
		{
			IPropertyValueAccessor propertyAccessor = PropertyAccessor;

			if( propertyAccessor != null)
			{
				try
				{
					// The flag is cleared in finally so an exception from SetValue cannot leave
					// the binder reporting an operation in progress.
					mOperationInProgress = true;
					return propertyAccessor.SetValue( newValue, mControl as IUndoControl );

				}
				finally
				{
					mOperationInProgress = false;
				}
			}
			else
			{
				return false;
			}
		}
		#endregion


		public bool ConfirmPropertyValueEditable()
		{
			try
			{
				mOperationInProgress = true;
				// An unbound control counts as editable. PropertyAccessor is resolved again for
				// the second call.
				return( PropertyAccessor == null || PropertyAccessor.ConfirmIsEditable() );
			}

			finally
			{
				mOperationInProgress = false;
			}
		}

		#region IsEmpty property
		public bool IsEmpty
		{
			get
			{
				if( !IsBoundToProperty )
				{
					return false;
				}

				// An unbound control is reported as not empty but as editable, determinate and
				// default; callers rely on these fallbacks to avoid special-casing unbound
				// controls.
				return PropertyAccessor.IsEmpty;
			}
		}
		#endregion
		
		#region IsEditable property
		public bool IsEditable
		{
			get
			{
				if( !IsBoundToProperty )
				{
					return true;
				}

				return PropertyAccessor.IsEditable;
			}
		}
		#endregion
		#region IsDeterminate property
		public bool IsDeterminate
		{
			get
			{
				if( !IsBoundToProperty )
				{
					return true;
				}

				return PropertyAccessor.HasCommonValue;
			}
		}
		#endregion

		#region IsDefaultValue property
		public bool IsDefaultValue
		{
			get
			{
				if( !IsBoundToProperty )
				{
					return true;
				}

				return PropertyAccessor.IsDefaultValue;
				
			}
		}
		#endregion

		#region HasADefaultValue property
		public bool HasADefaultValue
		{
			get
			{
				if( !IsBoundToProperty )
				{
					return false;
				}

				// A read-only property is treated as having no default, which also disables
				// CanResetToDefault.
				return IsEditable && PropertyAccessor.HasCommonDefaultValue;

			}
		}
		#endregion
		#region DefaultValue property
		public object DefaultValue
		{
			get
			{
				// Unlike the members above there is no bound check, so this requires a bound
				// control; callers go through HasADefaultValue first.
				if( !PropertyAccessor.HasCommonDefaultValue )
					return null;

				return PropertyAccessor.DefaultValue;
			}
		}
		#endregion

		/// <summary>
		/// Property that returns the edit manager if there is one.
		/// </summary>
		public IEditManager EditManager
		{
			get
			{
				// Requires a bound control. BeginEdit and EndEdit check that before calling here.
				return PropertyAccessor.EditManager;

			}
		}
	}
}
