/*
 * Supplies and clears unmapped argument values for a module or a .NET call;
 * UnmappedArgumentsCollection uses it as a replaceable source.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class UnmappedArgumentsValuesList
    {
        public virtual UnmappedArgumentValues GetUnmappedArgumentValues(Module module)
        {
            return module.UnmappedArgumentValues;
        }

        public virtual void ClearUnmappedArgumentValues(Module module)
        {
            module.UnmappedArgumentValues.Clear();
        }

        public virtual UnmappedArgumentValues GetUnmappedArgumentValues(DotNetCall dotNetCall)
        {
            return dotNetCall.UnmappedArgumentValues;
        }

        public virtual void ClearUnmappedArgumentValues(DotNetCall dotNetCall)
        {
            dotNetCall.UnmappedArgumentValues.Clear();
        }
    }

    /// <summary>
    /// Redirects the module overloads to a .NET module's constructor argument values and expects
    /// each module to be a DotNetModule, since the as cast yields null otherwise; the DotNetCall
    /// overloads are inherited unchanged.
    /// </summary>
    public class UnmappedDotNetCallArgumentsValuesList : UnmappedArgumentsValuesList
    {
        public override UnmappedArgumentValues GetUnmappedArgumentValues(Module module)
        {
            return (module as DotNetModule).UnmappedConstructorArgumentValues;
        }

        public override void ClearUnmappedArgumentValues(Module module)
        {
            (module as DotNetModule).ClearUnmappedConstructorArgumentValues();
        }
    }
}
