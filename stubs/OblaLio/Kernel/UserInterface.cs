// Stand-in for the OblaLio host (kernel): user-interface state (commands and their controls, the journal, what a window shows and has selected). Not the real product.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OblaLio.DocumentModel;
using OblaLio.Geometry;

namespace OblaLio.UICommands
{
    // the value and range of a spin box control
    public sealed class SpinBoxControlState
    {
        public SpinBoxControlState(double value, double minimum, double maximum) { Value = value; Minimum = minimum; Maximum = maximum; }
        public double Value { get; }
        public double Minimum { get; }
        public double Maximum { get; }
        public override bool Equals(object obj) { var o = obj as SpinBoxControlState; return o != null && o.Value == Value && o.Minimum == Minimum && o.Maximum == Maximum; }
        public override int GetHashCode() { return Value.GetHashCode() ^ Minimum.GetHashCode() * 7 ^ Maximum.GetHashCode() * 13; }
    }

    public class UICommandExecutingEventArgs : EventArgs
    {
        public UICommandExecutingEventArgs(string data, Rectangle buttonRect) { Data = data; ButtonRect = buttonRect; }
        public string Data { get; set; }
        public Rectangle ButtonRect { get; }
    }

    // a named command of the host: what its button or control shows, and who runs it
    public partial class UICommand
    {
        static readonly Dictionary<string, UICommand> commands = new Dictionary<string, UICommand>();
        string text;
        object controlState;

        // the host's own commands that add-ins run by name
        static UICommand()
        {
            var save = commands["Save"] = new UICommand("Save") { Text = "Save" };
            save.Executing += (s, e) => SaveActiveDocument();
        }
        // saves the active window's document where it was saved, or where the user chooses
        static void SaveActiveDocument()
        {
            var window = UserInterface.InteractionWindow.ActiveWindow;
            if (window == null) return;
            string path = window.Document.Path;
            if (path == null)
                using (var dialog = new System.Windows.Forms.SaveFileDialog { Filter = "OblaLio documents (*.scdoc)|*.scdoc" })
                {
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                    path = dialog.FileName;
                }
            window.Document.Save(path);
        }

        public static UICommand Create(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (commands.ContainsKey(name)) throw new InvalidOperationException("A command named '" + name + "' already exists.");
            return commands[name] = new UICommand(name);
        }
        public static UICommand Find(string name) { UICommand c; return name != null && commands.TryGetValue(name, out c) ? c : null; }
        public static ICollection<UICommand> All { get { return commands.Values.ToList(); } }

        public string Text { get { return text; } set { if (text == value) return; text = value; RaiseTextChanged(); } }
        public string Hint { get; set; }
        public Image Image { get; set; }
        public Image HintImage { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsChecked { get; set; }
        public object ControlState { get { return controlState; } set { if (Equals(controlState, value)) return; controlState = value; RaiseTextChanged(); } }

        public event EventHandler Updating;
        public event EventHandler<UICommandExecutingEventArgs> Executing;
        public event EventHandler TextChanged;

        void RaiseTextChanged() { if (TextChanged != null) TextChanged(this, EventArgs.Empty); }

        // asks the owner to bring the state up to date (enabled, checked...)
        public void Update() { if (Updating != null) Updating(this, EventArgs.Empty); }

        // runs the command as one command of the session; what it leaves in its data goes to the journal
        public void Execute(string data, Rectangle buttonRect)
        {
            var args = new UICommandExecutingEventArgs(data, buttonRect);
            UserInterface.Session.Current.ExecuteCommand(Name, () => { if (Executing != null) Executing(this, args); });
            UserInterface.Journal.Record("Command", Name, args.Data);
        }
    }
}

namespace OblaLio.UserInterface
{
    // the host's journal: what was run, for replay
    public static class Journal
    {
        static readonly List<string> entries = new List<string>();
        public static IList<string> Entries { get { return entries.AsReadOnly(); } }
        public static void Record(string kind, string name, string data) { entries.Add(data == null ? kind + " " + name : kind + " " + name + " " + data); }
    }

    public enum InteractionModes { Solid, Sketch, Section, Geometry, Contextual }

    // what a window has selected (with the picked points) and how it shows its document
    public partial class InteractionWindow
    {
        readonly List<IEvaluation> selection = new List<IEvaluation>();
        readonly Dictionary<IEvaluation, Point3D> picks = new Dictionary<IEvaluation, Point3D>();

        public IList<IEvaluation> Selection { get { selection.RemoveAll(s => s is DocNode && ((DocNode)s).IsDeleted); return selection.AsReadOnly(); } }
        public void SetSelection(IEnumerable<IEvaluation> objects)
        {
            selection.Clear();
            picks.Clear();
            if (objects != null) foreach (var o in objects) if (o != null && !selection.Contains(o)) selection.Add(o);
        }
        // a pick by the user: the tool in use may turn it into another object (or refuse it)
        public void Pick(IEvaluation obj, Point3D? point, bool add)
        {
            if (SelectionFilter != null) obj = SelectionFilter(obj);
            if (!add) SetSelection(null);
            if (obj == null) return;
            if (!selection.Contains(obj)) selection.Add(obj);
            if (point.HasValue) picks[obj] = point.Value; else picks.Remove(obj);
        }
        public Point3D? GetPickPoint(IEvaluation obj) { Point3D p; return obj != null && picks.TryGetValue(obj, out p) ? p : (Point3D?)null; }

        public Func<IEvaluation, IEvaluation> SelectionFilter { get; set; }
        public object ActiveTool { get; set; }
        public InteractionModes Mode { get; set; }
        public Numeric.DocumentUnits Units { get; } = Properties.UserSettings.Default.DefaultUnits.CreateLocalCopy();

        // the view: looking down the frame's Z axis at a square of side ViewSize centred on the frame's origin
        public Frame ViewFrame { get; set; } = Frame.World;
        public double ViewSize { get; set; } = 1;
    }
}
