// Stand-in for the commercial suite's menus (DevExpress.XtraBars; can't be had here): a bar manager, button items
// and a popup menu that shows its items and raises ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class ItemClickEventArgs : EventArgs
	{
		internal ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
		public BarItem Item { get; }
		public BarItemLink Link { get; }
	}

	/// <summary>Owns the items of the menus; Form is the control they belong to.</summary>
	public class BarManager : Component, ISupportInitialize
	{
		public BarManager() { }
		public BarManager(IContainer container) { container?.Add(this); }
		public Control Form { get; set; }
		public bool ShowScreenTipsInMenus { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class BarItemImageOptions
	{
		public Image Image { get; set; }
	}

	public class BarItem : Component
	{
		public BarManager Manager { get; internal set; }
		public string Caption { get; set; }
		public string Hint { get; set; }
		public bool Enabled { get; set; } = true;
		public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
		public event ItemClickEventHandler ItemClick;
		internal void OnItemClick(BarItemLink link) { ItemClick?.Invoke(this, new ItemClickEventArgs(this, link)); }
	}

	public class BarButtonItem : BarItem
	{
		public BarButtonItem(BarManager manager, string caption)
		{
			Manager = manager;
			Caption = caption;
		}
	}

	/// <summary>An item's place in a menu.</summary>
	public class BarItemLink
	{
		string mCaption;
		internal BarItemLink(BarItem item) { Item = item; }
		public BarItem Item { get; }
		/// <summary>The item's caption unless the link was given its own.</summary>
		public string Caption { get => mCaption ?? Item.Caption; set => mCaption = value; }
	}

	/// <summary>A menu of item links shown as a context menu strip.</summary>
	public class PopupMenu : Component, ISupportInitialize
	{
		public PopupMenu(IContainer container) { container?.Add(this); }
		public BarManager Manager { get; set; }
		public string Name { get; set; }
		public List<BarItemLink> ItemLinks { get; } = new List<BarItemLink>();

		public BarItemLink AddItem(BarItem item)
		{
			return InsertItem(null, item);
		}

		/// <summary>Inserts the item before the given link, or at the end when the link is null.</summary>
		public BarItemLink InsertItem(BarItemLink beforeLink, BarItem item)
		{
			var link = new BarItemLink(item);
			int index = beforeLink == null ? -1 : ItemLinks.IndexOf(beforeLink);
			ItemLinks.Insert(index < 0 ? ItemLinks.Count : index, link);
			return link;
		}

		public void RemoveLink(BarItemLink link) { ItemLinks.Remove(link); }

		internal void ShowPopup(Point screenPoint)
		{
			var strip = new ContextMenuStrip { ShowItemToolTips = Manager != null && Manager.ShowScreenTipsInMenus };
			foreach (BarItemLink link in ItemLinks)
			{
				BarItemLink current = link;
				strip.Items.Add(new ToolStripMenuItem(link.Caption, link.Item.ImageOptions.Image, (s, e) => current.Item.OnItemClick(current))
				{
					Enabled = link.Item.Enabled,
					ToolTipText = link.Item.Hint,
					AutoToolTip = false
				});
			}
			strip.Closed += (s, e) => strip.BeginInvoke((MethodInvoker)strip.Dispose);
			strip.Show(screenPoint);
		}

		public void BeginInit() { }
		public void EndInit() { }
	}
}
