// Stand-in for the OblaLio host (user interface): the main window, built from an add-in's custom UI XML (ribbon, the active
// tool's options panel and guide, panels, options pages, the active document's tree; no viewport rendering). Not the real product.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using OblaLio.Api.V251.Extensibility;
using OblaLio.DocumentModel;
using KU = OblaLio.UserInterface;
using WF = System.Windows.Forms;

namespace OblaLio.Api.V251.Host
{
    public class MainWindow : WF.Form
    {
        // the controls bound to commands: those of the ribbon, and those of the active tool's panel
        readonly List<KeyValuePair<Command, WF.Control>> ribbonControls = new List<KeyValuePair<Command, WF.Control>>();
        readonly List<KeyValuePair<Command, WF.Control>> toolControls = new List<KeyValuePair<Command, WF.Control>>();
        readonly List<string> unknownCommands = new List<string>();
        readonly Dictionary<PanelTab, WF.Control> shownPanels = new Dictionary<PanelTab, WF.Control>();
        readonly WF.ToolStripMenuItem optionsMenu = new WF.ToolStripMenuItem("Options");
        readonly WF.TabControl ribbon = new WF.TabControl { Dock = WF.DockStyle.Top, Height = 235 };
        readonly WF.FlowLayoutPanel toolPanel = new WF.FlowLayoutPanel { Dock = WF.DockStyle.Right, Width = 240, FlowDirection = WF.FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        readonly WF.TreeView tree = new WF.TreeView { Dock = WF.DockStyle.Left, Width = 260 };
        readonly WF.Panel view = new WF.Panel { Dock = WF.DockStyle.Fill, BackColor = Color.White };
        readonly WF.Timer timer = new WF.Timer { Interval = 500 };
        Tool shownTool;
        ToolGuideLayout shownGuide;
        string shownTree;
        bool refreshing;

        public MainWindow(string customUI)
        {
            Argument.ObjectIsNotNull("customUI", customUI);
            Text = "OblaLio";
            ClientSize = new Size(1280, 800);
            XElement root = XDocument.Parse(customUI).Root;
            XNamespace ns = root.Name.Namespace;
            foreach (XElement tab in root.Descendants(ns + "tab"))
            {
                Command command = Find((string)tab.Attribute("command"));
                var page = new WF.TabPage((string)tab.Attribute("label") ?? (command != null ? command.Text : (string)tab.Attribute("id")));
                var groups = new WF.FlowLayoutPanel { Dock = WF.DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (XElement group in tab.Elements(ns + "group")) groups.Controls.Add(BuildGroup(group, ribbonControls));
                page.Controls.Add(groups);
                ribbon.TabPages.Add(page);
            }
            // a custom UI may also be a panel (as the tools' options are)
            foreach (XElement panel in root.Elements(ns + "panel"))
                foreach (XElement group in panel.Elements(ns + "group")) toolPanel.Controls.Add(BuildGroup(group, ribbonControls));

            optionsMenu.DropDownOpening += (s, e) => FillOptionsMenu();
            FillOptionsMenu();
            var menu = new WF.MenuStrip();
            menu.Items.Add(optionsMenu);
            MainMenuStrip = menu;
            Controls.Add(view);
            Controls.Add(tree);
            Controls.Add(toolPanel);
            Controls.Add(ribbon);
            Controls.Add(menu);

            Application.MainWindow = this;
            timer.Tick += (s, e) => RefreshState();
            timer.Start();
            RefreshState();
        }

        // the commands the custom UI names that no add-in created
        internal IList<string> UnknownCommands { get { return unknownCommands.AsReadOnly(); } }
        // the controls showing a command: the ribbon's, then the tool panel's
        internal IList<WF.Control> GetControls(string commandName)
        {
            return ribbonControls.Concat(toolControls).Where(p => p.Key.Name == commandName).Select(p => p.Value).ToList();
        }

        Command Find(string name)
        {
            if (name == null) return null;
            Command command = Command.GetCommand(name);
            if (command == null && !unknownCommands.Contains(name)) unknownCommands.Add(name);
            return command;
        }

        // a group box with the group's controls, each bound to its command
        WF.Control BuildGroup(XElement group, List<KeyValuePair<Command, WF.Control>> bound)
        {
            Command caption = Find((string)group.Attribute("command"));
            var box = new WF.GroupBox { Text = caption != null ? caption.Text : (string)group.Attribute("id"), AutoSize = true, AutoSizeMode = WF.AutoSizeMode.GrowAndShrink };
            var flow = new WF.FlowLayoutPanel { FlowDirection = WF.FlowDirection.TopDown, AutoSize = true, MaximumSize = new Size(0, 160), Location = new System.Drawing.Point(6, 18) };
            foreach (XElement element in group.Elements())
            {
                Command command = Find((string)element.Attribute("command"));
                WF.Control control = command == null ? null : BuildControl(element.Name.LocalName, command);
                if (control == null) continue;
                flow.Controls.Add(control);
                bound.Add(new KeyValuePair<Command, WF.Control>(command, control));
            }
            box.Controls.Add(flow);
            return box;
        }

        WF.Control BuildControl(string kind, Command command)
        {
            switch (kind)
            {
                case "button": return CommandButton(command);
                case "label": return new WF.Label { AutoSize = true, Margin = new WF.Padding(3, 6, 3, 0) };
                case "checkBox":
                    var check = new WF.CheckBox { AutoSize = true };
                    // the user's tick goes through the host's click, as a button's does; the box then shows the command's state
                    check.CheckedChanged += (s, e) =>
                    {
                        if (refreshing) return;
                        command.Click(check.RectangleToScreen(check.ClientRectangle), true);
                        RefreshState();
                    };
                    return check;
                case "textBox":
                    var text = new WF.TextBox { Width = 90 };
                    text.TextChanged += (s, e) => { if (!refreshing) command.Text = text.Text; };
                    return text;
                case "spinBox":
                    var spin = new WF.NumericUpDown { Width = 90, DecimalPlaces = 2, Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
                    spin.ValueChanged += (s, e) =>
                    {
                        var state = command.ControlState as SpinBoxState;
                        if (!refreshing && state != null) command.ControlState = SpinBoxState.Create((double)spin.Value, state.MinimumValue, state.MaximumValue);
                    };
                    return spin;
                default: return null;
            }
        }

        // a button runs its command through the host's click: only if the command is enabled once updated
        WF.Button CommandButton(Command command)
        {
            var button = new WF.Button { AutoSize = true, TextImageRelation = WF.TextImageRelation.ImageAboveText };
            button.Click += (s, e) =>
            {
                command.Click(button.RectangleToScreen(button.ClientRectangle));
                RefreshState();
            };
            return button;
        }

        // each command is brought up to date and its control shows its state; the tool panel, panels and tree follow
        internal void RefreshState()
        {
            refreshing = true;
            try
            {
                RefreshTool();
                foreach (var pair in ribbonControls.Concat(toolControls)) RefreshControl(pair.Key, pair.Value);
                RefreshPanels();
                RefreshTree();
            }
            finally { refreshing = false; }
        }

        static void RefreshControl(Command command, WF.Control control)
        {
            command.Update();
            control.Enabled = command.IsEnabled;
            var check = control as WF.CheckBox;
            var spin = control as WF.NumericUpDown;
            var state = command.ControlState as SpinBoxState;
            if (check != null) { check.Text = command.Text; check.Checked = command.IsChecked; }
            else if (spin != null && state != null)
            {
                spin.Minimum = Decimal(state.MinimumValue);
                spin.Maximum = Decimal(state.MaximumValue);
                spin.Value = Decimal(state.Value);
            }
            else if (control is WF.TextBox) { if (!control.Focused && control.Text != (command.Text ?? "")) control.Text = command.Text ?? ""; }
            else if (spin == null) control.Text = command.Text;
            var button = control as WF.Button;
            if (button != null && button.Image != command.Image) button.Image = command.Image;
        }

        static decimal Decimal(double value) { return (decimal)Math.Max(-1e12, Math.Min(1e12, value)); }

        // the active tool's options panel and guide buttons, rebuilt when the tool or its guide changes
        void RefreshTool()
        {
            Window window = Window.ActiveWindow;
            Tool tool = window == null ? null : window.ActiveTool;
            ToolGuideLayout guide = tool == null ? null : tool.GuideLayout;
            if (tool == shownTool && guide == shownGuide) return;
            shownTool = tool;
            shownGuide = guide;
            toolControls.Clear();
            foreach (WF.Control old in toolPanel.Controls.OfType<WF.Control>().Where(c => c.Tag == this).ToList()) old.Dispose();
            if (tool == null) return;
            var added = new List<WF.Control>();
            if (tool.OptionsXml != null)
            {
                XElement root = XDocument.Parse(tool.OptionsXml).Root;
                foreach (XElement group in root.Descendants(root.Name.Namespace + "group")) added.Add(BuildGroup(group, toolControls));
            }
            if (guide != null)
                foreach (Command command in guide.Buttons)
                {
                    WF.Button button = CommandButton(command);
                    toolControls.Add(new KeyValuePair<Command, WF.Control>(command, button));
                    added.Add(button);
                }
            foreach (WF.Control control in added) { control.Tag = this; toolPanel.Controls.Add(control); }
        }

        // the open panel tabs, their controls docked on their side
        void RefreshPanels()
        {
            ICollection<PanelTab> open = PanelTab.All;
            foreach (PanelTab closed in shownPanels.Keys.Except(open).ToList())
            {
                Controls.Remove(shownPanels[closed]);
                shownPanels.Remove(closed);
            }
            foreach (PanelTab tab in open.Where(t => !shownPanels.ContainsKey(t)))
            {
                tab.Control.Dock = (WF.DockStyle)Enum.Parse(typeof(WF.DockStyle), tab.Panel.ToString());
                Controls.Add(tab.Control);
                Controls.SetChildIndex(tab.Control, 0);
                view.BringToFront();
                shownPanels.Add(tab, tab.Control);
            }
        }

        // the active document's objects by name (faces, edges and points of bodies and curves are left out)
        void RefreshTree()
        {
            KU.InteractionWindow window = KU.InteractionWindow.ActiveWindow;
            DocNode document = window == null ? null : window.Document;
            var nodes = document == null ? new List<WF.TreeNode>() : Nodes(document);
            string shown = string.Join("\n", Flatten(nodes).Select(n => n.Level + n.Text));
            if (shown == shownTree) return;
            shownTree = shown;
            Text = document == null ? "OblaLio" : "OblaLio - " + (window.Document.Path ?? window.Document.MainPart.Name);
            tree.BeginUpdate();
            tree.Nodes.Clear();
            tree.Nodes.AddRange(nodes.ToArray());
            tree.ExpandAll();
            tree.EndUpdate();
        }

        static List<WF.TreeNode> Nodes(DocNode parent)
        {
            var nodes = new List<WF.TreeNode>();
            foreach (DocNode child in parent.Children)
            {
                if (child is DesignFaceNode || child is DesignEdgeNode || child is CurvePointNode) continue;
                string kind = child.GetType().Name.Replace("Node", "").Replace("Nominal", "Design");
                var note = child as NoteNode;
                string name = note != null ? note.Text : child.Name;
                var node = new WF.TreeNode(string.IsNullOrEmpty(name) ? kind : name + " (" + kind + ")");
                node.Nodes.AddRange(Nodes(child).ToArray());
                nodes.Add(node);
            }
            return nodes;
        }

        static IEnumerable<WF.TreeNode> Flatten(IEnumerable<WF.TreeNode> nodes)
        {
            return nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes.Cast<WF.TreeNode>())));
        }

        void FillOptionsMenu()
        {
            optionsMenu.DropDownItems.Clear();
            foreach (OptionsPage page in Application.OptionsPages)
            {
                OptionsPage p = page;
                optionsMenu.DropDownItems.Add(p.Command.Text, null, (s, e) => ShowOptionsPage(p));
            }
        }

        // the options dialog: the page's control loaded from its settings, saved on OK
        bool ShowOptionsPage(OptionsPage page)
        {
            using (var dialog = new WF.Form { Text = page.Command.Text, FormBorderStyle = WF.FormBorderStyle.FixedDialog, StartPosition = WF.FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                WF.Control control = page.CreateControl();
                Size size = control.Size;
                control.Dock = WF.DockStyle.Fill;
                var ok = new WF.Button { Text = "OK", DialogResult = WF.DialogResult.OK };
                var cancel = new WF.Button { Text = "Annuler", DialogResult = WF.DialogResult.Cancel };
                var buttons = new WF.FlowLayoutPanel { Dock = WF.DockStyle.Bottom, FlowDirection = WF.FlowDirection.RightToLeft, Height = 36 };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                dialog.Controls.Add(control);
                dialog.Controls.Add(buttons);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                dialog.ClientSize = new Size(Math.Max(size.Width, 320), size.Height + buttons.Height);
                page.OnLoad(control);
                if (dialog.ShowDialog(this) != WF.DialogResult.OK) return false;
                page.OnSave(control);
                return true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
                foreach (WF.Control panel in shownPanels.Values) Controls.Remove(panel);
                if (Application.MainWindow == this) Application.MainWindow = null;
            }
            base.Dispose(disposing);
        }
    }
}
