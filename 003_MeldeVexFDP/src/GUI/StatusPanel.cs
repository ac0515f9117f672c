/*
 * User control that shows one object's properties in a property grid inside a group box titled
 * Properties. DataSource hands the object to the grid. ShowAll chooses between showing every
 * property and showing only those in the Device category; the control starts in the second state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MeldeVex.FDP.GUI
{
    public class StatusPanel : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PropertyGrid propertyGrid;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.propertyGrid);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(228, 288);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Properties";
            // 
            // propertyGrid
            // 
            this.propertyGrid.BackColor = System.Drawing.SystemColors.Window;
            this.propertyGrid.CommandsVisibleIfAvailable = false;
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.HelpBackColor = System.Drawing.Color.Gainsboro;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new System.Drawing.Point(3, 16);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(222, 269);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // StatusPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox2);
            this.Name = "StatusPanel";
            this.Size = new System.Drawing.Size(228, 288);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public StatusPanel()
        {
            InitializeComponent();
            propertyGrid.ViewForeColor = Color.FromArgb(0, 0, 1);
            ShowAll = false;
        }

        public object DataSource
        {
            // Write-only; the grid itself holds the reference, and the panel keeps no field for
            // it.
            set { propertyGrid.SelectedObject = value; }
        }

        public bool ShowAll
        {
            set 
            {
                // The filter shows only properties marked with CategoryAttribute("Device"); null
                // removes that filter.
                if(value)
                    propertyGrid.BrowsableAttributes = null;
                else
                    propertyGrid.BrowsableAttributes = new AttributeCollection(new CategoryAttribute("Device"));
            }
        }
    }
}
