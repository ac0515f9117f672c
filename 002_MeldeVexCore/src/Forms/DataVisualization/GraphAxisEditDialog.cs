using System;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms.DataVisualization
{
    /// <summary>
    /// Dialog that edits one axis with a GraphAxisPanel; OK writes the axis and raises AxisChanged.
    /// </summary>
    public class GraphAxisEditDialog : CommonDialog
    {
        private GraphAxisPanel _Panel = new GraphAxisPanel();
        private GraphAxis _Axis;

        public event EventHandler AxisChanged;

        public GraphAxisEditDialog()
        {
            Text = "Axis";
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            ClientSize = new System.Drawing.Size(ClientSize.Width, _Panel.Height + panelCommon.Height);
            _Panel.Dock = DockStyle.Fill;
            Controls.Add(_Panel);
            _Panel.BringToFront();
        }

        public DialogResult ShowDialog(GraphAxis axis)
        {
            _Axis = axis;
            _Panel.Axis = axis;
            return ShowDialog();
        }

        protected override void buttonOK_Click(object sender, EventArgs e)
        {
            if (!ValidateChildren())
            {
                DialogResult = DialogResult.None;
                return;
            }
            _Panel.Apply();
            // The panel writes the limits only for the scale the axis already has; a changed
            // scale is switched here and the limits written again.
            if (_Axis.IsLogarithmic != _Axis.Logarithmic)
            {
                _Axis.IsLogarithmic = _Axis.Logarithmic;
                _Panel.Apply();
            }
            if (AxisChanged != null)
                AxisChanged(_Axis, EventArgs.Empty);
        }
    }
}
