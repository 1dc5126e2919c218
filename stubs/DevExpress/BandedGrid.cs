// Stand-in for the commercial suite's banded grid view (DevExpress.XtraGrid.Views.BandedGrid; can't be had here):
// a grid view whose column headers sit under band headers, each band captioning a group of columns.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
	public class BandedGridColumn : GridColumn { }

	public class OptionsBand
	{
		public bool AllowHotTrack { get; set; } = true;
		public bool AllowMove { get; set; } = true;
		public bool AllowPress { get; set; } = true;
		public bool ShowInCustomizationForm { get; set; } = true;
	}

	public class GridBand
	{
		public string Caption { get; set; }
		public int VisibleIndex { get; set; }
		public Collection<BandedGridColumn> Columns { get; } = new Collection<BandedGridColumn>();
		public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
		public OptionsBand OptionsBand { get; } = new OptionsBand();
	}

	public class GridBandCollection : Collection<GridBand>
	{
		readonly BandedGridView mView;
		internal GridBandCollection(BandedGridView view) { mView = view; }
		protected override void InsertItem(int index, GridBand item) { base.InsertItem(index, item); mView.Changed(); }
		protected override void ClearItems() { base.ClearItems(); mView.Changed(); }
	}

	/// <summary>A grid view with a row of band headers above the column headers.</summary>
	public class BandedGridView : GridView
	{
		public BandedGridView() { Bands = new GridBandCollection(this); }

		public GridBandCollection Bands { get; }
		public event EventHandler<BandHeaderCustomDrawEventArgs> CustomDrawBandHeader;

		/// <summary>
		/// One band row whenever any band exists; this stub has no child bands, whereas DevExpress
		/// nests child bands in further rows of headers.
		/// </summary>
		internal override int BandRows => Bands.Count > 0 ? 1 : 0;

		internal override void PaintOver(Graphics graphics)
		{
			if (BandRows > 0 && Grid.ColumnHeadersVisible)
			{
				int left = Grid.RowHeadersVisible ? Grid.RowHeadersWidth : 0;
				graphics.SetClip(new Rectangle(left, 0, Grid.ClientSize.Width - left, HeaderHeight));
				foreach (GridBand band in Bands.OrderBy(b => b.VisibleIndex))
					PaintBand(graphics, band);
				graphics.ResetClip();
			}
			base.PaintOver(graphics);
		}

		void PaintBand(Graphics graphics, GridBand band)
		{
			Rectangle bounds = Rectangle.Empty;
			// A band's header spans the union of its shown columns, and this stub never moves
			// those columns next to each other, so bands can overlap; DevExpress lays a band's
			// columns out side by side beneath it.
			foreach (DataGridViewColumn column in Grid.Columns)
			{
				if (!(column.Tag is BandedGridColumn bandColumn) || !band.Columns.Contains(bandColumn))
					continue;
				Rectangle r = Grid.GetColumnDisplayRectangle(column.Index, false);
				if (r.Width > 0)
					bounds = bounds.IsEmpty ? r : Rectangle.Union(bounds, r);
			}
			if (bounds.IsEmpty)
				return;
			var info = new ObjectInfoArgs { Bounds = new Rectangle(bounds.X, 0, bounds.Width, HeaderHeight), Graphics = graphics, Caption = band.Caption };
			CopyAppearance(band.AppearanceHeader, info.Appearance);
			var args = new BandHeaderCustomDrawEventArgs(band, info);
			CustomDrawBandHeader?.Invoke(this, args);
			if (!args.Handled)
				args.DefaultDraw();
		}
	}
}

namespace DevExpress.XtraGrid.ViewInfo
{
	/// <summary>Arguments for drawing one band header; DefaultDraw paints the normal header.</summary>
	public class BandHeaderCustomDrawEventArgs : EventArgs
	{
		readonly ObjectInfoArgs mInfo;

		internal BandHeaderCustomDrawEventArgs(DevExpress.XtraGrid.Views.BandedGrid.GridBand band, ObjectInfoArgs info)
		{
			Band = band;
			mInfo = info;
			Cache = new GraphicsCache(info.Graphics);
		}

		public DevExpress.XtraGrid.Views.BandedGrid.GridBand Band { get; }
		public Rectangle Bounds => mInfo.Bounds;
		public GraphicsCache Cache { get; }
		public bool Handled { get; set; }
		public void DefaultDraw() { new ObjectPainter().DrawObject(mInfo); }
	}
}
