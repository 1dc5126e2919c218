using System;
using System.Collections.Generic;
using System.Globalization;
using Npgsql;

namespace NationalInstruments.TestStand.PropertyLoader.NI_Database
{
	/// <summary>
	/// Entry points the editor's plug-in helper calls by reflection.
	/// </summary>
	public static class DatabasePluginHelper
	{
		/// <summary>
		/// The names of the tables in the connected database's public schema, sorted. The engine argument is the caller's and
		/// is not needed here.
		/// </summary>
		public static List<string> GetTablesInDatabase(string connectionString, object engine)
		{
			PlugInFolder.ResolveBeside(typeof(DatabasePluginHelper));
			return ListTables(connectionString);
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

		/// <summary>
		/// The table's rows as text, after a header row of its column names, as the core reads a CSV file: each row a
		/// lookup and its value. A null reads as an empty cell.
		/// </summary>
		public static List<string[]> ReadRows(string connectionString, string table)
		{
			List<string[]> rows = new List<string[]>();
			using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
			using (NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM \"" + table.Replace("\"", "\"\"") + "\"", connection))
			{
				connection.Open();
				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					string[] header = new string[reader.FieldCount];
					for (int i = 0; i < header.Length; i++)
						header[i] = reader.GetName(i);
					rows.Add(header);
					while (reader.Read())
					{
						string[] row = new string[reader.FieldCount];
						for (int i = 0; i < row.Length; i++)
							row[i] = Convert.ToString(reader.IsDBNull(i) ? "" : reader.GetValue(i), CultureInfo.InvariantCulture);
						rows.Add(row);
					}
				}
			}
			return rows;
		}
	}
}
