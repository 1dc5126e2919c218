// The module-binding job: a step's module call read and changed through StepCollection and its adapter's module
// collection (settings, parameters, .NET calls), as the step panels bind it. Its row is in Jobs.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace Host
{
	/// <summary>
	/// Run turns each command-line edit into a reflective call on the step's module collection: a
	/// setting becomes its `…Accessor` property, a method becomes its `…Invoker` property, and
	/// UndoingEditManager records what the collection runs so that `undo` and the save check can
	/// use it.
	/// </summary>
	public static class ModuleBindingHost
	{
		// The selected steps.
		public sealed class Selection : ArrayList, IIndexedSelectedObjects
		{
			/// <summary>
			/// The given steps become the list's items; GetCopy hands back this same instance, so a
			/// copy taken by the collection sees the same steps.
			/// </summary>
			public Selection(params Step[] steps) { AddRange(steps); }
			public ISelectedObjects GetCopy() { return this; }
		}

		// An edit manager that keeps the commands it ran, so that the last one can be undone.
		public sealed class UndoingEditManager : IEditManager
		{
			/// <summary>
			/// Only commands whose Do returned true are pushed, so Undo pops and reverts the latest
			/// real change; Pop on an empty stack throws, and Run does not catch `undo`, so that
			/// error reaches Main.
			/// </summary>
			readonly Stack<ICommand> done = new Stack<ICommand>();
			/// <summary>
			/// Nesting depth of BeginEdit/EndEdit pairs; InEdit is true while it is above zero.
			/// </summary>
			int edits;

			/// <summary>
			/// Counts changes done and not yet undone; Run saves when this is above zero.
			/// </summary>
			public int Changes { get { return done.Count; } }
			public void Undo() { done.Pop().Undo(); }

			public bool ReadOnly { get { return false; } }
			public bool ConfirmIsEditable() { return true; }
			public bool IsConfirmingIsEditable { get { return false; } }
			public bool BeginEdit(IUndoControl initiatingControl) { edits++; return true; }
			public void EndEdit() { edits--; }
			public void BeginSeriesEdit(IUndoControl initiatingControl) { }
			public void BeginSeriesEdit(IUndoControl initiatingControl, SeriesEditType seriesEditType) { }
			public void EndSeriesEdit(IUndoControl initiatingControl) { }
			public bool RevertSeriesEdit(IUndoControl initiatingControl) { return false; }
			public bool InEdit { get { return edits > 0; } }
			public SequenceContext EditContext { get { return null; } }
			public ITSFileHolder FileHolder { get { return null; } }
			public bool ExecutingUndoOrRedo { get { return false; } }
			public bool ExecutingUndo { get { return false; } }
			public void RefreshAllViews() { }

			/// <summary>
			/// A command whose Do returns false is not recorded. With CatchAndReturn a COMException
			/// comes back through `e` with false; with any other option it is rethrown to the
			/// caller.
			/// </summary>
			public bool ExecuteCommand(ICommand editCommand, COMExceptionHandlingOption exceptionHandlingOption, out COMException e)
			{
				e = null;
				try
				{
					if (!editCommand.Do())
						return false;
					done.Push(editCommand);
					return true;
				}
				catch (COMException ex)
				{
					if (exceptionHandlingOption != COMExceptionHandlingOption.CatchAndReturn)
						throw;
					e = ex;
					return false;
				}
			}
		}

		// Applies each argument in order: `path=value` sets the setting at path (e.g. SubroutineName,
		// Parameters[0].ValueExpr, Calls[0].Parameters[1].ValueExpr), `path(args)` calls the method (e.g.
		// NewParameter(0), MoveParameter(0,1)), `undo` undoes the last change. Then prints every setting as
		// `path = value` and saves the file when something changed.
		public static int Run(Engine engine, string[] a)
		{
			SequenceFile file;
			Step step = Program.OpenStep(engine, a[0], a[1], out file);
			UndoingEditManager editManager = new UndoingEditManager();
			StepCollection steps = new StepCollection(new Selection(step), editManager);
			// A step whose adapter gives no module collection has nothing to edit or print.
			if (steps.Modules == null)
				throw new ArgumentException("No module in step " + a[1]);
			int result = 0;
			for (int i = 2; i < a.Length; i++)
			{
				string edit = a[i];
				// Cached data is dropped before each edit and again before printing, so each path
				// is resolved against the step as the earlier edits left it.
				steps.ClearCachedData();
				if (edit == "undo")
					editManager.Undo();
				else
					try
					{
						// A refused set or call and any thrown error are reported the same way;
						// the job goes on with the next argument and ends with exit code 1.
						if (!Apply(steps.Modules, edit))
							throw new InvalidOperationException("refused");
					}
					catch (Exception e)
					{
						Console.WriteLine("not done: " + edit + ": " + (e.InnerException ?? e).Message);
						result = 1;
					}
			}
			steps.ClearCachedData();
			Console.WriteLine(steps.Adapter.KeyName);
			Print(steps.Modules, "");
			// Saving also follows the file's own change count, so changes made outside the edit
			// manager, or left after undoing every recorded command, are still written.
			if (file.AsPropertyObjectFile().ChangeCount > 0 || editManager.Changes > 0)
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			return result;
		}

		static bool Apply(object node, string edit)
		{
			// An edit is a call only when '(' comes before any '='. For
			// `Parameters[0].ValueExpr=f(x)` '=' is at 23 and '(' at 25, so it is a setting with
			// value `f(x)`; for `MoveParameter(0,1)` there is no '=', so it is a call.
			int eq = edit.IndexOf('='), open = edit.IndexOf('(');
			bool call = open > 0 && (eq < 0 || open < eq);
			string target = call ? edit.Substring(0, open) : edit.Substring(0, eq);
			// The last dot splits the node path from the member:
			// `Calls[0].Parameters[1].ValueExpr` resolves `Calls[0].Parameters[1]` and then sets
			// `ValueExpr` on it.
			int dot = target.LastIndexOf('.');
			if (dot > 0)
			{
				node = Resolve(node, target.Substring(0, dot));
				target = target.Substring(dot + 1);
			}
			if (call)
			{
				// The arguments are the text between '(' and the last ')': `MoveParameter(0,1)`
				// gives "0,1", which becomes the ints 0 and 1; `NewParameter()` gives none.
				string text = edit.Substring(open + 1, edit.LastIndexOf(')') - open - 1);
				object[] args = text.Length == 0 ? new object[0] : Array.ConvertAll(text.Split(','), Argument);
				return ((ModifyingMethodInvokerBase)Member(node, target + "Invoker")).Invoke(args);
			}
			// The text is converted to the type of the current value: a null or string value takes
			// it as it is, an enum parses it by member name, anything else uses invariant-culture
			// conversion, so "5" becomes 5 for an int setting.
			var accessor = (IPropertyValueAccessor)Member(node, target + "Accessor");
			object old = accessor.Value;
			string value = edit.Substring(eq + 1);
			return accessor.SetValue(old == null || old is string ? value : old is Enum ? Enum.Parse(old.GetType(), value) : Convert.ChangeType(value, old.GetType(), CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Int is tried first, then bool, else the text stays a string: "07" gives 7, "true" gives
		/// true, "1.5" stays "1.5".
		/// </summary>
		static object Argument(string text)
		{
			int n;
			bool b;
			return int.TryParse(text, out n) ? (object)n : bool.TryParse(text, out b) ? (object)b : text;
		}

		// The node at a path of members and indexes, e.g. Calls[0].Parameters[2].
		static object Resolve(object node, string path)
		{
			foreach (string part in path.Split('.'))
			{
				int bracket = part.IndexOf('[');
				// `Parameters[2]` reads the member `Parameters` and then its item 2; the index is
				// the text from after '[' up to the part's last character.
				node = Member(node, bracket < 0 ? part : part.Substring(0, bracket));
				if (bracket >= 0)
					node = Item(node, int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2)));
			}
			return node;
		}

		/// <summary>
		/// Only a public instance property is found; a missing name stops the edit with an
		/// ArgumentException.
		/// </summary>
		static object Member(object node, string name)
		{
			PropertyInfo p = node.GetType().GetProperty(name);
			if (p == null)
				throw new ArgumentException("no " + name + " here");
			return p.GetValue(node, null);
		}

		static object Item(object list, int index)
		{
			// Scanning for the one-int `Item` indexer, rather than calling GetProperty("Item"),
			// picks the int overload when a list has several indexers.
			foreach (PropertyInfo p in list.GetType().GetProperties())
				if (p.Name == "Item" && p.GetIndexParameters().Length == 1 && p.GetIndexParameters()[0].ParameterType == typeof(int))
					return p.GetValue(list, new object[] { index });
			throw new ArgumentException(list.GetType().Name + " has no items");
		}

		// Every setting of the node (its value accessors), then each element of its Parameters and Calls.
		static void Print(object node, string prefix)
		{
			// Sorting by ordinal name keeps the printout in the same order on every run.
			List<PropertyInfo> members = new List<PropertyInfo>(node.GetType().GetProperties());
			members.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
			foreach (PropertyInfo p in members)
				if (p.PropertyType == typeof(IPropertyValueAccessor) && p.Name.EndsWith("Accessor") && p.GetIndexParameters().Length == 0)
				{
					string value;
					try
					{
						object v = ((IPropertyValueAccessor)p.GetValue(node, null)).Value;
						// A PropertyObject value prints as its Name and null as empty; a getter
						// that throws prints its message in angle brackets instead of ending the
						// listing.
						value = v == null ? "" : v is PropertyObject ? ((PropertyObject)v).Name : Convert.ToString(v, CultureInfo.InvariantCulture);
					}
					catch (Exception e)
					{
						value = "<" + (e.InnerException ?? e).Message + ">";
					}
					Console.WriteLine(prefix + p.Name.Substring(0, p.Name.Length - "Accessor".Length) + " = " + value);
				}
			// Nested lists print after the node's own settings, recursively with a prefix such as
			// `Calls[0].Parameters[1].`; a member of that name that is missing, null or itself an
			// accessor is skipped.
			foreach (string name in new[] { "Calls", "Parameters" })
			{
				PropertyInfo p = node.GetType().GetProperty(name);
				object list = p == null || p.PropertyType == typeof(IPropertyValueAccessor) ? null : p.GetValue(node, null);
				if (list == null)
					continue;
				int count = (int)list.GetType().GetProperty("Count").GetValue(list, null);
				for (int i = 0; i < count; i++)
					Print(Item(list, i), prefix + name + "[" + i + "].");
			}
		}
	}
}
