/*
 * Exposes the RemoteProjectPath lookup string through the generic lookup-string specifier, adding
 * no LabVIEW-specific behaviour.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWModuleRemoteProjectPathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
    {
        public LabVIEWModuleRemoteProjectPathPropertySpecifier() : base("TS.SData.ViCall.RemoteProjectPath") { }
    }
}
