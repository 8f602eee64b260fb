/*
 * Five static wrappers each own one named spin-box command. Initialize creates the command and
 * gives it a SpinBoxState with a default, a minimum and a maximum, and Value reads or rewrites
 * that state. The numbers live in each command's control state rather than in fields, so a reader
 * of Value sees whatever the user last entered. Initialize must run before Value or Command, since
 * both look the command up by name. The validate command divides the length, gap length and gap
 * height values by 1000, and the quantity wrapper truncates to an int.
 */
namespace OblaLio.Api.V251.Examples
{
    #region TenonTubeMultipleLengthSpinBox
    internal static class TenonTubeMultipleLengthSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonTubeMultipleLength";

        public static void Initialize()
        {
            // The default is 30 within 10 to 300. The validate command divides this by 1000, so 30
            // becomes 0.03, and that arc length sets the tenon's angular width.
            const double defaultValue = 30.0;
            const double minimumValue = 10;
            const double maximumValue = 300;

            Command command = Command.Create(commandName);
            command.ControlState = SpinBoxState.Create(defaultValue, minimumValue, maximumValue);
        }

        public static Command Command => Command.GetCommand(commandName);

        public static double Value
        {
            get
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                return spinBoxState.Value;
            }

            // The setter builds a whole new SpinBoxState from the incoming value plus the current
            // minimum and maximum, so the bounds survive a change of value.
            set
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, spinBoxState.MinimumValue, spinBoxState.MaximumValue);
            }
        }
    }
    #endregion

    #region TenonTubeQtySpinBox
    internal static class TenonTubeMultipleQtySpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonTubeMultipleQty";

        public static void Initialize()
        {
            // The default is 3 copies within 1 to 20. The validate command divides a full turn by
            // this count, so 3 gives a rotation step of 6.28319 / 3 ≈ 2.0944 radians.
            const double defaultValue = 3.0;
            const double minimumValue = 1;
            const double maximumValue = 20;

            Command command = Command.Create(commandName);
            command.ControlState = SpinBoxState.Create(defaultValue, minimumValue, maximumValue);
        }

        public static Command Command => Command.GetCommand(commandName);

        public static int Value
        {
            get
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                // The cast truncates toward zero, so a stored 2.9 is read as 2.
                return (int)spinBoxState.Value;
            }

            set
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                // The int is widened to double for SpinBoxState.Create, and the existing bounds
                // are kept.
                Command.ControlState = SpinBoxState.Create(value, spinBoxState.MinimumValue, spinBoxState.MaximumValue);
            }
        }
    }
    #endregion

    #region TenonTubeMultipleGapLengthSpinBox
    internal static class TenonTubeMultipleGapLengthSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonTubeMultipleGapLength";

        public static void Initialize()
        {
            // The default is 2 within 1 to 10. After dividing by 1000, half of it widens the
            // mortise arc: a length of 30 and a gap of 2 give (0.03 + 0.001) as the arc length.
            const double defaultValue = 2.0;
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
                return spinBoxState.Value;
            }

            set
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, spinBoxState.MinimumValue, spinBoxState.MaximumValue);
            }
        }
    }
    #endregion

    #region TenonTubeMultipleGapWidthSpinBox
    internal static class TenonTubeMultipleGapWidthSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonTubeMultipleGapWidth";

        public static void Initialize()
        {
            // The default is 1 within 0.1 to 10. This is the only wrapper here whose minimum is
            // below 1.
            const double defaultValue = 1;
            const double minimumValue = 0.1;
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
                return spinBoxState.Value;
            }

            set
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, spinBoxState.MinimumValue, spinBoxState.MaximumValue);
            }
        }
    }
    #endregion

    #region TenonTubeMultipleGapHeigthSpinBox
    internal static class TenonTubeMultipleGapHeigthSpinBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonTubeMultipleGapHeigth";

        public static void Initialize()
        {
            // The default is 5 within 1 to 10. The validate command reads this as 5 / 1000 = 0.005
            // and adds it to the tenon's extrusion depth.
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
                return spinBoxState.Value;
            }

            set
            {
                SpinBoxState spinBoxState = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, spinBoxState.MinimumValue, spinBoxState.MaximumValue);
            }
        }

        /// <summary>
        /// This nested command holds the text "0". Being private, it can be reached only from
        /// inside TenonTubeMultipleGapHeigthSpinBox.
        /// </summary>
        private static class GapHeightTextBox
        {
            private const string commandName = "Manufacturing_v25r1.GapHeightTextBox";
            private const string commandText = "0";

            public static void Initialize()
            {
                Command command = Command.Create(commandName);
                command.Text = commandText;
            }

            public static Command Command => Command.GetCommand(commandName);
        }
        #endregion

    }
}
