/*
 * Holds two guides for one axis, the left at index 0 and the right at index 1. It also has an
 * Enabled switch and a separate user-enabled flag.
 */
namespace MeldeVex.FDP.Forms.DataVisualization
{
    public class AxisGuideCollection
    {
        private AxisGuide[] _AxisGuide;

        private bool _Enabled;

        public AxisGuideCollection()
        {
            _AxisGuide = new AxisGuide[2];
            _AxisGuide[0] = new AxisGuide();
            _AxisGuide[1] = new AxisGuide();
            // The collection starts as not user-enabled. Enabled starts false because that is the
            // field default.
            IsUserEnabled = false;
        }

        public AxisGuide LeftGuide
        {
            get
            {
                return _AxisGuide[0];
            }
        }

        public AxisGuide RightGuide
        {
            get
            {
                return _AxisGuide[1];
            }
        }

        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;
                // Disabling hides both guides, but enabling does not show them again. They stay
                // hidden until something sets Visible.
                if (!value)
                {
                    _AxisGuide[0].Visible = false;
                    _AxisGuide[1].Visible = false;
                }
            }       
        }

        public bool IsUserEnabled { get; set; }
    }
}
