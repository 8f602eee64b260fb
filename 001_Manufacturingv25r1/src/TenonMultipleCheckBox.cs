/*
 * Two static holders that create a command by name in Initialize and return the same command
 * through the Command property. Nothing else is set on them here, and the Command property looks
 * the command up by name on each access.
 */
namespace OblaLio.Api.V251.Examples
{
    #region HoleDiameterCornerCheckBox
    /// <summary>
    /// Holder for the hole-diameter-corner command, created with default state.
    /// </summary>
    internal static class HoleDiameterCornerCheckBox
    {
        private const string commandName = "Manufacturing_v25r1.HoleDiameterCornerCheck";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region CheckBoxHeight
    /// <summary>
    /// Holder for the height command, created with default state.
    /// </summary>
    internal static class CheckBoxHeight
    {
        private const string commandName = "Manufacturing_v25r1.HeightCheck";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion
}
