using System;
using System.Collections.Generic;
using System.Reflection;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Extensibility;

namespace Manufacturing.Tests.AddIn
{
    // loads the add-in's capsules as the host does (each command is created once per process)
    static class AddInHost
    {
        static readonly Assembly addIn = typeof(ExportData).Assembly;
        static readonly HashSet<string> loaded = new HashSet<string>();

        public static void Load(params string[] capsules)
        {
            foreach (string name in capsules)
                if (loaded.Add(name))
                    ((CommandCapsule)Activator.CreateInstance(addIn.GetType("OblaLio.Api.V251.Examples." + name, true), true)).Initialize();
        }

        // what the ribbon does when the user types a value in a spin box
        public static void SetSpinBox(string command, double value)
        {
            var state = (SpinBoxState)Command.GetCommand(command).ControlState;
            Command.GetCommand(command).ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
        }
    }
}
