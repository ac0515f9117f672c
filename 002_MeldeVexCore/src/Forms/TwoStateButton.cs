/*
 * Button whose Text always shows the stored text for its current State, re-applied whenever State
 * or either text is set.
 */
using System;
using System.Windows.Forms;

namespace MeldeVex.Core.Forms
{
    /// <summary>
    /// Button with two faces; setting State shows the text of that state.
    /// </summary>
    public class TwoStateButton : Button
    {
        public enum TwoStateButtonEnum { State0, State1 }

        private TwoStateButtonEnum _State;
        private string _State0Text = "";
        private string _State1Text = "";

        public TwoStateButtonEnum State
        {
            get { return _State; }
            set
            {
                _State = value;
                Text = value == TwoStateButtonEnum.State0 ? _State0Text : _State1Text;
            }
        }

        public string State0Text
        {
            get { return _State0Text; }
            // Reassigning State to itself re-applies the text, so editing the text of the shown
            // state updates Text at once, while editing the other only stores it until State
            // switches.
            set { _State0Text = value; State = _State; }
        }

        public string State1Text
        {
            get { return _State1Text; }
            set { _State1Text = value; State = _State; }
        }
    }
}
