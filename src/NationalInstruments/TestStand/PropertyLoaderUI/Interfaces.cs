/*
 * Contracts for the property selector's shared state. ICache holds the root property object being
 * browsed along with the chosen filter, view, source location, target file and alias settings. It
 * answers per-object questions such as checked state, visibility, grouping and alias names, and it
 * raises PropertyChecked when checks change. IGroupDetailsCollection manages named groups that are
 * addressed by index and can be added, renamed, moved and removed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public interface ICache
    {
        PropertyObject RootPropertyObject { get; }
        FilterOptions SelectedFilter { get; set; }
        ViewOptions SelectedView { get; set; }
        IGroupDetailsCollection GroupDetailsCollection { get; }
        SequenceFile SequenceFile { get; set; }
        SequenceContext SequenceContext { get; }
        bool IsCurrentSequenceFile { get; }
        string SourceLocation { get; set; }
        string TargetSequenceFileExpression { get; set; }
        string PluginId { get; set; }
        string AliasLocation { get; set; }
        bool UseAlias { get; set; }
        string Sequence { get; set; }
        string StepUniqueId { get; set; }
        PropertyObject PluginSpecificObject { get; set; }
        PropertyObject PropertyLoaderSourceObject { get; set; }
        Dictionary<string, string> AliasObjects { get; }
        void RemoveUnusedAlias();
        PropertyLoaderOverrideOption PluginOverrideOption { get; }
        string DuplicateUniqueStepIds { get; }
        event PropertySelectorItemChecked PropertyChecked;
        /// <summary>
        /// Besides its bool result, RefreshCache passes back an error text and a flag saying
        /// whether the error calls for another refresh.
        /// </summary>
        bool RefreshCache(bool force, bool refreshOnCheck, out string errorMessage, out bool errorNeedsRefresh);
        void UpdateChangeCount();
        PropertyObjectDetails GetDetails(PropertyObject objectToBeChecked);
        PropertySelectorCheckedState GetCheckedState(PropertyObject objectToBeChecked);
        bool ShouldShowCheckBox(PropertyObject obj);
        void UpdateCheckedState(PropertyObject objectToBeUpdated, PropertySelectorCheckedState checkedState);
        bool ShowPropertyObject(PropertyObject propertyObject);
        void RefreshCheckState();
        void SetSearchString(string searchText);
        string SearchString { get; set; }
        void LoadSourcePrototype();
        void ResetCache();
        string GetGroupString(PropertyObject obj);
        void RemovePropertiesNotPresent();
        bool IsStepIdUnique(out string errorString);
        void AddExpression(int index);
        void RenameExpression(PropertyObject obj, string newName);
        void DeleteExpression(PropertyObject obj);
        bool CanGiveAliasName(PropertyObject obj);
        void SetAliasName(string lookup, string newName);
        string GetAliasName(PropertyObject obj);
        List<string> GetAllGroupExpressions();
        void SelectAllPropertiesAllowedByPlugin();
        string GetPropertyLoaderLookUpString(string lookUpString);
        string CreateGenericAliasLookUp(string str);
        void ModifyEntireHierarchy(PropertyObject propertyObject, bool select);
        bool IsEntireHierarchySelected(PropertyObject propertyObject);
        PropertySelectorOperation Operation { get; }
        /// <summary>
        /// refreshVariableView defaults to true, so callers that leave it out also ask for the
        /// variable view to be refreshed.
        /// </summary>
        void RaisePropertyCheckedEvent(bool refreshVariableView = true);
    }

    public interface IGroupDetailsCollection
    {
        List<PropertyLoaderGroupDetails> GroupDetails { get; }
        void Add(string name, int groupIndex);
        void Rename(int groupIndex, string newName);
        void Move(int groupIndex, bool up);
        void Remove(int groupIndex);
        /// <summary>
        /// Import state is a three-state CheckState, so a group can be partly selected, while
        /// export state is a plain bool that can also be set directly.
        /// </summary>
        CheckState GetGroupStateImport(int groupIndex);
        bool GetGroupStateExport(int groupIndex);
        void SetGroupStateExport(int groupIndex, bool newState);
        void UpdateSelectionForGroup(int groupIndex, CheckState checkedState);
        bool DoesGroupHaveSequence(int groupIndex, string sequenceName);
        List<string> GetGroupNames();
        List<string> GetAllExpressions();
    }
}
