/*
 * Gives the property specifiers the LabVIEW module behind a step: GetLabVIEWModule returns the
 * step's own module, whose values subclasses read and set, and GetLabVIEWModuleType returns that
 * module's type definition, which they read as defaults. The constructors only pass lookup strings
 * and the case option on to the base class.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWModulePropertySpecifier : ModulePropertySpecifier
    {
        public LabVIEWModulePropertySpecifier(string propertyLookupString)
            : base(propertyLookupString)
        {
        }

        public LabVIEWModulePropertySpecifier(string propertyLookupString, bool ignoreCase)
            : base(propertyLookupString, ignoreCase)
        {
        }

        public LabVIEWModulePropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
            : base(propertyLookupString, false, extraLookupStrings)
        {
        }

        public LabVIEWModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings)
            : base(propertyLookupString, ignoreCase, extraLookupStrings)
        {
        }

        public virtual NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule GetLabVIEWModule(object stepObject)
        {
            // The as cast returns null instead of throwing when the step's module is not a
            // LabVIEWModule.
            return GetModule(stepObject) as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule;
        }

        public virtual NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule GetLabVIEWModuleType(object stepObject)
        {
            NationalInstruments.TestStand.Interop.API.Module module = GetModule(stepObject);
            // Checked first because the type definition is reached through the module itself.
            if (module == null)
            {
                return null;
            }
            return module.AsPropertyObject().GetTypeDefinition("", 0) as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModule;
        }
    }
}
