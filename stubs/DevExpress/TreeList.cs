// Stand-in for the commercial suite's tree list (DevExpress.XtraTreeList, .Columns, .Nodes; can't be had here): a
// TreeView that builds its nodes from a list of records linked by key and parent fields, with columns, images and
// filtering by event or by a Contains(Field, 'text') filter string.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public enum ShowFilterPanelMode { Default, ShowAlways, Never }
	public enum RowImagesShowMode { Default, InCell, InRowCell }
	public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

	/// <summary>
	/// Of these view options the stub reads only ShowTreeLines, in Rebuild, and only to turn the
	/// TreeView's lines on or off; the others are kept but change nothing, unlike DevExpress, where
	/// they alter how the tree list is drawn.
	/// </summary>
	public class TreeListOptionsView
	{
		public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
		public bool ShowColumns { get; set; } = true;
		public bool ShowIndentAsRowStyle { get; set; }
		public bool ShowIndicator { get; set; } = true;
		public DefaultBoolean ShowTreeLines { get; set; } = DefaultBoolean.Default;
		public bool ShowVertLines { get; set; } = true;
		public bool ShowHorzLines { get; set; } = true;
		public RowImagesShowMode RowImagesShowMode { get; set; }
		public DrawFocusRectStyle FocusRectStyle { get; set; }
	}

	public class TreeListOptionsFind
	{
		public bool AllowFindPanel { get; set; } = true;
	}

	public class TreeListOptionsCustomization
	{
		public bool AllowFilter { get; set; } = true;
	}

	public class TreeListOptionsMenu
	{
		public bool EnableColumnMenu { get; set; } = true;
		public bool EnableFooterMenu { get; set; } = true;
		public bool EnableNodeMenu { get; set; } = true;
		public bool ShowAutoFilterRowItem { get; set; } = true;
	}

	public class TreeListOptionsBehavior
	{
		public bool Editable { get; set; } = true;
	}

	public class TreeListOptionsFilter
	{
		public DefaultBoolean AllowAutoFilterConditionChange { get; set; } = DefaultBoolean.Default;
		public bool AllowColumnMRUFilterList { get; set; } = true;
		public bool AllowFilterEditor { get; set; } = true;
		public bool AllowMRUFilterList { get; set; } = true;
	}

	public class TreeListAppearanceCollection
	{
		public AppearanceObject FocusedRow { get; } = new AppearanceObject();
		public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
		public AppearanceObject HotTrackedRow { get; } = new AppearanceObject();
		public AppearanceObject SelectedRow { get; } = new AppearanceObject();
	}

	public class FocusedNodeChangedEventArgs : EventArgs
	{
		internal FocusedNodeChangedEventArgs(TreeListNode node) { Node = node; }
		public TreeListNode Node { get; }
	}

	public class GetSelectImageEventArgs : EventArgs
	{
		internal GetSelectImageEventArgs(TreeListNode node) { Node = node; }
		public TreeListNode Node { get; }
		public int NodeImageIndex { get; set; } = -1;
	}

	public class CustomRowFilterEventArgs : EventArgs
	{
		internal CustomRowFilterEventArgs(TreeListNode node) { Node = node; }
		public TreeListNode Node { get; }
		public bool Visible { get; set; } = true;
		public bool Handled { get; set; }
	}

	/// <summary>A tree of the records of DataSource: a record whose parent field matches no key is a root.</summary>
	public class TreeList : TreeView, ISupportInitialize
	{
		object mDataSource;
		string mFilter = string.Empty;

		public TreeList()
		{
			Columns = new TreeListColumnCollection(this);
			HideSelection = false;
			AfterSelect += (s, e) => FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(e.Node as TreeListNode));
		}

		public string KeyFieldName { get; set; } = "ID";
		public string ParentFieldName { get; set; } = "ParentID";
		public TreeListColumnCollection Columns { get; }
		public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
		public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
		public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
		public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
		public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
		public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
		public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
		/// <summary>
		/// FixedLineWidth, HorzScrollStep and MinWidth are only stored here, while the DevExpress
		/// tree list uses them for its layout and scrolling.
		/// </summary>
		public int FixedLineWidth { get; set; }
		public int HorzScrollStep { get; set; }
		public int MinWidth { get; set; }
		public int TreeLevelWidth { get => Indent; set => Indent = value; }
		public ImageList SelectImageList { get => ImageList; set => ImageList = value; }
		public event EventHandler<GetSelectImageEventArgs> GetSelectImage;
		public event EventHandler<FocusedNodeChangedEventArgs> FocusedNodeChanged;
		public event EventHandler<CustomRowFilterEventArgs> CustomRowFilter;

		public object DataSource
		{
			get => mDataSource;
			set
			{
				mDataSource = value;
				if (Columns.Count == 0)
					PopulateColumns();
				Rebuild();
			}
		}

		/// <summary>A filter of the form Contains(Field, 'text'); an empty string shows every node.</summary>
		public string ActiveFilterString
		{
			get => mFilter;
			set { mFilter = value ?? string.Empty; Rebuild(); }
		}

		public TreeListNode FocusedNode => SelectedNode as TreeListNode;
		public void SetFocusedNode(TreeListNode node) { SelectedNode = node; }
		public object GetDataRecordByNode(TreeListNode node) { return node?.Record; }
		public void FilterNodes() { Rebuild(); }

		/// <summary>One column per public property of the records, except the key and parent fields.</summary>
		public void PopulateColumns()
		{
			if (mDataSource == null)
				return;
			Columns.Clear();
			foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(mDataSource))
				if (property.Name != KeyFieldName && property.Name != ParentFieldName)
					Columns.Add(new TreeListColumn { FieldName = property.Name, Caption = property.Name });
		}

		public TreeListNode FindNodeByFieldValue(string fieldName, object value)
		{
			return AllNodes(Nodes).FirstOrDefault(n => Equals(FieldValue(n.Record, fieldName), value));
		}

		static IEnumerable<TreeListNode> AllNodes(TreeNodeCollection nodes)
		{
			foreach (TreeListNode node in nodes)
			{
				yield return node;
				foreach (TreeListNode child in AllNodes(node.Nodes))
					yield return child;
			}
		}

		static object FieldValue(object record, string fieldName)
		{
			return record == null ? null : TypeDescriptor.GetProperties(record)[fieldName]?.GetValue(record);
		}

		void Rebuild()
		{
			object focused = FocusedNode?.Record;
			var records = (mDataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
			var byKey = new Dictionary<object, TreeListNode>();
			var all = new List<TreeListNode>();
			foreach (object record in records)
			{
				var node = new TreeListNode(record) { Text = NodeText(record) };
				object key = FieldValue(record, KeyFieldName);
				if (key != null && !byKey.ContainsKey(key))
					byKey[key] = node;
				all.Add(node);
			}
			BeginUpdate();
			try
			{
				Nodes.Clear();
				ShowLines = OptionsView.ShowTreeLines != DefaultBoolean.False;
				foreach (TreeListNode node in all)
				{
					object parentKey = FieldValue(node.Record, ParentFieldName);
					if (parentKey != null && byKey.TryGetValue(parentKey, out TreeListNode parent) && parent != node)
						parent.Nodes.Add(node);
					else
						Nodes.Add(node);
				}
				bool filtered = false;
				foreach (TreeListNode node in all.Where(n => n.Parent == null).ToList())
					filtered |= !Filter(node);
				foreach (TreeListNode node in AllNodes(Nodes))
				{
					var image = new GetSelectImageEventArgs(node);
					GetSelectImage?.Invoke(this, image);
					node.ImageIndex = node.SelectedImageIndex = image.NodeImageIndex;
				}
				if (filtered || mFilter.Length > 0)
					ExpandAll();
				else
					foreach (TreeNode root in Nodes)
						root.Expand();
				SelectedNode = AllNodes(Nodes).FirstOrDefault(n => n.Record == focused && focused != null);
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>Removes the nodes that fail the filter and have no child that passes; returns whether the node stays.</summary>
		bool Filter(TreeListNode node)
		{
			bool anyChild = false;
			foreach (TreeListNode child in node.Nodes.Cast<TreeListNode>().ToList())
				anyChild |= Filter(child);
			var args = new CustomRowFilterEventArgs(node);
			CustomRowFilter?.Invoke(this, args);
			bool visible = args.Handled ? args.Visible : MatchesFilterString(node.Record);
			if (visible || anyChild)
				return true;
			// A node that fails the filter is removed from the tree, so FindNodeByFieldValue and
			// FocusedNode can no longer reach it until the next rebuild, unlike DevExpress, which
			// keeps filtered nodes in the tree and only hides them.
			node.Remove();
			return false;
		}

		bool MatchesFilterString(object record)
		{
			// Only a single Contains(Field, 'text') criterion is understood; any other filter
			// string, including combined criteria or other operators, lets every record through,
			// unlike DevExpress, which parses its whole criteria language.
			Match m = Regex.Match(mFilter, @"^\s*Contains\(\s*\[?(\w+)\]?\s*,\s*'((?:[^']|'')*)'\s*\)\s*$", RegexOptions.IgnoreCase);
			if (!m.Success)
				return true;
			string value = Convert.ToString(FieldValue(record, m.Groups[1].Value)) ?? string.Empty;
			return value.IndexOf(m.Groups[2].Value.Replace("''", "'"), StringComparison.CurrentCultureIgnoreCase) >= 0;
		}

		internal void RefreshTexts()
		{
			foreach (TreeListNode node in AllNodes(Nodes))
				node.Text = NodeText(node.Record);
		}

		string NodeText(object record)
		{
			// All visible column values are joined into one node caption, four spaces apart,
			// whereas DevExpress shows each column in its own cell under a header.
			var texts = Columns.Where(c => c.Visible).Select(c => Convert.ToString(FieldValue(record, c.FieldName))).Where(t => !string.IsNullOrEmpty(t));
			return string.Join("    ", texts);
		}

		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraTreeList.Columns
{
	public class TreeListOptionsColumnFilter
	{
		public bool AllowFilter { get; set; } = true;
	}

	public class TreeListColumn
	{
		bool mVisible = true;
		internal TreeList Owner;
		public string FieldName { get; set; }
		public string Caption { get; set; }
		public bool Visible { get => mVisible; set { mVisible = value; Owner?.RefreshTexts(); } }
		public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
	}

	public class TreeListColumnCollection : Collection<TreeListColumn>
	{
		readonly TreeList mOwner;
		internal TreeListColumnCollection(TreeList owner) { mOwner = owner; }
		protected override void InsertItem(int index, TreeListColumn item) { item.Owner = mOwner; base.InsertItem(index, item); }
		public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	public class TreeListNode : TreeNode
	{
		internal TreeListNode(object record) { Record = record; }
		internal object Record { get; }
	}
}

namespace DevExpress.XtraTreeList.Data
{
	// The code imports this namespace without using a type from it.
	internal static class NamespaceMarker { }
}
