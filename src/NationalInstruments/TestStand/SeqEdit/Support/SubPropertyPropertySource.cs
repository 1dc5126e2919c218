using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Use this class from a custom editor to access an object stored in a property of a selected object.
    /// Instances of this class cache values and update the user interface when the values change.
    /// </summary>
    public class SubPropertyPropertySource : PropertySource
    {
        /// <summary>Initializes a new instance of the SubPropertyPropertySource class.</summary>
        /// <param name="propertySource">The property source.</param>
        /// <param name="propertyLookupString">
        /// PropertyObject lookup string that specifies the property of a selected object that you want to access.
        /// </param>
        public SubPropertyPropertySource(IPropertySource propertySource, string propertyLookupString)
            : base(new SubPropertySelectedObjects(propertySource.SelectedObjects, propertyLookupString),
                   propertySource.EditManager)
        {

        }
    }
}
