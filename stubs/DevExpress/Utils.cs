// Stand-in for the commercial suite's utility namespaces (DevExpress.Utils, .Drawing, .Menu, .Behaviors,
// .DragDrop; can't be had here): appearances, formats, drawing helpers, menu items and the drag-drop behaviour.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False, Default }
	public enum HorzAlignment { Default, Near, Center, Far }
	public enum FormatType { None, Numeric, DateTime, Custom }
	public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseFont { get; set; }
		public bool UseTextOptions { get; set; }
	}

	public class TextOptions
	{
		public HorzAlignment HAlignment { get; set; }
	}

	/// <summary>Colors and font of one visual element; a set color also sets its Use flag.</summary>
	public class AppearanceObject
	{
		Color mBackColor, mForeColor;
		Font mFont;
		public AppearanceOptions Options { get; } = new AppearanceOptions();
		public TextOptions TextOptions { get; } = new TextOptions();
		public Color BackColor { get => mBackColor; set { mBackColor = value; Options.UseBackColor = !value.IsEmpty; } }
		public Color ForeColor { get => mForeColor; set { mForeColor = value; Options.UseForeColor = !value.IsEmpty; } }
		public Font Font { get => mFont; set { mFont = value; Options.UseFont = value != null; } }

		internal void ApplyTo(DataGridViewCellStyle style)
		{
			if (Options.UseBackColor && !BackColor.IsEmpty)
				style.BackColor = BackColor;
			if (Options.UseForeColor && !ForeColor.IsEmpty)
				style.ForeColor = ForeColor;
			if (Options.UseFont && Font != null)
				style.Font = Font;
		}
	}

	public class FormatInfo
	{
		public FormatType FormatType { get; set; }
		public IFormatProvider Format { get; set; }
		public string FormatString { get; set; }

		internal string GetDisplayText(object value)
		{
			if (value == null)
				return string.Empty;
			if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString))
				return Convert.ToString(value);
			return string.Format(Format, "{0:" + FormatString + "}", value);
		}
	}

	public class ImageCollection
	{
		public List<Image> Images { get; } = new List<Image>();
	}

	/// <summary>Mouse arguments the grid passes to its mouse handlers; Handled stops the grid's own handling.</summary>
	public class DXMouseEventArgs : MouseEventArgs
	{
		public DXMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta) : base(button, clicks, x, y, delta) { }
		public bool Handled { get; set; }

		public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
		{
			return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
		}
	}
}

namespace DevExpress.Utils.DPI
{
	public class ScaleHelper { }
}

namespace DevExpress.Utils.Drawing
{
	public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

	/// <summary>Drawing surface handed to custom-draw handlers.</summary>
	public class GraphicsCache
	{
		public GraphicsCache(Graphics graphics) { Graphics = graphics; }
		public Graphics Graphics { get; }

		public void DrawRectangle(Rectangle rect, Color color, int thickness)
		{
			using (var pen = new Pen(color, thickness))
				Graphics.DrawRectangle(pen, rect);
		}

		public void DrawLine(Pen pen, Point p1, Point p2) { Graphics.DrawLine(pen, p1, p2); }

		public void DrawImage(Image image, Rectangle rect)
		{
			if (image != null)
				Graphics.DrawImage(image, rect);
		}
	}

	/// <summary>A shared measuring surface (a screen-compatible graphics) that callers borrow and release.</summary>
	public class GraphicsInfo
	{
		public static GraphicsInfo Default { get; } = new GraphicsInfo();
		readonly Bitmap mBitmap = new Bitmap(1, 1);
		int mUsers;
		public Graphics Graphics { get; private set; }

		public void AddGraphics(Graphics graphics, DevExpress.Utils.DPI.ScaleHelper scale)
		{
			if (mUsers++ == 0)
				Graphics = graphics ?? Graphics.FromImage(mBitmap);
		}

		public void ReleaseGraphics()
		{
			if (mUsers > 0 && --mUsers == 0)
			{
				Graphics.Dispose();
				Graphics = null;
			}
		}
	}

	/// <summary>Base of the painting arguments: bounds, state and appearance of one element.</summary>
	public class ObjectInfoArgs
	{
		public Rectangle Bounds { get; set; }
		public ObjectState State { get; set; }
		public AppearanceObject Appearance { get; set; } = new AppearanceObject();
		internal Graphics Graphics;
		internal string Caption;
	}

	/// <summary>Draws an element's default look: background (appearance color or header face) and caption.</summary>
	public class ObjectPainter
	{
		public virtual void DrawObject(ObjectInfoArgs e)
		{
			var r = e.Bounds;
			if (e.Appearance.Options.UseBackColor && !e.Appearance.BackColor.IsEmpty)
				using (var b = new SolidBrush(e.Appearance.BackColor))
					e.Graphics.FillRectangle(b, r);
			else
				e.Graphics.FillRectangle(e.State == ObjectState.Hot ? SystemBrushes.ControlLight : SystemBrushes.Control, r);
			ControlPaint.DrawBorder(e.Graphics, r, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | (e.Appearance.TextOptions.HAlignment == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
			Color fore = e.Appearance.Options.UseForeColor ? e.Appearance.ForeColor : SystemColors.ControlText;
			TextRenderer.DrawText(e.Graphics, e.Caption ?? string.Empty, e.Appearance.Font ?? Control.DefaultFont, Rectangle.Inflate(r, -3, 0), fore, flags);
		}
	}
}

namespace DevExpress.Utils.Menu
{
	public class DXMenuItem
	{
		public DXMenuItem(string caption, EventHandler click)
		{
			Caption = caption;
			Click += click;
		}

		public string Caption { get; set; }
		public bool Enabled { get; set; } = true;
		public object Tag { get; set; }
		public Shortcut Shortcut { get; set; }
		/// <summary>Puts a separator above the item.</summary>
		public bool BeginGroup { get; set; }
		public event EventHandler Click;

		internal void OnClick() { Click?.Invoke(this, EventArgs.Empty); }
	}

	public class DXPopupMenu
	{
		public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();

		internal void Show(Control control, Point location)
		{
			var strip = new ContextMenuStrip();
			foreach (DXMenuItem item in Items)
			{
				DXMenuItem menuItem = item;
				if (item.BeginGroup && strip.Items.Count > 0)
					strip.Items.Add(new ToolStripSeparator());
				strip.Items.Add(new ToolStripMenuItem(item.Caption, null, (s, e) => menuItem.OnClick()) { Enabled = item.Enabled, ShortcutKeys = (Keys)item.Shortcut });
			}
			strip.Closed += (s, e) => control.BeginInvoke((MethodInvoker)strip.Dispose);
			strip.Show(control, location);
		}
	}
}

namespace DevExpress.Utils.Behaviors
{
	public abstract class Behavior
	{
		internal abstract void Attach(object target);
	}

	/// <summary>Attaches behaviours (such as drag and drop) to views.</summary>
	public class BehaviorManager : Component, ISupportInitialize
	{
		public BehaviorManager(IContainer container) { container?.Add(this); }

		public void SetBehaviors(object target, Behavior[] behaviors)
		{
			foreach (Behavior behavior in behaviors)
				behavior.Attach(target);
		}

		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.Utils.DragDrop
{
	public enum DragDropActions { None, Move, Copy }
	public enum InsertType { None, Before, After, AsChild }

	public class DragDropEventArgs : EventArgs
	{
		public object Source { get; internal set; }
		public object Target { get; internal set; }
		public object Data { get; internal set; }
		/// <summary>Mouse position in screen coordinates.</summary>
		public Point Location { get; internal set; }
		public DragDropActions Action { get; set; }
		public InsertType InsertType { get; set; }
		public bool Handled { get; set; }
	}

	public class BeginDragDropEventArgs : DragDropEventArgs
	{
		public bool Cancel { get; set; }
	}

	public class DragOverEventArgs : DragDropEventArgs
	{
		public Point InsertIndicatorLocation { get; set; }
		public Image InsertIndicator { get; set; }
	}

	public class EndDragDropEventArgs : DragDropEventArgs { }

	public delegate void DragOverEventHandler(object sender, DragOverEventArgs e);
	public delegate void DragDropEventHandler(object sender, DragDropEventArgs e);
	public delegate void BeginDragDropEventHandler(object sender, BeginDragDropEventArgs e);
	public delegate void EndDragDropEventHandler(object sender, EndDragDropEventArgs e);

	/// <summary>The events a drag-drop behaviour raises while rows are dragged.</summary>
	public class DragDropEvents : Component
	{
		public DragDropEvents(IContainer container) { container?.Add(this); }
		public event DragOverEventHandler DragOver;
		public event DragDropEventHandler DragDrop;
		public event BeginDragDropEventHandler BeginDragDrop;
		public event EndDragDropEventHandler EndDragDrop;

		internal void OnBeginDragDrop(BeginDragDropEventArgs e) { BeginDragDrop?.Invoke(this, e); }
		internal void OnDragOver(DragOverEventArgs e) { DragOver?.Invoke(this, e); }
		internal void OnDragDrop(DragDropEventArgs e) { DragDrop?.Invoke(this, e); }
		internal void OnEndDragDrop(EndDragDropEventArgs e) { EndDragDrop?.Invoke(this, e); }
	}

	/// <summary>Lets the rows of a view be dragged; the view does the mouse work and raises the events.</summary>
	public class DragDropBehavior : DevExpress.Utils.Behaviors.Behavior
	{
		internal DragDropEvents Events;
		internal bool AllowDrop, AllowDrag;

		/// <summary>
		/// sourceType, previewVisible and insertIndicatorVisible are ignored here, while DevExpress
		/// uses the two flags to show a drag preview and an insert indicator.
		/// </summary>
		public static DragDropBehavior Create(Type sourceType, bool previewVisible, bool insertIndicatorVisible, bool allowDrop, bool allowDrag, DragDropEvents events)
		{
			return new DragDropBehavior { Events = events, AllowDrop = allowDrop, AllowDrag = allowDrag };
		}

		internal override void Attach(object target)
		{
			// Only views that implement IDragDropTarget take the behaviour, and any other target
			// is left without drag and drop; the TreeList here is one such target, unlike
			// DevExpress, where the behaviour also attaches to its tree list.
			if (target is IDragDropTarget view)
				view.Attach(this);
		}
	}

	internal interface IDragDropTarget
	{
		void Attach(DragDropBehavior behavior);
	}
}
