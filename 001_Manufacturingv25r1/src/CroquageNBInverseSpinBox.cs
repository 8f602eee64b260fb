/*
 * Wraps the CroquageNBInverse spin box command. Initialize creates it with a value of 8 and bounds
 * 1 to 200. Command looks it up by name. Value reads the state as an int, or replaces it with a
 * new state that keeps the same bounds. Initialize must run before Command or Value is used.
 */
using OblaLio.Api.V251;

namespace OblaLio.Api.V251.Examples
{
    static class CroquageNBInverseSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.CroquageNBInverse";

        public static void Initialize()
        {
            var command = Command.Create(commandName);
            command.ControlState = SpinBoxState.Create(8, 1, 200);
        }

        public static Command Command
        {
            get { return Command.GetCommand(commandName); }
        }

        public static int Value
        {
            get
            {
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
}
