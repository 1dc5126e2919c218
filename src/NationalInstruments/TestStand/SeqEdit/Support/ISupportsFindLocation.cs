using System;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Locations supported:
    ///    File - Returned if the PropertyObjectFile is the root of the lookup string or if the PropertyObjectFile contains the specified PropertyObject.
    ///    Steps - - Returned if the PropertyObject is the root or child of the specified PropertyObject.
    ///    Types - Returned if the specified PropertyObjectFile contains the specified PropertyObject, else returns a panel directing the user to select the owning SequenceFile.
    ///    Locals - Returned if the specified PropertyObject is a child of the Locals property of the RunState.ThreadContext.SequenceContext.
    ///    Params - Returned if the specified PropertyObject is a child of the Parameters property of the RunState.ThreadContext.SequenceContext.
    /// 
    /// MenuFile Layout:
    ///    IStepHolder + Locals
    ///    IParamStepHolder + Params
    ///    Locals + Params
    ///    Params + Locals
    /// 
    /// BackPanel Layout:
    ///    SwitchPanel = File, Types and IStep
    ///    FileLayoutPanel = File or Types 
    ///    StepSettingsPanel = IStep 
    ///    TaggedStepPanel = IStepHolder
    ///    TagsPanel = Object tags and Step result tags
    ///    RangePanel = CallFailOnError
    ///    SequenceFilePanel = IParamStepHolder + Locals and IStepHolder + Locals
    /// </summary>
    public interface ISupportsFindLocation
    {
        /// <summary>
        /// Returns a LocationSpec to go to the property specified by lookupString.
        /// 
        /// The element parameter specifies if setting the property or expanding the property comboBox/textBox.
        /// </summary>
        LocationSpec FindLocation(string lookupString, PropertyObjectElements element);
    }
}
