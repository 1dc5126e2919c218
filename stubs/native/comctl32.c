/* Stand-in for the Windows common controls' image lists (comctl32.dll), which Mono on Linux lacks: the
 * engine stand-in creates its image lists here, and src/Win32Interop/WindowsFunction.cs reads icons from
 * them. The engine's images can't be had, so every icon is a blank (transparent) placeholder of the list's
 * size. An icon handle is a GDI+ bitmap, as Mono's System.Drawing takes it. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>

typedef struct { int cx, cy; } ImageList;

intptr_t ImageList_Create(int cx, int cy, unsigned flags, int initial, int grow)
{
	ImageList *list = malloc(sizeof(ImageList));
	list->cx = cx;
	list->cy = cy;
	return (intptr_t)list;
}

intptr_t ImageList_GetIcon(intptr_t himl, int index, int flags)
{
	static int (*create)(int, int, int, int, void *, void **);
	void *bitmap = 0;
	ImageList *list = (ImageList *)himl;
	if (!create)
	{
		void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
		int (*startup)(uintptr_t *, void *, void *) = dlsym(gdiplus, "GdiplusStartup");
		uintptr_t token, input[3] = { 1, 0, 0 };
		if (startup)
			startup(&token, input, 0);
		create = dlsym(gdiplus, "GdipCreateBitmapFromScan0");
	}
	if (list && create)
		create(list->cx, list->cy, 0, 0x26200A /* 32 bpp ARGB */, 0, &bitmap);
	return (intptr_t)bitmap;
}
