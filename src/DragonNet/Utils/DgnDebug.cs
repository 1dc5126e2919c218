using System;
using System.Diagnostics;

namespace DragonNet.Utils
{
	/// <summary>
	/// This class is a 'wrapper' class used for debug-only tracing. Calls to it are
	/// only compiled in when DEBUG_OUTPUT or DEBUG_HEADER is defined.
	/// </summary>
	internal abstract class DgnDebug
	{
		/// <summary>
		/// Calls to these empty methods, arguments included, are removed by the compiler unless the
		/// symbol is defined.
		/// </summary>
		[Conditional("DEBUG_OUTPUT")]
		public static void Trace(Object obj)
		{
		}

		[Conditional("DEBUG_OUTPUT")]
		public static void Trace(Object obj, string msg)
		{
		}

		[Conditional("DEBUG_HEADER")]
		public static void TraceHeader(Object obj, string msg)
		{
		}
	}
}
