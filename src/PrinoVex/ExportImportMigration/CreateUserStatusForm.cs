/*
 * Dialog that shows a grid of user names, each with a status image, above a status strip. The grid
 * is public so other code fills it, while the load handler only sets the window caption from the
 * shared alert caption and empties the grid. Any failure there is logged with its message and
 * stack trace rather than thrown.
 */
#region References
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
#endregion

namespace PrinoVex.ExportImportMigration
{
    public partial class CreateUserStatusForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        public DataGridView dgviewCreateUser;
        private DataGridViewTextBoxColumn colUserName;
        private DataGridViewImageColumn colStatus;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblStatus;
        /// <summary>
        /// One static logger shared by every instance of the form.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("CreateUserStatusForm class");
     
        #region Dispose
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">flag for dispose</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        public CreateUserStatusForm()
        {
            InitializeComponent();
        }

        private void CreateUserStatusForm_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = Ui.AlertContext.AlertCaption;
                // Clears leftover rows so the grid starts empty on each load.
                dgviewCreateUser.Rows.Clear();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("CreateUserStatusForm  class CreateUserStatusForm_Load() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }
    }
}
