/*
 * Defines a driver command that carries only the fixed keyword "stopmeas", which it passes to
 * BaseCommand.
 */
#region Using directives


#endregion Using directives

namespace MeldeVex.FDP.Driver.Command
{
    /// <summary>
    /// Adds no fields or logic of its own beyond the keyword given to the base constructor.
    /// </summary>
    public sealed class StopMeasurement : BaseCommand
    {
        #region Public methods

        /// <summary>
        /// Public constructor 
        /// </summary>
        public StopMeasurement()
            : base("stopmeas")
        {
        }

        #endregion Public methods
    }
}
