using System.ComponentModel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// An interface that a class must support in order to act as a manager
    /// of a child property panel inside a PropertyPanelControl, supporting
    /// GotoPropertyObjectPart on the object represented by that child panel.
    /// For some child panels, the manager is the child panel control itself
    /// (for example, a StepSettingsPanel); while for others a separate
    /// manager object may be specified.
    /// </summary>
    public interface IPropertyPanelManager : ISupportsFindLocation
    {
        /// <summary>
        /// If a child property panel supports isolating child controls that
        /// represent the property described by PropertyObjectPartDescriptor,
        /// implement this interface to support editing that property.
        /// 
        /// If the requested property is handled, this method gives the manager
        /// an opportunity to change the selection in the property control to
        /// match the text of the property's constant editor control, and
        /// thus returns True if the selection is left in that state. Otherwise,
        /// it returns False.
        /// 
        /// SelectionStart and SelectionLength are output values so the manager
        /// can pass back the selection range that corresponds to the requested
        /// property. This range is then set as the new selection if this 
        /// method returns True.
        /// 
        /// This method is also responsible for setting the focus to the
        /// constant editor control, and returning it. If the method successfully
        /// handles the request, the property control sets the focus to this
        /// control.
        /// </summary>
        /// <param name="propertyDescriptor">
        /// Represents the unindexed property part of the property to edit
        /// as returned by IPropertySpecifier.PropertyObjectPartDescriptors.
        /// </param>
        /// <param name="selectionStart">
        /// If the method succeeds in handling the request, the manager must set
        /// selectionStart and selectionLength so that the selection will highlight
        /// the property's constant editor text in the manager's component.
        /// </param>
        /// <param name="selectionLength">
        /// If the method succeeds in handling the request, the manager must set
        /// selectionStart and selectionLength so that the selection will highlight
        /// the property's constant editor text in the manager's component.
        /// </param>
        /// <returns>
        /// If the method succeeds in handling the request, returns the component
        /// representing the constant editor component.
        /// </returns>
        Component GotoProperty(PropertyObjectPartDescriptor propertyDescriptor, ref int selectionStart, ref int selectionLength);
    }
}
