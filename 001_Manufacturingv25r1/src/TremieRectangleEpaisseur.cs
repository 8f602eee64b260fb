/*
 * Creates a named command whose text is set to "2" and exposes it by name; unlike the spin-box
 * classes it has no range or integer Value.
 */
namespace OblaLio.Api.V251.Examples
{
    internal static class TremieRectangleEpaisseur
    {
        private const string commandName = "Manufacturing_v25r1.TremieRectangleEpaisseur";
        private const string commandText = "2";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = commandText;
        }
        public static Command Command
        {
            get
            {
                return Command.GetCommand(commandName);
            }
        }
    }
}
