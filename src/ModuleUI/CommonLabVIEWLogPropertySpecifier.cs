using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
/// <summary>
/// An IPropertySpecifier implementation for the logging property for LabVIEW URI nodes. The ProperySpecifier for the core URI adapter are always assuming the type as "urinode". The C code reads "AdditionalResult.CheckedState" if
/// the node type is urinode. "AdditionalResult.CheckedState" is only correct for built in test measurement, while for LabVIEW or LabVIEW as built in test, the correct lookup/node path
/// is just "AdditionalResult.CheckedState. This is a temporary solution until the urinode ProperySpecifier of the core URI adapter supports the customized URI node programatically.
/// </summary>
public class CommonLabVIEWLogPropertySpecifier : LogPropertySpecifierBase, IPropertySpecifier
{
    #region Private Members

    /// <summary>
    /// Parent of the checked-state property; GetAdditionalResult reads this container, not the
    /// checked state itself.
    /// </summary>
    private const string ADDITIONAL_RESULT_PATH = "AdditionalResult";
    private const string LOG_ADDITIONAL_RESULT_PATH = "AdditionalResult.CheckedState";

    #endregion

    #region Construction

    /// <summary>
    /// Constructor for CommonLabVIEWLogPropertySpecifier.
    /// </summary>
    public CommonLabVIEWLogPropertySpecifier() : base(LOG_ADDITIONAL_RESULT_PATH, Array.Empty<string>())
    {
    }

    #endregion

    #region ILogPropertySpecifier Members

    /// <inheritdoc />
    public AdditionalResult GetAdditionalResult(object paramObj)
    {
        // Throws an invalid cast if the property at this path is not an AdditionalResult.
        return (AdditionalResult)GetParameter(paramObj).GetPropertyObject(ADDITIONAL_RESULT_PATH, 0);
    }

    /// <summary>
    /// Gets the logging property value for a parameter.
    /// </summary>
    /// <param name="paramObj">The TestStand results/reference object of the parameter to get the value for.</param>
    /// <returns>The logging state of the parameter.</returns>
    private CheckedStates GetLogResult(object paramObj)
    {
        // Returns the display form of the state, which may differ from the raw stored
        // CheckedState.
        return AdditionalResultsUtil.GetDisplayCheckedState(GetAdditionalResult(paramObj));
    }

    /// <summary>
    /// Sets the logging property value for a parameter.
    /// </summary>
    /// <param name="paramObj">The TestStand results/reference object of the parameter to set the value for.</param>
    /// <param name="value">The value to set.</param>
    private void SetLogResult(object paramObj, CheckedStates value)
    {
        // Writes straight to the object, bypassing the display mapping used on read.
        GetAdditionalResult(paramObj).CheckedState = value;
    }

    #endregion

    #region IPropertySpecifier Members

    /// <summary>
    /// Gets the value for the parameter.
    /// </summary>
    /// <param name="paramObject">The TestStand results/reference object to get the value from.</param>
    public object GetValue(object paramObject)
    {
        return GetLogResult(paramObject);
    }

    /// <summary>
    /// Sets the value for the parameter.
    /// </summary>
    /// <param name="paramObject">The TestStand results/reference object to set the value for.</param>
    /// <param name="newValue"> <b>True</b> to enable logging and <b>false</b> to disable logging.</param>
    public void SetValue(object paramObject, object newValue)
    {
        // Any value other than a bool throws; there is no way to set a mixed state from here.
        var value = (bool)newValue ? CheckedStates.Checked : CheckedStates.Unchecked;
        SetLogResult(paramObject, value);
    }

    /// <summary>
    /// Gets the undo state to be restored through RestoreStateForUndo.
    /// </summary>
    /// <param name="paramObject">The TestStand results/reference object for which to get the state for undo.</param>
    public object GetStateForUndo(object paramObject)
    {
        // Undo state comes from the shared checked-state specifier, so undo and restore stay
        // symmetric with the core behaviour.
        return AdditionalResultCheckedStatePropertySpecifier.GetStateForUndo(GetAdditionalResult(paramObject));
    }

    /// <summary>
    /// Restores the state represented by the given state object.
    /// </summary>
    /// <param name="paramObject">The TestStand Results/Reference object to set the value for.</param>
    /// <param name="stateObject">The state object in which to set the state for.</param>
    public void RestoreStateForUndo(object paramObject, object stateObject)
    {
        AdditionalResultCheckedStatePropertySpecifier.RestoreStateForUndo(GetAdditionalResult(paramObject),
            stateObject);
    }

    #endregion
}
}
