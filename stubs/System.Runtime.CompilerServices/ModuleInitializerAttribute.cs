// Stand-in for the module initializer attribute of later .NET, which net48 lacks: the compiler runs a method so
// marked when the assembly is first used (Mono runs it too).
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}
