// The host's job table: one row a job. Each row's few lines create the first commit's own class.
using System.Collections.Generic;

namespace Host
{
	public static partial class Program
	{
		public static readonly List<Job> Jobs = new List<Job>
		{
		};
	}
}
