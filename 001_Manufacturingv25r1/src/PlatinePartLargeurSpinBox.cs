/*
 * Registers the plate width spin box, default 150 within 50 to 300. The plate builder scales the
 * value by 0.001 and centers the outline on the origin, so 150 puts the long sides at y = ±0.075.
 */
using System.Windows.Forms;
using System.IO;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using EX = OblaLio.Api.V251.Extensibility;

namespace OblaLio.Api.V251.Examples
{
    internal static class PlatinePartLargeurSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.PlatinePartLargeur";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.ControlState = SpinBoxState.Create(150, 50, 300);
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
                // The command must already have been created by Initialize, otherwise this cast
                // has no SpinBoxState to work on.
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // Bounds are copied from the current state, so a setter call changes only the
                // value.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
}
