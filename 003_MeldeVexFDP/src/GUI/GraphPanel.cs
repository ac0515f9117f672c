/*
 * A Windows Forms side panel that shows marker time, marker difference and left, right and
 * difference readings for two channels. It hands its buttons, check boxes and readout labels to
 * the owning form through read-only properties. Channel values arrive as doubles through
 * write-only properties, are formatted by one ValueDefinition per channel and are cached as
 * strings. The View check boxes drive a chain of Enabled changes: the marker toggle enables the
 * channel toggles, each channel toggle enables its three boxes, and each box shows its cached text
 * when enabled and blanks itself when disabled.
 */
namespace MeldeVex.FDP.GUI {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using MeldeVex.Core.Data;

	public class GraphPanel : UserControl {

		#region Private Fields

		private IContainer components = null;

		private TableLayoutPanel tableLayoutPanel1;
		private GroupBox gbxControl;
		private TableLayoutPanel tableLayoutPanel2;
		private TableLayoutPanel tableLayoutPanel3;
		private GroupBox gbxMarkers;
		private GroupBox gbxChannel1;
		private GroupBox gbxChannel2;
		private Button btnClip;
		private Button btnDelete;
		private Button btnZoom;
		private CheckBox cbxAutoscaling;
		private Label lblRange;
		private Label tbxRange;
		private Label lblRate;
		private Label tbxRate;
		private TableLayoutPanel tableLayoutPanel4;
		private Label lblTime;
		private Label lblDifference;
		private TextBox tbxTime;
		private TextBox tbxDifference;
		private TableLayoutPanel tableLayoutPanel5;
		private TableLayoutPanel tableLayoutPanel6;
		private TextBox tbxChannel1Left;
		private TextBox tbxChannel1Right;
		private TextBox tbxChannel1Difference;
		private TextBox tbxChannel2Left;
		private TextBox tbxChannel2Right;
		private TextBox tbxChannel2Difference;
		private CheckBox cbxViewMarkers;
		private CheckBox cbxViewChannel1;
		private CheckBox cbxViewChannel2;
		private Label label1;
		private TableLayoutPanel tableLayoutPanel7;
		private TableLayoutPanel tableLayoutPanel8;
		private TableLayoutPanel tableLayoutPanel9;
		private CheckBox cbxViewPoints;

		/// <summary>
		/// One formatter per channel. Channel 1 is set up with the unit V and channel 2 with mV and
		/// a different scale argument, matching the group box captions.
		/// </summary>
		private ValueDefinition _Channel1ValueDefinition;
		private ValueDefinition _Channel2ValueDefinition;

		/// <summary>
		/// The last formatted text for each box. It is kept while the box is disabled so it can be
		/// shown again as soon as the box is re-enabled.
		/// </summary>
		private String _Channel1Left;
		private String _Channel1Right;
		private String _Channel1Difference;
		private String _Channel2Left;
		private String _Channel2Right;
		private String _Channel2Difference;

		#endregion Private Fields

		#region Public Constructors

		/// <summary>
		/// The handlers are attached before the Checked assignments below, so those assignments run
		/// through the same path as a user click.
		/// </summary>
		public GraphPanel() {

			InitializeComponent();

			_Channel1ValueDefinition = new ValueDefinition("", "", "V", "F8.6", 0, "", "");
			_Channel2ValueDefinition = new ValueDefinition("", "", "mV", "F8.6", -3, "", "");

			cbxViewMarkers.CheckedChanged += new EventHandler(cbxViewMarkers_CheckedChanged);

			cbxViewChannel1.CheckedChanged += new EventHandler(cbxViewChannel1_CheckedChanged);
			cbxViewChannel1.EnabledChanged += new EventHandler(cbxViewChannel1_EnabledChanged);

			cbxViewChannel2.CheckedChanged += new EventHandler(cbxViewChannel2_CheckedChanged);
			cbxViewChannel2.EnabledChanged += new EventHandler(cbxViewChannel2_EnabledChanged);

			tbxChannel1Left.EnabledChanged += new EventHandler(tbxChannel1Left_EnabledChanged);
			tbxChannel1Right.EnabledChanged += new EventHandler(tbxChannel1Right_EnabledChanged);
			tbxChannel1Difference.EnabledChanged += new EventHandler(tbxChannel1Difference_EnabledChanged);

			tbxChannel2Left.EnabledChanged += new EventHandler(tbxChannel2Left_EnabledChanged);
			tbxChannel2Right.EnabledChanged += new EventHandler(tbxChannel2Right_EnabledChanged);
			tbxChannel2Difference.EnabledChanged += new EventHandler(tbxChannel2Difference_EnabledChanged);

			// A CheckBox starts unchecked, so each assignment raises CheckedChanged. The boxes are
			// already enabled, so the panel opens with every group on and all value boxes empty
			// until the first values are set.
			cbxViewChannel1.Checked = true;
			cbxViewChannel2.Checked = true;
			cbxViewMarkers.Checked = true;

		}

		#endregion Public Constructors

		#region Protected Methods

		/// <summary>
		/// Releases the designer component container only on an explicit dispose, then lets the
		/// base class dispose the child controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Protected Methods

		#region Component Designer generated code

		/// <summary>
		/// A single-column table stacks the Control, Markers, Channel 1 and Channel 2 group boxes
		/// in rows 0 to 3, and a fifth percent row takes the leftover height. Layout is suspended
		/// on every container first and resumed at the end, so the nested tables are arranged once.
		/// </summary>
		private void InitializeComponent() {
			tableLayoutPanel1 = new TableLayoutPanel();
			gbxControl = new GroupBox();
			tableLayoutPanel2 = new TableLayoutPanel();
			tableLayoutPanel3 = new TableLayoutPanel();
			btnClip = new Button();
			btnDelete = new Button();
			btnZoom = new Button();
			tableLayoutPanel7 = new TableLayoutPanel();
			lblRate = new Label();
			label1 = new Label();
			tbxRate = new Label();
			tableLayoutPanel8 = new TableLayoutPanel();
			lblRange = new Label();
			tbxRange = new Label();
			tableLayoutPanel9 = new TableLayoutPanel();
			cbxAutoscaling = new CheckBox();
			cbxViewPoints = new CheckBox();
			gbxMarkers = new GroupBox();
			tableLayoutPanel4 = new TableLayoutPanel();
			lblTime = new Label();
			lblDifference = new Label();
			tbxTime = new TextBox();
			tbxDifference = new TextBox();
			cbxViewMarkers = new CheckBox();
			gbxChannel1 = new GroupBox();
			tableLayoutPanel5 = new TableLayoutPanel();
			tbxChannel1Left = new TextBox();
			tbxChannel1Right = new TextBox();
			tbxChannel1Difference = new TextBox();
			cbxViewChannel1 = new CheckBox();
			gbxChannel2 = new GroupBox();
			tableLayoutPanel6 = new TableLayoutPanel();
			tbxChannel2Left = new TextBox();
			tbxChannel2Right = new TextBox();
			tbxChannel2Difference = new TextBox();
			cbxViewChannel2 = new CheckBox();
			tableLayoutPanel1.SuspendLayout();
			gbxControl.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			tableLayoutPanel3.SuspendLayout();
			tableLayoutPanel7.SuspendLayout();
			tableLayoutPanel8.SuspendLayout();
			tableLayoutPanel9.SuspendLayout();
			gbxMarkers.SuspendLayout();
			tableLayoutPanel4.SuspendLayout();
			gbxChannel1.SuspendLayout();
			tableLayoutPanel5.SuspendLayout();
			gbxChannel2.SuspendLayout();
			tableLayoutPanel6.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.Controls.Add(gbxControl, 0, 0);
			tableLayoutPanel1.Controls.Add(gbxMarkers, 0, 1);
			tableLayoutPanel1.Controls.Add(gbxChannel1, 0, 2);
			tableLayoutPanel1.Controls.Add(gbxChannel2, 0, 3);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 5;
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle());
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.Size = new Size(286, 416);
			tableLayoutPanel1.TabIndex = 0;
			// 
			// gbxControl
			// 
			gbxControl.Controls.Add(tableLayoutPanel2);
			gbxControl.Dock = DockStyle.Fill;
			gbxControl.Location = new Point(3, 3);
			gbxControl.Name = "gbxControl";
			gbxControl.Size = new Size(280, 136);
			gbxControl.TabIndex = 0;
			gbxControl.TabStop = false;
			gbxControl.Text = "Control";
			// 
			// tableLayoutPanel2
			// 
			tableLayoutPanel2.ColumnCount = 3;
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35.91611F));
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 21.48267F));
			tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42.60122F));
			tableLayoutPanel2.Controls.Add(tableLayoutPanel3, 0, 0);
			tableLayoutPanel2.Controls.Add(tableLayoutPanel7, 0, 3);
			tableLayoutPanel2.Controls.Add(tableLayoutPanel8, 0, 2);
			tableLayoutPanel2.Controls.Add(tableLayoutPanel9, 0, 1);
			tableLayoutPanel2.Dock = DockStyle.Fill;
			tableLayoutPanel2.Location = new Point(3, 16);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.RowCount = 5;
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 2F));
			tableLayoutPanel2.Size = new Size(274, 117);
			tableLayoutPanel2.TabIndex = 0;
			// 
			// tableLayoutPanel3
			// 
			tableLayoutPanel3.ColumnCount = 3;
			tableLayoutPanel2.SetColumnSpan(tableLayoutPanel3, 3);
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel3.Controls.Add(btnClip, 0, 0);
			tableLayoutPanel3.Controls.Add(btnDelete, 1, 0);
			tableLayoutPanel3.Controls.Add(btnZoom, 2, 0);
			tableLayoutPanel3.Dock = DockStyle.Fill;
			tableLayoutPanel3.Location = new Point(3, 3);
			tableLayoutPanel3.Name = "tableLayoutPanel3";
			tableLayoutPanel3.RowCount = 1;
			tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel3.Size = new Size(268, 28);
			tableLayoutPanel3.TabIndex = 0;
			// 
			// btnClip
			// 
			btnClip.Location = new Point(3, 3);
			btnClip.Name = "btnClip";
			btnClip.Size = new Size(75, 22);
			btnClip.TabIndex = 0;
			btnClip.Text = "Clip";
			btnClip.UseVisualStyleBackColor = true;
			// 
			// btnDelete
			// 
			btnDelete.Location = new Point(92, 3);
			btnDelete.Name = "btnDelete";
			btnDelete.Size = new Size(75, 22);
			btnDelete.TabIndex = 1;
			btnDelete.Text = "Delete";
			btnDelete.UseVisualStyleBackColor = true;
			// 
			// btnZoom
			// 
			btnZoom.Location = new Point(181, 3);
			btnZoom.Name = "btnZoom";
			btnZoom.Size = new Size(75, 22);
			btnZoom.TabIndex = 2;
			btnZoom.Text = "Zoom";
			btnZoom.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel7
			// 
			tableLayoutPanel7.ColumnCount = 3;
			tableLayoutPanel2.SetColumnSpan(tableLayoutPanel7, 3);
			tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 52.61194F));
			tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 19.77612F));
			tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27.23881F));
			tableLayoutPanel7.Controls.Add(lblRate, 0, 0);
			tableLayoutPanel7.Controls.Add(label1, 2, 0);
			tableLayoutPanel7.Controls.Add(tbxRate, 1, 0);
			tableLayoutPanel7.Dock = DockStyle.Fill;
			tableLayoutPanel7.Location = new Point(3, 94);
			tableLayoutPanel7.Name = "tableLayoutPanel7";
			tableLayoutPanel7.RowCount = 1;
			tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel7.Size = new Size(268, 17);
			tableLayoutPanel7.TabIndex = 7;
			// 
			// lblRate
			// 
			lblRate.AutoSize = true;
			lblRate.Dock = DockStyle.Fill;
			lblRate.Location = new Point(3, 0);
			lblRate.Name = "lblRate";
			lblRate.Size = new Size(135, 17);
			lblRate.TabIndex = 4;
			lblRate.Text = "Measurering rate";
			lblRate.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Dock = DockStyle.Fill;
			label1.Location = new Point(197, 0);
			label1.Name = "label1";
			label1.Size = new Size(68, 17);
			label1.TabIndex = 6;
			label1.Text = "points/sec";
			label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// tbxRate
			// 
			tbxRate.Dock = DockStyle.Fill;
			tbxRate.Location = new Point(144, 0);
			tbxRate.Name = "tbxRate";
			tbxRate.Size = new Size(47, 17);
			tbxRate.TabIndex = 5;
			tbxRate.TextAlign = ContentAlignment.MiddleRight;
			// 
			// tableLayoutPanel8
			// 
			tableLayoutPanel8.ColumnCount = 2;
			tableLayoutPanel2.SetColumnSpan(tableLayoutPanel8, 3);
			tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55.97015F));
			tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.02985F));
			tableLayoutPanel8.Controls.Add(lblRange, 0, 1);
			tableLayoutPanel8.Controls.Add(tbxRange, 1, 1);
			tableLayoutPanel8.Dock = DockStyle.Fill;
			tableLayoutPanel8.Location = new Point(3, 71);
			tableLayoutPanel8.Name = "tableLayoutPanel8";
			tableLayoutPanel8.RowCount = 2;
			tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutPanel8.Size = new Size(268, 17);
			tableLayoutPanel8.TabIndex = 8;
			// 
			// lblRange
			// 
			lblRange.AutoSize = true;
			lblRange.Dock = DockStyle.Fill;
			lblRange.Location = new Point(3, -3);
			lblRange.Name = "lblRange";
			lblRange.Size = new Size(144, 20);
			lblRange.TabIndex = 2;
			lblRange.Text = "Channel 1 input range";
			lblRange.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// tbxRange
			// 
			tbxRange.Dock = DockStyle.Fill;
			tbxRange.Location = new Point(153, -3);
			tbxRange.Name = "tbxRange";
			tbxRange.Size = new Size(112, 20);
			tbxRange.TabIndex = 3;
			tbxRange.TextAlign = ContentAlignment.MiddleRight;
			// 
			// tableLayoutPanel9
			// 
			tableLayoutPanel9.ColumnCount = 2;
			tableLayoutPanel2.SetColumnSpan(tableLayoutPanel9, 3);
			tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel9.Controls.Add(cbxAutoscaling, 0, 0);
			tableLayoutPanel9.Controls.Add(cbxViewPoints, 1, 0);
			tableLayoutPanel9.Dock = DockStyle.Fill;
			tableLayoutPanel9.Location = new Point(3, 37);
			tableLayoutPanel9.Name = "tableLayoutPanel9";
			tableLayoutPanel9.RowCount = 1;
			tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			tableLayoutPanel9.Size = new Size(268, 28);
			tableLayoutPanel9.TabIndex = 9;
			// 
			// cbxAutoscaling
			// 
			cbxAutoscaling.AutoSize = true;
			cbxAutoscaling.Dock = DockStyle.Fill;
			cbxAutoscaling.Location = new Point(3, 3);
			cbxAutoscaling.Name = "cbxAutoscaling";
			cbxAutoscaling.Size = new Size(128, 22);
			cbxAutoscaling.TabIndex = 1;
			cbxAutoscaling.Text = "Auto scaling";
			cbxAutoscaling.UseVisualStyleBackColor = true;
			// 
			// cbxViewPoints
			// 
			cbxViewPoints.AutoSize = true;
			cbxViewPoints.Dock = DockStyle.Fill;
			cbxViewPoints.Location = new Point(137, 3);
			cbxViewPoints.Name = "cbxViewPoints";
			cbxViewPoints.Size = new Size(128, 22);
			cbxViewPoints.TabIndex = 2;
			cbxViewPoints.Text = "View Points";
			cbxViewPoints.UseVisualStyleBackColor = true;
			// 
			// gbxMarkers
			// 
			gbxMarkers.Controls.Add(tableLayoutPanel4);
			gbxMarkers.Dock = DockStyle.Fill;
			gbxMarkers.Location = new Point(3, 145);
			gbxMarkers.Name = "gbxMarkers";
			gbxMarkers.Size = new Size(280, 100);
			gbxMarkers.TabIndex = 1;
			gbxMarkers.TabStop = false;
			gbxMarkers.Text = "Markers";
			// 
			// tableLayoutPanel4
			// 
			tableLayoutPanel4.ColumnCount = 2;
			tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			tableLayoutPanel4.Controls.Add(lblTime, 0, 1);
			tableLayoutPanel4.Controls.Add(lblDifference, 0, 2);
			tableLayoutPanel4.Controls.Add(tbxTime, 1, 1);
			tableLayoutPanel4.Controls.Add(tbxDifference, 1, 2);
			tableLayoutPanel4.Controls.Add(cbxViewMarkers, 0, 0);
			tableLayoutPanel4.Dock = DockStyle.Fill;
			tableLayoutPanel4.Location = new Point(3, 16);
			tableLayoutPanel4.Name = "tableLayoutPanel4";
			tableLayoutPanel4.RowCount = 3;
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutPanel4.Size = new Size(274, 81);
			tableLayoutPanel4.TabIndex = 0;
			// 
			// lblTime
			// 
			lblTime.AutoSize = true;
			lblTime.Dock = DockStyle.Fill;
			lblTime.Location = new Point(3, 30);
			lblTime.Name = "lblTime";
			lblTime.Size = new Size(131, 25);
			lblTime.TabIndex = 0;
			lblTime.Text = "Time (hh:mm:ss.hs)";
			lblTime.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// lblDifference
			// 
			lblDifference.AutoSize = true;
			lblDifference.Dock = DockStyle.Fill;
			lblDifference.Location = new Point(3, 55);
			lblDifference.Name = "lblDifference";
			lblDifference.Size = new Size(131, 26);
			lblDifference.TabIndex = 1;
			lblDifference.Text = "Difference";
			lblDifference.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// tbxTime
			// 
			tbxTime.Dock = DockStyle.Fill;
			tbxTime.Location = new Point(140, 33);
			tbxTime.Name = "tbxTime";
			tbxTime.Size = new Size(131, 20);
			tbxTime.TabIndex = 2;
			tbxTime.TextAlign = HorizontalAlignment.Right;
			// 
			// tbxDifference
			// 
			tbxDifference.Dock = DockStyle.Fill;
			tbxDifference.Location = new Point(140, 58);
			tbxDifference.Name = "tbxDifference";
			tbxDifference.Size = new Size(131, 20);
			tbxDifference.TabIndex = 3;
			tbxDifference.TextAlign = HorizontalAlignment.Right;
			// 
			// cbxViewMarkers
			// 
			cbxViewMarkers.AutoSize = true;
			cbxViewMarkers.Dock = DockStyle.Fill;
			cbxViewMarkers.Location = new Point(3, 3);
			cbxViewMarkers.Name = "cbxViewMarkers";
			cbxViewMarkers.Size = new Size(131, 24);
			cbxViewMarkers.TabIndex = 4;
			cbxViewMarkers.Text = "View";
			cbxViewMarkers.UseVisualStyleBackColor = true;
			// 
			// gbxChannel1
			// 
			gbxChannel1.Controls.Add(tableLayoutPanel5);
			gbxChannel1.Dock = DockStyle.Fill;
			gbxChannel1.Location = new Point(3, 251);
			gbxChannel1.Name = "gbxChannel1";
			gbxChannel1.Size = new Size(280, 75);
			gbxChannel1.TabIndex = 2;
			gbxChannel1.TabStop = false;
			gbxChannel1.Text = "Channel 1 (V)";
			// 
			// tableLayoutPanel5
			// 
			tableLayoutPanel5.ColumnCount = 3;
			tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel5.Controls.Add(tbxChannel1Left, 0, 1);
			tableLayoutPanel5.Controls.Add(tbxChannel1Right, 1, 1);
			tableLayoutPanel5.Controls.Add(tbxChannel1Difference, 2, 1);
			tableLayoutPanel5.Controls.Add(cbxViewChannel1, 0, 0);
			tableLayoutPanel5.Dock = DockStyle.Fill;
			tableLayoutPanel5.Location = new Point(3, 16);
			tableLayoutPanel5.Name = "tableLayoutPanel5";
			tableLayoutPanel5.RowCount = 2;
			tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tableLayoutPanel5.Size = new Size(274, 56);
			tableLayoutPanel5.TabIndex = 0;
			// 
			// tbxChannel1Left
			// 
			tbxChannel1Left.Location = new Point(3, 33);
			tbxChannel1Left.Name = "tbxChannel1Left";
			tbxChannel1Left.Size = new Size(85, 20);
			tbxChannel1Left.TabIndex = 0;
			tbxChannel1Left.TextAlign = HorizontalAlignment.Right;
			// 
			// tbxChannel1Right
			// 
			tbxChannel1Right.Location = new Point(94, 33);
			tbxChannel1Right.Name = "tbxChannel1Right";
			tbxChannel1Right.Size = new Size(85, 20);
			tbxChannel1Right.TabIndex = 1;
			tbxChannel1Right.TextAlign = HorizontalAlignment.Right;
			// 
			// tbxChannel1Difference
			// 
			tbxChannel1Difference.Location = new Point(185, 33);
			tbxChannel1Difference.Name = "tbxChannel1Difference";
			tbxChannel1Difference.Size = new Size(86, 20);
			tbxChannel1Difference.TabIndex = 2;
			tbxChannel1Difference.TextAlign = HorizontalAlignment.Right;
			// 
			// cbxViewChannel1
			// 
			cbxViewChannel1.AutoSize = true;
			cbxViewChannel1.Location = new Point(3, 3);
			cbxViewChannel1.Name = "cbxViewChannel1";
			cbxViewChannel1.Size = new Size(49, 17);
			cbxViewChannel1.TabIndex = 3;
			cbxViewChannel1.Text = "View";
			cbxViewChannel1.UseVisualStyleBackColor = true;
			// 
			// gbxChannel2
			// 
			gbxChannel2.Controls.Add(tableLayoutPanel6);
			gbxChannel2.Dock = DockStyle.Fill;
			gbxChannel2.Location = new Point(3, 332);
			gbxChannel2.Name = "gbxChannel2";
			gbxChannel2.Size = new Size(280, 75);
			gbxChannel2.TabIndex = 3;
			gbxChannel2.TabStop = false;
			gbxChannel2.Text = "Channel 2 (mV)";
			// 
			// tableLayoutPanel6
			// 
			tableLayoutPanel6.ColumnCount = 3;
			tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
			tableLayoutPanel6.Controls.Add(tbxChannel2Left, 0, 1);
			tableLayoutPanel6.Controls.Add(tbxChannel2Right, 1, 1);
			tableLayoutPanel6.Controls.Add(tbxChannel2Difference, 2, 1);
			tableLayoutPanel6.Controls.Add(cbxViewChannel2, 0, 0);
			tableLayoutPanel6.Dock = DockStyle.Fill;
			tableLayoutPanel6.Location = new Point(3, 16);
			tableLayoutPanel6.Name = "tableLayoutPanel6";
			tableLayoutPanel6.RowCount = 2;
			tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
			tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel6.Size = new Size(274, 56);
			tableLayoutPanel6.TabIndex = 0;
			// 
			// tbxChannel2Left
			// 
			tbxChannel2Left.Location = new Point(3, 33);
			tbxChannel2Left.Name = "tbxChannel2Left";
			tbxChannel2Left.Size = new Size(85, 20);
			tbxChannel2Left.TabIndex = 0;
			tbxChannel2Left.TextAlign = HorizontalAlignment.Right;
			// 
			// tbxChannel2Right
			// 
			tbxChannel2Right.Location = new Point(94, 33);
			tbxChannel2Right.Name = "tbxChannel2Right";
			tbxChannel2Right.Size = new Size(85, 20);
			tbxChannel2Right.TabIndex = 1;
			tbxChannel2Right.TextAlign = HorizontalAlignment.Right;
			// 
			// tbxChannel2Difference
			// 
			tbxChannel2Difference.Location = new Point(185, 33);
			tbxChannel2Difference.Name = "tbxChannel2Difference";
			tbxChannel2Difference.Size = new Size(86, 20);
			tbxChannel2Difference.TabIndex = 2;
			tbxChannel2Difference.TextAlign = HorizontalAlignment.Right;
			// 
			// cbxViewChannel2
			// 
			cbxViewChannel2.AutoSize = true;
			cbxViewChannel2.Location = new Point(3, 3);
			cbxViewChannel2.Name = "cbxViewChannel2";
			cbxViewChannel2.Size = new Size(49, 17);
			cbxViewChannel2.TabIndex = 3;
			cbxViewChannel2.Text = "View";
			cbxViewChannel2.UseVisualStyleBackColor = true;
			// 
			// GraphPanel
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(tableLayoutPanel1);
			Name = "GraphPanel";
			Size = new Size(286, 416);
			tableLayoutPanel1.ResumeLayout(false);
			gbxControl.ResumeLayout(false);
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel3.ResumeLayout(false);
			tableLayoutPanel7.ResumeLayout(false);
			tableLayoutPanel7.PerformLayout();
			tableLayoutPanel8.ResumeLayout(false);
			tableLayoutPanel8.PerformLayout();
			tableLayoutPanel9.ResumeLayout(false);
			tableLayoutPanel9.PerformLayout();
			gbxMarkers.ResumeLayout(false);
			tableLayoutPanel4.ResumeLayout(false);
			tableLayoutPanel4.PerformLayout();
			gbxChannel1.ResumeLayout(false);
			tableLayoutPanel5.ResumeLayout(false);
			tableLayoutPanel5.PerformLayout();
			gbxChannel2.ResumeLayout(false);
			tableLayoutPanel6.ResumeLayout(false);
			tableLayoutPanel6.PerformLayout();
			ResumeLayout(false);
		}

		#endregion Component Designer generated code

		#region Public Properties

		/// <summary>
		/// The controls are handed out directly, so the owning form attaches its own Click and
		/// CheckedChanged handlers. The panel itself handles only the View toggles.
		/// </summary>
		public Button ButtonClip {
			get { return btnClip; }
		}

		public Button ButtonDelete {
			get { return btnDelete; }
		}

		public Button ButtonZoom {
			get { return btnZoom; }
		}

		public CheckBox CheckBoxAutoscale {
			get { return cbxAutoscaling; }
		}

		public CheckBox CheckBoxViewMarker {
			get { return cbxViewMarkers; }
		}

		public CheckBox CheckBoxViewChannel1 {
			get { return cbxViewChannel1; }
		}

		public CheckBox CheckBoxViewChannel2 {
			get { return cbxViewChannel2; }
		}

		public CheckBox CheckBoxViewPoints {
			get { return cbxViewPoints; }
		}

		/// <summary>
		/// Returns the marker time box shown beside the Time label.
		/// </summary>
		public TextBox TextBoxAxisGuideLeft {
			get { return tbxTime; }
		}

		public TextBox TextBoxDifference {
			get { return tbxDifference; }
		}

		/// <summary>
		/// Both readouts are Labels, so the owner sets their Text and the user cannot edit them.
		/// </summary>
		public Label LabelRange {
			get { return tbxRange; }
		}

		public Label LabelSampleRate {
			get { return tbxRate; }
		}

		/// <summary>
		/// The value is converted from SI, formatted and cached every time, but the box text
		/// changes only if the box is enabled. For example, if this is set while channel 1 View is
		/// off, the box stays blank. Checking View then enables the box, and its EnabledChanged
		/// handler copies the cached text in.
		/// </summary>
		public double Channel1Left {
			set {
				_Channel1Left = _Channel1ValueDefinition.ToString(_Channel1ValueDefinition.FromSI(value));
				if (tbxChannel1Left.Enabled) tbxChannel1Left.Text = _Channel1Left;
			}
		}

		public double Channel1Right {
			set {
				_Channel1Right = _Channel1ValueDefinition.ToString(_Channel1ValueDefinition.FromSI(value));
				if (tbxChannel1Right.Enabled) tbxChannel1Right.Text = _Channel1Right;
			}
		}

		public double Channel1Difference {
			set {
				_Channel1Difference = _Channel1ValueDefinition.ToString(_Channel1ValueDefinition.FromSI(value));
				if (tbxChannel1Difference.Enabled) tbxChannel1Difference.Text = _Channel1Difference;
			}
		}

		public double Channel2Left {
			set {
				_Channel2Left = _Channel2ValueDefinition.ToString(_Channel2ValueDefinition.FromSI(value));
				if (tbxChannel2Left.Enabled) tbxChannel2Left.Text = _Channel2Left;
			}
		}

		public double Channel2Right {
			set {
				_Channel2Right = _Channel2ValueDefinition.ToString(_Channel2ValueDefinition.FromSI(value));
				if (tbxChannel2Right.Enabled) tbxChannel2Right.Text = _Channel2Right;
			}
		}

		public double Channel2Difference {
			set {
				_Channel2Difference = _Channel2ValueDefinition.ToString(_Channel2ValueDefinition.FromSI(value));
				if (tbxChannel2Difference.Enabled) tbxChannel2Difference.Text = _Channel2Difference;
			}
		}

		#endregion Public Properties


		#region Private Methods

		/// <summary>
		/// Enables or disables the marker boxes and both channel toggles together. Disabling a
		/// channel toggle blanks that channel's boxes through its EnabledChanged handler and the
		/// box handlers. The cached strings are also cleared, so turning markers back on leaves the
		/// channel boxes empty until new values are set.
		/// </summary>
		private void cbxViewMarkers_CheckedChanged(Object sender, EventArgs e) {
			tbxTime.Enabled = cbxViewMarkers.Checked;
			tbxDifference.Enabled = cbxViewMarkers.Checked;
			cbxViewChannel1.Enabled = cbxViewMarkers.Checked;
			cbxViewChannel2.Enabled = cbxViewMarkers.Checked;
			if (!cbxViewMarkers.Checked) {
				_Channel1Difference = "";
				_Channel1Left = "";
				_Channel1Right = "";
				_Channel2Difference = "";
				_Channel2Left = "";
				_Channel2Right = "";
			}
		}

		/// <summary>
		/// When the toggle becomes enabled, its boxes follow its own Checked state, so a channel
		/// that was switched off stays off when markers return. When the toggle is disabled, the
		/// boxes are forced off whatever Checked is.
		/// </summary>
		private void cbxViewChannel1_EnabledChanged(Object sender, EventArgs e) {
			if (cbxViewChannel1.Enabled) {
				tbxChannel1Difference.Enabled = cbxViewChannel1.Checked;
				tbxChannel1Left.Enabled = cbxViewChannel1.Checked;
				tbxChannel1Right.Enabled = cbxViewChannel1.Checked;
			}
			else {
				tbxChannel1Difference.Enabled = false;
				tbxChannel1Left.Enabled = false;
				tbxChannel1Right.Enabled = false;
			}
		}

		private void cbxViewChannel2_EnabledChanged(Object sender, EventArgs e) {
			if (cbxViewChannel2.Enabled) {
				tbxChannel2Difference.Enabled = cbxViewChannel2.Checked;
				tbxChannel2Left.Enabled = cbxViewChannel2.Checked;
				tbxChannel2Right.Enabled = cbxViewChannel2.Checked;
			}
			else {
				tbxChannel2Difference.Enabled = false;
				tbxChannel2Left.Enabled = false;
				tbxChannel2Right.Enabled = false;
			}
		}

		/// <summary>
		/// Runs on every Enabled change. It shows the cached string when the box is enabled and
		/// clears the text when it is disabled. The other five box handlers follow the same rule.
		/// </summary>
		private void tbxChannel1Right_EnabledChanged(Object sender, EventArgs e) {
			if (tbxChannel1Right.Enabled) tbxChannel1Right.Text = _Channel1Right;
			else tbxChannel1Right.Text = "";
		}

		private void tbxChannel1Left_EnabledChanged(Object sender, EventArgs e) {
			if (tbxChannel1Left.Enabled) tbxChannel1Left.Text = _Channel1Left;
			else tbxChannel1Left.Text = "";
		}

		private void tbxChannel1Difference_EnabledChanged(Object sender, EventArgs e) {
			if (tbxChannel1Difference.Enabled) tbxChannel1Difference.Text = _Channel1Difference;
			else tbxChannel1Difference.Text = "";
		}

		private void tbxChannel2Right_EnabledChanged(Object sender, EventArgs e) {
			if (tbxChannel2Right.Enabled) tbxChannel2Right.Text = _Channel2Right;
			else tbxChannel2Right.Text = "";
		}

		private void tbxChannel2Left_EnabledChanged(Object sender, EventArgs e) {
			if (tbxChannel2Left.Enabled) tbxChannel2Left.Text = _Channel2Left;
			else tbxChannel2Left.Text = "";
		}

		private void tbxChannel2Difference_EnabledChanged(Object sender, EventArgs e) {
			if (tbxChannel2Difference.Enabled) tbxChannel2Difference.Text = _Channel2Difference;
			else tbxChannel2Difference.Text = "";
		}

		/// <summary>
		/// Only changes Enabled. The text update happens in the box EnabledChanged handlers, and no
		/// text changes if Enabled already has that value.
		/// </summary>
		private void cbxViewChannel1_CheckedChanged(Object sender, EventArgs e) {
			tbxChannel1Left.Enabled = cbxViewChannel1.Checked;
			tbxChannel1Right.Enabled = cbxViewChannel1.Checked;
			tbxChannel1Difference.Enabled = cbxViewChannel1.Checked;
		}

		private void cbxViewChannel2_CheckedChanged(Object sender, EventArgs e) {
			tbxChannel2Left.Enabled = cbxViewChannel2.Checked;
			tbxChannel2Right.Enabled = cbxViewChannel2.Checked;
			tbxChannel2Difference.Enabled = cbxViewChannel2.Checked;
		}

		#endregion Private Methods


	}

}
