using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class invokes methods on TestStand Runtime objects. The runtime objects can
    /// be Steps, Sequences, or Sequence parameters. It invokes the methods through the 
    /// IMethodSpecifier.Invoke() but handles the preinvokeData, and postInvokeData. The invokation
    /// of the method is done one at time
    ///</summary>
    public class NonModifyingMethodInvoker : MethodInvokerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NonModifyingMethodInvoker"/> class
        /// </summary>
        /// <param name="selectedObjects">The selected objects</param>
        /// <param name="methodSpecifier">The non-modifying method specifier</param>
        public NonModifyingMethodInvoker(ISelectedObjects selectedObjects, INonModifyingMethodSpecifier methodSpecifier)
            : base(selectedObjects)
        {
            mMethodSpecifier = methodSpecifier;
        }
        
        /// <summary>
        /// Invokes the IMethodSpecifier Invoke method.
        /// This method handles the preinvokeData and postInvokeData as well.
        /// </summary>
        /// <param name="arguments">The data specific to the method specifier</param>
        /// <returns>The value returned by the method specifier</returns>
        public object Invoke(params object[] arguments)
        {
            object returnValue = null;
            object invokeData = null;
            int index = 0;
            // Each object is passed with its index in the selection. returnValue and invokeData
            // are shared across the calls so the specifier can fold the results together.
            foreach (PropertyObject selectedObject in SelectedObjects)
            {
                mMethodSpecifier.Invoke(index, selectedObject, ref returnValue, ref invokeData, arguments);
                ++index;
            }
            return returnValue;
        }

        #region Implementation

        private INonModifyingMethodSpecifier mMethodSpecifier;

        #endregion
    }
}
