/*
 * Four wrappers, one per hopper dimension (length, width, diameter, height), each around a named
 * spin-box command. Initialize registers the command with a value and its bounds. Value reads the
 * current value as an int, and writes by building a new state with the old bounds.
 * TremieValidateCapsule multiplies these values by 0.001 when it builds the hopper.
 */
namespace OblaLio.Api.V251.Examples
{
    internal static class Tremie1LongSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.Tremie1Long";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 400, bounds 50 to 1000, in the (value, minimum, maximum) order the setter
            // also uses.
            command.ControlState = SpinBoxState.Create(400, 50, 1000);
        }
        public static Command Command
        {
            get
            {
                // Looked up on each access; returns the command registered by Initialize.
                return Command.GetCommand(commandName);
            }
        }

        public static int Value
        {
            get
            {
                // The cast expects the SpinBoxState set by Initialize.
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // Truncates toward zero: 412.7 gives 412.
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // The state is replaced, not edited; minimum and maximum are copied from the
                // current one.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }

    internal static class Tremie1LargSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.Tremie1Larg";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 300, bounds 50 to 1000.
            command.ControlState = SpinBoxState.Create(300, 50, 1000);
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

    internal static class Tremie1DiametreSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.Tremie1Diametre";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 150, bounds 50 to 1000.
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
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }

    internal static class Tremie1HauteurSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.Tremie1Hauteur";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 200; height allows up to 1500, more than the other three.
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
                // No clamping happens here; the written value goes into the new state with the old
                // bounds.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
}
