/*
 * Spin box holders for the tenon length (starts at 30, range 10 to 300) and the tenon quantity
 * (starts at 3, range 1 to 20). Each Value getter reads the command's current SpinBoxState. Each
 * setter builds a new state from the given value and the existing bounds, because the state is
 * replaced rather than edited. Initialize has to run before Value is used, since the getter casts
 * the control state to SpinBoxState.
 */
namespace OblaLio.Api.V251.Examples
{
    #region TenonMultipleLengthSpinBox
    internal static class TenonMultipleLengthSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonMultipleLength";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Arguments are value, minimum, maximum, matching how the setter rebuilds the state.
            command.ControlState = SpinBoxState.Create(30.0, 10, 300);
        }

        public static Command Command => Command.GetCommand(commandName);

        public static double Value
        {
            get
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                return state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // The old minimum and maximum are carried over, so only the value changes.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
    #endregion

    #region TenonMultipleQtySpinBox
    internal static class TenonMultipleQtySpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonMultipleQty";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.ControlState = SpinBoxState.Create(3.0, 1, 20);
        }

        public static Command Command => Command.GetCommand(commandName);

        public static int Value
        {
            get
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // The cast truncates: a spin box value of 3.7 is read as 3.
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // The int is widened to double for the new state; the bounds come from the current
                // state.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
    #endregion
}
