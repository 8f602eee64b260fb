using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Examples.Properties;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Custom spin box commands for the OblaLio API examples.
    /// Includes the TremieRondCarreIncline...SpinBox classes used to set the values of the command arguments.
    /// </summary>

    static class TremieRondCarreInclineStartLongueurSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineStartLongueur";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the start along the x of the task
        /// </summary>
        public static void Initialize()
        {
            // Inside this class, Command names both the property and the API type, so this calls
            // the type's static Create. The same rule stops GetCommand in the property getter from
            // calling itself.
            var command = Command.Create(commandName);
            // Starts at 400, bounded from 50 to 1000.
            command.ControlState = SpinBoxState.Create(400, 50, 1000);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineStartLongueur command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                // Command stays null until Initialize has run, so reading Value before then throws
                // NullReferenceException. The cast throws if the control state has been replaced
                // by one that is not a SpinBoxState.
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                // Builds a new state that keeps the current bounds. For example, setting 600 gives
                // value 600 with bounds 50 to 1000. Nothing here clamps a value outside the
                // bounds.
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }

    /// <summary>
    /// Follows the same rules as the start length spin box: Initialize must run before Value is
    /// read or written.
    /// </summary>
    static class TremieRondCarreInclineStartLargeurSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineStartLargeur";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the start along the y of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Starts at 300, bounded from 50 to 1000.
            command.ControlState = SpinBoxState.Create(300, 50, 1000);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineStartLargeur command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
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

        #endregion
    }

    /// <summary>
    /// Follows the same rules as the start length spin box: Initialize must run before Value is
    /// read or written.
    /// </summary>
    static class TremieRondCarreInclineDiametreSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineDiametre";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the diameter of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Starts at 150, bounded from 50 to 1000.
            command.ControlState = SpinBoxState.Create(150, 50, 1000);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineDiametre command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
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

        #endregion
    }

    /// <summary>
    /// Follows the same rules as the start length spin box: Initialize must run before Value is
    /// read or written.
    /// </summary>
    static class TremieRondCarreInclineHauteurSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineHauteur";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the height of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // The upper bound here is 1500, higher than the 1000 used by the other size spin
            // boxes. It starts at 200.
            command.ControlState = SpinBoxState.Create(200, 50, 1500);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineHauteur command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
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

        #endregion
    }
    /// <summary>
    /// Follows the same rules as the start length spin box: Initialize must run before Value is
    /// read or written.
    /// </summary>
    static class TremieRondCarreInclineRayonSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineRayon";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the corner radius of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Uses a small range, 1 to 5 starting at 2, unlike the size spin boxes, which start
            // from 50.
            command.ControlState = SpinBoxState.Create(2, 1, 5);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineRayon command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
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

        #endregion
    }
}
