// Stand-in for a namespace of the engine's UI controls library (can't be had here). Files of src
// import it but use none of its types; this internal type only makes the namespace exist.
namespace NationalInstruments.TestStand.Interop.Controls.OcxControls
{
	internal static class NamespaceMarker
	{
	}
}
