using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace NationalInstruments.TestStand.DotNetAdapterSupport
{
	/// <summary>
	/// Imports the public fields and properties of a class in a .NET assembly as sub-properties of a variable.
	/// It runs in its own AppDomain (see AutoPropsSupport.DisplayImportDialog) so the reflected assembly stays there;
	/// the variable is reached through an ImportTarget living in the caller's domain.
	/// </summary>
	public class ImportAutoPropsFromDotNetModuleDialog : Form
	{
		/// <summary>
		/// The variable that receives the properties; a MarshalByRefObject so the dialog's domain calls into the caller's.
		/// </summary>
		public class ImportTarget : MarshalByRefObject
		{
			private readonly PropertyObject _mPropertyObject;

			public ImportTarget(PropertyObject propertyObject)
			{
				_mPropertyObject = propertyObject;
			}

			public string Name => _mPropertyObject.Name;

			/// <summary>
			/// Adds (or sets) one sub-property: kind is Number, String or Boolean; value in invariant form.
			/// </summary>
			public void AddProperty(string name, string kind, string value)
			{
				var type = kind == "Number" ? PropertyValueTypes.PropValType_Number : kind == "Boolean" ? PropertyValueTypes.PropValType_Boolean : PropertyValueTypes.PropValType_String;
				if (!_mPropertyObject.Exists(name, 0))
				{
					_mPropertyObject.NewSubProperty(name, type, false, "", 0);
				}
				if (type == PropertyValueTypes.PropValType_Number)
				{
					_mPropertyObject.SetValNumber(name, 0, double.Parse(value, CultureInfo.InvariantCulture));
				}
				else if (type == PropertyValueTypes.PropValType_Boolean)
				{
					_mPropertyObject.SetValBoolean(name, 0, bool.Parse(value));
				}
				else
				{
					_mPropertyObject.SetValString(name, 0, value ?? "");
				}
			}
		}

		private readonly ImportTarget _mTarget;
		private readonly TextBox mAssemblyPathTextBox = new TextBox { Dock = DockStyle.Top };
		private readonly ListBox mClassesList = new ListBox { Dock = DockStyle.Left, Width = 220 };
		private readonly CheckedListBox mMembersList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
		private Type[] _mClasses = new Type[0];

		public ImportAutoPropsFromDotNetModuleDialog(ImportTarget target)
		{
			_mTarget = target;
			Text = "Import Properties from .NET Class into " + target.Name;
			Width = 600;
			Height = 400;
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			var browse = new Button { Text = "Browse...", Dock = DockStyle.Top };
			buttons.Controls.AddRange(new Control[] { cancel, ok });
			Controls.AddRange(new Control[] { mMembersList, mClassesList, browse, mAssemblyPathTextBox, buttons });
			AcceptButton = ok;
			CancelButton = cancel;
			browse.Click += (s, e) =>
			{
				// Starts in the folder of the path in the box, else the current folder.
				var folder = mAssemblyPathTextBox.Text.Length > 0 ? System.IO.Path.GetDirectoryName(mAssemblyPathTextBox.Text) : null;
				using (var dlg = new OpenFileDialog { Filter = ".NET assemblies (*.dll;*.exe)|*.dll;*.exe", InitialDirectory = System.IO.Directory.Exists(folder) ? folder : Environment.CurrentDirectory })
				{
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
						mAssemblyPathTextBox.Text = dlg.FileName;
						LoadAssembly(dlg.FileName);
					}
				}
			};
			// A path typed into the box loads its assembly when the box is left.
			mAssemblyPathTextBox.Leave += (s, e) =>
			{
				if (mAssemblyPathTextBox.Modified && System.IO.File.Exists(mAssemblyPathTextBox.Text))
				{
					mAssemblyPathTextBox.Modified = false;
					LoadAssembly(mAssemblyPathTextBox.Text);
				}
			};
			mClassesList.SelectedIndexChanged += (s, e) => ShowMembers();
			ok.Click += (s, e) => Import();
		}

		public static object[] CreateConstructorArgsFromVariablesViewData(VariablesViewData data, Engine engine)
		{
			return new object[] { new ImportTarget(data.PropertyObject) };
		}

		/// <summary>
		/// The public, non-abstract classes and structs of the assembly at the path.
		/// </summary>
		internal void LoadAssembly(string path)
		{
			_mClasses = Assembly.LoadFrom(path).GetExportedTypes().Where(t => (t.IsClass && !t.IsAbstract) || AutoPropsSupport.IsStruct(t)).OrderBy(t => t.FullName).ToArray();
			mClassesList.Items.Clear();
			mClassesList.Items.AddRange(_mClasses.Select(t => (object)t.FullName).ToArray());
		}

		private void ShowMembers()
		{
			mMembersList.Items.Clear();
			if (mClassesList.SelectedIndex >= 0)
			{
				foreach (var member in GetImportableMembers(_mClasses[mClassesList.SelectedIndex]))
				{
					// Ticked once added: Mono's Add(item, true) draws the new item before it ticks it, and not again.
					mMembersList.SetItemChecked(mMembersList.Items.Add(member[0]), true);
				}
			}
		}

		private void Import()
		{
			if (mClassesList.SelectedIndex < 0)
			{
				return;
			}
			var chosen = new HashSet<string>(mMembersList.CheckedItems.Cast<string>());
			ImportMembers(_mTarget, _mClasses[mClassesList.SelectedIndex], chosen);
		}

		internal static void ImportMembers(ImportTarget target, Type type, ICollection<string> chosen)
		{
			foreach (var member in GetImportableMembers(type).Where(m => chosen == null || chosen.Contains(m[0])))
			{
				target.AddProperty(member[0], member[1], member[2]);
			}
		}

		/// <summary>
		/// Each public instance field or readable property of a number, string, enum or bool type, as
		/// { name, kind (Number, String, Boolean), default value }; the default comes from a new instance when the type has a parameterless constructor.
		/// </summary>
		internal static List<string[]> GetImportableMembers(Type type)
		{
			object instance = type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
			var members = new List<string[]>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			var values = type.GetFields(flags).Select(f => Tuple.Create(f.Name, f.FieldType, instance == null ? null : f.GetValue(instance)))
				.Concat(type.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
				.Select(p => Tuple.Create(p.Name, p.PropertyType, instance == null ? null : p.GetValue(instance))));
			foreach (var value in values)
			{
				string kind = value.Item2 == typeof(bool) ? "Boolean" : value.Item2 == typeof(string) || value.Item2.IsEnum ? "String"
					: value.Item2.IsPrimitive && value.Item2 != typeof(char) && value.Item2 != typeof(IntPtr) || value.Item2 == typeof(decimal) ? "Number" : null;
				if (kind != null)
				{
					string text = kind == "Number" ? Convert.ToDouble(value.Item3 ?? 0, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture)
						: kind == "Boolean" ? ((bool)(value.Item3 ?? false)).ToString() : Convert.ToString(value.Item3, CultureInfo.InvariantCulture);
					members.Add(new[] { value.Item1, kind, text ?? "" });
				}
			}
			return members;
		}
	}
}
