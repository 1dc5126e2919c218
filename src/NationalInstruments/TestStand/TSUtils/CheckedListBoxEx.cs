/*
 * Adds per-item disabling to a checked list box by wrapping each label added through Add in a
 * CheckedListBoxItem that carries an Enabled flag. Painting passes disabled items to the base
 * drawing code with a dimmed fore color. Check changes on disabled items are undone before the
 * base class raises ItemCheck. SetItemEnabled updates the flag and repaints.
 */
using System.Windows.Forms;
using System.Drawing;

namespace NationalInstruments.TestStand.TSUtils
{
    internal class CheckedListBoxEx : CheckedListBox
    {
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            CheckedListBoxItem checkedListBoxItem = null;
            // Drawing can be requested with an index outside the item range, such as -1 for an
            // empty list; such items are then painted as enabled.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                checkedListBoxItem = Items[e.Index] as CheckedListBoxItem;
            }

            DrawItemEventArgs newEventArgs = e;

            if (checkedListBoxItem != null && !checkedListBoxItem.Enabled)
            {
                // The arguments are copied with only the fore color changed, so the base drawing
                // renders the label in the dimmed color.
                newEventArgs = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, e.State, SystemColors.InactiveCaptionText, e.BackColor);
            }

            base.OnDrawItem(newEventArgs);
        }

        /// <summary>
        /// Prevent users from changing the item check states for disabled items by clicking on the item's checkbox.
        /// </summary>
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            CheckedListBoxItem checkedListBoxItem = Items[ice.Index] as CheckedListBoxItem;
            if (checkedListBoxItem != null && !checkedListBoxItem.Enabled)
            {
                // The change is undone before base.OnItemCheck, so ItemCheck subscribers, such as
                // the FlagsDialog handler, see an unchanged value.
                ice.NewValue = ice.CurrentValue;
            }
            base.OnItemCheck(ice);
        }

        public void Add(string label)
        {
            Items.Add(new CheckedListBoxItem(label));
        }

        public void SetItemEnabled(int index, bool enabled)
        {
            // The item at index is expected to have been added through Add; any other item type
            // casts to null here.
            CheckedListBoxItem checkedListBoxItem = Items[index] as CheckedListBoxItem;
            if (checkedListBoxItem.Enabled != enabled)
            {
                checkedListBoxItem.Enabled = enabled;
                // Repaints only when the flag actually changes, so OnDrawItem picks up the new
                // color.
                Invalidate();
            }
        }

        internal class CheckedListBoxItem
        {
            public CheckedListBoxItem(string text) : this(text, true) { }
            public CheckedListBoxItem(string text, bool enabled)
            {
                Text = text;
                Enabled = enabled;
            }

            public string Text { get; private set; }
            public bool Enabled { get; set; }

            public override string ToString()
            {
                return Text;
            }
        }
    }
}
