/*
 * Applies colors from a TestStand UI style to DevExpress TreeList and GridView controls. The
 * static constructor reads the style's selected-background and foreground colors once and caches
 * them. Each internal overload wraps its control in an adapter that exposes the same four
 * appearance objects, so a single private method styles either kind of control. Focused,
 * hot-tracked and selected rows all receive the same background color, and the header panel
 * receives the foreground color.
 */
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal static class DevExpressAppearanceHelper
    {
        /// <summary>
        /// Set only in the static constructor, so every control styled during the process gets the
        /// colors the style reported at that moment.
        /// </summary>
        private static readonly Color mBackColor;
        private static readonly Color mForeColor;

        static DevExpressAppearanceHelper()
        {
            UIStyleClass styleClass = new UIStyleClass();
            // FromWin32 turns the style's Win32 color integer, laid out as 0x00BBGGRR, into a
            // Color. For example, 0x000000FF becomes pure red.
            mBackColor = ColorTranslator.FromWin32(styleClass.SelectedBackgroundColor);
            mForeColor = ColorTranslator.FromWin32(styleClass.ForegroundColor);
        }

        internal static void SetSelectedAndTrackedRowBackgroundColor(TreeList tree)
        {
            SetSelectedAndTrackedRowBackgroundColor(new TreeListDevExpressAppearance(tree));
        }

        internal static void SetSelectedAndTrackedRowBackgroundColor(GridView grid)
        {
            SetSelectedAndTrackedRowBackgroundColor(new GridViewDevExpressAppearance(grid));
        }

        /// <summary>
        /// Both overloads end here. Four appearance objects are changed on the control, and nothing
        /// is restored afterwards.
        /// </summary>
        private static void SetSelectedAndTrackedRowBackgroundColor(IDevExpressAppearance control)
        {
            // Set background color
            control.FocusedRow.BackColor = mBackColor;
            // In DevExpress, an appearance value takes effect only when its matching Use option is
            // set. Each assignment is therefore paired with its flag; without the flag the control
            // keeps its default look.
            control.FocusedRow.Options.UseBackColor = true;
            // The header gets the text color, not the selection background.
            control.HeaderPanel.ForeColor = mForeColor;
            control.HeaderPanel.Options.UseForeColor = true;
            control.HotTrackedRow.BackColor = mBackColor;
            control.HotTrackedRow.Options.UseBackColor = true;
            control.SelectedRow.BackColor = mBackColor;
            control.SelectedRow.Options.UseBackColor = true;
        }

        // Adapter classes to hide differences between TreeList and GridView
        private class TreeListDevExpressAppearance : IDevExpressAppearance
        {
            /// <summary>
            /// The getters forward to this tree's Appearance, so assignments made through them
            /// change the tree itself.
            /// </summary>
            private readonly TreeList mTree;

            internal TreeListDevExpressAppearance(TreeList tree)
            {
                mTree = tree;
            }

            #region IDevExpressAppearance Members
            public AppearanceObject FocusedRow
            {
                get { return mTree.Appearance.FocusedRow; }
            }

            public AppearanceObject HeaderPanel
            {
                get { return mTree.Appearance.HeaderPanel; }
            }

            public AppearanceObject HotTrackedRow
            {
                get { return mTree.Appearance.HotTrackedRow; }
            }

            public AppearanceObject SelectedRow
            {
                get { return mTree.Appearance.SelectedRow; }
            }
            #endregion
        }

        // Adapter classes to hide differences between TreeList and GridView
        private class GridViewDevExpressAppearance : IDevExpressAppearance
        {
            private readonly GridView mGridView;

            internal GridViewDevExpressAppearance(GridView tree)
            {
                mGridView = tree;
            }

            #region IDevExpressAppearance Members

            public AppearanceObject FocusedRow
            {
                get { return mGridView.Appearance.FocusedRow; }
            }

            public AppearanceObject HeaderPanel
            {
                get { return mGridView.Appearance.HeaderPanel;  }
            }

            public AppearanceObject HotTrackedRow
            {
                get { return mGridView.Appearance.HotTrackedRow; }
            }

            public AppearanceObject SelectedRow
            {
                get { return mGridView.Appearance.SelectedRow; }
            }
            #endregion
        }

        /// <summary>
        /// Both adapters implement this by returning the same-named object from their control's
        /// Appearance property.
        /// </summary>
        private interface IDevExpressAppearance
        {
            AppearanceObject FocusedRow { get; }
            AppearanceObject HeaderPanel { get; }
            AppearanceObject HotTrackedRow { get; }
            AppearanceObject SelectedRow { get; }
        }
    }
}
