using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    internal class  EditEnumeratorsDataGridView:DataGridView
    {
        private const int NameColumnIndex = 0;
        private const int ValueColumnIndex = 1;
        private const int DeleteColumnIndex = 2;

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (((e.KeyCode == System.Windows.Forms.Keys.Tab) && (this.CurrentCell.ColumnIndex==1)))
            {
                // On the last row, Tab is still consumed below, so focus stays in the value cell
                // instead of leaving the grid.
                if (this.CurrentRow.Index != (this.Rows.Count-1))
                {
                    // Commit the value edit before moving, so the typed value is kept.
                    EndEdit();
                    CurrentCell = this[NameColumnIndex, this.CurrentCell.RowIndex + 1];                 
                    // Passing true selects the whole name text, ready to be overwritten.
                    BeginEdit(true);
                }

                return true;                              
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Home)
            {
                if (e.Control)
                {
                    // Ctrl+Home and Ctrl+End always land on the name column, whichever column was
                    // current.
                    this.CurrentCell = this[NameColumnIndex, 0];
                }
                else
                {
                    System.Windows.Forms.SendKeys.Send("^{Left}");
                }

                // Returning true stops the grid's own Home handling.
                return true;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.End)
            {
                if (e.Control)
                {                
                    CurrentCell = this[NameColumnIndex, Rows.Count -1];
                }
                else
                {
                    System.Windows.Forms.SendKeys.Send("{Right}");
                }                                                

                return true;
            }            
            return base.ProcessDataGridViewKey(e);            
        }

        // Mono's grid raises none of the virtual-mode row events the dialog keeps its list by; under Mono they are raised
        // here as the Windows grid does: entering the row for new records asks for its item and default values, and a row
        // is validated once left, for another row or as the grid loses the focus (its edit is pushed by then).
        static readonly bool RaisesRowEvents = Type.GetType("Mono.Runtime") != null;

        protected override void OnRowEnter(DataGridViewCellEventArgs e)
        {
            base.OnRowEnter(e);
            if (RaisesRowEvents && e.RowIndex == NewRowIndex)
            {
                OnNewRowNeeded(new DataGridViewRowEventArgs(Rows[e.RowIndex]));
                OnDefaultValuesNeeded(new DataGridViewRowEventArgs(Rows[e.RowIndex]));
            }
        }

        protected override void OnRowLeave(DataGridViewCellEventArgs e)
        {
            base.OnRowLeave(e);
            if (RaisesRowEvents)
                OnRowValidated(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (RaisesRowEvents && CurrentCell != null)
                OnRowValidated(new DataGridViewCellEventArgs(CurrentCell.ColumnIndex, CurrentCell.RowIndex));
        }
    }
}
