/*
 * Property specifier for the ImportAllDataInSource option. Every interface member forwards to the
 * shared specifier for that path, which is fetched again on each call, so values, defaults,
 * editability and undo all behave as for the plain path. The only added behavior is in SetValue:
 * after the delegated write, it calls DelayRefresh on the panel given to the constructor.
 */
using System.Collections;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    class ImportAllDataPropertySpecifier : IPropertySpecifier
    {
        /// <summary>
        /// Panel that SetValue asks to refresh. It is stored once at construction and never
        /// replaced.
        /// </summary>
        PropertyPanelControl mPropertyPanelControl;

        internal ImportAllDataPropertySpecifier(PropertyPanelControl propertyPanelControl)
        {
            mPropertyPanelControl = propertyPanelControl;
        }
        public bool ChangesStructure
        {
            get { return PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).ChangesStructure; }
        }

        public bool HasDefaultValue
        {
            get { return PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).HasDefaultValue; }
        }

        public IList PropertyObjectPartDescriptors
        {
            get { return PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).PropertyObjectPartDescriptors; }
        }

        public bool AreValuesEqual(object value1, object value2)
        {
           return PropertyObjectCollectionBase.GetPropertySpecifier(
               NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).AreValuesEqual(value1, value2);
        }

        public object GetDefaultValue(object rootProperty)
        {
            return PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).GetDefaultValue(rootProperty);
        }

        /// <summary>
        /// Undo state is captured here and restored in RestoreStateForUndo, both entirely by the
        /// delegated specifier. Undo and redo of this flag therefore store exactly what the plain
        /// path would store.
        /// </summary>
        public object GetStateForUndo(object rootProperty)
        {
            return PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).GetStateForUndo(rootProperty);
        }

        public object GetValue(object rootProperty)
        {
            return PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).GetValue(rootProperty);
        }

        public bool IsEditable(object rootProperty)
        {
            return PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).IsEditable(rootProperty);
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
            PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).RestoreStateForUndo(rootProperty, stateObject);
        }

        public void SetValue(object rootProperty, object newValue)
        {
            PropertyObjectCollectionBase.GetPropertySpecifier(
                NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath).SetValue(rootProperty, newValue);
            // This runs only after the delegated write returns, so a write that throws requests no
            // refresh. A null panel would make this line throw after the value is already stored.
            mPropertyPanelControl.DelayRefresh();
        }
    }
}
