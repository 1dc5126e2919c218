// Stand-in for the engine's API (can't be had here): the namespace NationalInstruments.TestStand.Interop.API.Support.
namespace NationalInstruments.TestStand.Interop.API.Support
{
	internal static class SupportNamespace
	{
	}
}
