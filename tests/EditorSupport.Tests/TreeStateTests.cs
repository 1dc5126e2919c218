/*
 * Checks that a property panel's expanded rows and selection, captured before its root is
 * replaced, come back on a freshly built tree. NameData serves a fixed table as the panel's data.
 * Each table row holds a parent's name followed by its children, so the root "" has Locals and
 * Parameters.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet;
using Xunit;

namespace EditorSupport.Tests
{
	public class TreeStateTests
	{
		// A row of a tree of names; its name identifies it among its siblings.
		class NameData : Data
		{
			readonly string name;
			readonly string[][] tree;
			public NameData(string[][] tree) { this.tree = tree; name = ""; }
			NameData(Data parent, string name, string[][] tree) : base(parent) { this.name = name; this.tree = tree; }
			/// <summary>
			/// A node's children are looked up by name alone, so names must be unique across the
			/// table. A leaf gets a one-element array, which makes its child count 0.
			/// </summary>
			string[] Children { get { foreach (string[] row in tree) if (row[0] == name) return row; return new string[1]; } }
			public override string Identifier { get { return name; } }
			public override int GetNumChildren() { return Children.Length - 1; }
			/// <summary>
			/// num + 1 skips the parent's name, which is kept in the row's first entry.
			/// </summary>
			public override Data CreateChildData(int num) { return new NameData(this, Children[num + 1], tree); }
			public override Data GetMatchingChildData(string identifier, int index)
			{
				// Matches by identifier only and ignores the index; returns null when no child has
				// that name.
				for (int i = 0; i < GetNumChildren(); i++)
					if (GetChild(i).Identifier == identifier)
						return GetChild(i);
				return null;
			}
			public override InputWindow CreateInputWindow(TIWCreate create) { return new TextInputWindow(create, new TIWEditorArgs(true, false)); }
			public override void MessageItem(ref TIWMsg msg) { TextInputWindow.GetSink().Message(ref msg); }
			public override string GetStringValue(TIWValueArgs args) { return name; }
		}

		[Fact]
		public void ExpandedRowsAndSelectionComeBackAfterARebuild()
		{
			string[][] tree = { new[] { "", "Locals", "Parameters" }, new[] { "Locals", "Count", "Name" }, new[] { "Parameters", "Limit" } };
			using (Form form = new Form())
			{
				WndPropertyPanel panel = new WndPropertyPanel { Dock = DockStyle.Fill };
				panel.Columns.Add("Name", 180, true, 0);
				form.Controls.Add(panel);
				form.Show();
				panel.RootObject = new NameData(tree);
				// The root is not shown, so row 0 is Locals and row 1 is Parameters. Expanding row
				// 1 puts Limit at row 2, and that row is selected.
				panel.GetRowData(1).Expand();
				panel.SelectedRows.SetRowHilite(2, true);
				var expanded = new ExpandedState(panel.RootObject);
				var selection = new SelectionStateList(panel);

				panel.RootObject = new NameData(tree);
				// The new tree starts collapsed, showing only Locals and Parameters.
				Assert.Equal(2, panel.GetNumberOfLines());
				expanded.RestoreExpandedState(panel.RootObject);
				selection.RestoreSelectionState(panel);

				// Parameters is expanded again, adding Limit as the third line, and the restored
				// selection is back on that row.
				Assert.Equal(3, panel.GetNumberOfLines());
				Assert.Equal("Limit", panel.GetRowData(panel.SelectedRows.FirstSelectedRow).Identifier);
			}
		}
	}
}
