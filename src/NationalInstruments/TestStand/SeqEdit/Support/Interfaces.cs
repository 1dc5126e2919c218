/*
 * Contracts for the sequence editor's controls and edit management. A control reaches its value
 * through IControlPropertyInterface and its IEditManager. The manager brackets changes between
 * BeginEdit and EndEdit, or between BeginSeriesEdit and EndSeriesEdit for a series that can be
 * reverted, and runs ICommand objects with paired Do and Undo. ICollectionSpecifier tells a
 * collection accessor how to get a collection from a parent, count and index it, compare items and
 * create per-item accessors.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public interface ICOMExceptionHandler
    {
        COMExceptionHandlingOption HandlingOption { get; }
    }

    /// <summary>
    /// TItemAccessor has to derive from PropertyObjectAccessor. NewItemAccessor receives the parent
    /// CollectionAccessor together with the index, so each item accessor is built with both.
    /// </summary>
    public interface ICollectionSpecifier<TItemAccessor, TCollection, TItem> where TItemAccessor : PropertyObjectAccessor
    {
        TCollection GetCollection(object parentObject);
        TItem GetItem(TCollection collection, int itemIndex);
        int GetCount(TCollection collection);
        IElementComparer<TItem> ItemComparer { get; }
        TItemAccessor NewItemAccessor(int itemIndex, CollectionAccessor<TItemAccessor, TCollection, TItem> parentCollection);
    }

    public interface ICommand
    {
        bool IncrementsChangeCount { get; }
        bool ChangesStructure { get; }
        bool Do();
        void Undo();
    }

    public interface ICommittingControl
    {
        bool CommitIfModified();
        event CancelEventHandler CommittingValue;
        event EventHandler CommittedValue;
    }

    public interface IControlHighlightNotification
    {
        void BeginHighlight();
        void EndHighlight();
    }

    public interface IControlPropertyInterface
    {
        object PropertyValue { get; }
        bool SetPropertyValue(object newValue);
        bool ConfirmPropertyValueEditable();
        bool IsEmpty { get; }
        bool IsEditable { get; }
        bool IsDeterminate { get; }
        bool IsDefaultValue { get; }
        bool HasADefaultValue { get; }
        object DefaultValue { get; }
        IEditManager EditManager { get; }
    }

    public interface ICustomizedRedo
    {
        bool UseUndoStateForRedo { get; }
    }

    public interface IEditManager
    {
        bool ReadOnly { get; }
        bool ConfirmIsEditable();
        bool IsConfirmingIsEditable { get; }
        bool BeginEdit(IUndoControl initiatingControl);
        void EndEdit();
        void BeginSeriesEdit(IUndoControl initiatingControl);
        void BeginSeriesEdit(IUndoControl initiatingControl, SeriesEditType seriesEditType);
        void EndSeriesEdit(IUndoControl initiatingControl);
        bool RevertSeriesEdit(IUndoControl initiatingControl);
        /// <summary>
        /// The COMException comes back through the out parameter, and the handling option chooses
        /// whether it is displayed, returned or asserted.
        /// </summary>
        bool ExecuteCommand(ICommand editCommand, COMExceptionHandlingOption exceptionHandlingOption, out COMException e);
        bool InEdit { get; }
        SequenceContext EditContext { get; }
        ITSFileHolder FileHolder { get; }
        bool ExecutingUndoOrRedo { get; }
        bool ExecutingUndo { get; }
        void RefreshAllViews();
    }

    public interface IElementComparer
    {
        bool AreEquivalentElements(object element1, object element2);
    }

    public interface IElementComparer<T>
    {
        bool AreEquivalentElements(T element1, T element2);
    }

    public interface IEnumerationItem
    {
        string DisplayText { get; }
        object EnumValue { get; }
    }
}
