namespace MeldeVex.Core.Forms.DataVisualization
{
    partial class GraphAxisPanel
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxIntersection = new System.Windows.Forms.GroupBox();
            this.tlpIntersection = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxAutoCrossing = new System.Windows.Forms.CheckBox();
            this.labelCrossing = new System.Windows.Forms.Label();
            this.textBoxCrossing = new System.Windows.Forms.TextBox();
            this.groupBoxAxis = new System.Windows.Forms.GroupBox();
            this.tlpAxix = new System.Windows.Forms.TableLayoutPanel();
            this.labelMin = new System.Windows.Forms.Label();
            this.labelMax = new System.Windows.Forms.Label();
            this.checkBoxAuto = new System.Windows.Forms.CheckBox();
            this.checkBoxLog = new System.Windows.Forms.CheckBox();
            this.textBoxMinimum = new System.Windows.Forms.TextBox();
            this.textBoxMaximum = new System.Windows.Forms.TextBox();
            this.labelUnitMin = new System.Windows.Forms.Label();
            this.labelUnitMax = new System.Windows.Forms.Label();
            this.groupBoxGrid = new System.Windows.Forms.GroupBox();
            this.tlpGrid = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxAutoMajorGrid = new System.Windows.Forms.CheckBox();
            this.textBoxMajorGridInterval = new System.Windows.Forms.TextBox();
            this.labelMajorGridInterval = new System.Windows.Forms.Label();
            this.labelIntervalUnit = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxIntersection.SuspendLayout();
            this.tlpIntersection.SuspendLayout();
            this.groupBoxAxis.SuspendLayout();
            this.tlpAxix.SuspendLayout();
            this.groupBoxGrid.SuspendLayout();
            this.tlpGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxIntersection
            // 
            this.groupBoxIntersection.Controls.Add(this.tlpIntersection);
            this.groupBoxIntersection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxIntersection.Location = new System.Drawing.Point(3, 134);
            this.groupBoxIntersection.Name = "groupBoxIntersection";
            this.groupBoxIntersection.Size = new System.Drawing.Size(202, 70);
            this.groupBoxIntersection.TabIndex = 1;
            this.groupBoxIntersection.TabStop = false;
            this.groupBoxIntersection.Text = "Intersection";
            // 
            // tlpIntersection
            // 
            this.tlpIntersection.ColumnCount = 2;
            this.tlpIntersection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.34694F));
            this.tlpIntersection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 82.65306F));
            this.tlpIntersection.Controls.Add(this.checkBoxAutoCrossing, 0, 0);
            this.tlpIntersection.Controls.Add(this.labelCrossing, 0, 1);
            this.tlpIntersection.Controls.Add(this.textBoxCrossing, 1, 1);
            this.tlpIntersection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpIntersection.Location = new System.Drawing.Point(3, 16);
            this.tlpIntersection.Name = "tlpIntersection";
            this.tlpIntersection.RowCount = 3;
            this.tlpIntersection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpIntersection.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpIntersection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpIntersection.Size = new System.Drawing.Size(196, 51);
            this.tlpIntersection.TabIndex = 3;
            // 
            // checkBoxAutoCrossing
            // 
            this.checkBoxAutoCrossing.BackColor = System.Drawing.Color.White;
            this.tlpIntersection.SetColumnSpan(this.checkBoxAutoCrossing, 2);
            this.checkBoxAutoCrossing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxAutoCrossing.Location = new System.Drawing.Point(3, 3);
            this.checkBoxAutoCrossing.Name = "checkBoxAutoIntersec";
            this.checkBoxAutoCrossing.Size = new System.Drawing.Size(190, 18);
            this.checkBoxAutoCrossing.TabIndex = 2;
            this.checkBoxAutoCrossing.Text = "Auto";
            this.checkBoxAutoCrossing.UseVisualStyleBackColor = false;
            // 
            // labelCrossing
            // 
            this.labelCrossing.AutoSize = true;
            this.labelCrossing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCrossing.Location = new System.Drawing.Point(3, 24);
            this.labelCrossing.Name = "labelIntersec";
            this.labelCrossing.Size = new System.Drawing.Size(28, 26);
            this.labelCrossing.TabIndex = 0;
            this.labelCrossing.Text = "X =";
            this.labelCrossing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxCrossing
            // 
            this.textBoxCrossing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCrossing.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxCrossing.Location = new System.Drawing.Point(37, 27);
            this.textBoxCrossing.Name = "textBoxCrossing";
            this.textBoxCrossing.Size = new System.Drawing.Size(156, 20);
            this.textBoxCrossing.TabIndex = 3;
            this.textBoxCrossing.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBoxAxis
            // 
            this.groupBoxAxis.Controls.Add(this.tlpAxix);
            this.groupBoxAxis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxAxis.Location = new System.Drawing.Point(3, 3);
            this.groupBoxAxis.Name = "groupBoxAxis";
            this.groupBoxAxis.Size = new System.Drawing.Size(202, 125);
            this.groupBoxAxis.TabIndex = 0;
            this.groupBoxAxis.TabStop = false;
            this.groupBoxAxis.Text = "Axis";
            // 
            // tlpAxix
            // 
            this.tlpAxix.ColumnCount = 3;
            this.tlpAxix.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpAxix.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAxix.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpAxix.Controls.Add(this.labelMin, 0, 2);
            this.tlpAxix.Controls.Add(this.labelMax, 0, 1);
            this.tlpAxix.Controls.Add(this.checkBoxAuto, 0, 0);
            this.tlpAxix.Controls.Add(this.checkBoxLog, 0, 3);
            this.tlpAxix.Controls.Add(this.textBoxMinimum, 1, 2);
            this.tlpAxix.Controls.Add(this.textBoxMaximum, 1, 1);
            this.tlpAxix.Controls.Add(this.labelUnitMin, 2, 2);
            this.tlpAxix.Controls.Add(this.labelUnitMax, 2, 1);
            this.tlpAxix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAxix.Location = new System.Drawing.Point(3, 16);
            this.tlpAxix.Name = "tlpAxix";
            this.tlpAxix.RowCount = 5;
            this.tlpAxix.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAxix.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAxix.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAxix.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAxix.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAxix.Size = new System.Drawing.Size(196, 106);
            this.tlpAxix.TabIndex = 1;
            // 
            // labelMin
            // 
            this.labelMin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMin.Location = new System.Drawing.Point(3, 50);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new System.Drawing.Size(34, 26);
            this.labelMin.TabIndex = 4;
            this.labelMin.Text = "Min:";
            this.labelMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMax
            // 
            this.labelMax.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMax.Location = new System.Drawing.Point(3, 24);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new System.Drawing.Size(34, 26);
            this.labelMax.TabIndex = 2;
            this.labelMax.Text = "Max:";
            this.labelMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxAuto
            // 
            this.checkBoxAuto.BackColor = System.Drawing.Color.White;
            this.tlpAxix.SetColumnSpan(this.checkBoxAuto, 2);
            this.checkBoxAuto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxAuto.Location = new System.Drawing.Point(3, 3);
            this.checkBoxAuto.Name = "checkBoxAuto";
            this.checkBoxAuto.Size = new System.Drawing.Size(140, 18);
            this.checkBoxAuto.TabIndex = 0;
            this.checkBoxAuto.Text = "Auto";
            this.checkBoxAuto.UseVisualStyleBackColor = false;
            // 
            // checkBoxLog
            // 
            this.checkBoxLog.AutoSize = true;
            this.tlpAxix.SetColumnSpan(this.checkBoxLog, 2);
            this.checkBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxLog.Location = new System.Drawing.Point(3, 79);
            this.checkBoxLog.Name = "checkBoxLog";
            this.checkBoxLog.Size = new System.Drawing.Size(140, 17);
            this.checkBoxLog.TabIndex = 0;
            this.checkBoxLog.Text = "Logarithmic";
            this.checkBoxLog.UseVisualStyleBackColor = true;
            // 
            // textBoxMinimum
            // 
            this.textBoxMinimum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMinimum.Location = new System.Drawing.Point(43, 53);
            this.textBoxMinimum.Name = "textBoxMinimum";
            this.textBoxMinimum.Size = new System.Drawing.Size(100, 20);
            this.textBoxMinimum.TabIndex = 1;
            this.textBoxMinimum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxMaximum
            // 
            this.textBoxMaximum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMaximum.Location = new System.Drawing.Point(43, 27);
            this.textBoxMaximum.Name = "textBoxMaximum";
            this.textBoxMaximum.Size = new System.Drawing.Size(100, 20);
            this.textBoxMaximum.TabIndex = 0;
            this.textBoxMaximum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelUnitMin
            // 
            this.labelUnitMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUnitMin.Location = new System.Drawing.Point(149, 53);
            this.labelUnitMin.Name = "labelUnitMin";
            this.labelUnitMin.Size = new System.Drawing.Size(44, 19);
            this.labelUnitMin.TabIndex = 9;
            this.labelUnitMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelUnitMax
            // 
            this.labelUnitMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUnitMax.Location = new System.Drawing.Point(149, 27);
            this.labelUnitMax.Name = "labelUnitMax";
            this.labelUnitMax.Size = new System.Drawing.Size(44, 19);
            this.labelUnitMax.TabIndex = 7;
            this.labelUnitMax.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxGrid
            // 
            this.groupBoxGrid.Controls.Add(this.tlpGrid);
            this.groupBoxGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxGrid.Location = new System.Drawing.Point(3, 210);
            this.groupBoxGrid.Name = "groupBoxGrid";
            this.groupBoxGrid.Size = new System.Drawing.Size(202, 75);
            this.groupBoxGrid.TabIndex = 2;
            this.groupBoxGrid.TabStop = false;
            this.groupBoxGrid.Text = "Grid";
            // 
            // tlpGrid
            // 
            this.tlpGrid.ColumnCount = 3;
            this.tlpGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 59F));
            this.tlpGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGrid.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpGrid.Controls.Add(this.checkBoxAutoMajorGrid, 0, 0);
            this.tlpGrid.Controls.Add(this.textBoxMajorGridInterval, 1, 1);
            this.tlpGrid.Controls.Add(this.labelMajorGridInterval, 0, 1);
            this.tlpGrid.Controls.Add(this.labelIntervalUnit, 2, 1);
            this.tlpGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGrid.Location = new System.Drawing.Point(3, 16);
            this.tlpGrid.Name = "tlpGrid";
            this.tlpGrid.RowCount = 3;
            this.tlpGrid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGrid.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGrid.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpGrid.Size = new System.Drawing.Size(196, 56);
            this.tlpGrid.TabIndex = 3;
            // 
            // checkBoxAutoMajorGrid
            // 
            this.checkBoxAutoMajorGrid.BackColor = System.Drawing.Color.White;
            this.tlpGrid.SetColumnSpan(this.checkBoxAutoMajorGrid, 2);
            this.checkBoxAutoMajorGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxAutoMajorGrid.Location = new System.Drawing.Point(3, 3);
            this.checkBoxAutoMajorGrid.Name = "checkBoxAutoGrid";
            this.checkBoxAutoMajorGrid.Size = new System.Drawing.Size(140, 18);
            this.checkBoxAutoMajorGrid.TabIndex = 6;
            this.checkBoxAutoMajorGrid.Text = "Auto";
            this.checkBoxAutoMajorGrid.UseVisualStyleBackColor = false;
            // 
            // textBoxMajorGridInterval
            // 
            this.textBoxMajorGridInterval.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxMajorGridInterval.Location = new System.Drawing.Point(62, 27);
            this.textBoxMajorGridInterval.Name = "textBoxInterval";
            this.textBoxMajorGridInterval.Size = new System.Drawing.Size(81, 20);
            this.textBoxMajorGridInterval.TabIndex = 7;
            this.textBoxMajorGridInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelMajorGridInterval
            // 
            this.labelMajorGridInterval.AutoSize = true;
            this.labelMajorGridInterval.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMajorGridInterval.Location = new System.Drawing.Point(3, 24);
            this.labelMajorGridInterval.Name = "labelInterval";
            this.labelMajorGridInterval.Size = new System.Drawing.Size(53, 26);
            this.labelMajorGridInterval.TabIndex = 2;
            this.labelMajorGridInterval.Text = "Interval:";
            this.labelMajorGridInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelIntervalUnit
            // 
            this.labelIntervalUnit.AutoSize = true;
            this.labelIntervalUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelIntervalUnit.Location = new System.Drawing.Point(149, 24);
            this.labelIntervalUnit.Name = "labelIntervalUnit";
            this.labelIntervalUnit.Size = new System.Drawing.Size(44, 26);
            this.labelIntervalUnit.TabIndex = 8;
            this.labelIntervalUnit.Text = "label1";
            this.labelIntervalUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.groupBoxAxis, 0, 0);
            this.tlpMain.Controls.Add(this.groupBoxGrid, 0, 2);
            this.tlpMain.Controls.Add(this.groupBoxIntersection, 0, 1);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 4;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(208, 297);
            this.tlpMain.TabIndex = 16;
            // 
            // GraphAxisPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.tlpMain);
            this.Name = "GraphAxisPanel";
            this.Size = new System.Drawing.Size(208, 297);
            this.groupBoxIntersection.ResumeLayout(false);
            this.tlpIntersection.ResumeLayout(false);
            this.tlpIntersection.PerformLayout();
            this.groupBoxAxis.ResumeLayout(false);
            this.tlpAxix.ResumeLayout(false);
            this.tlpAxix.PerformLayout();
            this.groupBoxGrid.ResumeLayout(false);
            this.tlpGrid.ResumeLayout(false);
            this.tlpGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tlpMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.GroupBox groupBoxIntersection;
        private System.Windows.Forms.Label labelCrossing;
        private System.Windows.Forms.GroupBox groupBoxAxis;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.Label labelMin;
        private System.Windows.Forms.TextBox textBoxMaximum;
        private System.Windows.Forms.TextBox textBoxMinimum;
        private System.Windows.Forms.CheckBox checkBoxLog;
        private System.Windows.Forms.Label labelUnitMax;
        private System.Windows.Forms.Label labelUnitMin;
        private System.Windows.Forms.GroupBox groupBoxGrid;
        private System.Windows.Forms.Label labelMajorGridInterval;
        private System.Windows.Forms.TextBox textBoxCrossing;
        private System.Windows.Forms.CheckBox checkBoxAutoCrossing;
        private System.Windows.Forms.CheckBox checkBoxAuto;
        private System.Windows.Forms.TextBox textBoxMajorGridInterval;
        private System.Windows.Forms.CheckBox checkBoxAutoMajorGrid;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.TableLayoutPanel tlpIntersection;
        private System.Windows.Forms.TableLayoutPanel tlpAxix;
        private System.Windows.Forms.TableLayoutPanel tlpGrid;
        private System.Windows.Forms.Label labelIntervalUnit;
    }
}
