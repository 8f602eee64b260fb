/*
 * Four static wrappers each register a text-box command by name with a fixed initial text, and
 * expose it through Command, which looks it up again by that name. Unlike the spin boxes they have
 * no Value property, so callers read or change Command.Text directly. Initialize must run before
 * Command is used.
 */
namespace OblaLio.Api.V251.Examples
{
    #region TenonTubeMultipleGapTextBox
    internal static class TenonTubeMultipleGapTextBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonTubeMultipleGapTextBox";
        /// <summary>
        /// The initial value is stored as text, not as a number; any numeric use depends on whoever
        /// parses Command.Text.
        /// </summary>
        private const string commandText = "0.2";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region TenonTubeMultipleGapHeightTextBox
    internal static class TenonTubeMultipleGapHeightTextBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonTubeMultipleGapHeightTextBox";
        private const string commandText = "0";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region GapWidthTextBox
    internal static class GapWidthTextBox
    {
        private const string commandName = "Manufacturing_v25r1.GapWidthTextBox";
        private const string commandText = "0.2";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region GapHeightTextBox
    /// <summary>
    /// This top-level class is the one that TenonTubeMultipleCapsule.OnInitialize reaches by the
    /// name GapHeightTextBox. The same-named class nested in TenonTubeMultipleGapHeigthSpinBox is
    /// private to that class.
    /// </summary>
    internal static class GapHeightTextBox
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
