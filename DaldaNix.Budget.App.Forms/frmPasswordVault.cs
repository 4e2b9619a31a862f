/*
 * Lets the user keep name, site, password and notes entries in an editable grid that is saved
 * through PasswordVaultService. Load creates the service and fills the grid, then each row is
 * saved when the user leaves it, inserting or updating depending on whether its hidden id cell
 * holds a value. _rowDirty, set on any cell change, and the grid's own dirty flag decide whether
 * leaving a row saves anything. Deleting removes the selected row through the service and rebuilds
 * the grid from scratch.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using DaldaNix.Budget.Common;
using DaldaNix.Budget.Core.Services;

namespace DaldaNix.Budget.App.Forms
{ 
    public partial class frmPasswordVault : Form
    {
        private PasswordVaultService _svc;
        /// <summary>
        /// Set when a cell's value changes, because Mono's IsCurrentRowDirty only reports the
        /// current cell, whose edit is already committed when RowLeave runs.
        /// </summary>
        private bool _rowDirty;

        public frmPasswordVault()
        {
            InitializeComponent();
        }

        private void PasswordVault_Load(object sender, EventArgs e)
        {
            _svc = new PasswordVaultService();
            RefreshGrid();
        }

        private void RefreshGrid()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Rows are appended, so the grid must be empty before this runs to avoid
                // duplicates.
                List<PasswordVault> list = _svc.GetPasswordVaultResults().ToList();
                foreach (PasswordVault row in list)
                {
                    gvPwdVault.Rows.Add(row.PasswordVaultId, row.Name, row.Site, row.Password, row.Notes);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Cleared after loading so the next RowLeave saves only if the user changes a cell.
            _rowDirty = false;
            Cursor.Current = Cursors.Default;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void dgPwdVault_RowLeave(object sender,  System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            DataGridView dtgrd = (DataGridView)sender; 
            DataGridViewRow row = null;
            PasswordVault item = null;
            int newPwdVaultId = -1;

            try
            {
                // Either flag counts, so a change made in an earlier cell of the row is still
                // saved.
                if (dtgrd.IsCurrentRowDirty == true || _rowDirty)
                {
                    // Pushes any value still in the editing control into its cell before the cells
                    // are read.
                    gvPwdVault.CommitEdit(DataGridViewDataErrorContexts.Commit);

                    item = new PasswordVault();
                    row = dtgrd.CurrentRow;
                    // A null id means the row has never been saved, such as one typed on the (*)
                    // row, so it is inserted with id -1.
                    if (row.Cells[0].Value == null)
                    {
                        item.PasswordVaultId = -1;
                        item.Name = Convert.ToString(row.Cells[1].Value);
                        item.Site = Convert.ToString(row.Cells[2].Value);
                        item.Password = Convert.ToString(row.Cells[3].Value);
                        item.Notes = Convert.ToString(row.Cells[4].Value);
                        newPwdVaultId = _svc.SavePasswordVault(item);
                        if (newPwdVaultId == -1)
                        {
                            throw new Exception("The entry was not saved.");
                        }
                        // Storing the returned id makes later leaves of this row take the update
                        // branch instead of inserting it again.
                        row.Cells[0].Value = newPwdVaultId;
                        gvPwdVault.DataSource = null;
                    }
                    else
                    {
                        item.PasswordVaultId = (int)row.Cells[0].Value;
                        item.Name = Convert.ToString(row.Cells[1].Value);
                        item.Site = Convert.ToString(row.Cells[2].Value);
                        item.Password = Convert.ToString(row.Cells[3].Value);
                        item.Notes = Convert.ToString(row.Cells[4].Value);
                        if (_svc.SavePasswordVault(item) == -1)
                        {
                            throw new Exception("The entry was not saved.");
                        }
                    }
                }          
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            } 
            // Cleared whether or not the save succeeded, so this row is saved again only after
            // another change.
            _rowDirty = false;
        }

        private void dgPwdVault_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            _rowDirty = true;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int currentRowIndex = -1;
            int currentRowID = -1;

            DialogResult answer = MessageBox.Show("Are you sure you want to\ndelete this row?", "Delete Row", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (answer == DialogResult.Yes)
            {
                // Delete is enabled only when the current row is selected, and the grid disallows
                // multi-select, so this is the single chosen row.
                currentRowIndex = gvPwdVault.SelectedRows[0].Index;
                // A row with no id was never saved, so nothing is sent to the service and the
                // reload simply drops it.
                if (gvPwdVault[0, currentRowIndex].Value != null)
                {
                    currentRowID = (int)gvPwdVault[0, currentRowIndex].Value;
                    _svc.DeletePasswordVault(currentRowID);
                }
                gvPwdVault.DataSource = null;
                // RefreshGrid appends rows, so the grid is cleared first.
                gvPwdVault.Rows.Clear();
                RefreshGrid();
            }
        }


        private void dgPwdVault_SelectionChanged(object sender,  System.EventArgs e)
        {
            DataGridView dtGrd = (DataGridView)sender;  

            // Enables Delete only while the current row itself is selected, not just a cell in it.
            if (dtGrd.CurrentRow != null && dtGrd.CurrentRow.Selected == true)
            {
                btnDelete.Enabled = true;
            }
            else
            {
                btnDelete.Enabled = false;
            }
        }
    }
}
