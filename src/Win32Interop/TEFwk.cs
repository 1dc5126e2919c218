/*
 * Declares P/Invoke entry points into TEFwk.dll. Two private imports return a string as a BSTR
 * through an out pointer. Their public wrappers copy the BSTR into a managed string and free it
 * with Marshal.FreeBSTR, passing the native boolean result through unchanged. The class holds only
 * static members and cannot be created.
 */
using System;
using System.Runtime.InteropServices;


namespace Win32Interop
{
	/// <summary>
	/// Provides methods for calling the TestStand TEFwk.dll.
	/// </summary>
	public sealed class TEFwk
	{
		public const string DllName = "TEFwk.dll";

		/// <summary>
		/// These imports use the default calling convention and the default 4-byte BOOL marshaling
		/// of bool.
		/// </summary>
		[DllImport(DllName, CharSet = CharSet.Ansi)]
		public static extern bool IsDevBuild();

		[DllImport(DllName, CharSet = CharSet.Ansi)]
		public static extern bool FilesAreIdentical(string path1, string path2);

		[DllImport(DllName, CharSet = CharSet.Ansi)]
		public static extern bool IsValidPath(string path, bool allowWildcards);

		/// <summary>
		/// Binds to the exported name TSDLLIsWrongBitness with cdecl; the return is marshaled as a
		/// single byte.
		/// </summary>
		[DllImport(DllName, EntryPoint = "TSDLLIsWrongBitness", ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool DLLIsWrongBitness(string absolutePathToDLL);

		[DllImport(DllName, ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		private static extern bool TSIsValidRegularExpression(string regexp, out System.IntPtr errorAsBSTR);

		[DllImport(DllName, ExactSpelling = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		private static extern bool TSGetModuleQualifiedName(string absQualifiedName, string gcompName, out System.IntPtr moduleQualifiedNameAsBSTR);

		/// <summary>
		/// The private constructor stops instances being made, since every member is static.
		/// </summary>
		private TEFwk()
		{
		}

		/// <summary>
		/// Tests whether the specified .NET regular expression is valid.
		/// </summary>
		/// <param name="regexp">Regular expression.</param>
		/// <param name="error">If false is returned, this value indicates the error detected and where it occurred in the expression.</param>
		/// <returns>true if the regular expression is valid; otherwise, false.</returns>
		public static bool IsValidRegularExpression(string regexp, out string error)
		{
			System.IntPtr errorAsBSTR;
            bool result = TSIsValidRegularExpression(regexp, out errorAsBSTR);
            // An error string is returned only when the native call set the pointer; it is freed
            // once copied. If the pointer is zero, error is null.
            if (errorAsBSTR != IntPtr.Zero)
            {
                error = Marshal.PtrToStringBSTR(errorAsBSTR);
                Marshal.FreeBSTR(errorAsBSTR);
                return result;
            }
            else
            {
                error = null;
                return result;
            }
		}

		public static bool GetModuleQualifiedName(string absQualifiedName, string gcompName, out string moduleQualifiedName)
		{
			// Starts at zero so a native call that leaves it unset takes the empty-string path.
			System.IntPtr moduleQualifiedNameAsBSTR = System.IntPtr.Zero;
            bool result = TSGetModuleQualifiedName(absQualifiedName, gcompName, out moduleQualifiedNameAsBSTR);
            if (moduleQualifiedNameAsBSTR != IntPtr.Zero)
            {
                moduleQualifiedName = Marshal.PtrToStringBSTR(moduleQualifiedNameAsBSTR);
                Marshal.FreeBSTR(moduleQualifiedNameAsBSTR);
                return result;
            }
            else
            {
                // With no native string the result is String.Empty, not null as in
                // IsValidRegularExpression; the boolean result is returned either way.
                moduleQualifiedName = String.Empty;
                return result;
            }
		}
	}
}
