using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// This is a dumb simulated property source which returns the index in the
	/// array of the parameters for the item.
	/// </summary>
	internal class ParameterIndexPropertySpecifier : ReadOnlyPropertySpecifier
	{
        public ParameterIndexPropertySpecifier(SweepParametersControl control) 
            :base(control)
		{
		}

        public override object GetValue(object sweepParameter)
        {
            // Stays -1 when the item has no parent array or is not found in it.
            int index = -1;

            PropertyObject itemObj = sweepParameter as PropertyObject;
            PropertyObject arrayObj = itemObj.Parent;

            if(arrayObj != null)
            {
                int len = arrayObj.GetNumElements();
                for (int i = 0 ; i < len ; ++i)
                {
                    // Reference equality holds only if the offset lookup returns the same wrapper
                    // object. Otherwise the result stays -1.
                    if (arrayObj.GetPropertyObjectByOffset(i, 0) == itemObj)
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }
    }
}
