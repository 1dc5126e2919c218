/*
 * Exposes the VIPath lookup string through the generic lookup-string specifier, with nothing
 * added.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWModuleVIPathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
    {
        public LabVIEWModuleVIPathPropertySpecifier() : base("TS.SData.ViCall.VIPath") { }
    }
}
