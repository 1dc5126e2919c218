/*
 * Two step method invokers edit an array of filters stored under a step property whose path comes
 * from the invocation arguments. One appends a new element cloned from the array's element
 * prototype, and the other deletes one element by row.
 */
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    class AddFilterMethodInvoker : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            // The first argument is the property path of the filter array within the step.
            string strArgument = ((object) arguments.First()).ToString();
            PropertyObject filterCollection = stepObject.GetPropertyObject(strArgument, 0);

            PropertyObject newFilter = filterCollection.ArrayElementPrototype.Clone("", 0x28000000);

            int numElements = filterCollection.GetNumElements();
            string filterName = "Filter";
            // The name uses the element count before the insert, so an array of 2 filters gets a
            // new element named "Filter 2".
            newFilter.Name = filterName +  " " + TSUtils.MiscUtil.IntToString(numElements, false);

            // Writing at offset numElements, one past the last index, appends the new filter at
            // the end.
            filterCollection.SetPropertyObjectByOffset(numElements, 1, newFilter);
            return true;
        }
    }

    class RemoveFilterMethodInvoker : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            string strArgument = arguments[1].ToString();
            // Argument 0 is the row and argument 1 is the array path; the cast needs a boxed int.
            int row = (int)arguments[0];

            stepObject.GetPropertyObject(strArgument, 0).DeleteElements(row, 1, 0);

            return true;
        }
    }
}
