/*
 * Tests the DragonNet property panel over a small tree of Item objects. ItemData adapts that tree
 * to the panel's Data: children come from each item's list, and the column ID picks the input
 * window, its message sink and the value that is read or written. Show binds the model to a panel
 * with columns 0 to 3 on a shown form. Each test then drives the panel with keys, clicks or calls
 * and checks rows, selection, edits, header hits and drawing against the model.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DragonNet;
using Xunit;

namespace EditorSupport.Tests
{
	public class DragonNetTests
	{
		/// <summary>
		/// Plain model node: Flag is the check state of column 2, and Level is the drop-list value
		/// of column 3.
		/// </summary>
		class Item
		{
			public string Name, Value;
			public bool Flag;
			public int Level = 1;
			public List<Item> Children = new List<Item>();
			public Item(string name, string value, params Item[] children) { Name = name; Value = value; Children.AddRange(children); }
		}

		/// <summary>
		/// A row: column 0 the name and 1 the value in text editors, 2 a check box, 3 a drop list, 4 a label with a button
		/// whose images come from an image list, with no index given (as binders that give one only to some buttons).
		/// </summary>
		class ItemData : Data
		{
			public readonly Item Item;
			public ItemData(Item root) { Item = root; }
			/// <summary>
			/// The root is built without a parent. Each child gets the ItemData that created it, so
			/// a second-level row such as Name reports level 2 in the first test.
			/// </summary>
			public ItemData(Data parent, Item item) : base(parent) { Item = item; }
			public override int GetNumChildren() { return Item.Children.Count; }
			/// <summary>
			/// num indexes Children with no range check, so it must lie in 0 to GetNumChildren()-1.
			/// </summary>
			public override Data CreateChildData(int num) { return new ItemData(this, Item.Children[num]); }
			/// <summary>
			/// Uses the same column tests as CreateInputWindow, in the same order, so each message
			/// reaches the sink of the window kind built for that column. Column 4 is a label
			/// button, 3 a drop list, 2 a check box, and any other column a text editor.
			/// </summary>
			public override void MessageItem(ref TIWMsg msg)
			{
				if (msg.ColumnID == 4)
					LabelButtonInputWindow.GetSink().Message(ref msg);
				else if (msg.ColumnID == 3)
					DropDownComboBoxInputWindow.GetSink().Message(ref msg);
				else if (msg.ColumnID == 2)
					CheckBoxInputWindow.GetSink().Message(ref msg);
				else
					TextInputWindow.GetSink().Message(ref msg);
			}
			public override InputWindow CreateInputWindow(TIWCreate create)
			{
				if (create.ColumnID == 4)
					return new LabelButtonInputWindow(create);
				if (create.ColumnID == 3)
					return new DropDownComboBoxInputWindow(create, new TIWDropListArgs(new[] { new ValuePair("Low", 1), new ValuePair("High", 2) }));
				if (create.ColumnID == 2)
					return new CheckBoxInputWindow(create);
				return new TextInputWindow(create, new TIWEditorArgs(false, false));
			}
			public override string GetStringValue(TIWValueArgs args)
			{
				// Column 3 shows "High" only for Level 2 and "Low" for any other Level, so a new
				// item at Level 1 opens the drop list on index 0. Any column but 0 and 3 shows
				// Value.
				return args.ColumnID == 0 ? Item.Name : args.ColumnID == 3 ? (Item.Level == 2 ? "High" : "Low") : Item.Value;
			}
			/// <summary>
			/// Casts the chosen pair's value to int whatever the column, so picking High (2) sets
			/// Level to 2.
			/// </summary>
			public override bool SetObjectValue(TIWValueArgs args, object itemData) { Item.Level = (int)itemData; return true; }
			public override bool SetStringValue(TIWValueArgs args, string str)
			{
				// Column 0 renames the item, and any other column writes Value.
				if (args.ColumnID == 0) Item.Name = str; else Item.Value = str;
				return true;
			}
			/// <summary>
			/// Only column 4 gets the image list, and no image index is set, which the last test
			/// relies on.
			/// </summary>
			public override void GetImages(TIWImageArgs args) { if (args.ColumnID == 4) args.ImageList = Images; }
			/// <summary>
			/// The check box maps Flag to 1 or 0, and any nonzero value set turns it on.
			/// </summary>
			public override long GetNumericValue(TIWValueArgs args) { return Item.Flag ? 1 : 0; }
			public override bool SetNumericValue(TIWValueArgs args, long value) { Item.Flag = value != 0; return true; }
		}

		static readonly ImageList Images = new ImageList();

		class Panel : WndPropertyPanel
		{
			/// <summary>
			/// Calls the protected handlers directly, so keys and clicks need no message loop;
			/// Click sends only a left-button press.
			/// </summary>
			public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
			public void Click(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
		}

		/// <summary>
		/// Only the root's three children are top-level rows: Locals has two children, Parameters
		/// one and FileGlobals none.
		/// </summary>
		static Item NewModel()
		{
			return new Item("root", "",
				new Item("Locals", "", new Item("Count", "3"), new Item("Name", "abc")),
				new Item("Parameters", "", new Item("Limit", "10.5")),
				new Item("FileGlobals", "12"));
		}

		static Panel Show(Form form, Item model)
		{
			Panel panel = new Panel { Dock = DockStyle.Fill };
			panel.Columns.Add("Name", 180, true, 0);
			panel.Columns.Add("Value", 150, true, 1);
			panel.Columns.Add("Flag", 60, true, 2);
			panel.Columns.Add("Level", 90, true, 3);
			form.ClientSize = new Size(520, 220);
			form.Controls.Add(panel);
			form.Show();
			// Rows are bound only after the form is shown with all four columns.
			panel.RootObject = new ItemData(model);
			return panel;
		}

		[Fact]
		public void RowsComeFromTheModelAndExpandInPlace()
		{
			using (Form form = new Form())
			{
				Panel panel = Show(form, NewModel());
				int expandEvents = 0;
				panel.ExpandStateChanged += delegate { expandEvents++; };
				Assert.Equal(3, panel.GetNumberOfLines());
				Assert.Equal("FileGlobals", ((ItemData)panel.GetRowData(2)).Item.Name);

				// Expanding Locals inserts Count and Name below it: 3 + 2 = 5 rows, with Name at
				// row 2.
				panel.GetRowData(0).Expand();
				Assert.Equal(5, panel.GetNumberOfLines());
				Assert.Equal("Name", ((ItemData)panel.GetRowData(2)).Item.Name);
				Assert.Equal(2u, panel.GetRowData(2).GetLevel());
				panel.GetRowData(0).Collapse();
				Assert.Equal(3, panel.GetNumberOfLines());

				// Right on Parameters (row 1) adds Limit: 3 + 1 = 4 rows. Only this key expansion
				// is counted, because the Expand and Collapse calls above left the count at 0.
				panel.SetFocusCell(1, 0);
				panel.Key(Keys.Right);
				Assert.Equal(4, panel.GetNumberOfLines());
				Assert.Equal(1, expandEvents);
				// Down reaches Limit, and Left from that child returns focus to its parent at row
				// 1.
				panel.Key(Keys.Down);
				panel.Key(Keys.Left);
				Assert.Equal(1, panel.FocusCellRow);
			}
		}

		[Fact]
		public void SelectionFollowsItsRowsAndUpdatersBatchEvents()
		{
			using (Form form = new Form())
			{
				Panel panel = Show(form, NewModel());
				int changed = 0;
				panel.SelectedRowChanged += delegate { changed++; };
				panel.SelectedRows.SetRowHilite(1, true);
				Assert.Equal(1, changed);

				// Expanding Locals pushes Parameters from row 1 to row 3, and the selection moves
				// with it.
				panel.SetFocusCell(0, 0);
				panel.Key(Keys.Right);
				Assert.Equal(3, panel.SelectedRows.FirstSelectedRow);
				Assert.Same(panel.GetRowData(3), panel.FirstSelectedItem);

				// Collapsing Locals hides the selected Name row, and its selection passes to
				// Locals at row 0.
				panel.SelectedRows.Clear();
				panel.SelectedRows.Add(2);
				panel.Key(Keys.Left);
				Assert.True(panel.SelectedRows.Contains(0));

				changed = 0;
				// While the updater is alive, selection changes raise no event. Disposing it
				// raises one event, and the list comes back sorted as 0, 2.
				using (panel.NewAutoSelectionUpdater())
				{
					panel.SelectedRows.Clear();
					panel.SelectedRows.Add(2);
					panel.SelectedRows.Add(0);
					Assert.Equal(0, changed);
				}
				Assert.Equal(1, changed);
				Assert.Equal(new[] { 0, 2 }, panel.SelectedRows.CreateOrderedIndexList());
			}
		}

		[Fact]
		public void CellsAreEditedThroughTheirInputWindows()
		{
			using (Form form = new Form())
			{
				Item model = NewModel();
				Panel panel = Show(form, model);
				// Row 2, column 1 is the value of FileGlobals, "12".
				Assert.True(panel.StartEditing(2, 1));
				TextBox box = (TextBox)panel.ActiveChildControl;
				Assert.Equal("12", box.Text);
				box.Text = "42";
				Assert.True(panel.StopEditing());
				Assert.Equal("42", model.Children[2].Value);
				Assert.False(box.Visible);

				panel.StartEditing(2, 1);
				((TextBox)panel.ActiveChildControl).Text = "99";
				// Escape drops the typed "99", and the model keeps "42".
				panel.Key(Keys.Escape);
				Assert.Equal("42", model.Children[2].Value);
				Assert.False(panel.FocusedInputWindowIsEditing);

				int headerHeight = panel.Font.Height + 8;
				// The header is taken as font height + 8 pixels. The point lies 6 pixels into the
				// check column at the middle of row 2, and the click sets Flag.
				panel.Click(new Point(panel.Columns.GetLeft(2) + 6, headerHeight + 2 * panel.RowHeight + panel.RowHeight / 2));
				Assert.True(model.Children[2].Flag);

				Assert.True(panel.StartEditing(2, 3));
				ComboBox combo = (ComboBox)panel.ActiveChildControl;
				Assert.Equal(0, combo.SelectedIndex);
				combo.SelectedIndex = 1;
				Assert.True(panel.StopEditing());
				Assert.Equal(2, model.Children[2].Level);
			}
		}

		[Fact]
		public void InADialogACellBeingEditedTakesReturnAndEscapeBeforeTheDialogsButtons()
		{
			Item model = NewModel();
			using (Form form = new Form { ClientSize = new Size(400, 200) })
			{
				Panel panel = new Panel { Dock = DockStyle.Fill };
				panel.Columns.Add("Name", 180, true, 0);
				panel.Columns.Add("Value", 150, true, 1);
				Button ok = new Button { Dock = DockStyle.Bottom, DialogResult = DialogResult.OK }, cancel = new Button { Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
				form.Controls.AddRange(new Control[] { panel, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				form.Load += delegate { panel.RootObject = new ItemData(model); };
				// x = 200 falls in the Value column, which spans 180 to 330, on the FileGlobals
				// row.
				Point fileGlobalsValue = new Point(200, panel.Font.Height + 8 + 2 * panel.RowHeight + panel.RowHeight / 2);
				// Each posted step runs after the previous one inside the modal loop. Return in
				// the editor commits "12" + "4" = "124" instead of pressing OK. Escape drops
				// "1249" instead of cancelling the dialog, so the final OK click yields
				// DialogResult.OK.
				DialogResult result = PostedInput.ShowDialog(form,
					() => PostedInput.Click(panel, fileGlobalsValue),
					() => PostedInput.Press(panel, Keys.F2),
					() => PostedInput.Press(panel.ActiveChildControl, Keys.End, Keys.D4),
					() => PostedInput.Press(panel.ActiveChildControl, Keys.Return),
					() =>
					{
						Assert.Equal("124", model.Children[2].Value);
						Assert.False(panel.FocusedInputWindowIsEditing);
						PostedInput.Press(panel, Keys.F2);
					},
					() => PostedInput.Press(panel.ActiveChildControl, Keys.End, Keys.D9),
					() => PostedInput.Press(panel.ActiveChildControl, Keys.Escape),
					() =>
					{
						Assert.Equal("124", model.Children[2].Value);
						Assert.False(panel.FocusedInputWindowIsEditing);
						PostedInput.Click(ok, new Point(5, 5));
					});
				Assert.Equal(DialogResult.OK, result);
			}
		}

		[Fact]
		public void ColumnHiddenInHeaderKeepsItsCellsButNotItsHeader()
		{
			using (Form form = new Form())
			{
				Item model = NewModel();
				Panel panel = new Panel { Dock = DockStyle.Fill };
				// The check column (ID 2) comes first and is 25 pixels wide, so Name starts at 25.
				// A header point at x = 6 hits no column (-1), yet a click at x = 6 in row 2 still
				// reaches the check box.
				DragonNet.HeaderManager.Column check = new DragonNet.HeaderManager.Column("", 25, 25, true, 2);
				check.HiddenInHeader = true;
				panel.Columns.Add(check);
				panel.Columns.Add("Name", 180, true, 0);
				form.Controls.Add(panel);
				form.Show();
				panel.RootObject = new ItemData(model);

				int headerHeight = panel.Font.Height + 8;
				Assert.Equal(25, panel.Columns.GetLeft(1));
				Assert.Equal(-1, panel.GetColumnIndexFromPoint(6, 2));
				panel.Click(new Point(6, headerHeight + 2 * panel.RowHeight + panel.RowHeight / 2));
				Assert.True(model.Children[2].Flag);
			}
		}

		[Fact]
		public void AButtonGivenAnImageListButNoImageIsDrawnWithoutOne()
		{
			using (Form form = new Form())
			{
				Panel panel = Show(form, NewModel());
				panel.Columns.Add("Browse", 100, true, 4);
				// Columns total 180 + 150 + 60 + 90 + 100 = 580 pixels, so the width grows from
				// 520 to 600 to show the Browse column.
				form.ClientSize = new Size(600, 220);
				using (Bitmap image = new Bitmap(panel.Width, panel.Height))
				{
					panel.DrawToBitmap(image, new Rectangle(Point.Empty, panel.Size));
					// The button at the right of the first row's cell is drawn (with "..."): it is not all one colour.
					int top = panel.Font.Height + 8, right = panel.Columns.GetRight(4) - 1;
					HashSet<Color> colors = new HashSet<Color>();
					// Samples a square one row high at the right end of the first row's column 4
					// cell, inset by 2 pixels on each side.
					for (int x = right - panel.RowHeight + 2; x < right - 2; x++)
						for (int y = top + 2; y < top + panel.RowHeight - 2; y++)
							colors.Add(image.GetPixel(x, y));
					Assert.True(colors.Count > 1, "the button is blank");
				}
			}
		}
	}
}
