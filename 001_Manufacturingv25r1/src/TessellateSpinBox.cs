/*
 * Registers a named spin-box command for a count, defaulting to 5 within 1 to 10, and exposes it
 * by name. Value truncates the stored number to an int but returns a double, so 3.7 reads back as
 * 3.0. The setter rebuilds the state from the current minimum and maximum.
 */
namespace OblaLio.Api.V251.Examples
{
    internal static class TessellateSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TessellateNumber";

        public static void Initialize()
        {
            const double defaultValue = 5;
            const double minimumValue = 1;
            const double maximumValue = 10;

            Command command = Command.Create(commandName);
            command.ControlState = SpinBoxState.Create(defaultValue, minimumValue, maximumValue);
        }

        public static Command Command => Command.GetCommand(commandName);

        public static double Value
        {
            get
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                return (int)spinBoxState.Value;
            }

            set
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, spinBoxState.MinimumValue, spinBoxState.MaximumValue);
            }
        }
    }
}
