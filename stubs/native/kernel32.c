/* Stand-in for Windows' kernel32.dll (not on this system): as libkernel32.so beside the assemblies, the library
   loading calls the code makes, through dlopen. */
#include <dlfcn.h>

void *LoadLibrary(const char *fileName)
{
	return dlopen(fileName, RTLD_NOW);
}

int FreeLibrary(void *module)
{
	return module != 0 && dlclose(module) == 0;
}
