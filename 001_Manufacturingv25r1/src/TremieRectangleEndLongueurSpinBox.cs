/*
 * Wraps one spin-box command by name, created by Initialize with a value of 300 between 50 and
 * 3000; Command and Value repeat the lookup each time.
 */
namespace OblaLio.Api.V251.Examples
{
    internal static class TremieRectangleEndLongueurSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieRectangleEndLongueur";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.ControlState = SpinBoxState.Create(300, 50, 3000);
        }
        public static Command Command
        {
            get
            {
                return Command.GetCommand(commandName);
            }
        }

        public static int Value
        {
            get
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // Fails with an invalid cast if the command's control state is not a SpinBoxState;
                // any fraction is dropped.
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // Only the value changes; the previous range is copied into the replacement state.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);

            }

        }
        
    }
}
