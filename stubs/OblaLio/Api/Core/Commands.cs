// Stand-in for the OblaLio host (public API): commands (text, hint, images, enabled and checked state, control state, events) wrapping the kernel's. Not the real product.
using System;
using System.Drawing;
using KC = OblaLio.UICommands;

namespace OblaLio.Api.V251
{
    public class CommandTextChangedEventArgs : EventArgs { }

    public class CommandExecutingEventArgs : EventArgs
    {
        internal CommandExecutingEventArgs(ExecutionContext context, Rectangle buttonRect) { Context = context; ButtonRect = buttonRect; }
        public ExecutionContext Context { get; }
        public Rectangle ButtonRect { get; }
    }

    // what a command runs with: its data is kept in the journal, so that a replay runs it the same way
    public class ExecutionContext
    {
        readonly KC.UICommandExecutingEventArgs args;
        internal ExecutionContext(KC.UICommandExecutingEventArgs args) { this.args = args; }
        public string Data { get { return args.Data; } set { args.Data = value; } }
    }

    // the state of the control a command shows instead of a button
    public abstract class ControlState
    {
        internal abstract object Subject { get; }
        internal static ControlState Wrap(object state)
        {
            var spin = state as KC.SpinBoxControlState;
            return spin == null ? null : new SpinBoxState(spin);
        }
    }

    public sealed class SpinBoxState : ControlState
    {
        readonly KC.SpinBoxControlState state;
        internal SpinBoxState(KC.SpinBoxControlState state) { this.state = state; }
        internal override object Subject { get { return state; } }
        public static SpinBoxState Create(double value, double minimumValue, double maximumValue)
        {
            if (minimumValue > maximumValue) throw new ArgumentException("The minimum is above the maximum.", "minimumValue");
            return new SpinBoxState(new KC.SpinBoxControlState(Math.Max(minimumValue, Math.Min(maximumValue, value)), minimumValue, maximumValue));
        }
        public double Value { get { return state.Value; } }
        public double MinimumValue { get { return state.Minimum; } }
        public double MaximumValue { get { return state.Maximum; } }
    }

    public sealed class Command
    {
        Command(KC.UICommand c)
        {
            Subject = c;
            c.Updating += (s, e) => { if (Updating != null) Updating(this, EventArgs.Empty); };
            c.Executing += (s, e) => { if (Executing != null) Executing(this, new CommandExecutingEventArgs(new ExecutionContext(e), e.ButtonRect)); };
            c.TextChanged += (s, e) => { if (TextChanged != null) TextChanged(this, new CommandTextChangedEventArgs()); };
        }
        internal KC.UICommand Subject { get; }

        // a command name is created once
        public static Command Create(string name) { Argument.ObjectIsNotNull("name", name); return Wrap(KC.UICommand.Create(name)); }
        public static Command GetCommand(string name) { return Wrap(KC.UICommand.Find(name)); }
        public static void Execute(string name)
        {
            Command command = GetCommand(name);
            if (command == null) throw new ArgumentException("There is no command named '" + name + "'.", "name");
            command.Execute();
        }

        public string Name { get { return Subject.Name; } }
        public string Text { get { return Subject.Text; } set { Subject.Text = value; } }
        public string Hint { get { return Subject.Hint; } set { Subject.Hint = value; } }
        public Image Image { get { return Subject.Image; } set { Subject.Image = value; } }
        public Image HintImage { get { return Subject.HintImage; } set { Subject.HintImage = value; } }
        public bool IsEnabled { get { return Subject.IsEnabled; } set { Subject.IsEnabled = value; } }
        public bool IsChecked { get { return Subject.IsChecked; } set { Subject.IsChecked = value; } }
        public ControlState ControlState { get { return ControlState.Wrap(Subject.ControlState); } set { Subject.ControlState = value == null ? null : value.Subject; } }

        public event EventHandler Updating;
        public event EventHandler<CommandExecutingEventArgs> Executing;
        public event EventHandler<CommandTextChangedEventArgs> TextChanged;

        // the scripted path: runs the command at once, whatever its enabled state
        public void Execute() { Subject.Execute(null, Rectangle.Empty); }

        // the host replays a journaled run of the command with the data it left
        internal void Replay(string data) { Subject.Execute(data, Rectangle.Empty); }
        // the host asks the command to bring its state up to date before showing it
        internal void Update() { Subject.Update(); }
        // a click on the command's button: it runs only if it is enabled once brought up to date; on a check box (toggles),
        // its state toggles just before it runs
        internal bool Click(Rectangle buttonRect, bool toggles = false)
        {
            Update();
            if (!IsEnabled) return false;
            if (toggles) IsChecked = !IsChecked;
            Subject.Execute(null, buttonRect);
            return true;
        }

        internal static Command Wrap(KC.UICommand c) { return c == null ? null : WrapperCache.Get(c, typeof(Command), () => new Command(c)); }
        internal static KC.UICommand Unwrap(string argName, Command command) { Argument.ObjectIsNotNull(argName, command); return command.Subject; }
    }
}
