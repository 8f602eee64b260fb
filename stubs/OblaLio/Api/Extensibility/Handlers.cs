// Stand-in for the OblaLio host (public API): what add-ins register with the application (options pages, selection handlers, property displays, sheet-metal form handlers, file handlers). Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;

namespace OblaLio.Api.V251.Extensibility
{
    public abstract class OptionsPage
    {
        public abstract Command Command { get; }
        public abstract Control CreateControl();
        public abstract void OnLoad(Control pageControl);
        public abstract void OnSave(Control pageControl);
    }

    // offers more selections when an object of type T is selected
    public abstract class SelectionHandler<T> where T : class, IDocObject
    {
        public abstract ICollection<SelectionResult> CreateSelectionResults(T selectedObject);
    }

    public abstract class FileOpenHandler
    {
        protected FileOpenHandler(string description, params string[] extensions) { Description = description; Extensions = extensions.ToList(); }
        public string Description { get; }
        public ICollection<string> Extensions { get; }
        public abstract void OpenFile(string path, Window targetWindow);
    }

    public abstract class FileSaveHandler
    {
        protected FileSaveHandler(string description, string extension) { Description = description; Extension = extension; }
        public string Description { get; }
        public string Extension { get; }
        public abstract void SaveFile(string path);
    }

    public class SheetMetalFormPreview
    {
        public SheetMetalFormPreview(string name, Profile profile) { Name = name; Profile = profile; }
        public string Name { get; }
        public Profile Profile { get; }
    }

    // makes a sheet-metal form: the host shows the preview's profile, the user places it on a face, the handler makes the form
    public abstract class SheetMetalFormHandler
    {
        public abstract SheetMetalFormPreview CreatePreview();
        public abstract SheetMetalForm CreateForm(DesignFace substrate, Profile profile);
    }

    // a property the host shows (under a category) for the selected object, when the display gives it a value
    public abstract class PropertyDisplay
    {
        protected PropertyDisplay(string category, string name) { Category = category; Name = name; }
        public string Category { get; }
        public string Name { get; }
        public abstract string GetValue(IDocObject obj);
    }
    public abstract class ReadOnlyPropertyDisplay : PropertyDisplay { protected ReadOnlyPropertyDisplay(string category, string name) : base(category, name) { } }
    public abstract class SimplePropertyDisplay : PropertyDisplay
    {
        protected SimplePropertyDisplay(string category, string name) : base(category, name) { }
        public abstract bool SetValue(IDocObject obj, string value);
    }
}

namespace OblaLio.Api.V251
{
    // the host application: what add-ins register, readable by the host's windows
    public static partial class Application
    {
        static readonly List<OptionsPage> optionsPages = new List<OptionsPage>();
        static readonly List<KeyValuePair<object, Func<IDocObject, ICollection<SelectionResult>>>> selectionHandlers = new List<KeyValuePair<object, Func<IDocObject, ICollection<SelectionResult>>>>();
        static readonly List<PropertyDisplay> propertyDisplays = new List<PropertyDisplay>();
        static readonly List<SheetMetalFormHandler> formHandlers = new List<SheetMetalFormHandler>();

        // the host's main window, owner of the add-ins' dialogs (none when the host runs without one)
        public static IWin32Window MainWindow { get; internal set; }

        public static event EventHandler<ContextMenuEventArgs> ContextMenuOpening;

        public static void AddOptionsPage(OptionsPage page) { Argument.ObjectIsNotNull("page", page); optionsPages.Add(page); }
        public static ICollection<OptionsPage> OptionsPages { get { return optionsPages.ToList(); } }

        public static void AddSelectionHandler<T>(SelectionHandler<T> handler) where T : class, IDocObject
        {
            Argument.ObjectIsNotNull("handler", handler);
            selectionHandlers.Add(new KeyValuePair<object, Func<IDocObject, ICollection<SelectionResult>>>(handler, o => o is T ? handler.CreateSelectionResults((T)o) : new SelectionResult[0]));
        }
        // what the handlers offer for a selected object
        internal static ICollection<SelectionResult> GetSelectionResults(IDocObject selected) { return selectionHandlers.SelectMany(h => h.Value(selected) ?? new SelectionResult[0]).ToList(); }

        public static void AddPropertyDisplay(PropertyDisplay display) { Argument.ObjectIsNotNull("display", display); propertyDisplays.Add(display); }
        public static ICollection<PropertyDisplay> PropertyDisplays { get { return propertyDisplays.ToList(); } }

        public static void AddSheetMetalFormHandler(SheetMetalFormHandler handler) { Argument.ObjectIsNotNull("handler", handler); formHandlers.Add(handler); }
        public static ICollection<SheetMetalFormHandler> SheetMetalFormHandlers { get { return formHandlers.ToList(); } }
    }
}

namespace OblaLio.Api.V251.Unsupported
{
    public static class JournalMethods
    {
        // the add-in asks to be loaded again when the journal is replayed
        public static void RecordAutoLoadAddIn(string name, string manifest) { Argument.ObjectIsNotNull("name", name); OblaLio.UserInterface.Journal.Record("AutoLoadAddIn", name, manifest); }
    }
}
