using System;
using System.Collections;
using System.Collections.Generic;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Considered abstract. Do not use or derive from directly. All property sources must derive from this class.
    /// </summary>
    public abstract class PropertySource : IPropertySource
    {
        private Hashtable mPropertyAccessorTable;
        private Hashtable mModifyingMethodInvokerTable;
        private Hashtable mNonModifyingMethodInvokerTable;
        private TSUtils.ISelectedObjects mSelectedObjects;
        private IEditManager mEditManager;
        /// <summary>
        /// Lookup strings that differ only in case share one accessor.
        /// </summary>
        private Dictionary<string, PropertyObjectAccessor> mPropertyObjectAccessorDictionary
            = new Dictionary<string, PropertyObjectAccessor>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// This represents the event that you need to clear caches because the object has changed in some way that affects cached values.
        /// </summary>
        public event EventHandler ClearedCachedData;

        /// <summary>Initializes a new instance of the PropertySource class.</summary>
        /// <param name="selectedObjects">The selected objects.</param>
        /// <param name="editManager">The edit manager.</param>
        protected PropertySource(TSUtils.ISelectedObjects selectedObjects, IEditManager editManager)
        {
            mSelectedObjects = selectedObjects;
            mEditManager = editManager;
            mPropertyAccessorTable = new Hashtable();
            mModifyingMethodInvokerTable = new Hashtable();
            mNonModifyingMethodInvokerTable = new Hashtable();
        }

        private void OnClearedCachedData(EventArgs e)
        {
            if (ClearedCachedData != null)
            {
                ClearedCachedData(this, e);
            }
        }

        /// <summary>
        /// Called to specify the object that manages the undo and redo commands for the editing user interface.
        /// </summary>
        public IEditManager EditManager
        {
            get { return mEditManager; }
        }

        /// <summary>Called to specify the selected objects.</summary>
        public TSUtils.ISelectedObjects SelectedObjects
        {
            get { return mSelectedObjects; }
        }

        /// <summary>
        /// Your custom editor should never have to call this method. The editing user interface calls this method
        /// when the values of the property objects have changed.
        /// </summary>
        public virtual void ClearCachedData()
        {
            // clear all the propertyObjectChange objects
            foreach (object o in mPropertyAccessorTable.Values)
            {
                // The table holds only PropertyValueAccessor instances, so the as-cast filters
                // nothing out in practice.
                PropertyValueAccessor pAccessor = o as PropertyValueAccessor;
                if (pAccessor != null)
                {
                    pAccessor.ClearCachedData();
                }
            }

            // Accessors are invalidated first, then derived caches, and only then are listeners
            // notified, so a listener never sees stale data.
            DoClearCachedData();

            OnClearedCachedData(EventArgs.Empty);
        }

        /// <summary>Called when the values of the property object change.</summary>
        protected virtual void DoClearCachedData()
        {
        }

        /// <summary>
        /// A change made through one accessor can affect other properties, so every cache in this
        /// source is cleared.
        /// </summary>
        private void PropertyAccessor_ChangedValue(Object sender, EventArgs e)
        {
            ClearCachedData();
        }

        private void ModifyingMethodInvoker_ModifiedObject(Object sender, EventArgs e)
        {
            ClearCachedData();
        }

        /// <summary>
        /// Returns an IPropertyValueAccessor object that can be used to read or change the specified property
        /// of the selected objects.
        /// </summary>
        /// <param name="propertySpecifier">Specifies which property to access.</param>
        /// <returns>An object that can be used to read or change property values.</returns>
        public IPropertyValueAccessor GetPropertyAccessor(IPropertySpecifier propertySpecifier)
        {
            // The cache key is the specifier instance, so equal specifiers share an accessor only
            // when they are the same cached object.
            PropertyValueAccessor propertyAccessor = mPropertyAccessorTable[propertySpecifier] as PropertyValueAccessor;
            if (propertyAccessor == null)
            {
                // Create a value accessor with the property specifier, and cache it.
                propertyAccessor = new PropertyValueAccessor(mSelectedObjects, mEditManager, propertySpecifier);

                // Register for the value change event.
                propertyAccessor.ChangedValue += new EventHandler(PropertyAccessor_ChangedValue);

                // The handler is subscribed once when the accessor is created, so each change
                // clears the caches once.
                mPropertyAccessorTable.Add(propertySpecifier, propertyAccessor);
            }

            return propertyAccessor;
        }

        /// <summary>
        /// Returns an object that can be used to invoke modifying (e.g. potentially irreversible) methods
        /// on the selected objects.
        /// </summary>
        /// <param name="methodSpecifier">Specifies the method to invoke.</param>
        /// <returns>An object that can be used to invoke methods.</returns>
        public ModifyingMethodInvoker GetModifyingMethodInvoker(IModifyingMethodSpecifier methodSpecifier)
        {
            ModifyingMethodInvoker methodInvoker = mModifyingMethodInvokerTable[methodSpecifier] as ModifyingMethodInvoker;
            if (methodInvoker == null)
            {
                // Create a method invoker with the method specifier, and cache it.
                methodInvoker = new ModifyingMethodInvoker(mSelectedObjects, mEditManager, methodSpecifier);

                // Register for the value change event.
                methodInvoker.ModifiedObject += new EventHandler(ModifyingMethodInvoker_ModifiedObject);

                mModifyingMethodInvokerTable.Add(methodSpecifier, methodInvoker);
            }

            return methodInvoker;
        }

        /// <summary>
        /// Returns an object that can be used to invoke modifying (e.g. potentially irreversible) methods
        /// on the selected objects.
        /// </summary>
        /// <param name="methodSpecifier">Specifies the method to invoke.</param>
        /// <returns>An object that can be used to invoke methods.</returns>
        public ModifyingMethodInvoker<TSelectedObject> GetModifyingMethodInvoker<TSelectedObject>(
            IModifyingMethodSpecifier<TSelectedObject> methodSpecifier)
        {
            // The generic and non-generic invokers share one table; if the same key already holds
            // the other kind, the as-cast yields null and Add throws on the duplicate key.
            ModifyingMethodInvoker<TSelectedObject> methodInvoker
                = mModifyingMethodInvokerTable[methodSpecifier] as ModifyingMethodInvoker<TSelectedObject>;
            if (methodInvoker == null)
            {
                // Create a method invoker with the method specifier, and cache it.
                methodInvoker = new ModifyingMethodInvoker<TSelectedObject>(mSelectedObjects, mEditManager, methodSpecifier);

                // Register for the value change event.
                methodInvoker.ModifiedObject += new EventHandler(ModifyingMethodInvoker_ModifiedObject);

                mModifyingMethodInvokerTable.Add(methodSpecifier, methodInvoker);
            }

            return methodInvoker;
        }

        /// <summary>
        /// Returns an object that can be used to invoke non-modifying (e.g. reversible) methods
        /// on the selected objects.
        /// </summary>
        /// <param name="methodSpecifier">Specifies the method to invoke.</param>
        /// <returns>An object that can be used to invoke methods.</returns>
        public NonModifyingMethodInvoker GetNonModifyingMethodInvoker(INonModifyingMethodSpecifier methodSpecifier)
        {
            NonModifyingMethodInvoker methodInvoker = mNonModifyingMethodInvokerTable[methodSpecifier] as NonModifyingMethodInvoker;
            if (methodInvoker == null)
            {
                // Create a method invoker with the method specifier, and cache it.
                methodInvoker = new NonModifyingMethodInvoker(mSelectedObjects, methodSpecifier);
                mNonModifyingMethodInvokerTable.Add(methodSpecifier, methodInvoker);
            }

            return methodInvoker;
        }

        /// <summary>
        /// Returns an object that can be used to read or change substructure property objects on the selected objects.
        /// </summary>
        public IPropertyObjectAccessor GetPropertyObjectAccessor(string propertyLookupString)
        {
            PropertyObjectAccessor accessor;
            if (!mPropertyObjectAccessorDictionary.TryGetValue(propertyLookupString, out accessor))
            {
                // The new source wraps this source's selection and edit manager, so its edits
                // share the same undo history.
                accessor = new PropertyObjectAccessor(new SubPropertyPropertySource(this, propertyLookupString));
                mPropertyObjectAccessorDictionary[propertyLookupString] = accessor;
            }

            return accessor;
        }
    }
}
