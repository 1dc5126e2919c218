/*
 * Option sets and event delegates for the property selector. They cover filtering, views, sources,
 * plugin kinds and checked state, and what to do when a property is missing. A property missing
 * from the destination can be an error, be skipped or be created, while one missing from the
 * source can only be an error or be skipped.
 */
using System;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public enum FilterOptions
    {
        ShowAllProperties,
        ShowSelectedProperties,
        ShowLimitProperties,
        ShowHiddenProperties
    }

    public enum PropertyNotPresentInDestinationOperation
    {
        Error,
        Skip,
        Create
    }

    public enum PropertyNotPresentInSourceOperation
    {
        Error,
        Skip
    }

    public enum PropertySelectorCategory
    {
        StationGlobals,
        FileGlobals,
        Locals,
        Parameters,
        Step,
        SequenceFileAttributes,
        SequenceAttributes,
        Unknown,
        /// <summary>
        /// Station is an alias of StationGlobals, so the two compare equal and ToString may return
        /// either name.
        /// </summary>
        Station = StationGlobals
    }

    public enum PropertySelectorCheckedState
    {
        Checked,
        UnChecked,
        PartialChecked
    }

    public enum PropertySelectorOperation
    {
        Import,
        Export,
        ValidateImport,
        NonCustomPropertySelection,
        /// <summary>
        /// PropertyLoader and LoadProperties equal Import, and Save equals Export, so a switch can
        /// hold a case for only one name of each pair.
        /// </summary>
        PropertyLoader = Import,
        Save = Export,
        LoadProperties = Import
    }

    public enum PropertySelectorPluginType
    {
        ManagedPlugin,
        NativePlugin,
        LabVIEWPlugin
    }

    public enum PropertySelectorSourceType
    {
        File,
        Database,
        Custom,
        Directory,
        XML
    }

    public enum ViewOptions
    {
        DisplayNames,
        ActualNames,
        StepUnion,
        AliasNames,
        Unknown,
        GroupByType,
        /// <summary>
        /// Aliases: None equals Unknown (4), Default and ShowHierarchy both equal DisplayNames (0),
        /// and AssociatedNames equals AliasNames (3).
        /// </summary>
        None = Unknown,
        Default = DisplayNames,
        ShowHierarchy = DisplayNames,
        AssociatedNames = AliasNames
    }

    public delegate void LoadPrototype(object source, EventArgs e);

    public delegate void PropertySelectorItemChecked(object source, PropertyCheckedEventArgs e);

    public delegate void PropertySelectorLostFocus(object source, SelectedPropertiesList e);

    public delegate void SequenceChanged(object source, SequenceChangedEventArgs e);

    public delegate void UpdateGroups(object source, EventArgs e);

    public delegate void UpdateSequence(object source, SequenceChangedEventArgs e);
}
