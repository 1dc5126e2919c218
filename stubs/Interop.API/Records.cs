// Stand-in for the engine's API (can't be had here): record streams (CSV files, sweep parameters) and the sweep utility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace NationalInstruments.TestStand.Interop.API
{
	public interface InputRecordStream
	{
		// Fills the record's fields in order from the next record; 0 when a record was read, else 1 (end of data).
		int ReadRecord(PropertyObject record, string reserved);
		void Close();
	}

	public interface OutputRecordStream
	{
		void WriteRecord(PropertyObject record, string reserved);
		void Close();
	}

	public interface CsvFileInputRecordStream : InputRecordStream
	{
		int ReadLine(out string line);
		PropertyObject ParseRecordPrototype(string fieldNamesLine, string dataLine);
	}

	public interface CsvFileOutputRecordStream : OutputRecordStream
	{
		string Path { get; }
		bool AutoFlush { get; set; }
		void WriteLine(string line);
		void WriteRecordPrototype(PropertyObject prototype, string reserved);
	}

	// Comma-separated values: a field holding a comma, quote or line break is quoted, quotes doubled.
	internal static class Csv
	{
		internal static List<string> Split(string line)
		{
			List<string> fields = new List<string>();
			StringBuilder sb = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					{
						sb.Append('"');
						i++;
					}
					else if (c == '"')
						quoted = false;
					else
						sb.Append(c);
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					fields.Add(sb.ToString());
					sb.Clear();
				}
				else
					sb.Append(c);
			}
			fields.Add(sb.ToString());
			return fields;
		}

		internal static string Join(IEnumerable<string> fields)
		{
			return string.Join(",", fields.Select(f => f.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + f.Replace("\"", "\"\"") + "\"" : f));
		}

		// The fields of a record: its sub-properties, or its elements for an array; nested containers are flattened.
		internal static IEnumerable<PropObj> Leaves(PropObj record)
		{
			foreach (PropObj child in record.Target.Items)
			{
				PropertyValueTypes t = child.Target.valueType;
				if (t == PropertyValueTypes.PropValType_Container)
					foreach (PropObj leaf in Leaves(child))
						yield return leaf;
				else
					yield return child;
			}
		}

		internal static PropObj Field(string text)
		{
			double d;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return new PropObj(PropertyValueTypes.PropValType_Number) { number = d };
			if (string.Equals(text, "True", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "False", StringComparison.OrdinalIgnoreCase))
				return new PropObj(PropertyValueTypes.PropValType_Boolean) { boolean = string.Equals(text, "True", StringComparison.OrdinalIgnoreCase) };
			return new PropObj(PropertyValueTypes.PropValType_String) { text = text };
		}

		internal static void Fill(PropObj field, string text)
		{
			PropObj t = field.Target;
			if (t.valueType == PropertyValueTypes.PropValType_Array)
			{
				List<string> parts = Split(text.Trim('{', '}', ' '));
				t.SetCount(text.Trim('{', '}', ' ').Length == 0 ? 0 : parts.Count);
				for (int i = 0; i < t.items.Count; i++)
					Fill(t.items[i], parts[i].Trim());
			}
			else
				t.Value = t.valueType == PropertyValueTypes.PropValType_Unknown ? Field(text).Value : text;
		}

		internal static string Text(PropObj field)
		{
			PropObj t = field.Target;
			if (t.valueType == PropertyValueTypes.PropValType_Array)
				return "{" + string.Join(",", t.items.Select(Text)) + "}";
			return t.GetValString("", 0);
		}
	}

	internal class CsvInput : CsvFileInputRecordStream
	{
		readonly StreamReader reader;

		internal CsvInput(string path)
		{
			if (!File.Exists(path))
				throw Errors.Make(Errors.FileNotFound, "File not found: '" + path + "'.");
			reader = new StreamReader(path);
		}

		public int ReadLine(out string line)
		{
			line = reader.ReadLine();
			if (line == null)
			{
				line = "";
				return 1;
			}
			return 0;
		}

		public int ReadRecord(PropertyObject record, string reserved)
		{
			string line;
			do
			{
				if (ReadLine(out line) != 0)
					return 1;
			}
			while (line.Length == 0);
			List<string> values = Csv.Split(line);
			List<PropObj> fields = Csv.Leaves(PropObj.Of(record)).ToList();
			for (int i = 0; i < fields.Count && i < values.Count; i++)
				Csv.Fill(fields[i], values[i]);
			return 0;
		}

		public PropertyObject ParseRecordPrototype(string fieldNamesLine, string dataLine)
		{
			List<string> names = Csv.Split(fieldNamesLine ?? "");
			List<string> values = Csv.Split(dataLine ?? "");
			PropObj record = new PropObj(PropertyValueTypes.PropValType_Container, "Record");
			for (int i = 0; i < names.Count; i++)
			{
				PropObj field = Csv.Field(i < values.Count ? values[i] : "");
				field.name = names[i].Trim();
				record.Add(field, -1);
			}
			return record;
		}

		public void Close()
		{
			reader.Dispose();
		}
	}

	internal class CsvOutput : CsvFileOutputRecordStream
	{
		readonly StreamWriter writer;
		readonly string path;

		// Options (FileOpenModes): 2 appends to an existing file, 1 truncates it, 4 makes a new name beside it;
		// with none of them an existing file is refused.
		internal CsvOutput(string path, int options)
		{
			string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
			string name = System.IO.Path.Combine(dir, System.IO.Path.GetFileNameWithoutExtension(path)), extension = System.IO.Path.GetExtension(path);
			for (int n = 1; (options & 4) != 0 && File.Exists(path); n++)
				path = name + "_" + n + extension;
			if ((options & 3) == 0 && File.Exists(path))
				throw Errors.Make(-17206, "The file '" + path + "' already exists.");
			this.path = path;
			Directory.CreateDirectory(dir);
			// Each line reaches the file at once: the engine's stream writes what it holds when it is released,
			// which a stand-in can't see, and callers drop it without closing.
			writer = new StreamWriter(path, (options & 2) != 0) { AutoFlush = true };
			AutoFlush = true;
		}

		public string Path { get { return path; } }
		/// <summary>
		/// The flag is only stored in this stub and the writer flushes every line whatever it
		/// holds, whereas the engine's stream flushes after each write only when AutoFlush is true.
		/// </summary>
		public bool AutoFlush { get; set; }

		public void WriteLine(string line)
		{
			writer.WriteLine(line);
		}

		public void WriteRecordPrototype(PropertyObject prototype, string reserved)
		{
			PropObj record = PropObj.Of(prototype);
			writer.WriteLine(Csv.Join(Csv.Leaves(record).Select(f => f.GetLocation(record))));
		}

		public void WriteRecord(PropertyObject record, string reserved)
		{
			writer.WriteLine(Csv.Join(Csv.Leaves(PropObj.Of(record)).Select(Csv.Text)));
		}

		public void Close()
		{
			writer.Dispose();
		}
	}

	public interface ParameterizedInputRecordStream : InputRecordStream
	{
		bool Permute { get; set; }
		bool IsInfinite { get; }
		ulong Count { get; }
		string CurrentIteration { get; }
	}

	public interface EngineUtility
	{
		ParameterizedInputRecordStream CreateParameterizedInputRecordStreamFromParameters(SequenceContext context, PropertyObject parameters);
		PropertyObject CreateRecordFromParameters(SequenceContext context, PropertyObject parameters);
		SweepErrors GetSweepParameterErrors(PropertyObject parameter, SequenceContext context);
		SweepErrors GetSweepStepErrors(PropertyObject step, SequenceContext context);
		SweepParameterStrategy NewArraySweepParameterStrategy(PropertyObject values, string specification);
		SweepParameterStrategy NewStartStopStepSweepParameterStrategy(double start, double stop, double step, int scaleType);
		SweepParameterStrategy NewStartStopStepSweepParameterStrategyInt64(long start, long stop, long step, int scaleType);
		SweepParameterStrategy NewStartStopStepSweepParameterStrategyUInt64(ulong start, ulong stop, ulong step, int scaleType);
		SweepParameterStrategy NewStartStopNumPointsSweepParameterStrategy(double start, double stop, ulong numPoints, int scaleType);
		SweepParameterStrategy NewStartStopNumPointsSweepParameterStrategyInt64(long start, long stop, ulong numPoints, int scaleType);
		SweepParameterStrategy NewStartStopNumPointsSweepParameterStrategyUInt64(ulong start, ulong stop, ulong numPoints, int scaleType);
		string Escape(string text, EscapeOption option);
	}

	// Values of one sweep parameter, walked with IsDone / GetCurrentValue / Increment.
	public interface SweepParameterStrategy
	{
		bool IsInfinite { get; }
		ulong Count { get; }
		bool IsDone { get; }
		void GetCurrentValue(ref PropertyObject value);
		void Increment();
		void Skip(ulong count);
	}

	public interface SweepErrors : IEnumerable
	{
		int Count { get; }
	}

	public interface SweepError
	{
		SweepErrorType Type { get; }
		string Message { get; }
		string SummaryMessage { get; }
		string Location { get; }
		int ParameterIndex { get; }
	}

	internal class Strategy : SweepParameterStrategy
	{
		readonly List<PropObj> values;
		ulong index;

		internal Strategy(IEnumerable<PropObj> values)
		{
			this.values = values.ToList();
		}

		// Start/stop/step (scale 0 linear: add step; 1 log: multiply by step; 2, 3: step points per decade, octave)
		// or start/stop/number of points (0 linear spacing; else geometric spacing).
		internal static Strategy Range(double start, double stop, double step, ulong numPoints, int scaleType, PropertyRepresentations rep)
		{
			List<double> list = new List<double>();
			if (numPoints > 0)
			{
				for (ulong i = 0; i < numPoints; i++)
				{
					double f = numPoints == 1 ? 0 : (double)i / (numPoints - 1);
					list.Add(scaleType == 0 || start <= 0 || stop <= 0 ? start + (stop - start) * f : start * Math.Pow(stop / start, f));
				}
			}
			else
			{
				double factor = scaleType == 1 ? step : scaleType == 2 ? Math.Pow(10, 1 / step) : scaleType == 3 ? Math.Pow(2, 1 / step) : 0;
				bool up = scaleType == 0 ? step > 0 : factor > 1;
				if (scaleType == 0 ? step == 0 : factor <= 0 || factor == 1)
					throw Errors.Make(Errors.TypeMismatch, "The step makes no progress.");
				for (double v = start; up ? v <= stop + 1e-12 * Math.Abs(stop) : v >= stop - 1e-12 * Math.Abs(stop); v = scaleType == 0 ? v + step : v * factor)
				{
					list.Add(v);
					if (list.Count > 10000000)
						break;
				}
			}
			return new Strategy(list.Select(v => new PropObj(PropertyValueTypes.PropValType_Number) { number = rep == PropertyRepresentations.Number ? v : Math.Round(v), representation = rep }));
		}

		public bool IsInfinite { get { return false; } }
		public ulong Count { get { return (ulong)values.Count; } }
		public bool IsDone { get { return index >= (ulong)values.Count; } }

		public void GetCurrentValue(ref PropertyObject value)
		{
			value = values[(int)Math.Min(index, (ulong)values.Count - 1)].Copy();
		}

		public void Increment() { index++; }
		public void Skip(ulong count) { index += count; }
		internal void Reset() { index = 0; }
	}

	// A sweep over parameters: each enabled parameter (ParameterStrategy "Array": ArrayExpr; "StartStopStep": StartExpr,
	// StopExpr, StepExpr; "StartStopNumPoints": StartExpr, StopExpr, SweepPointsExpr; else ExpressionSettings.ValueExpr)
	// gives a field of the record, named by its Specification (or Name). Without Permute the parameters advance
	// together and the sweep ends with the shortest; with Permute every combination comes once.
	internal class ParameterStream : ParameterizedInputRecordStream
	{
		readonly List<Strategy> strategies;
		ulong iteration;

		internal ParameterStream(List<Strategy> strategies)
		{
			this.strategies = strategies;
		}

		public bool Permute { get; set; }
		public bool IsInfinite { get { return false; } }

		public ulong Count
		{
			get
			{
				if (strategies.Count == 0)
					return 0;
				return Permute ? strategies.Aggregate(1UL, (n, s) => n * s.Count) : strategies.Min(s => s.Count);
			}
		}

		public string CurrentIteration { get { return iteration.ToString(CultureInfo.InvariantCulture); } }

		public int ReadRecord(PropertyObject record, string reserved)
		{
			if (iteration >= Count)
				return 1;
			List<PropObj> fields = Csv.Leaves(PropObj.Of(record)).ToList();
			ulong rest = iteration;
			for (int i = 0; i < strategies.Count && i < fields.Count; i++)
			{
				Strategy s = strategies[i];
				s.Reset();
				ulong at = Permute ? rest % s.Count : iteration;
				if (Permute)
					rest /= s.Count;
				s.Skip(at);
				PropertyObject value = null;
				s.GetCurrentValue(ref value);
				fields[i].CopyFrom((PropObj)value);
			}
			iteration++;
			return 0;
		}

		public void Close() { }
	}

	internal class SweepErrorsObj : SweepErrors, SweepError
	{
		readonly List<SweepError> list = new List<SweepError>();

		internal void Add(SweepErrorType type, string message, string location, int parameterIndex)
		{
			list.Add(new SweepErrorsObj { Type = type, Message = message, SummaryMessage = message, Location = location, ParameterIndex = parameterIndex });
		}

		public int Count { get { return list.Count; } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
		public SweepErrorType Type { get; private set; }
		public string Message { get; private set; }
		public string SummaryMessage { get; private set; }
		public string Location { get; private set; }
		public int ParameterIndex { get; private set; }
	}

	internal class EngineUtilityObj : EngineUtility
	{
		readonly EngineClass engine;

		internal EngineUtilityObj(EngineClass engine)
		{
			this.engine = engine;
		}

		static IEnumerable<PropObj> Enabled(PropertyObject parameters)
		{
			return PropObj.Of(parameters).Items.Where(p => p.Find("Enabled") == null || p.GetValBoolean("Enabled", 0));
		}

		static string S(PropObj p, string lookup)
		{
			PropObj v = p.Find(lookup);
			return v == null ? "" : v.GetValString("", 0);
		}

		PropObj Eval(PropObj parameter, string lookup, SequenceContext context)
		{
			return ExpressionParser.Evaluate(S(parameter, lookup), context == null ? null : PropObj.Of(context.AsPropertyObject()));
		}

		internal Strategy StrategyOf(PropObj parameter, SequenceContext context)
		{
			switch (S(parameter, "ParameterStrategy"))
			{
				case "Array":
					return new Strategy(Eval(parameter, "ArrayExpr", context).Items);
				case "StartStopStep":
				case "StartStopNumPoints":
					PropObj start = Eval(parameter, "StartExpr", context);
					bool points = S(parameter, "ParameterStrategy") == "StartStopNumPoints";
					string op = S(parameter, "ParameterStepOperation");
					int scale = op == "Logarithmic" ? 1 : op == "PointsPerDecade" ? 2 : op == "PointsPerOctave" ? 3 : 0;
					return Strategy.Range(start.GetValNumber("", 0), Eval(parameter, "StopExpr", context).GetValNumber("", 0), points ? 0 : Eval(parameter, "StepExpr", context).GetValNumber("", 0), points ? (ulong)Eval(parameter, "SweepPointsExpr", context).GetValNumber("", 0) : 0, scale, start.representation);
				default:
					return new Strategy(new[] { Eval(parameter, "ExpressionSettings.ValueExpr", context) });
			}
		}

		public ParameterizedInputRecordStream CreateParameterizedInputRecordStreamFromParameters(SequenceContext context, PropertyObject parameters)
		{
			return new ParameterStream(Enabled(parameters).Select(p => StrategyOf(p, context)).ToList());
		}

		public PropertyObject CreateRecordFromParameters(SequenceContext context, PropertyObject parameters)
		{
			// The sweep table walks the record's fields by offset, one field a parameter, named after it.
			PropObj record = new PropObj(PropertyValueTypes.PropValType_Container, "Record") { fieldsAsElements = true };
			foreach (PropObj p in Enabled(parameters))
			{
				PropertyObject first = new PropObj(PropertyValueTypes.PropValType_Number);
				Strategy s = StrategyOf(p, context);
				if (s.Count > 0)
					s.GetCurrentValue(ref first);
				PropObj field = (PropObj)first;
				field.name = p.name;
				record.Add(field, -1);
			}
			return record;
		}

		public SweepErrors GetSweepParameterErrors(PropertyObject parameter, SequenceContext context)
		{
			SweepErrorsObj errors = new SweepErrorsObj();
			Check(PropObj.Of(parameter), 0, context, errors);
			return errors;
		}

		// The errors of the step as a whole, apart from its parameters' own (GetSweepParameterErrors, which the callers
		// read besides): this sweep has none, as its parameters advance together to the shortest or permute.
		public SweepErrors GetSweepStepErrors(PropertyObject step, SequenceContext context)
		{
			return new SweepErrorsObj();
		}

		void Check(PropObj parameter, int index, SequenceContext context, SweepErrorsObj errors)
		{
			try
			{
				if (StrategyOf(parameter, context).Count == 0)
					errors.Add(SweepErrorType.Warning, "The parameter has no values.", parameter.GetLocation(null), index);
			}
			catch (System.Runtime.InteropServices.COMException e)
			{
				errors.Add(SweepErrorType.SweepErrorType_Error, e.Message, parameter.GetLocation(null), index);
			}
		}

		public SweepParameterStrategy NewArraySweepParameterStrategy(PropertyObject values, string specification)
		{
			return new Strategy(PropObj.Of(values).Items);
		}

		public SweepParameterStrategy NewStartStopStepSweepParameterStrategy(double start, double stop, double step, int scaleType)
		{
			return Strategy.Range(start, stop, step, 0, scaleType, PropertyRepresentations.Number);
		}

		public SweepParameterStrategy NewStartStopStepSweepParameterStrategyInt64(long start, long stop, long step, int scaleType)
		{
			return Strategy.Range(start, stop, step, 0, scaleType, PropertyRepresentations.Int64);
		}

		public SweepParameterStrategy NewStartStopStepSweepParameterStrategyUInt64(ulong start, ulong stop, ulong step, int scaleType)
		{
			return Strategy.Range(start, stop, step, 0, scaleType, PropertyRepresentations.UInt64);
		}

		public SweepParameterStrategy NewStartStopNumPointsSweepParameterStrategy(double start, double stop, ulong numPoints, int scaleType)
		{
			return Strategy.Range(start, stop, 0, numPoints, scaleType, PropertyRepresentations.Number);
		}

		public SweepParameterStrategy NewStartStopNumPointsSweepParameterStrategyInt64(long start, long stop, ulong numPoints, int scaleType)
		{
			return Strategy.Range(start, stop, 0, numPoints, scaleType, PropertyRepresentations.Int64);
		}

		public SweepParameterStrategy NewStartStopNumPointsSweepParameterStrategyUInt64(ulong start, ulong stop, ulong numPoints, int scaleType)
		{
			return Strategy.Range(start, stop, 0, numPoints, scaleType, PropertyRepresentations.UInt64);
		}

		// Escaping for the engine's expression strings: backslash and quote get a backslash.
		public string Escape(string text, EscapeOption option)
		{
			// The option argument is ignored in this stub, and only backslashes and quotes change,
			// whereas the engine's Escape chooses how to escape the text from the option it is
			// given.
			return (text ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
		}
	}
}
