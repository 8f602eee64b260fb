using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;

namespace Manufacturing.Tests.AddIn
{
    // loads the add-in once per run as the host does: Connect, Initialize (each command is created once per process)
    static class AddInHost
    {
        static Manufacturing_v25r1 addIn;

        public static Manufacturing_v25r1 Load()
        {
            if (addIn == null)
            {
                addIn = new Manufacturing_v25r1();
                addIn.Connect();
                addIn.Initialize();
            }
            return addIn;
        }

        // what the ribbon does when the user types a value in a spin box
        public static void SetSpinBox(string command, double value)
        {
            var state = (SpinBoxState)Command.GetCommand(command).ControlState;
            Command.GetCommand(command).ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
        }
    }
}
