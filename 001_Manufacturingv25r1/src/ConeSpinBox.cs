/*
 * Three static wrappers around named spin-box commands for the cone's start diameter, end diameter
 * and height. Each has its own default and range: 150, 400 and 200, within 50–1000, 50–1000 and
 * 50–1500. Initialize creates the command and its SpinBoxState, and Command looks it up by name on
 * every access. The Value getter casts the state to int, while the setter builds a fresh state
 * that keeps the old bounds, so Initialize must have run first.
 */
namespace OblaLio.Api.V251.Examples
{
    internal static class ConeStartDiameterSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.ConeStartDiameter";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 150 within 50 to 1000. ConeValidateCapsule scales by 0.001, so 150 becomes
            // 0.15.
            command.ControlState = SpinBoxState.Create(150, 50, 1000);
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
                // The cast to int drops any fraction, so 150.7 reads as 150.
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // The current minimum and maximum are kept; the new value is passed through as
                // given, with no clamping here.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }

    internal static class ConeEndDiameterSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.ConeEndDiameter";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.ControlState = SpinBoxState.Create(400, 50, 1000);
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
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }

    internal static class ConeHauteurSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.ConeHauteur";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // The height range goes up to 1500, wider than the diameters' 1000.
            command.ControlState = SpinBoxState.Create(200, 50, 1500);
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
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
}
