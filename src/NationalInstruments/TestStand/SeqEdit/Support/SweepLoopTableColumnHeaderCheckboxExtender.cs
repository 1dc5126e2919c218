/*
 * Draws a skin checkbox into one column header of a DevExpress grid view and toggles it on click.
 * Assigning GridView hooks the view's header-draw and mouse events. The draw handler paints the
 * normal header, then a checkbox image chosen from the check and hover state kept in the column's
 * Tag. Mouse down, move and up hit-test the header and the checkbox rectangle, update that state
 * and repaint the header. A completed click flips the check and raises ColumnCheckedChanged. The
 * mouse handlers read ColumnWithCheckBox's options directly, so it needs to be set once a view is
 * attached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using Color = System.Drawing.Color;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class SweepLoopTableColumnHeaderCheckboxExtender : System.ComponentModel.Component
    {
        private GridView mGridView;
        /// <summary>
        /// Fixed 13 by 13 pixel box used both for hit-testing and for drawing.
        /// </summary>
        private readonly Size mCheckBoxSize;
        /// <summary>
        /// Set when the skin's checkbox element has no glyph, so only the box image is drawn.
        /// </summary>
        private bool mSkipGlyph;
        private ImageCollection mCheckBoxCollection;
        private ImageCollection mGlyphCollection;

        private const int CheckboxWidth = 13;
        private const int CheckboxHeight = 13;

        /// <summary>
        /// Images are read once, from the default look and feel at construction time.
        /// </summary>
        public SweepLoopTableColumnHeaderCheckboxExtender()
        {
            mCheckBoxSize = new Size(CheckboxWidth, CheckboxHeight);
            InitializeImageCollections();
            InitializeGlyphCollection();
        }

        public GridColumn ColumnWithCheckBox { get; set; }

        public GridView GridView
        {
            get => mGridView;
            set
            {
                // Assigning the same view again does nothing, so handlers are never subscribed
                // twice; the old view is detached before the swap.
                if (mGridView != value)
                {
                    UnsubscribeToViewEvents();
                    mGridView = value;
                    SubScribeToViewEvents();
                }
            }
        }

        private void SubScribeToViewEvents()
        {
            if (mGridView != null)
            {
                mGridView.CustomDrawColumnHeader += OnCustomDrawColumnHeader;
                mGridView.MouseDown += OnMouseDown;
                mGridView.MouseUp += OnMouseUp;
                mGridView.MouseMove += OnMouseMove;
            }
        }

        private void UnsubscribeToViewEvents()
        {
            if (mGridView != null)
            {
                mGridView.CustomDrawColumnHeader -= OnCustomDrawColumnHeader;
                mGridView.MouseDown -= OnMouseDown;
                mGridView.MouseUp -= OnMouseUp;
                mGridView.MouseMove -= OnMouseMove;
            }
        }

        /// <summary>
        /// The check only toggles on release over the box. Marking the DevExpress args handled
        /// keeps the view from also treating the release as an ordinary header click.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (ColumnHeaderContainsCursor(e.Location) && CheckBoxContainsCursor(e.Location) &&
                ColumnWithCheckBox.OptionsColumn.AllowEdit)
            {
                ResetChecked();
                SetCheckBoxState(ObjectState.Normal);

                DXMouseEventArgs.GetMouseArgs(e).Handled = true;
            }
        }

        /// <summary>
        /// Inside the header the box turns Hot when the cursor is over it and Normal elsewhere;
        /// outside the header nothing changes.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!ColumnHeaderContainsCursor(e.Location) || !ColumnWithCheckBox.OptionsColumn.AllowEdit)
                return;

            var state = CheckBoxContainsCursor(e.Location) ? ObjectState.Hot : ObjectState.Normal;

            SetCheckBoxState(state);
        }

        /// <summary>
        /// Pressing only changes the look; toggling waits for OnMouseUp.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (ColumnHeaderContainsCursor(e.Location) && CheckBoxContainsCursor(e.Location) &&
                ColumnWithCheckBox.OptionsColumn.AllowEdit)
            {
                SetCheckBoxState(ObjectState.Pressed);
            }
        }

        private void ResetChecked()
        {
            if (!ColumnWithCheckBox.OptionsColumn.AllowEdit)
                return;

            var columnTag = GetColumnStateTag();
            // Checked and Indeterminate both become Unchecked, and Unchecked becomes Checked.
            columnTag.Checked = columnTag.Checked != CheckState.Unchecked ? CheckState.Unchecked : CheckState.Checked;

            RaiseColumnCheckedChanged(new ColumnCheckedChangedEventArgs(ColumnWithCheckBox, columnTag.Checked));
        }

        /// <summary>
        /// Sets the state without raising ColumnCheckedChanged, and refreshes the whole view's data
        /// rather than just the header.
        /// </summary>
        public void SetColumnHeaderCheckBox(CheckState checkState)
        {
            if (!ColumnWithCheckBox.OptionsColumn.AllowEdit)
                return;

            GetColumnStateTag().Checked = checkState;

            GridView.RefreshData();
        }

        private void SetCheckBoxState(ObjectState state)
        {
            if (!ColumnWithCheckBox.OptionsColumn.AllowEdit)
                return;

            GetColumnStateTag().State = state;

            mGridView.InvalidateColumnHeader(ColumnWithCheckBox);
        }

        private bool ColumnHeaderContainsCursor(Point point)
        {
            // HitTest equals Column only when the point lies on a column header.
            return mGridView.CalcHitInfo(point).HitTest == GridHitTest.Column;
        }

        private bool CheckBoxContainsCursor(Point point)
        {
            return CalcCheckBoxRectangle().Contains(point);
        }

        private Rectangle CalcCheckBoxRectangle()
        {
            // Borrows the shared DevExpress graphics to measure header content; it is released in
            // the finally block.
            GraphicsInfo.Default.AddGraphics(null, (DevExpress.Utils.DPI.ScaleHelper)null);
            GridColumnInfoArgs columnArgs = ((GridViewInfo)mGridView.GetViewInfo()).ColumnsInfo[ColumnWithCheckBox];
            try
            {
                // The column has no layout info when it is not shown; an empty rectangle then
                // contains no point, so clicks are ignored.
                if (columnArgs == null)
                    return Rectangle.Empty;
                return GetCheckBoxRectangle(columnArgs, GraphicsInfo.Default.Graphics);
            }
            finally
            {
                GraphicsInfo.Default.ReleaseGraphics();
            }
        }

        private void OnCustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            // Headers of other columns are left to the grid's default drawing.
            if (ColumnWithCheckBox != null && e.Column == ColumnWithCheckBox)
            {
                DefaultDrawColumnHeader(e);
                DrawCheckBox(e);

                // Stops the grid from drawing the header again over the custom one.
                e.Handled = true;
            }
        }

        private ColumnStateRepository GetColumnStateTag()
        {
            // Any Tag that is not exactly a ColumnStateRepository, including null, is replaced by
            // a new one that starts Checked and Normal.
            if (ColumnWithCheckBox.Tag?.GetType() != typeof(ColumnStateRepository))
            {
                ColumnWithCheckBox.Tag = new ColumnStateRepository
                {
                    State = ObjectState.Normal,
                    Checked = CheckState.Checked
                };
            }

            return (ColumnStateRepository)ColumnWithCheckBox.Tag;
        }

        private void DrawCheckBox(ColumnHeaderCustomDrawEventArgs e)
        {
            var columnState = GetColumnStateTag();
            // The skin images form groups per check state: base 0 for Unchecked, 4 for Checked, 8
            // for Indeterminate. The offset for Normal, Hot or Pressed is added to that base. For
            // example, Checked and Hot gives 5, and Indeterminate and Pressed gives 10.
            int index = columnState.Checked == CheckState.Checked ? 4 : (columnState.Checked == CheckState.Unchecked ? 0 : 8);

            switch (columnState.State)
            {
                case ObjectState.Normal:
                    index += 0;
                    break;
                case ObjectState.Hot:
                    index += 1;
                    break;
                case ObjectState.Pressed:
                    index += 2;
                    break;
                default:
                    // Any other visual state falls back to image 0, the unchecked normal box.
                    index = 0;
                    break;
            }

            Rectangle checkRectangle = CalcCheckBoxRectangle();
            e.Cache.DrawImage(mCheckBoxCollection.Images[index], checkRectangle);

            // The glyph image with the same index is drawn over the box in the same rectangle.
            if (!mSkipGlyph)
                e.Cache.DrawImage(mGlyphCollection.Images[index], checkRectangle);
        }

        private Rectangle GetCheckBoxRectangle(GridColumnInfoArgs columnArgs, Graphics graphics)
        {
            Rectangle bounds = columnArgs.Bounds;

            int columnInnerElementsWidth = CalcInnerElementsMinWidth(columnArgs, graphics);
            var maximalX = bounds.Right - columnInnerElementsWidth;

            // The box is centred in the header. Example: a header at X=100 with width 80 gives x =
            // 100 + 40 - 6 = 134.
            int x = bounds.X + bounds.Width / 2 - mCheckBoxSize.Width / 2;
            int y = bounds.Y + bounds.Height / 2 - mCheckBoxSize.Height / 2;

            // Keeps the box left of the caption and other header elements. With the example above
            // and an inner width of 35, maximalX is 180 - 35 = 145. Because 134 + 13 = 147 exceeds
            // it, x becomes 132. The result never goes below 0.
            if (x + mCheckBoxSize.Width > maximalX)
            {
                var offset = maximalX - mCheckBoxSize.Width;
                x = Math.Max(0, offset);
            }

            return new Rectangle(new Point(x, y), mCheckBoxSize);
        }

        private int CalcInnerElementsMinWidth(GridColumnInfoArgs columnArgs, Graphics graphics)
        {
            var fixMargins = true;
            // The extra 5 pixels leave a gap between the box and the header's own elements.
            return columnArgs.InnerElements.CalcMinSize(graphics, ref fixMargins).Width + 5; //some magic number, indent
        }

        private void InitializeImageCollections()
        {
            mCheckBoxCollection = GetCheckBoxImages();
        }

        private void InitializeGlyphCollection()
        {
            mGlyphCollection = GetGlyphImages();
        }

        /// <summary>
        /// Virtual so derived types can supply other images; null when the skin has no "CheckBox"
        /// element.
        /// </summary>
        protected virtual ImageCollection GetCheckBoxImages()
        {
            return GetSkinElement()?.Image.GetImages();
        }

        protected virtual ImageCollection GetGlyphImages()
        {
            var skinElement = GetSkinElement();

            if (skinElement == null)
                return null;

            // Without a glyph the box images alone represent the state, so DrawCheckBox is told to
            // skip glyphs.
            if (skinElement.Glyph == null)
            {
                mSkipGlyph = true;
                return null;
            }

            return skinElement.Glyph.GetImages();
        }

        private static SkinElement GetSkinElement()
        {
            // Looks up the "CheckBox" element in the editors skin of the default look and feel.
            return EditorsSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default)["CheckBox"];
        }

        private void DefaultDrawColumnHeader(ColumnHeaderCustomDrawEventArgs e)
        {
            // For columns that cannot be edited, the header background is the theme's read-only
            // colour lightened by 7 on each channel.
            if (!ColumnWithCheckBox.OptionsColumn.AllowEdit)
            {
                Color backgroundColor = Color.FromArgb(UITheme.ReadOnlyColor.R + 7, UITheme.ReadOnlyColor.G + 7, UITheme.ReadOnlyColor.B + 7);
                GridColumnInfoArgs info = e.Info;
                info.AllowColoring = true;
                info.Appearance.BackColor = backgroundColor;
                info.Appearance.Options.UseBackColor = true;
            }
            // Paints the standard header content first, so the checkbox drawn afterwards sits on
            // top of it.
            e.Painter.DrawObject(e.Info);
        }

        public event EventHandler<ColumnCheckedChangedEventArgs> ColumnCheckedChanged;
        public virtual void RaiseColumnCheckedChanged(ColumnCheckedChangedEventArgs e)
        {
            // The grid view, not this extender, is passed as the sender.
            ColumnCheckedChanged?.Invoke(mGridView, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Event handlers are detached whether or not disposing is true.
            UnsubscribeToViewEvents();

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Per-column checkbox state stored in the GridColumn's Tag.
    /// </summary>
    public class ColumnStateRepository
    {
        public CheckState Checked { get; set; }
        public ObjectState State { get; set; }
    }

    public class ColumnCheckedChangedEventArgs : EventArgs
    {
        public ColumnCheckedChangedEventArgs(GridColumn column, CheckState isChecked)
        {
            Column = column;
            Checked = isChecked;
        }

        public CheckState Checked { get; set; }
        public GridColumn Column { get; }
    }
}
