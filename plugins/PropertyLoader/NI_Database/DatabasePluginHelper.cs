using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Npgsql;

namespace NationalInstruments.TestStand.PropertyLoader.NI_Database
{
	/// <summary>
	/// Entry points the editor's plug-in helper calls by reflection.
	/// </summary>
	public static class DatabasePluginHelper
	{
		private static bool sResolving;

		/// <summary>
		/// The names of the tables in the connected database's public schema, sorted. The engine argument is the caller's and
		/// is not needed here.
		/// </summary>
		public static List<string> GetTablesInDatabase(string connectionString, object engine)
		{
			ResolveBesidePlugIn();
			return ListTables(connectionString);
		}

		/// <summary>
		/// The editor may load the plug-in by a path written with backslashes, so its dependencies are looked for beside it here.
		/// </summary>
		private static void ResolveBesidePlugIn()
		{
			if (sResolving)
				return;
			sResolving = true;
			string folder = Path.GetDirectoryName(typeof(DatabasePluginHelper).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
			{
				string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
				return File.Exists(path) ? Assembly.LoadFrom(path) : null;
			};
		}

		private static List<string> ListTables(string connectionString)
		{
			List<string> tables = new List<string>();
			using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
			using (NpgsqlCommand command = new NpgsqlCommand("SELECT table_name FROM information_schema.tables WHERE table_schema = @schema ORDER BY table_name", connection))
			{
				command.Parameters.AddWithValue("schema", "public");
				connection.Open();
				using (NpgsqlDataReader reader = command.ExecuteReader())
					while (reader.Read())
						tables.Add(reader.GetString(0));
			}
			return tables;
		}
	}
}
