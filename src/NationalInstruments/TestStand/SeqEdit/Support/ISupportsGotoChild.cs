using System.Collections;
using System.ComponentModel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// An interface that a class must support in order to custom handle
    /// the GotoChildLocation functionality
    /// </summary>
    public interface ISupportsGotoChild
    {
        /// <summary>
        /// Get an opaque object to represent the passed in stack of child controls that represent
        /// the "GetLocation" call. This object will be used in successive calls to "GotoChildControl"
        /// to find the specific component to select
        /// </summary>
        /// <param name="childControls">
        /// The stack of controls that were the result of a given LocationSpec's "GetControls" call.
        /// </param>
        /// <returns>
        /// The opaque object identfiying which child control to select 
        /// </returns>
        object GetChildLocation(Stack childControls);

        /// <summary>
        /// Go to the child control, expand it, and select the text in it
        /// </summary>
        /// <param name="childLocation">
        /// The opaque object identifying what child control to expand.
        /// </param>
        /// <param name="selectionStart">
        /// The start of the text in the child control that should be selected
        /// </param>
        /// <param name="selectionLength">
        /// The amount of text in the child control that should be selected
        /// </param>
        /// <returns>
        /// The control to select and set focus too.
        /// </returns>
        Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength);
    }
}
