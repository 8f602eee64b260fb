/*
 * Ten wrappers, each around one named spin-box command for the off-centre hopper: start length and
 * width, centre X and Y, diameter, height, two angles, a radius and a croquage count. Initialize
 * registers the command with a default, minimum and maximum. Command fetches it by name on every
 * access. Value reads the state as an int and writes a new state that keeps the old bounds.
 * Initialize has to run before Value is used, since Value casts the command's ControlState to
 * SpinBoxState.
 */
namespace OblaLio.Api.V251.Examples
{
    #region TremieDecentreAllStartLongueurSpinBox
    internal static class TremieDecentreAllStartLongueurSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllStartLongueur";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 400, bounds 50 to 1000, the same as Tremie1LongSpinBox.
            command.ControlState = SpinBoxState.Create(400, 50, 1000);
        }

        /// <summary>
        /// Expression-bodied lookup by name; every Value access calls it anew, so no command is
        /// cached.
        /// </summary>
        public static Command Command => Command.GetCommand(commandName);

        public static int Value
        {
            get
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // The cast truncates toward zero, so 399.9 gives 399.
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // Bounds are read from the current state before it is replaced, so writing 1200
                // keeps 50 and 1000 as bounds.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
    #endregion

    #region TremieDecentreAllStartLargeurSpinBox
    internal static class TremieDecentreAllStartLargeurSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllStartLargeur";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 300, bounds 50 to 1000, matching Tremie1LargSpinBox.
            command.ControlState = SpinBoxState.Create(300, 50, 1000);
        }

        /// <summary>
        /// Like every wrapper here, it returns whatever command is registered under the name at the
        /// moment of the call.
        /// </summary>
        public static Command Command => Command.GetCommand(commandName);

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
    #endregion

    #region TremieDecentreAllCenterXSpinBox
    internal static class TremieDecentreAllCenterXSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllCenterX";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 50, bounds 1 to 500; the lower bound is 1, not 0.
            command.ControlState = SpinBoxState.Create(50, 1, 500);
        }

        public static Command Command => Command.GetCommand(commandName);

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
                // Rebuilds the state around the written value with the current 1 and 500 bounds.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
    #endregion

    #region TremieDecentreAllCenterYSpinBox
    internal static class TremieDecentreAllCenterYSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllCenterY";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Same default and bounds as centre X; the two are separate commands with their own
            // values.
            command.ControlState = SpinBoxState.Create(50, 1, 500);
        }

        public static Command Command => Command.GetCommand(commandName);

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
                // As for centre X, the new state carries over the 1 to 500 bounds.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
    #endregion

    #region TremieDecentreAllDiametreSpinBox
    internal static class TremieDecentreAllDiametreSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllDiametre";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 150, bounds 50 to 1000, matching Tremie1DiametreSpinBox.
            command.ControlState = SpinBoxState.Create(150, 50, 1000);
        }

        public static Command Command => Command.GetCommand(commandName);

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
    #endregion

    #region TremieDecentreAllHauteurSpinBox
    internal static class TremieDecentreAllHauteurSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllHauteur";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 200, bounds 50 to 1500, matching Tremie1HauteurSpinBox.
            command.ControlState = SpinBoxState.Create(200, 50, 1500);
        }

        public static Command Command => Command.GetCommand(commandName);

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
    #endregion

    #region TremieDecentreAllAngleSpinBox
    internal static class TremieDecentreAllAngleSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllAngle";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 20, bounds 1 to 45.
            command.ControlState = SpinBoxState.Create(20, 1, 45);
        }

        public static Command Command => Command.GetCommand(commandName);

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
                // Writing keeps the 1 and 45 bounds of the current state.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
    #endregion

    #region TremieDecentreAllAngle1SpinBox
    internal static class TremieDecentreAllAngle1SpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllAngle1";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Same default and bounds as Angle; stored under its own name, so the two values
            // change separately.
            command.ControlState = SpinBoxState.Create(20, 1, 45);
        }

        public static Command Command => Command.GetCommand(commandName);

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
    #endregion

    #region TremieDecentreAllRayonSpinBox
    internal static class TremieDecentreAllRayonSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllRayon";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 5, bounds 1 to 50.
            command.ControlState = SpinBoxState.Create(5, 1, 50);
        }

        public static Command Command => Command.GetCommand(commandName);

        public static int Value
        {
            get
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // Read as an int; the 1 to 50 bounds set by Initialize stay with the state.
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
    #endregion

    #region TremieDecentreAllCroquageSpinBox
    internal static class TremieDecentreAllCroquageSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TremieDecentreAllCroquage";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Default 8, bounds 2 to 200; this lower bound of 2 differs from the minimums of 1 or
            // 50 used by the other nine.
            command.ControlState = SpinBoxState.Create(8, 2, 200);
        }

        public static Command Command => Command.GetCommand(commandName);

        public static int Value
        {
            get
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // Returned as an int count, truncated like the other values.
                return (int)state.Value;
            }

            set
            {
                SpinBoxState state = (SpinBoxState)Command.ControlState;
                // The new state keeps bounds 2 and 200 whatever value is written.
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }
    }
    #endregion
}
