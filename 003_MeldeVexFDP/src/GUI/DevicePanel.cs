/*
 * User control that lists loggers as icon tiles and shows scan progress and status. The owner
 * assigns an FDPProperties array to DataSource, which rebuilds the tiles and selects the first;
 * the selection and each item's Connected flag decide its icon through UpdateLVSelection. The
 * owner also wires the exposed buttons and label, reads SelectedFDP, calls HandleDisconnected
 * after a disconnect and reports progress through InvokeProgress from any thread.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using MeldeVex.Core.WinAPI;
using MeldeVex.FDP.Data;
using MeldeVex.FDP.Driver;

namespace MeldeVex.FDP.GUI
{
    /// <summary>
    /// Device list panel; the owning form wires ButtonScan and ButtonConnect and feeds the list
    /// through DataSource.
    /// </summary>
    public class DevicePanel : UserControl
    {
        /// <summary>
        /// Indexes into imageList; they must match the order of the SetKeyName calls in
        /// InitializeComponent.
        /// </summary>
        const Int32 ImageIndex_Logger = 0;
        const Int32 ImageIndex_Selected = 1;
        const Int32 ImageIndex_Connected = 2;
        const Int32 ImageIndex_ConnectedSelected = 3;

        private ListView listViewDevices;
        private ImageList imageList;
        private IContainer components;
        private Button buttonScan;
        private Button buttonConnect;
        private ProgressBar progressBar;
        private Label labelStatus;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox gbxAvailableDevices;
        private TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// Tile whose icon shows as selected; unlike SelectedFDP it survives a cleared selection
        /// and is set only by the selection handler.
        /// </summary>
        private ListViewItem _SelectedLVItem;

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevicePanel));
            this.listViewDevices = new System.Windows.Forms.ListView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buttonScan = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gbxAvailableDevices = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbxAvailableDevices.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewDevices
            // 
            this.listViewDevices.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.listViewDevices.AutoArrange = false;
            this.listViewDevices.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDevices.LargeImageList = this.imageList;
            this.listViewDevices.Location = new System.Drawing.Point(3, 16);
            this.listViewDevices.MultiSelect = false;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.ShowGroups = false;
            this.listViewDevices.Size = new System.Drawing.Size(232, 65);
            this.listViewDevices.TabIndex = 0;
            this.listViewDevices.TileSize = new System.Drawing.Size(222, 64);
            this.listViewDevices.UseCompatibleStateImageBehavior = false;
            this.listViewDevices.View = System.Windows.Forms.View.Tile;
            this.listViewDevices.SelectedIndexChanged += new System.EventHandler(this.listViewDevices_SelectedIndexChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "logger.png");
            this.imageList.Images.SetKeyName(1, "logger_selected.png");
            this.imageList.Images.SetKeyName(2, "logger_connected.png");
            this.imageList.Images.SetKeyName(3, "logger_connected_selected.png");
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Status: ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStatus.Location = new System.Drawing.Point(79, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(156, 17);
            this.labelStatus.TabIndex = 3;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.progressBar, 2);
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar.Location = new System.Drawing.Point(3, 93);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(238, 14);
            this.progressBar.TabIndex = 1;
            // 
            // buttonScan
            // 
            this.buttonScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.buttonScan.Enabled = false;
            this.buttonScan.Location = new System.Drawing.Point(23, 136);
            this.buttonScan.Name = "buttonScan";
            this.buttonScan.Size = new System.Drawing.Size(76, 22);
            this.buttonScan.TabIndex = 0;
            this.buttonScan.Text = "Scan";
            this.buttonScan.UseVisualStyleBackColor = true;
            // 
            // buttonConnect
            // 
            this.buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.buttonConnect.Enabled = false;
            this.buttonConnect.Location = new System.Drawing.Point(145, 136);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(76, 22);
            this.buttonConnect.TabIndex = 1;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.buttonConnect, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.progressBar, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.gbxAvailableDevices, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonScan, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(265, 198);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // gbxAvailableDevices
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.gbxAvailableDevices, 2);
            this.gbxAvailableDevices.Controls.Add(this.listViewDevices);
            this.gbxAvailableDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxAvailableDevices.Location = new System.Drawing.Point(3, 3);
            this.gbxAvailableDevices.Name = "gbxAvailableDevices";
            this.gbxAvailableDevices.Size = new System.Drawing.Size(238, 84);
            this.gbxAvailableDevices.TabIndex = 4;
            this.gbxAvailableDevices.TabStop = false;
            this.gbxAvailableDevices.Text = "Available devices";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.04633F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67.95367F));
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelStatus, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 113);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(238, 17);
            this.tableLayoutPanel2.TabIndex = 5;
            // 
            // DevicePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DevicePanel";
            this.Size = new System.Drawing.Size(265, 198);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.gbxAvailableDevices.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Recomputes every tile icon from two facts, whether the item is _SelectedLVItem and
        /// whether its FDPProperties reports Connected.
        /// </summary>
        private void UpdateLVSelection()
        {
            FDPProperties p;
            // Every item is recomputed, not just the old and new selection, since Connected may
            // have changed for any of them.
            foreach (ListViewItem item in listViewDevices.Items)
            {
                // Every item's Tag must be an FDPProperties; the DataSource setter is the only
                // place that adds items here.
                p = (FDPProperties)item.Tag;
                if (item == _SelectedLVItem)
                {
                    // Example: the selected logger with Connected true gets index 3, the
                    // connected-selected icon; an unselected, unconnected one gets 0.
                    item.ImageIndex = p.Connected ? ImageIndex_ConnectedSelected : ImageIndex_Selected;
                }
                else
                {
                    item.ImageIndex = p.Connected ? ImageIndex_Connected : ImageIndex_Logger;
                }
            }
        }

        /// <summary>
        /// Only a single selection is remembered; when the selection is cleared, _SelectedLVItem
        /// keeps the last item so its icon stays highlighted.
        /// </summary>
        private void listViewDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Moving from one tile to another raises this event once with nothing selected and
            // once with the new tile; only the second call changes anything.
            if (1 == listViewDevices.SelectedItems.Count)
            {
                _SelectedLVItem = listViewDevices.SelectedItems[0];
                UpdateLVSelection();
            }
        }

        //Public methods/properties
        public DevicePanel()
        {
            // InitializeComponent must run first: the lines below change the list view it creates.
            InitializeComponent();

            // Overrides the designer tile size after InitializeComponent, so this value is the one
            // that takes effect.
            listViewDevices.TileSize = new Size(196, 60);

            // Tile view only shows sub-item text for columns that exist, so four headers are added
            // to cover type, version and port.
            listViewDevices.Columns.AddRange(new ColumnHeader[] { new ColumnHeader(), new ColumnHeader(), new ColumnHeader(), new ColumnHeader() });
            listViewDevices.ClientSize = new Size(220, 500);

            // No tile is highlighted until the first selection.
            _SelectedLVItem = null;
        }

        /// <summary>
        /// Null unless exactly one item is selected.
        /// </summary>
        public FDPProperties SelectedFDP
        {
            get
            {
                // Unlike _SelectedLVItem, this follows the live selection, so clicking empty space
                // makes it null while the last tile still looks selected.
                if (1 != listViewDevices.SelectedItems.Count)
                {
                    return null;
                }
                return (FDPProperties)listViewDevices.SelectedItems[0].Tag;
            }
        }

        /// <summary>
        /// Both buttons start disabled in InitializeComponent; nothing in this class enables them
        /// or handles their clicks.
        /// </summary>
        public Button ButtonConnect
        {
            get
            {
                return buttonConnect;
            }
        }

        public Button ButtonScan
        {
            get
            {
                return buttonScan;
            }
        }

        public ListView DeviceListView
        {
            get
            {
                return listViewDevices;
            }
        }

        public Label LabelStatus
        {
            get
            {
                return labelStatus;
            }
        }

        /// <summary>
        /// Write-only; anything other than an FDPProperties array, including null, is ignored and
        /// the current list is left as it is.
        /// </summary>
        public Object DataSource
        {
            set
            {
                FDPProperties[] devices = value as FDPProperties[];
                // A matching array replaces every tile, and an empty one leaves the list empty.
                if (null != devices)
                {
                    // Only the items go; the column headers added in the constructor stay.
                    listViewDevices.Items.Clear();
                    ListViewItem item;
                    foreach (FDPProperties properties in devices)
                    {
                        // Tile view shows the item text and sub-items as lines, e.g. version 1.2
                        // appears as "FW Version: 1.2"; every tile starts with the plain logger
                        // icon until UpdateLVSelection corrects it.
                        item = new ListViewItem(new String[] { properties.Type, "FW Version: " + properties.Version, properties.Port }, ImageIndex_Logger);
                        item.Tag = properties;
                        listViewDevices.Items.Add(item);
                    }
                    listViewDevices.Refresh();
                    if (0 < listViewDevices.Items.Count)
                    {
                        // The first logger is selected by default, which raises
                        // SelectedIndexChanged and sets _SelectedLVItem before the icons are
                        // updated.
                        listViewDevices.Items[0].Selected = true;
                    }
                    UpdateLVSelection();
                }
            }
        }

        /// <summary>
        /// Re-reads each item's Connected flag so the icons drop the connected state.
        /// </summary>
        public void HandleDisconnected()
        {
            UpdateLVSelection();
        }

        /// <summary>
        /// May be called from the driver thread; the update is marshalled onto the UI thread.
        /// </summary>
        public void InvokeProgress(Int32 pct, String msg)
        {
            //Thread safe invoking for progress
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has set the bar; the call
                // re-enters this method, where InvokeRequired is then false.
                Invoke(new ProgressCallback(InvokeProgress), new object[] { pct, msg });
            }
            else
            {
                // 100 means finished, so the bar is reset to empty rather than left full.
                if (100 == pct)
                {
                    progressBar.Value = 0; 
                }
                else
                {
                    // The bar keeps the default range 0 to 100, so pct must lie in it;
                    // ProgressBar.Value throws ArgumentOutOfRangeException otherwise.
                    progressBar.Value = pct;
                }
            }
        }

        //End of public methods/properties
    }
}
