namespace MeldeVex.FDP.GUI
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem("&File");
            this.menuOpen = new System.Windows.Forms.ToolStripMenuItem("&Open...");
            this.menuSave = new System.Windows.Forms.ToolStripMenuItem("&Save...");
            this.menuExportClip = new System.Windows.Forms.ToolStripMenuItem("&Export clip...");
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem("E&xit");
            this.menuLogger = new System.Windows.Forms.ToolStripMenuItem("&Logger");
            this.menuMeasurementInfo = new System.Windows.Forms.ToolStripMenuItem("&Refresh measurement info");
            this.menuUpload = new System.Windows.Forms.ToolStripMenuItem("&Upload...");
            this.menuStartMeasurement = new System.Windows.Forms.ToolStripMenuItem("S&tart measurement...");
            this.menuContinueMeasurement = new System.Windows.Forms.ToolStripMenuItem("&Continue measurement...");
            this.menuStopMeasurement = new System.Windows.Forms.ToolStripMenuItem("Sto&p measurement");
            this.menuStartLive = new System.Windows.Forms.ToolStripMenuItem("Start &live plot");
            this.menuStopLive = new System.Windows.Forms.ToolStripMenuItem("Stop l&ive plot");
            this.panelLeft = new System.Windows.Forms.Panel();
            this.devicePanel = new MeldeVex.FDP.GUI.DevicePanel();
            this.statusPanel = new MeldeVex.FDP.GUI.StatusPanel();
            this.graphPanel = new MeldeVex.FDP.GUI.GraphPanel();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuOpen, this.menuSave, this.menuExportClip, this.menuExit });
            this.menuLogger.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuMeasurementInfo, this.menuUpload, this.menuStartMeasurement, this.menuContinueMeasurement, this.menuStopMeasurement, this.menuStartLive, this.menuStopLive });
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuFile, this.menuLogger });
            this.menuStrip.Name = "menuStrip";
            this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            this.menuExportClip.Click += new System.EventHandler(this.menuExportClip_Click);
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            this.menuMeasurementInfo.Click += new System.EventHandler(this.menuMeasurementInfo_Click);
            this.menuUpload.Click += new System.EventHandler(this.menuUpload_Click);
            this.menuStartMeasurement.Click += new System.EventHandler(this.menuStartMeasurement_Click);
            this.menuContinueMeasurement.Click += new System.EventHandler(this.menuContinueMeasurement_Click);
            this.menuStopMeasurement.Click += new System.EventHandler(this.menuStopMeasurement_Click);
            this.menuStartLive.Click += new System.EventHandler(this.menuStartLive_Click);
            this.menuStopLive.Click += new System.EventHandler(this.menuStopLive_Click);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.statusPanel);
            this.panelLeft.Controls.Add(this.graphPanel);
            this.panelLeft.Controls.Add(this.devicePanel);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(290, 800);
            this.devicePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.devicePanel.Name = "devicePanel";
            this.devicePanel.Size = new System.Drawing.Size(290, 198);
            this.graphPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.graphPanel.Name = "graphPanel";
            this.graphPanel.Size = new System.Drawing.Size(290, 416);
            this.statusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusPanel.Name = "statusPanel";
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1200, 850);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.menuStrip);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Text = "FDP02";
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuOpen;
        private System.Windows.Forms.ToolStripMenuItem menuSave;
        private System.Windows.Forms.ToolStripMenuItem menuExportClip;
        private System.Windows.Forms.ToolStripMenuItem menuExit;
        private System.Windows.Forms.ToolStripMenuItem menuLogger;
        private System.Windows.Forms.ToolStripMenuItem menuMeasurementInfo;
        private System.Windows.Forms.ToolStripMenuItem menuUpload;
        private System.Windows.Forms.ToolStripMenuItem menuStartMeasurement;
        private System.Windows.Forms.ToolStripMenuItem menuContinueMeasurement;
        private System.Windows.Forms.ToolStripMenuItem menuStopMeasurement;
        private System.Windows.Forms.ToolStripMenuItem menuStartLive;
        private System.Windows.Forms.ToolStripMenuItem menuStopLive;
        private System.Windows.Forms.Panel panelLeft;
        private DevicePanel devicePanel;
        private StatusPanel statusPanel;
        private GraphPanel graphPanel;
    }
}
