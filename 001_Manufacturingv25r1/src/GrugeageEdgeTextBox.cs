/*
 * Three static wrappers for the edge grooving option text boxes: the gap, the sphere diameter and
 * the tolerance. Initialize creates each named command with its starting text ("1", "2" and
 * "0.1"), and Command fetches it again by name on every access.
 */
namespace OblaLio.Api.V251.Examples
{
    #region GrugeageEdgeGapTextBox
    internal static class GrugeageEdgeGapTextBox
    {
        private const string commandName = "Manufacturing_v25r1.GrugeageEdgeGapTextBox";
        /// <summary>
        /// The default is kept as text, not as a number, so whoever reads the option has to parse
        /// it.
        /// </summary>
        private const string commandText = "1";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            // The text is set only at creation; later edits replace it in the command.
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region GrugeageEdgeDiametreSphereTextBox
    internal static class GrugeageEdgeDiametreSphereTextBox
    {
        private const string commandName = "Manufacturing_v25r1.GrugeageEdgeDiametreSphereTextBox";
        private const string commandText = "2";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region GrugeageEdgeTolTextBox
    internal static class GrugeageEdgeTolTextBox
    {
        private const string commandName = "Manufacturing_v25r1.GrugeageEdgeTolTextBox";
        private const string commandText = "0.1";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion
}
