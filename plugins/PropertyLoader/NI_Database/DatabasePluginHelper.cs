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
		/// is not needed here. A connection that fails (no server, a refused login, no connection string) lists no tables,
		/// which the editor shows as a failed fetch.
		/// </summary>
		public static List<string> GetTablesInDatabase(string connectionString, object engine)
		{
			PlugInFolder.ResolveBeside(typeof(DatabasePluginHelper));
			try
			{
				return ListTables(connectionString);
			}
			catch (Exception)
			{
				return new List<string>();
			}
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
		/// lookup and its value. A null reads as an empty cell. Each filter (a column and a value) keeps the rows whose
		/// column holds that value.
		/// </summary>
		public static List<string[]> ReadRows(string connectionString, string table, IList<string[]> filters = null)
		{
			List<string[]> rows = new List<string[]>();
			using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
			using (NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM " + Quote(table), connection))
			{
				for (int i = 0; filters != null && i < filters.Count; i++)
				{
					command.CommandText += (i == 0 ? " WHERE " : " AND ") + Quote(filters[i][0]) + " = @filter" + i;
					command.Parameters.Add(new NpgsqlParameter("filter" + i, NpgsqlTypes.NpgsqlDbType.Unknown) { Value = filters[i][1] });
				}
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

		/// <summary>
		/// Writes each row's lookup and value to the table, in one transaction: a row whose first column holds the lookup
		/// gets the value in its second column (its other columns kept), another lookup is added. A missing table is made
		/// with text columns property and value. Values go as untyped parameters, so each column reads them as its type.
		/// </summary>
		public static void WriteRows(string connectionString, string table, IEnumerable<string[]> rows)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
			{
				connection.Open();
				using (NpgsqlTransaction transaction = connection.BeginTransaction())
				using (NpgsqlCommand command = new NpgsqlCommand("CREATE TABLE IF NOT EXISTS " + Quote(table) + " (property text, value text)", connection, transaction))
				{
					command.ExecuteNonQuery();
					string lookup, value;
					command.CommandText = "SELECT * FROM " + Quote(table) + " LIMIT 0";
					using (NpgsqlDataReader reader = command.ExecuteReader())
					{
						lookup = Quote(reader.GetName(0));
						value = Quote(reader.GetName(1));
					}
					command.Parameters.Add(new NpgsqlParameter("lookup", NpgsqlTypes.NpgsqlDbType.Unknown));
					command.Parameters.Add(new NpgsqlParameter("value", NpgsqlTypes.NpgsqlDbType.Unknown));
					foreach (string[] row in rows)
					{
						command.Parameters["lookup"].Value = row[0];
						command.Parameters["value"].Value = row[1];
						command.CommandText = "UPDATE " + Quote(table) + " SET " + value + " = @value WHERE " + lookup + " = @lookup";
						if (command.ExecuteNonQuery() == 0)
						{
							command.CommandText = "INSERT INTO " + Quote(table) + " (" + lookup + ", " + value + ") VALUES (@lookup, @value)";
							command.ExecuteNonQuery();
						}
					}
					transaction.Commit();
				}
			}
		}

		private static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}
	}
}
