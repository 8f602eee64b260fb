// Stand-in for the OblaLio host (public API): windows (interaction context and selection, units, tools, view, export), panels and the context menu. Not the real product.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.DocumentModel;
using KN = OblaLio.Numeric;
using KU = OblaLio.UserInterface;

namespace OblaLio.Api.V251
{
    public enum InteractionMode { Solid, Sketch, Section, Geometry, Contextual }
    public enum WindowExportFormat { Bmp, Jpeg, Png, Tiff, Gif, Dwg, Dxf }
    public enum Panel { Left, Right, Top, Bottom }

    public partial class Window
    {
        public InteractionContext ActiveContext { get { return WrapperCache.Get(Subject, typeof(InteractionContext), () => new InteractionContext(Subject)); } }
        public Units Units { get { return Units.Wrap(Subject.Units); } }
        public InteractionMode InteractionMode { get { return (InteractionMode)Subject.Mode; } set { Subject.Mode = (KU.InteractionModes)value; } }
        public Tool ActiveTool { get { return Subject.ActiveTool as Tool; } }

        // the previous tool is disabled; the new one takes the window's mode and selection filter, is initialised and enabled
        public void SetTool(Tool tool)
        {
            Tool previous = ActiveTool;
            if (previous != null) previous.Enable(false);
            Subject.ActiveTool = tool;
            Subject.SelectionFilter = null;
            if (tool == null) return;
            InteractionMode = tool.Mode;
            Subject.SelectionFilter = subject =>
            {
                IDocObject adjusted = tool.Adjust(DocObject.Wrap(subject));
                return adjusted == null ? null : DocObject.Unwrap("docObject", (DocObject)adjusted);
            };
            tool.Initialize();
            tool.Enable(true);
        }

        // looks down the frame's Z axis; scale is the model length the view spans
        public void SetProjection(Frame frame, double scale)
        {
            Argument.ObjectIsNotNull("frame", frame);
            Argument.LengthIsPositive("scale", scale);
            Subject.ViewFrame = frame.Subject;
            Subject.ViewSize = scale;
        }

        // centres the view on what it shows and makes it span all of it
        public void ZoomExtents() { KU.WindowExport.ZoomExtents(Subject); }

        // writes the view to a file: DXF (and DWG, written as DXF text) with the shown edges and curves, or a wire-frame image;
        // the file takes the format's extension, whatever the path given ends with
        public void Export(WindowExportFormat format, string path)
        {
            Argument.PathIsValid("path", path);
            string[] extensions = { ".bmp", ".jpg", ".png", ".tif", ".gif", ".dwg", ".dxf" };
            path = System.IO.Path.ChangeExtension(path, extensions[(int)format]);
            if (format == WindowExportFormat.Dxf || format == WindowExportFormat.Dwg) KU.WindowExport.WriteDxf(Subject, path);
            else KU.WindowExport.WriteImage(Subject, path, (int)format);
        }
    }

    public class InteractionContext
    {
        readonly KU.InteractionWindow window;
        internal InteractionContext(KU.InteractionWindow window) { this.window = window; }

        public ICollection<IDocObject> Selection
        {
            get { return window.Selection.Select(s => (IDocObject)DocObject.Wrap(s)).ToList(); }
            set { window.SetSelection(value == null ? null : value.Select(o => DocObject.Unwrap("value", (DocObject)o))); }
        }
        public IDocObject SingleSelection { get { var s = window.Selection; return s.Count == 1 ? DocObject.Wrap(s[0]) : null; } }
        public ICollection<T> GetSelection<T>() where T : class, IDocObject { return Selection.OfType<T>().ToList(); }
        // where the user picked the object, or null when it was selected otherwise
        public Point? GetSelectionPoint(IDocObject docObject)
        {
            var o = docObject as DocObject;
            var p = o == null ? null : window.GetPickPoint(o.RawSubject);
            return p.HasValue ? Point.Wrap(p.Value) : (Point?)null;
        }
        public IPart ActivePart { get { return (IPart)DocObject.Wrap(window.Document.MainPart); } }

        // the host's pick: the user clicks an object at a point (the active tool may adjust what is picked)
        internal void Pick(IDocObject docObject, Point? point, bool add)
        {
            window.Pick(DocObject.Unwrap("docObject", (DocObject)docObject), point.HasValue ? Point.Unwrap("point", point.Value) : (OblaLio.Geometry.Point3D?)null, add);
        }
    }

    public partial class Units
    {
        internal static Units Wrap(KN.DocumentUnits units) { return WrapperCache.Get(units, typeof(Units), () => new Units(units)); }
        public Unit Length { get { return new Unit(Subject, 1); } }
        public Unit Area { get { return new Unit(Subject, 2); } }
    }

    // lengths (power 1) or areas (power 2) in the document's unit (the model works in metres)
    public class Unit
    {
        static readonly string[] symbols = { "m", "cm", "mm", "µm", "in", "ft" };
        static readonly double[] perMetre = { 1, 100, 1000, 1e6, 1 / 0.0254, 1 / 0.3048 };
        readonly KN.DocumentUnits units;
        readonly int power;
        internal Unit(KN.DocumentUnits units, int power) { this.units = units; this.power = power; }
        int Kind { get { return (int)units.LengthProperties.Type; } }
        public string Symbol { get { return symbols[Kind] + (power == 2 ? "²" : ""); } }
        public string Format(double value) { return Math.Round(value * Math.Pow(perMetre[Kind], power), 6).ToString(CultureInfo.InvariantCulture) + " " + Symbol; }
        // a number in the document's unit, or followed by a unit symbol; a comma may be the decimal mark
        public bool TryParse(string text, out double value)
        {
            value = 0;
            if (text == null) return false;
            string t = text.Trim().Replace(',', '.');
            int kind = Kind;
            for (int i = 0; i < symbols.Length; i++)
                if (t.EndsWith(symbols[i], StringComparison.Ordinal) && (i != 0 || !t.EndsWith("mm") && !t.EndsWith("cm") && !t.EndsWith("µm")))
                {
                    kind = i;
                    t = t.Substring(0, t.Length - symbols[i].Length).TrimEnd();
                    break;
                }
            double number;
            if (!double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return false;
            value = number / Math.Pow(perMetre[kind], power);
            return true;
        }
        internal static double PerMetre(KN.DocumentUnits units) { return perMetre[(int)units.LengthProperties.Type]; }
    }

    // a panel tab showing an add-in's control beside the windows, kept by the application for its command
    public class PanelTab
    {
        static readonly List<PanelTab> tabs = new List<PanelTab>();
        PanelTab(Command command, System.Windows.Forms.Control control, Panel panel) { Command = command; Control = control; Panel = panel; }
        public static ICollection<PanelTab> GetTabs(Command command) { return tabs.Where(t => t.Command == command).ToList(); }
        public static PanelTab Create(Command command, System.Windows.Forms.Control control, Panel panel)
        {
            Argument.ObjectIsNotNull("command", command);
            Argument.ObjectIsNotNull("control", control);
            var tab = new PanelTab(command, control, panel);
            tabs.Add(tab);
            return tab;
        }
        internal static ICollection<PanelTab> All { get { return tabs.ToList(); } }
        public Command Command { get; }
        public System.Windows.Forms.Control Control { get; }
        public Panel Panel { get; }
        public bool IsClosed { get { return !tabs.Contains(this); } }
        public void Close() { tabs.Remove(this); }
    }

    // the host's context menu
    public class ContextMenu { }

    public class ContextMenuEventArgs : EventArgs
    {
        public ContextMenu ContextMenu { get; }
    }
}
