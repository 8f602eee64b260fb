// Stand-in for the OblaLio host (public API): the script environment that runs host scripts for add-ins. Not the real product.
using OblaLio.UserInterface;

namespace OblaLio.Api.V251
{
    public class ScriptEnvironment
    {
        static ScriptEnvironment environment;
        readonly ScriptEnvironmentData subject;
        ScriptEnvironment(ScriptEnvironmentData subject) { this.subject = subject; }
        public static ScriptEnvironment GetOrCreate(bool visible)
        {
            return environment ?? (environment = new ScriptEnvironment((ScriptEnvironmentData)Session.Current.ScriptingContext.ActiveEnvironment));
        }
        // runs a script on the active window's document; true when it ran and did its work
        public bool RunCommand(string command) { return HostScripts.Run(InteractionWindow.ActiveWindow, command, subject); }
    }
}
