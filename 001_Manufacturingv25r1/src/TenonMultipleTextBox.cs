/*
 * Five holders that each create a text-box command and give it a default text: gap length "0.2",
 * gap width "0.2", gap height "0", height "10" and corner hole diameter "2". The values are kept
 * as strings; nothing here parses them, so any reader of Command.Text has to convert the text
 * itself. Each Command property looks up the command by the same name that Initialize used.
 */
namespace OblaLio.Api.V251.Examples
{
    #region TenonMultipleGapLengthTextBox
    internal static class TenonMultipleGapLengthTextBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonMultipleGapLengthTextBox";
        /// <summary>
        /// Default text written once, when the command is created.
        /// </summary>
        private const string commandText = "0.2";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // Only the text is set; no control state is attached, unlike the spin box holders.
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region TenonMultipleGapWidthTextBox
    internal static class TenonMultipleGapWidthTextBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonMultipleGapWidthTextBox";
        private const string commandText = "0.2";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region TenonMultipleGapHeigthTextBox
    internal static class TenonMultipleGapHeigthTextBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonMultipleGapHeigthTextBox";
        /// <summary>
        /// The gap height starts at zero, while both other gaps start at 0.2.
        /// </summary>
        private const string commandText = "0";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region TenonMultipleHeightTextBox
    internal static class TenonMultipleHeightTextBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonMultipleHeightTextBox";
        private const string commandText = "10";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region TenonMultipleHoleDiameterCornerTextBox
    internal static class TenonMultipleHoleDiameterCornerTextBox
    {
        private const string commandName = "Manufacturing_v25r1.TenonMultipleHoleDiameterCornerTextBox";
        private const string commandText = "2";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion
}
