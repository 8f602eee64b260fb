// Stand-in for the OblaLio host (public API): add-in extensibility (command capsules, tools and tool guides, the add-in interfaces). Not the real product.
using System.Collections.Generic;
using System.Drawing;
using OblaLio.Api.V251.Geometry;

namespace OblaLio.Api.V251.Extensibility
{
    public interface IExtensibility
    {
        bool Connect();
        void Disconnect();
    }
    public interface ICommandExtensibility { void Initialize(); }
    public interface IRibbonExtensibility { string GetCustomUI(); }

    public abstract partial class AddIn
    {
        // runs Windows Forms code on the host's user-interface thread (the stand-in has one thread)
        public static void ExecuteWindowsFormsCode(Task task) { Argument.ObjectIsNotNull("task", task); task(); }
    }

    // creates a command and ties its update and execution to the capsule's methods
    public class CommandCapsule
    {
        readonly string commandName, displayName, hintText;
        readonly Image image;

        public CommandCapsule(string commandName, string displayName) : this(commandName, displayName, null, null) { }
        public CommandCapsule(string commandName, string displayName, Image image, string hintText)
        {
            Argument.ObjectIsNotNull("commandName", commandName);
            this.commandName = commandName;
            this.displayName = displayName;
            this.image = image;
            this.hintText = hintText;
        }

        public void Initialize()
        {
            Command command = Command.Create(commandName);
            command.Text = displayName;
            command.Hint = hintText;
            command.Image = image;
            command.Updating += (s, e) => OnUpdate(command);
            command.Executing += (s, e) => OnExecute(command, e.Context, e.ButtonRect);
            OnInitialize(command);
        }

        protected virtual void OnInitialize(Command command) { }
        protected virtual void OnUpdate(Command command) { }
        protected virtual void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect) { }
    }

    // the buttons a tool shows beside the cursor
    public class ToolGuideLayout
    {
        readonly List<Command> buttons = new List<Command>();
        public void AddButton(Command command) { Argument.ObjectIsNotNull("command", command); buttons.Add(command); }
        internal IList<Command> Buttons { get { return buttons.AsReadOnly(); } }
    }

    // an interactive tool of a window: the host initialises and enables it, passes it the user's clicks and drags and lets it adjust what is picked
    public abstract class Tool
    {
        protected Tool(InteractionMode mode) { Mode = mode; }
        internal InteractionMode Mode { get; }
        public virtual string OptionsXml { get { return null; } }
        protected virtual void OnInitialize() { }
        protected virtual void OnEnable(bool enable) { }
        protected virtual bool OnClickEvent(System.Drawing.Point cursorPos, Line cursorRay) { return false; }
        protected virtual bool OnDragEvent(System.Drawing.Point cursorPos, Line cursorRay) { return false; }
        protected virtual IDocObject AdjustSelection(IDocObject docObject) { return docObject; }
        protected void SetToolGuideLayout(ToolGuideLayout layout) { GuideLayout = layout; }
        protected Display.Graphic Rendering { get; set; }
        protected string StatusText { get; set; }

        internal ToolGuideLayout GuideLayout { get; private set; }
        internal string Status { get { return StatusText; } }
        internal void Initialize() { OnInitialize(); }
        internal void Enable(bool enable) { OnEnable(enable); }
        internal IDocObject Adjust(IDocObject docObject) { return AdjustSelection(docObject); }
    }
}

namespace OblaLio.Api.V251.Display
{
    // what a tool draws in the window
    public class Graphic { internal Graphic() { } }
}

namespace OblaLio.Api.V251.Extensibility.Implementation { internal static class ImplementationNamespaceAnchor { } }
namespace OblaLio.Api.V251.Bas { internal static class BasNamespaceAnchor { } }
namespace OblaLio.Api.V251.Common { internal static class CommonNamespaceAnchor { } }
namespace OblaLio.Api.V251.Scripting { internal static class ScriptingNamespaceAnchor { } }
namespace OblaLio.Api.V251.Collections
{
    // names the add-in imports with 'using' aliases without using them
    public struct Range { }
}
