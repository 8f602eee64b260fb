/*
 * Provides a panel that cuts a metric thread into a drilled hole, picked by its circular edge.
 * Three combo boxes cascade: the standard list fills the size list, and each size fills the
 * size-by-pitch list, all through SelectedIndexChanged handlers. The Update button reads the
 * picked edge's radius and its cylindrical face to preselect a size and write the thread length in
 * millimetres. The Insert button works inside one write task. For each picked edge it builds an
 * annular body and a helical swept triangle, unites the first with a copy of the owning body,
 * subtracts the second, and replaces the body with the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using System.Windows.Forms;
using OblaLio.Api.V251.Modeler;
using OblaLio.AddInLibrary;
using OblaLio.Api.V251.Examples.Properties;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Hosts the tapping controls. InitializeComponent creates the layout and attaches every
    /// handler below, so the constructor has to call it before any handler can run.
    /// </summary>
    public class TaraudageControl : UserControl
    {
        /// <summary>
        /// Raises btnInsert_Click, which performs the cut on the current selection.
        /// </summary>
        private Button btnTapInsert;

        /// <summary>
        /// Thread standard. TapControl_Load binds it to the single entry ISO, and the cascade
        /// handlers and the Insert check all test for that text.
        /// </summary>
        private ComboBox comboBoxTap1;
        /// <summary>
        /// Nominal size such as M8. btnInsert_Click parses its number for the diameter check, and
        /// btnUpdate_Click_1 writes it from the hole radius.
        /// </summary>
        private ComboBox comboBoxTap2;
        private Button btnUpdateTap;
        /// <summary>
        /// Size-by-pitch text such as M8x1.25. btnInsert_Click parses the pitch after the x and
        /// picks its dimension row by exact text match.
        /// </summary>
        private ComboBox comboBoxTap3;
        /// <summary>
        /// Toggles whether textBox1 can be edited, through checkBox1_CheckedChanged.
        /// </summary>
        private CheckBox checkBoxTotalLength;
        /// <summary>
        /// Thread length in millimetres. btnInsert_Click parses it with the current culture and
        /// multiplies it by 0.001; btnUpdate_Click_1 fills it from the hole's cylinder.
        /// </summary>
        private TextBox textBox1;
        private Label label1;
        private TextBox textBox2;
        private Label label2;
        private CheckBox checkBoxAddTap;

        /// <summary>
        /// Builds the child controls and hooks their events. The combo contents are not set here;
        /// they come from the Load handler.
        /// </summary>
        public TaraudageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the Load event. It replaces the designer label texts with resource strings and
        /// binds comboBoxTap1 to the single entry ISO, which is where the size cascade starts.
        /// </summary>
        private void TapControl_Load(object sender, EventArgs e)
        {
            this.label1.Text = OblaLio.Api.V251.Examples.Properties.Resources.LengthText;
            this.checkBoxTotalLength.Text = OblaLio.Api.V251.Examples.Properties.Resources.TotalLengthText;

            string[] data = { "ISO" };
            comboBoxTap1.DataSource = data;
        }

        #region Event handler methods
        /// <summary>
        /// Fills the size list only when the standard reads ISO; any other text leaves comboBoxTap2
        /// as it was. The sizes run from M3 to M100, and each needs a matching branch in
        /// comboBoxTap2_SelectedIndexChanged to get a pitch entry.
        /// </summary>
        private void comboBoxTap1_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (comboBoxTap1.Text == "ISO")
            {
                string[] data = { "M3", "M3.5", "M4", "M4.5", "M5", "M5.5", "M6", "M7", "M8", "M10", "M12", "M14", "M16", "M18", "M20", "M24", "M30", "M40", "M50", "M60", "M70", "M80", "M90", "M100" };
                comboBoxTap2.DataSource = data;
            }
        }

        /// <summary>
        /// Maps the chosen size to the one size-by-pitch string offered for it, for example M8 to
        /// M8x1.25. Each branch is a separate if on exact text, so at most one matches. A size with
        /// no branch leaves comboBoxTap3's previous list in place. These strings must match the
        /// rows in btnInsert_Click character for character, because that table is also selected by
        /// exact text.
        /// </summary>
        private void comboBoxTap2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxTap1.Text == "ISO")
            {
                if (comboBoxTap2.Text == "M3")
                {
                    string[] data = { "M3x0.5" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M3.5")
                {
                    string[] data = { "M3.5x0.6" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M4")
                {
                    string[] data = { "M4x0.7" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M4.5")
                {
                    string[] data = { "M4.5x0.75" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M5")
                {
                    string[] data = { "M5x0.8" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M5.5")
                {
                    string[] data = { "M5.5x0.8" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M6")
                {
                    string[] data = { "M6x1" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M7")
                {
                    string[] data = { "M7x1" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M8")
                {
                    string[] data = { "M8x1.25" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M10")
                {
                    string[] data = { "M10x1.5" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M12")
                {
                    string[] data = { "M12x1.75" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M14")
                {
                    string[] data = { "M14x2" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M16")
                {
                    string[] data = { "M16x2" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M18")
                {
                    string[] data = { "M18x2.5" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M20")
                {
                    string[] data = { "M20x2.5" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M24")
                {
                    string[] data = { "M24x3" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M30")
                {
                    string[] data = { "M30x3.5" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M40")
                {
                    string[] data = { "M40x3.5" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M50")
                {
                    string[] data = { "M50x4" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M60")
                {
                    string[] data = { "M60x5.5" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M70")
                {
                    string[] data = { "M70x6" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M80")
                {
                    string[] data = { "M80x6" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M90")
                {
                    string[] data = { "M90x6" };
                    comboBoxTap3.DataSource = data;
                }

                if (comboBoxTap2.Text == "M100")
                {
                    string[] data = { "M100x6" };
                    comboBoxTap3.DataSource = data;
                }
            }
        }
        #endregion
        /// <summary>
        /// Cuts a thread into each selected circular hole edge. All work runs inside a WriteBlock
        /// task, and a return anywhere in the delegate ends the whole task, so edges after a
        /// refused one are not processed. Lengths are kept in metres; user values given in
        /// millimetres are scaled by 0.001 before use.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            #region Local Variables
            Document document = Window.ActiveWindow.Document;
            Window activewindow = Window.ActiveWindow;
            // Part that receives the new body when the edge belongs to no component and the active
            // part is the main part.
            Part root = activewindow.Document.MainPart;
            // Replaced by the edge's planar face in the face loop. If the edge touches no plane,
            // the XY plane stays, and the ring profile is built on it.
            Plane myplane = OblaLio.Api.V251.Geometry.Plane.PlaneXY;
            Plane mycopyplane = OblaLio.Api.V251.Geometry.Plane.PlaneXY;
            #endregion

            // Wraps every model change below in one write task named by the string.
            WriteBlock.ExecuteTask("CommonTools_v24r2.CreateTapPanel", delegate()
            {
                ICollection<IDocObject> selection = activewindow.ActiveContext.Selection;

                // With nothing selected, the message is shown and the loop below runs zero times,
                // so no geometry is touched.
                if (selection.Count == 0)
                {
                    MessageBox.Show("Veuillez saisir une arête");

                }
                foreach (IDocObject docObj in selection)
                {
                    // Accepts an object only when its runtime class is named DesignEdgeGeneral or
                    // DesignEdge. The first object of any other kind stops the whole task.
                    if (docObj.GetType().Name != "DesignEdgeGeneral" & docObj.GetType().Name != "DesignEdge")
                    {
                        MessageBox.Show("Veuillez sélectionner une arête");
                        return;
                    }
                    // myCT is the component holding the edge, if any, and myCT1 is the component
                    // holding that one. An edge two levels deep is refused, so only top-level
                    // edges or edges one component deep reach the cut.
                    IComponent myCT = docObj.GetAncestor<IComponent>(); //Détermine si l'arête appartient à un composant
                    IComponent myCT1 = null;
                    if (myCT != null)
                    {
                        myCT1 = myCT.GetAncestor<IComponent>(); //Récupère le composant parent
                    }
                    // Stays the identity for an edge outside components. Otherwise it becomes the
                    // component's placement, whose inverse later moves the built bodies into the
                    // component's own coordinates.
                    Matrix matrix = Matrix.Identity;
                    if (myCT1 != null)
                    {
                        MessageBox.Show("Veuillez ouvrir le sous assemblage");
                        return;
                    }
                    if (myCT != null)
                    {
                        matrix = myCT.Master.Placement;
                    }
                    if (docObj.GetType().Name != "DesignEdgeGeneral" & docObj.GetType().Name != "DesignEdge")
                    {
                        MessageBox.Show("Veuillez sélectionner une arête");
                        return;
                    }
                    if (!double.TryParse(textBox1.Text, out _))
                    {
                        MessageBox.Show("Veuillez saisir une hauteur de taraudage");
                        return;
                    }

                    if (docObj.GetType().Name == "DesignEdgeGeneral" || docObj.GetType().Name == "DesignEdge")
                    {
                        IDesignEdge designEdge = null;

                        // Iterates a one-element array only to cast docObj to IDesignEdge, so a
                        // continue inside moves on to the next selected object.
                        foreach (IDesignEdge edge in new[] { docObj })
                        {
                            // The body owning the edge. Its master shape is copied and cut, and
                            // the body itself is replaced at the end.
                            IDesignBody myDB = edge.GetAncestor<IDesignBody>();
                            // Compares the geometry's type name text with Circle. Any other edge
                            // shape falls to the else branch, which shows a message without ending
                            // the task.
                            if (edge.Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Circle")
                            {
                                double curvature = edge.Shape.Geometry.Evaluate(0.5).Curvature;
                                // Radius is read from the master shape, before any component
                                // placement, and is compared in millimetres below after
                                // multiplying by 1000.
                                double radius = edge.Master.Shape.GetGeometry<Circle>().Radius;

                                // Position of the x in strings like M8x1.25. Without an x the
                                // pitch cannot be parsed, and the edge is skipped.
                                int index = comboBoxTap3.Text.IndexOf("x");
                                if (index < 0)
                                    continue;

                                // Converts millimetres to metres, so an entry of 12 becomes 0.012.
                                double lengthtap = (Convert.ToDouble(textBox1.Text))*0.001;
                                // tapOffset and the Profondeouverture values start at 0 and get
                                // their signs in the direction block further down.
                                double tapOffset = 0.0;
                                double tapDiameter = 0.0;
                                // Parses the text after the x with the invariant culture, so the
                                // dot in 1.25 is always read as the decimal point: M8x1.25 gives
                                // 1.25 * 0.001 = 0.00125.
                                double pitch = (Convert.ToDouble(comboBoxTap3.Text.Substring(index + 1), System.Globalization.CultureInfo.InvariantCulture))*0.001;
                                double OpenSpaceWantDrill = 0.0;
                                double Profondeouverture = 0.0;
                                // Seven eighths of the parsed pitch, so 0.001 gives 0.000875. It
                                // becomes the length of the thread profile's edge along the axis
                                // and may be negated in the direction block.
                                double Profondeouverture1 = pitch - pitch / 8;
                                double OpenSpaceWantDrill2 = 0.0;
                                double OpenSpaceWantDrill3 = 0.0;
                                double Profondeouverture2 = 0.0;
                                double Profondeouverture3 = 0.0;
                                double Profondeouverture4 = 0.0;
                                // Extra helix length of 0.002 that is added to tapOffset when the
                                // helix is built. Its sign flips together with tapOffset in two of
                                // the four direction cases.
                                double hauteurans = 0.002;

                                // index2 is the position of M in comboBoxTap3's text and is used
                                // to cut comboBoxTap2's text. With M6x1 it is 0, so Substring(1)
                                // of M6 yields 6.
                                int index2 = comboBoxTap3.Text.IndexOf("M");
                                // Compares the nominal size in millimetres with the hole diameter,
                                // radius * 1000 * 2. A radius of 0.0025 gives 5, so M6 is refused
                                // and the task ends, while M5 or smaller goes on.
                                if ((Convert.ToDouble(comboBoxTap2.Text.Substring(index2 + 1), System.Globalization.CultureInfo.InvariantCulture)) > radius * 1000 * 2)
                                {
                                    MessageBox.Show("La valeur du taraudage doit être inférieur au diamètre du perçage");
                                    return;
                                }
                                else
                                {
                                    // One row per size-by-pitch entry, chosen by exact text. Each
                                    // row sets the nominal diameter and pitch in metres,
                                    // Profondeouverture, and the fillet radius OpenSpaceWantDrill
                                    // used on the thread body. Profondeouverture reduces to 1.2268
                                    // * pitch / 2 + 0.866 * pitch / 6; for M6x1 that is 0.0006134
                                    // + 0.0001443, about 0.000758. Text matching no row leaves
                                    // tapDiameter, Profondeouverture and OpenSpaceWantDrill at 0.
                                    if (comboBoxTap3.Text == "M3x0.5")
                                    {
                                        tapDiameter = 0.003;
                                        pitch = 0.0005;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000030;
                                        Profondeouverture2 = 0.00030;
                                    }

                                    if (comboBoxTap3.Text == "M3.5x0.6")
                                    {
                                        tapDiameter = 0.0035;
                                        pitch = 0.0006;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.0000350;
                                        Profondeouverture2 = 0.00035;
                                    }

                                    if (comboBoxTap3.Text == "M4x0.7")
                                    {
                                        tapDiameter = 0.004;
                                        pitch = 0.0007;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.0000400;
                                        Profondeouverture2 = 0.00040;
                                    }

                                    if (comboBoxTap3.Text == "M4.5x0.75")
                                    {
                                        tapDiameter = 0.0045;
                                        pitch = 0.00075;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000045;
                                        Profondeouverture2 = 0.00045;
                                    }

                                    if (comboBoxTap3.Text == "M5x0.8")
                                    {
                                        tapDiameter = 0.005;
                                        pitch = 0.0008;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.0000500;
                                        Profondeouverture2 = 0.00050;
                                    }

                                    if (comboBoxTap3.Text == "M5.5x0.8")
                                    {
                                        tapDiameter = 0.0055;
                                        pitch = 0.0008;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000055;
                                        Profondeouverture2 = 0.00055;
                                    }

                                    if (comboBoxTap3.Text == "M6x1")
                                    {
                                        tapDiameter = 0.006;
                                        pitch = 0.001;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.0000600;
                                        Profondeouverture2 = 0.00060;
                                    }

                                    if (comboBoxTap3.Text == "M7x1")
                                    {
                                        tapDiameter = 0.007;
                                        pitch = 0.001;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.00007;
                                        Profondeouverture2 = 0.00070;
                                    }

                                    if (comboBoxTap3.Text == "M8x1.25")
                                    {
                                        tapDiameter = 0.008;
                                        pitch = 0.00125;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000200;
                                        Profondeouverture2 = 0.00080;
                                    }

                                    if (comboBoxTap3.Text == "M10x1.5")
                                    {
                                        tapDiameter = 0.010;
                                        pitch = 0.0015;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000200;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M12x1.75")
                                    {
                                        tapDiameter = 0.012;
                                        pitch = 0.00175;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000200;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M14x2")
                                    {
                                        tapDiameter = 0.014;
                                        pitch = 0.002;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000250;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M16x2")
                                    {
                                        tapDiameter = 0.016;
                                        pitch = 0.002;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000250;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M18x2.5")
                                    {
                                        tapDiameter = 0.018;
                                        pitch = 0.0025;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000250;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M20x2.5")
                                    {
                                        tapDiameter = 0.020;
                                        pitch = 0.0025;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000250;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M24x3")
                                    {
                                        tapDiameter = 0.024;
                                        pitch = 0.003;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000250;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M30x3.5")
                                    {
                                        tapDiameter = 0.030;
                                        pitch = 0.0035;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000300;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M40x3.5")
                                    {
                                        tapDiameter = 0.040;
                                        pitch = 0.0035;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000300;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M50x4")
                                    {
                                        tapDiameter = 0.050;
                                        pitch = 0.004;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000300;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M60x5.5")
                                    {
                                        tapDiameter = 0.060;
                                        pitch = 0.0055;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.000400;
                                        Profondeouverture2 = 0.00100;
                                    }

                                    if (comboBoxTap3.Text == "M70x6")
                                    {
                                        tapDiameter = 0.070;
                                        pitch = 0.006;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.00045;
                                        Profondeouverture2 = 0.00150;
                                    }

                                    if (comboBoxTap3.Text == "M80x6")
                                    {
                                        tapDiameter = 0.080;
                                        pitch = 0.006;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.00045;
                                        Profondeouverture2 = 0.00200;
                                    }

                                    if (comboBoxTap3.Text == "M90x6")
                                    {
                                        tapDiameter = 0.090;
                                        pitch = 0.006;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.00045;
                                        Profondeouverture2 = 0.00250;
                                    }

                                    if (comboBoxTap3.Text == "M100x6")
                                    {
                                        tapDiameter = 0.1000;
                                        pitch = 0.006;
                                        Profondeouverture = (tapDiameter - (tapDiameter - (1.2268 * pitch))) / 2 + ((0.866 * pitch) / 6);
                                        OpenSpaceWantDrill = 0.00045;
                                        Profondeouverture2 = 0.00400;
                                    }
                                }
                                #region Trier faces de l'arête
                                ICollection<IDesignFace> DesignFaces = edge.Faces;
                                ICollection<IDocObject> aList = new List<IDocObject>();
                                Line line = null;
                                Direction direction = Direction.Zero;
                                Direction normaldir = Direction.Zero;
                                designEdge = edge;
                                bool isreverse = false;
                                IDesignFace designFace = null;
                                #endregion

                                // Reads the faces meeting at the hole edge. A cylinder gives the
                                // hole axis and its direction; a plane gives the entry face, its
                                // normal at UV (0,0) and whether the face is reversed. When there
                                // are several faces of one kind, the last one read wins. When
                                // there are none, the direction or normal stays Direction.Zero.
                                foreach (IDesignFace face in DesignFaces)//Permet de dissocier les faces concaves et planes d'une arête
                                {
                                    ITrimmedSurface surface = face.Shape;
                                    if (surface.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Cylinder")
                                    {
                                        line = surface.GetGeometry<Cylinder>().Axis;
                                        direction = line.Direction;
                                    }
                                    if (surface.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Plane")
                                    {
                                        myplane = surface.GetGeometry<Plane>();
                                        SurfaceEvaluation planeEvaluation = surface.Geometry.Evaluate(PointUV.Create(0, 0));
                                        normaldir = planeEvaluation.Normal;
                                        isreverse = surface.IsReversed;
                                        double normalmagnit = normaldir.UnitVector.Magnitude;
                                    }
                                }
                                #region Set Tap direction /isReverse
                                // Four cases set the signs from whether the axis direction equals
                                // the plane normal and whether the plane face is reversed.
                                // tapOffset is the helix length, Profondeouverture1 the profile
                                // edge along the axis, Profondeouverture4 the extrude distance and
                                // Profondeouverture3 the plane offset. Example with lengthtap 0.01
                                // and Profondeouverture1 0.000875, unequal and not reversed:
                                // tapOffset 0.01, Profondeouverture1 -0.000875, Profondeouverture3
                                // -0.010875, Profondeouverture4 -0.01.
                                if (direction != normaldir)
                                {
                                    if (isreverse == false)
                                    {
                                        tapOffset = lengthtap;
                                        Profondeouverture1 = -Profondeouverture1;
                                        Profondeouverture3 = -lengthtap + Profondeouverture1;
                                        Profondeouverture4 = -lengthtap;
                                    }
                                    else if (isreverse == true)
                                    {
                                        tapOffset = -lengthtap;
                                        Profondeouverture3 = +lengthtap - Profondeouverture1;
                                        Profondeouverture4 = +lengthtap;
                                        hauteurans = -hauteurans;
                                    }
                                }
                                if (direction == normaldir)
                                {
                                    if (isreverse == false)
                                    {
                                        tapOffset = -lengthtap;
                                        // lengthtap is negated before Profondeouverture3 uses it.
                                        // With 0.01 and 0.000875 this case gives
                                        // Profondeouverture3 = -0.01 - 0.000875 = -0.010875 and
                                        // Profondeouverture4 = -0.01.
                                        lengthtap = -lengthtap;

                                        Profondeouverture3 = +lengthtap - Profondeouverture1;
                                        Profondeouverture4 = +lengthtap;
                                        hauteurans = -hauteurans;
                                    }
                                    else if (isreverse == true)
                                    {
                                        tapOffset = lengthtap;
                                        // Negating first turns the subtraction below into an
                                        // addition: 0.01 - (-0.000875) = 0.010875.
                                        Profondeouverture1 = -Profondeouverture1;
                                        Profondeouverture3 = +lengthtap - Profondeouverture1;
                                        Profondeouverture4 = +lengthtap;
                                    }
                                }
                                #endregion

                                #region Copy Plane de coupe
                                // Moves a copy of the entry plane along its unit normal by
                                // Profondeouverture3, building the translation vector one
                                // component at a time.
                                UnitVector unitNormal = normaldir.UnitVector;

                                double side1 = unitNormal.X * Profondeouverture3;
                                double side2 = unitNormal.Y * Profondeouverture3;
                                double side3 = unitNormal.Z * Profondeouverture3;
                                Vector translateplane = Vector.Create(side1, side2, side3);
                                mycopyplane = myplane.CreateTransformedCopy(Matrix.CreateTranslation(translateplane));
                                #endregion

                                #region Get Tap Direction
                                Point eStartPoint = edge.Shape.StartPoint;
                                // The hole circle's frame gives the centre and plane for the
                                // minor-diameter circle built next.
                                Frame frame = edge.Shape.GetGeometry<Circle>().Frame;
                                Point origin = frame.Origin;
                                List<ITrimmedCurve> trimmedCurves = new List<ITrimmedCurve>();
                                ITrimmedCurve OpenSpaceDrillTap = CurveSegment.Create(edge.Shape.Geometry);
                                Point edgeCenter = edge.Shape.GetBoundingBox(Matrix.Identity).Center;

                                Plane circlePlane = Plane.Create(frame);
                                // Circle of radius (tapDiameter - pitch) / 2 centred on the hole's
                                // frame; M6x1 gives (0.006 - 0.001) / 2 = 0.0025.
                                CircleProfile circleProfile = new CircleProfile(circlePlane, (tapDiameter - pitch) / 2, OblaLio.Api.V251.Geometry.PointUV.Origin, 0);
                                Point helixStart = Point.Origin;
                                // The helix starts at the start point of the last boundary curve
                                // of that circle, which lies on the minor diameter.
                                foreach (ITrimmedCurve curveT in circleProfile.Boundary)
                                {
                                    trimmedCurves.Add(curveT);
                                    helixStart = curveT.StartPoint;
                                }
                                // Adding the full hole circle to the minor circle makes the
                                // profile the ring between the two.
                                trimmedCurves.Add(OpenSpaceDrillTap);

                                // A segment from the hole centre to helixStart. Its direction
                                // points radially outward and orients the tip of the thread
                                // profile.
                                ITrimmedCurve OpenSpaceDrillLin = OblaLio.Api.V251.Geometry.CurveSegment.Create(origin, helixStart);
                                Direction direction1 = OpenSpaceDrillLin.Shape.GetGeometry<Line>().Direction;
                                Profile myCircleProfile = new Profile(myplane, trimmedCurves);
                                // Extrudes the ring on the entry plane by Profondeouverture4,
                                // whose sign comes from the direction block. The result fills the
                                // space between the minor circle and the hole wall and is later
                                // united with the body.
                                Body body3 = Body.ExtrudeProfile(myCircleProfile, Profondeouverture4);
                                #endregion
                                #region Create Body
                                // body3 is moved by the inverse placement unconditionally. With no
                                // component the matrix is the identity, so nothing changes.
                                body3.Transform(matrix.Inverse);
                                // Helix along the cylinder axis from helixStart over tapOffset +
                                // hauteurans at the row's pitch, clockwise: 0.01 + 0.002 = 0.012
                                // at pitch 0.001 gives 12 turns.
                                ITrimmedCurve edge2 = CurveSegment.CreateHelix(line, helixStart, tapOffset + hauteurans, pitch, 0, CircularSense.Clockwise);
                                Line bodyLine = Line.Create(helixStart, direction);
                                // Profile edge along the axis from helixStart, of length
                                // Profondeouverture1, with its sign taken from the direction
                                // block.
                                ITrimmedCurve edge1 = CurveSegment.Create(bodyLine, Interval.Create(0, Profondeouverture1));
                                // The midpoint of edge1 is the base of the profile's tip, which is
                                // pushed radially by Profondeouverture along direction1.
                                CurveEvaluation evaluation2 = edge1.Shape.Geometry.Evaluate((edge1.Bounds.Start + edge1.Bounds.End) / 2);
                                Point point = evaluation2.Point;

                                Line line3 = Line.Create(point, direction1);
                                ITrimmedCurve edgeM = CurveSegment.Create(line3, Interval.Create(0, Profondeouverture));
                                // edgeP and edgeT join both ends of edge1 to the tip, closing a
                                // triangle.
                                ITrimmedCurve edgeP = CurveSegment.Create(edge1.StartPoint, edgeM.EndPoint);
                                ITrimmedCurve edgeT = CurveSegment.Create(edge1.EndPoint, edgeM.EndPoint);
                                // Clears the selection before bodies are created and deleted.
                                activewindow.ActiveContext.Selection = null;
                                List<ITrimmedCurve> profileCurves = new List<ITrimmedCurve>();
                                profileCurves.Add(edge1);
                                profileCurves.Add(edgeP);
                                profileCurves.Add(edgeT);

                                
                                List<Point> profilePoints = new List<Point>();
                                profilePoints.Add(edge1.StartPoint);
                                profilePoints.Add(edge1.EndPoint);
                                profilePoints.Add(edgeM.EndPoint);
                                Plane myTestPlane = null;
                                // The plane through the triangle's three corners. If no plane can
                                // be made, nothing is built for this edge and its body is left as
                                // it was.
                                if (AddInHelper.TryCreatePlaneFromPoints(profilePoints, out myTestPlane))
                                {
                                    Profile profile1 = new Profile(myTestPlane, profileCurves);
                                    List<ITrimmedCurve> sweepPath = new List<ITrimmedCurve>();
                                    sweepPath.Add(edge2);
                                    // Sweeping the triangle along the helix gives the thread
                                    // groove body that is subtracted from the part.
                                    Body body2 = Body.SweepProfile(profile1, sweepPath);
                                    #region explode edge
                                    // create a list of kvp<edge, roundRadius> pairs.
                                    List<KeyValuePair<Edge, EdgeRound>> list = new List<KeyValuePair<Edge, EdgeRound>>();
                                    FixedRadiusRound fixedRadiusRound = new FixedRadiusRound(OpenSpaceWantDrill);
                                    ICollection<Edge> edges = body2.Edges;
                                    ICollection<IDocObject> docObjects = new List<IDocObject>();
                                    Dictionary<Edge, double> edgeToLength = new Dictionary<Edge, double>();
                                    // Maps each edge of the swept body to its length, so the edges
                                    // can be sorted by length descending.
                                    foreach (Edge bodyEdge in edges)
                                    {
                                        edgeToLength.Add(bodyEdge, bodyEdge.Length);
                                    }

                                    var orderedByLength = from entry in edgeToLength
                                                          orderby entry.Value descending
                                                          select entry.Key;

                                    List<Edge> myorderEdge = new List<Edge>();

                                    foreach (var item in orderedByLength)
                                    {
                                        myorderEdge.Add(item);
                                    }

                                    // After the descending sort, the first entry is the longest
                                    // edge, and only that edge is rounded, with the row's
                                    // OpenSpaceWantDrill radius.
                                    var mylongestEdge = myorderEdge[0];

                                    list.Add(new KeyValuePair<Edge, EdgeRound>(mylongestEdge, fixedRadiusRound));
                                    #endregion
                                    body2.RoundEdges(list);
                                    #region Domage colateral
                                    // Moves the thread body into component coordinates only when
                                    // the edge lies in a component.
                                    if (matrix != Matrix.Identity)
                                    {
                                        body2.Transform(matrix.Inverse);
                                    }

                                    ICollection<Body> listT = new List<Body>();
                                    ICollection<Body> listB = new List<Body>();
                                    listB.Add(body3.Copy());
                                    listT.Add(body2.Copy());

                                    // The copy gains the ring first and loses the groove second.
                                    // Uniting after subtracting would let the ring refill the part
                                    // of the groove that lies inside it.
                                    Body printedBody = myDB.Master.Shape.Copy();
                                    // Name and colour of the original body are kept so the
                                    // replacement looks and reads the same.
                                    System.Drawing.Color? bodyColor = myDB.Master.GetColor(null);
                                    string bodyName = myDB.Master.Name;
                                    printedBody.Unite(listB);
                                    printedBody.Subtract(listT);

                                    // Places the result. Outside components it goes to root when
                                    // the active part's master has the main part's name, compared
                                    // by name, and otherwise to that active part. Inside a
                                    // component it goes to the component's content master.
                                    if (myCT == null)
                                    {
                                        if (Window.ActiveWindow.ActiveContext.ActivePart.Master.Name == Window.ActiveWindow.Document.MainPart.Name)
                                        {
                                            DesignBody myNewDB = DesignBody.Create(root, bodyName, printedBody);
                                            myNewDB.SetColor(null, bodyColor);
                                        }
                                        if (Window.ActiveWindow.ActiveContext.ActivePart.Master.Name != Window.ActiveWindow.Document.MainPart.Name)
                                        {
                                            DesignBody myNewDB1 = DesignBody.Create(Window.ActiveWindow.ActiveContext.ActivePart.Master, bodyName, printedBody);
                                            myNewDB1.SetColor(null, bodyColor);
                                        }

                                    }
                                    if (myCT != null)
                                    {
                                        DesignBody myNewDB2 = DesignBody.Create(myCT.Content.Master, bodyName, printedBody);
                                        myNewDB2.SetColor(null, bodyColor);
                                    }
                                    #endregion
                                    // The original body is deleted only after its replacement has
                                    // been created.
                                    myDB.Delete();
                                }
                                #endregion
                            }
                            else
                            {
                                // A non-circular edge only shows a message; the loop goes on to
                                // the next selected object.
                                MessageBox.Show("Veuillez sélectionner une arête circulaire");
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Veuillez sélectionner une arête");
                    }
                }
            });
        }

        #region Triée l'arête sélectionnée
        /// <summary>
        /// Active window's selection, or an empty array when no window is open, so callers can read
        /// Count without a null check.
        /// </summary>
        private static ICollection<IDocObject> SelectedEdge
        {
            get
            {
                Window window = Window.ActiveWindow;
                if (window != null)
                    return window.ActiveContext.Selection;
                return new IDesignEdge[0];
            }
        }
        #endregion

        /// <summary>
        /// Preselects the thread size and length from one selected circular edge. It writes only to
        /// comboBoxTap2 and textBox1; comboBoxTap3 is filled only by comboBoxTap2's
        /// SelectedIndexChanged handler.
        /// </summary>
        private void btnUpdate_Click_1(object sender, EventArgs e)
        {
            Window aWindow = Window.ActiveWindow;
            var DesignObject = SelectedEdge;

            // Exactly one object must be selected; both zero and several show the same message.
            if (DesignObject.Count != 1)
            {
                MessageBox.Show("Merci de sélectionner une arête");
            }
            else
            {
                if (aWindow.ActiveContext.SingleSelection.GetType().Name != "DesignEdgeGeneral" & aWindow.ActiveContext.SingleSelection.GetType().Name != "DesignEdge")
                {
                    MessageBox.Show("Veuillez sélectionner une arête");
                }
                else
                {
                    if (DesignObject.Count >= 1)
                    {
                        if (aWindow.ActiveContext.SingleSelection is IDesignEdge designEdge)
                        {
                            // GetGeometry<Circle> returns null for a non-circular edge, which
                            // stops here before Radius is read.
                            if (designEdge.Master.Shape.GetGeometry<Circle>() == null)
                            {
                                MessageBox.Show("Veuillez sélectionner une arête circulaire");
                                return;
                            }
                            double radius = designEdge.Master.Shape.GetGeometry<Circle>().Radius;

                            // The radius, rounded to four decimals (0.1 mm), picks a size by
                            // range, with each upper bound excluded, so at most one assignment
                            // runs. For example, 0.0035 falls in [0.003, 0.004) and sets M6. A
                            // radius in none of the ranges leaves the text unchanged.
                            if (Math.Round(radius, 4) >= 0.0015 && Math.Round(radius, 4) < 0.00175)
                            {
                                comboBoxTap2.Text = "M3";
                            }
                            if (Math.Round(radius, 4) >= 0.00175 && Math.Round(radius, 4) < 0.0020)
                            {
                                comboBoxTap2.Text = "M3.5";
                            }
                            if (Math.Round(radius, 4) >= 0.0020 && Math.Round(radius, 4) < 0.00225)
                            {
                                comboBoxTap2.Text = "M4";
                            }
                            if (Math.Round(radius, 4) >= 0.00225 && Math.Round(radius, 4) < 0.0025)
                            {
                                comboBoxTap2.Text = "M4.5";
                            }
                            if (Math.Round(radius, 4) >= 0.0025 && Math.Round(radius, 4) < 0.00275)
                            {
                                comboBoxTap2.Text = "M5";
                            }
                            if (Math.Round(radius, 4) >= 0.00275 && Math.Round(radius, 4) < 0.003)
                            {
                                comboBoxTap2.Text = "M5.5";
                            }
                            if (Math.Round(radius, 4) >= 0.003 && Math.Round(radius, 4) < 0.004)
                            {
                                comboBoxTap2.Text = "M6";
                            }
                            if (Math.Round(radius, 4) >= 0.004 && Math.Round(radius, 4) < 0.005)
                            {
                                comboBoxTap2.Text = "M8";
                            }
                            if (Math.Round(radius, 4) >= 0.005 && Math.Round(radius, 4) < 0.006)
                            {
                                comboBoxTap2.Text = "M10";
                            }
                            if (Math.Round(radius, 4) >= 0.006 && Math.Round(radius, 4) < 0.008)
                            {
                                comboBoxTap2.Text = "M12";
                            }
                            if (Math.Round(radius, 4) >= 0.008 && Math.Round(radius, 4) < 0.010)
                            {
                                comboBoxTap2.Text = "M16";
                            }
                            if (Math.Round(radius, 4) >= 0.010 && Math.Round(radius, 4) < 0.012)
                            {
                                comboBoxTap2.Text = "M20";
                            }
                            if (Math.Round(radius, 4) >= 0.012 && Math.Round(radius, 4) < 0.014)
                            {
                                comboBoxTap2.Text = "M24";
                            }
                            if (Math.Round(radius, 4) >= 0.015 && Math.Round(radius, 4) < 0.020)
                            {
                                comboBoxTap2.Text = "M30";
                            }
                            if (Math.Round(radius, 4) >= 0.020 && Math.Round(radius, 4) < 0.025)
                            {
                                comboBoxTap2.Text = "M40";
                            }
                            if (Math.Round(radius, 4) >= 0.025 && Math.Round(radius, 4) < 0.030)
                            {
                                comboBoxTap2.Text = "M50";
                            }
                            if (Math.Round(radius, 4) >= 0.030 && Math.Round(radius, 4) < 0.035)
                            {
                                comboBoxTap2.Text = "M60";
                            }
                            if (Math.Round(radius, 4) >= 0.035 && Math.Round(radius, 4) < 0.040)
                            {
                                comboBoxTap2.Text = "M70";
                            }
                            if (Math.Round(radius, 4) >= 0.040 && Math.Round(radius, 4) < 0.045)
                            {
                                comboBoxTap2.Text = "M80";
                            }
                            if (Math.Round(radius, 4) >= 0.045 && Math.Round(radius, 4) < 0.050)
                            {
                                comboBoxTap2.Text = "M90";
                            }
                            if (Math.Round(radius, 4) >= 0.050 && Math.Round(radius, 4) < 0.060)
                            {
                                comboBoxTap2.Text = "M100";
                            }

                            ICollection<IDesignFace> DesignFaces = designEdge.Faces;

                            // For each cylindrical face at the edge, writes the axis length over
                            // the face's V range to textBox1, in millimetres rounded to one
                            // decimal, so 0.012 becomes 12. With several cylinders the last one
                            // wins. ToString uses the current culture, the same culture
                            // btnInsert_Click parses with.
                            foreach (IDesignFace face in DesignFaces)
                            {
                                ITrimmedSurface surface = face.Shape;
                                if (surface.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Cylinder")
                                {
                                    Line lines = surface.GetGeometry<Cylinder>().Axis;
                                    Interval myrange = surface.BoxUV.RangeV;
                                    double length = Math.Round(lines.GetLength(myrange)*1000, 1);
                                    textBox1.Text = length.ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps textBox1 editable only while the total-length box is unchecked.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxTotalLength.Checked.Equals(true))
            {
                textBox1.Enabled = false;
            }
            if (checkBoxTotalLength.Checked.Equals(false))
            {
                textBox1.Enabled = true;
            }
        }
        /// <summary>
        /// Disposes the component container when called with disposing set, then lets the base
        /// class release the control and its children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Container for designer components. It stays null, because InitializeComponent adds none,
        /// so Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Bienvenue dans l'enfer
        /// <summary>
        /// Creates and positions the child controls and attaches the handlers: the Insert and
        /// Update buttons, SelectedIndexChanged on the first two combo boxes, CheckedChanged on the
        /// total-length box, and Load on the control. textBox2, label2 and checkBoxAddTap are
        /// created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnTapInsert = new System.Windows.Forms.Button();
            this.comboBoxTap1 = new System.Windows.Forms.ComboBox();
            this.comboBoxTap2 = new System.Windows.Forms.ComboBox();
            this.btnUpdateTap = new System.Windows.Forms.Button();
            this.comboBoxTap3 = new System.Windows.Forms.ComboBox();
            this.checkBoxTotalLength = new System.Windows.Forms.CheckBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxAddTap = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnTapInsert
            // 
            this.btnTapInsert.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTapInsert.Location = new System.Drawing.Point(15, 177);
            this.btnTapInsert.Name = "btnTapInsert";
            this.btnTapInsert.Size = new System.Drawing.Size(75, 23);
            this.btnTapInsert.TabIndex = 0;
            this.btnTapInsert.Text = "Insert";
            this.btnTapInsert.UseVisualStyleBackColor = true;
            this.btnTapInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // comboBoxTap1
            // 
            this.comboBoxTap1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBoxTap1.FormattingEnabled = true;
            this.comboBoxTap1.Items.AddRange(new object[] {
            "Banana",
            "Apple",
            "Orange",
            "Peach",
            "Grapefruit"});
            this.comboBoxTap1.Location = new System.Drawing.Point(15, 15);
            this.comboBoxTap1.Name = "comboBoxTap1";
            this.comboBoxTap1.Size = new System.Drawing.Size(121, 21);
            this.comboBoxTap1.TabIndex = 2;
            this.comboBoxTap1.SelectedIndexChanged += new System.EventHandler(this.comboBoxTap1_SelectedIndexChanged_1);
            // 
            // comboBoxTap2
            // 
            this.comboBoxTap2.FormattingEnabled = true;
            this.comboBoxTap2.Location = new System.Drawing.Point(15, 42);
            this.comboBoxTap2.Name = "comboBoxTap2";
            this.comboBoxTap2.Size = new System.Drawing.Size(121, 21);
            this.comboBoxTap2.TabIndex = 4;
            this.comboBoxTap2.SelectedIndexChanged += new System.EventHandler(this.comboBoxTap2_SelectedIndexChanged);
            // 
            // btnUpdateTap
            // 
            this.btnUpdateTap.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUpdateTap.Location = new System.Drawing.Point(142, 15);
            this.btnUpdateTap.Name = "btnUpdateTap";
            this.btnUpdateTap.Size = new System.Drawing.Size(57, 23);
            this.btnUpdateTap.TabIndex = 0;
            this.btnUpdateTap.Text = "Update";
            this.btnUpdateTap.UseVisualStyleBackColor = true;
            this.btnUpdateTap.Click += new System.EventHandler(this.btnUpdate_Click_1);
            // 
            // comboBoxTap3
            // 
            this.comboBoxTap3.FormattingEnabled = true;
            this.comboBoxTap3.Location = new System.Drawing.Point(15, 69);
            this.comboBoxTap3.Name = "comboBoxTap3";
            this.comboBoxTap3.Size = new System.Drawing.Size(121, 21);
            this.comboBoxTap3.TabIndex = 4;
            // 
            // checkBoxTotalLength
            // 
            this.checkBoxTotalLength.AutoSize = true;
            this.checkBoxTotalLength.Location = new System.Drawing.Point(15, 96);
            this.checkBoxTotalLength.Name = "checkBoxTotalLength";
            this.checkBoxTotalLength.Size = new System.Drawing.Size(100, 17);
            this.checkBoxTotalLength.TabIndex = 5;
            this.checkBoxTotalLength.Text = "Longueur totale";
            this.checkBoxTotalLength.UseVisualStyleBackColor = true;
            this.checkBoxTotalLength.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(15, 134);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(121, 20);
            this.textBox1.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 116);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Longueur :";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(15, 282);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(121, 20);
            this.textBox2.TabIndex = 8;
            this.textBox2.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 264);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Décalage départ :";
            this.label2.Visible = false;
            // 
            // checkBoxAddTap
            // 
            this.checkBoxAddTap.AutoSize = true;
            this.checkBoxAddTap.Location = new System.Drawing.Point(15, 221);
            this.checkBoxAddTap.Name = "checkBoxAddTap";
            this.checkBoxAddTap.Size = new System.Drawing.Size(80, 17);
            this.checkBoxAddTap.TabIndex = 10;
            this.checkBoxAddTap.Text = "checkBox1";
            this.checkBoxAddTap.UseVisualStyleBackColor = true;
            this.checkBoxAddTap.Visible = false;
            // 
            // TaraudageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxAddTap);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.checkBoxTotalLength);
            this.Controls.Add(this.comboBoxTap3);
            this.Controls.Add(this.comboBoxTap2);
            this.Controls.Add(this.comboBoxTap1);
            this.Controls.Add(this.btnUpdateTap);
            this.Controls.Add(this.btnTapInsert);
            this.Name = "TaraudageControl";
            this.Size = new System.Drawing.Size(343, 449);
            this.Load += new System.EventHandler(this.TapControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
