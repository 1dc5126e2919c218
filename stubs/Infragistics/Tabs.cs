// Stand-in for the commercial control suite's tab control (Infragistics.Win.UltraWinTabControl; can't be had here):
// a strip of tab headers over one page per tab; a click on a header switches pages, asking SelectedTabChanging first.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
	public class SelectedTabChangingEventArgs : EventArgs
	{
		internal SelectedTabChangingEventArgs(UltraTab tab) { Tab = tab; }
		public UltraTab Tab { get; }
		public bool Cancel { get; set; }
	}

	public class SelectedTabChangedEventArgs : EventArgs
	{
		internal SelectedTabChangedEventArgs(UltraTab tab) { Tab = tab; }
		public UltraTab Tab { get; }
	}

	public class UltraTab
	{
		string mText;
		internal UltraTabControl Owner;
		public UltraTabPageControl TabPage { get; set; }
		public string Text { get => mText; set { mText = value; Owner?.Invalidate(); } }
	}

	/// <summary>The page a tab shows.</summary>
	public class UltraTabPageControl : Panel
	{
		public UltraTab Tab { get; internal set; }
	}

	/// <summary>Holds controls shared by every page; it stays hidden here.</summary>
	public class UltraTabSharedControlsPage : Panel { }

	public class UltraTabsCollection : Collection<UltraTab>
	{
		readonly UltraTabControl mOwner;
		internal UltraTabsCollection(UltraTabControl owner) { mOwner = owner; }

		public void AddRange(UltraTab[] tabs)
		{
			foreach (UltraTab tab in tabs)
				Add(tab);
		}

		protected override void InsertItem(int index, UltraTab item)
		{
			base.InsertItem(index, item);
			item.Owner = mOwner;
			if (item.TabPage != null)
				item.TabPage.Tab = item;
			mOwner.TabsChanged();
		}
	}

	public class UltraTabControl : Control, ISupportInitialize
	{
		const int StripHeight = 24;
		UltraTab mSelectedTab, mActiveTab;

		public UltraTabControl()
		{
			Tabs = new UltraTabsCollection(this);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
		}

		public UltraTabsCollection Tabs { get; }
		public Appearance SelectedTabAppearance { get; set; }
		public UltraTabSharedControlsPage SharedControlsPage { get; set; }
		public IUIElementDrawFilter DrawFilter { get; set; }
		public event EventHandler<SelectedTabChangingEventArgs> SelectedTabChanging;
		public event EventHandler<SelectedTabChangedEventArgs> SelectedTabChanged;
		public override Rectangle DisplayRectangle => new Rectangle(0, StripHeight, Width, Math.Max(0, Height - StripHeight));

		/// <summary>The tab with the keyboard focus cue.</summary>
		public UltraTab ActiveTab
		{
			get => mActiveTab;
			set { mActiveTab = value; Invalidate(); }
		}

		public UltraTab SelectedTab
		{
			get => mSelectedTab;
			set { Select(value); }
		}

		void Select(UltraTab tab)
		{
			if (tab == mSelectedTab)
				return;
			var changing = new SelectedTabChangingEventArgs(tab);
			SelectedTabChanging?.Invoke(this, changing);
			if (changing.Cancel)
				return;
			mSelectedTab = mActiveTab = tab;
			LayoutPages();
			SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(tab));
		}

		internal void TabsChanged()
		{
			if (mSelectedTab == null && Tabs.Count > 0)
				mSelectedTab = mActiveTab = Tabs[0];
			LayoutPages();
		}

		void LayoutPages()
		{
			foreach (UltraTab tab in Tabs)
			{
				if (tab.TabPage == null)
					continue;
				tab.TabPage.Bounds = DisplayRectangle;
				tab.TabPage.Visible = tab == mSelectedTab;
			}
			if (SharedControlsPage != null)
				SharedControlsPage.Visible = false;
			Invalidate();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			LayoutPages();
		}

		Rectangle TabBounds(int index)
		{
			int x = 2;
			for (int i = 0; i < index; i++)
				x += TabWidth(Tabs[i]);
			return new Rectangle(x, 2, TabWidth(Tabs[index]), StripHeight - 2);
		}

		int TabWidth(UltraTab tab) { return TextRenderer.MeasureText(tab.Text ?? string.Empty, Font).Width + 20; }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			for (int i = 0; i < Tabs.Count; i++)
				if (e.Button == MouseButtons.Left && TabBounds(i).Contains(e.Location))
					Select(Tabs[i]);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.Clear(BackColor);
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, StripHeight, Width, StripHeight);
			for (int i = 0; i < Tabs.Count; i++)
			{
				UltraTab tab = Tabs[i];
				Rectangle r = TabBounds(i);
				bool selected = tab == mSelectedTab;
				// Of SelectedTabAppearance this stub reads only BackColor and BorderAlpha; the tab
				// text is always drawn in the control's ForeColor and Font, unlike the real
				// control, which also applies the appearance's other settings such as its fore
				// colour and font.
				Color back = selected && SelectedTabAppearance != null && !SelectedTabAppearance.BackColor.IsEmpty ? SelectedTabAppearance.BackColor : selected ? SystemColors.Window : SystemColors.Control;
				using (var brush = new SolidBrush(back))
					e.Graphics.FillRectangle(brush, r);
				if (!selected || SelectedTabAppearance == null || SelectedTabAppearance.BorderAlpha != Alpha.Transparent)
					e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height);
				TextRenderer.DrawText(e.Graphics, tab.Text ?? string.Empty, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				if (tab == mActiveTab && Focused && !FocusFiltered(e.Graphics, r))
					ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(r, -3, -3));
			}
		}

		/// <summary>Asks the draw filter whether it takes over the focus phase; true when it did.</summary>
		bool FocusFiltered(Graphics graphics, Rectangle bounds)
		{
			if (DrawFilter == null)
				return false;
			var p = new UIElementDrawParams { Graphics = graphics, ElementBounds = bounds };
			// Only the focus phase of each tab header is offered to the draw filter in this stub;
			// the real control offers the filter every phase of every element it draws.
			return (DrawFilter.GetPhasesToFilter(ref p) & DrawPhase.BeforeDrawFocus) != 0 && DrawFilter.DrawElement(DrawPhase.BeforeDrawFocus, ref p);
		}

		public void BeginInit() { }
		public void EndInit() { LayoutPages(); }

		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
	}
}
