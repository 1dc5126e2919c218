// Stand-in for the engine's UI support library (can't be had here): the steps selected in a
// sequence view. Its other types (input windows, TIW* arguments) are the tree-grid's own, in
// src/DragonNet.
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.UI.Support
{
	public interface SelectedSteps
	{
		int Count { get; }
		Step this[int index] { get; }
	}
}
