/*
 * Wraps a StateEnum value so that it can be shown as display text, such as "Warming up..." for
 * WarmingUp.
 */
namespace MeldeVex.FDP.Data
{
    public class FDPState
    {
        StateEnum _State;

        public FDPState(StateEnum state)
        {
            _State = state;
        }

        public override string ToString()
        {
            // Plotting has a text here even though GetState maps no reply code to it. Any value
            // not listed shows as an empty string.
            switch (_State)
            {
                case StateEnum.Stopped:
                    return "Stopped";
                case StateEnum.WarmingUp:
                    return "Warming up...";
                case StateEnum.Calibrating:
					return "Calibrating...";
                case StateEnum.Waiting:
					return "Waiting...";
                case StateEnum.Paused:
					return "Paused";
                case StateEnum.Measuring:
					return "Measuring";
                case StateEnum.Plotting:
					return "Plotting";
				default:
					return "";
            }
        }
    }
}
