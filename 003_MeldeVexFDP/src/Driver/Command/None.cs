/*
 * Defines a command built on an empty command string.
 */
namespace MeldeVex.FDP.Driver.Command
{
    public sealed class None : BaseCommand
    {
        public None() : base("")
        {            
        }
    }
}
