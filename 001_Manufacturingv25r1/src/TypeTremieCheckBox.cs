namespace OblaLio.Api.V251.Examples
{
    // The two check buttons of the hopper type are the label commands of the array (MAIN):
    // Intérieure = the dimensions given are the inner ones, Extérieure = the outer ones.
    internal static class TypeTremieIntCheckBox
    {
        /// <summary>
        /// Each access looks the command up by this name.
        /// </summary>
        private const string commandName = "Manufacturing_v25r1.TypeTremieInt";

        public static Command Command
        {
            get
            {
                return Command.GetCommand(commandName);
            }
        }
    }

    /// <summary>
    /// Read together with the Intérieure command by TypeExterieure.
    /// </summary>
    internal static class TypeTremieExtCheckBox
    {
        private const string commandName = "Manufacturing_v25r1.TypeTremieExt";

        public static Command Command
        {
            get
            {
                return Command.GetCommand(commandName);
            }
        }
    }
}
