/*
 * Exposes the RemoteVIPath lookup string through the generic lookup-string specifier, adding no
 * LabVIEW-specific behaviour.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWModuleRemoteVIPathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
    {
        public LabVIEWModuleRemoteVIPathPropertySpecifier() : base("TS.SData.ViCall.RemoteVIPath") { }
    }
}
