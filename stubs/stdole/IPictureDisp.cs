// Stand-in for the OLE automation types (stdole), which the net48 reference set here lacks: a picture by its bitmap handle.
using System.Runtime.InteropServices;

namespace stdole
{
	[ComImport, Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPictureDisp
	{
		int Handle { get; }
	}
}
