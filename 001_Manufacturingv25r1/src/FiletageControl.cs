/*
 * Cuts an ISO metric thread into a solid along a selected circular edge, from a WinForms panel.
 * Three cascading combo boxes pick family, nominal size and size-with-pitch. Loading the control
 * fills the first box, a selection in the first refills the second, and a selection in the second
 * refills the third. The Update button reads the selected edge to preset the size from its radius
 * and the length box from the adjacent cylinder face. The Insert button sweeps a triangular groove
 * along a helix and a triangular ring along the edge, subtracts both from a copy of the body and
 * replaces the original. Millimetre text is scaled by 0.001 into model lengths and shown back
 * times 1000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using System.ComponentModel;

using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Common;
using OblaLio.AddInLibrary;



namespace OblaLio.Api.V251.Examples
{
    using Resources = Examples.Properties.Resources;
    using Point = Geometry.Point;
    using Line = Geometry.Line;
    using MessageBox = System.Windows.Forms.MessageBox;

    /// <summary>
    /// Keeps no state of its own beyond its child controls; every handler reads the current combo
    /// and text values and the host's active window at the moment it runs.
    /// </summary>
    public class FiletageControl : UserControl
    {

        /// <summary>
        /// Runs btnInsert_Click, the only path in this control that modifies the model.
        /// </summary>
        private Button btnThreadInsert;
        /// <summary>
        /// Thread family; its selection change drives the contents of comboBoxThread2 through
        /// comboBoxThread1_SelectedIndexChanged_1.
        /// </summary>
        private ComboBox comboBoxThread1;
        /// <summary>
        /// Nominal size such as "M10"; btnUpdate_Click_1 sets its Text from the edge radius, and
        /// its selection change refills comboBoxThread3.
        /// </summary>
        private ComboBox comboBoxThread2;
        /// <summary>
        /// Runs btnUpdate_Click_1, which only fills the inputs from the selected edge and changes
        /// no geometry.
        /// </summary>
        private Button btnUpdateThread;
        /// <summary>
        /// Size-with-pitch such as "M10x1.5"; btnInsert_Click splits this text at the first "x" to
        /// get the pitch and also matches the whole text against its dimension table, so entries
        /// must keep that exact form.
        /// </summary>
        private ComboBox comboBoxThread3;
        /// <summary>
        /// Toggles only whether textBox1 is enabled.
        /// </summary>
        private CheckBox checkBoxTotalLength;
        private TextBox textBox1;
        private Label label1;
        private TextBox textBox2;
        private Label label2;

        /// <summary>
        /// Designer container released in Dispose; InitializeComponent as shown puts nothing into
        /// it, so it stays null.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Only builds the child controls; the combo lists are filled later by ThreadControl_Load,
        /// which InitializeComponent attaches to the Load event.
        /// </summary>
        public FiletageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the family list once the control loads, which starts the cascade that fills the
        /// size and pitch lists.
        /// </summary>
        void ThreadControl_Load(object sender, EventArgs e)
        {
            // Resource texts replace the designer's label and check box texts, so the displayed
            // wording comes from the resources.
            label1.Text = Resources.LengthText;
            checkBoxTotalLength.Text = Resources.TotalLengthText;
            string[] comboString1 = new string[]
                {
                    "ISO"
                };
            // Binding a one-entry array selects "ISO", which raises SelectedIndexChanged and so
            // fills comboBoxThread2 without any user action.
            comboBoxThread1.DataSource = comboString1;

        }

        /// <summary>
        /// Only the "ISO" family has a size list; any other text leaves comboBoxThread2 exactly as
        /// it was.
        /// </summary>
        private void comboBoxThread1_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (comboBoxThread1.Text.Equals("ISO"))
            {
                string[] comboString2Iso = new string[]
                {
                  "M3",
                  "M3.5",
                  "M4",
                  "M5",
                  "M6",
                  "M8",
                  "M10",
                  "M12",
                  "M14",
                  "M16",
                  "M18",
                  "M20",
                  "M24",
                  "M30",
                  "M40",
                  "M50",
                  "M60",
                  "M70",
                  "M80",
                  "M90",
                  "M100"
                };
                // Binding a new array replaces the whole size list, and the resulting selection
                // change lets comboBoxThread2_SelectedIndexChanged refill the pitch list.
                comboBoxThread2.DataSource = comboString2Iso;
            }
           
        }

        /// <summary>
        /// Maps the chosen nominal size to a one-entry list holding its size-with-pitch string. The
        /// checks are separate ifs rather than else-ifs, but Text equals at most one string, so at
        /// most one branch assigns. A size that no branch names leaves comboBoxThread3 showing its
        /// previous list.
        /// </summary>
        private void comboBoxThread2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxThread1.Text.Equals("ISO"))
            {
                // Selecting "M3" yields the single entry "M3x0.5", which btnInsert_Click later
                // splits at "x" into a pitch of 0.5 mm and also finds as a row of its dimension
                // table.
                if (comboBoxThread2.Text.Equals("M3"))//m3
                {
                    string[] comboString3 = new string[]
                {
                  "M3x0.5",
                };
                    comboBoxThread3.DataSource = comboString3;
                }
                if (comboBoxThread2.Text.Equals("M3.5"))//m3.5
                {
                    string[] comboString4 = new string[]
                {
                  "M3.5x0.6",
                };

                    comboBoxThread3.DataSource = comboString4;
                }
                if (comboBoxThread2.Text.Equals("M4"))//m4
                {
                    string[] comboString5 = new string[]
                {
                  "M4x0.7",
                };

                    comboBoxThread3.DataSource = comboString5;
                }
                if (comboBoxThread2.Text.Equals("M5"))//m5
                {
                    string[] comboString6 = new string[]
                {
                  "M5x0.8",
                };

                    comboBoxThread3.DataSource = comboString6;
                }
                if (comboBoxThread2.Text.Equals("M6"))//m6
                {
                    string[] comboString7 = new string[]
                {
                  "M6x1",
                };

                    comboBoxThread3.DataSource = comboString7;
                }

                if (comboBoxThread2.Text.Equals("M7"))//m7
                {
                    string[] comboString8 = new string[]
                {
                  "M7x1",
                };

                    comboBoxThread3.DataSource = comboString8;
                }

                // "M8" maps to the coarse "M8x1.25"; btnInsert_Click's table also holds finer M8
                // rows, but this list never offers them.
                if (comboBoxThread2.Text.Equals("M8"))//m8
                {
                    string[] comboString9 = new string[]
                {
                  "M8x1.25",
                };
                    comboBoxThread3.DataSource = comboString9;
                }

                if (comboBoxThread2.Text.Equals("M10"))//m10
                {
                    string[] comboString10 = new string[]
                {
                  "M10x1.5",
                };

                    comboBoxThread3.DataSource = comboString10;
                }

                if (comboBoxThread2.Text.Equals("M12"))//m12
                {
                    string[] comboString11 = new string[]
                {
                  "M12x1.75",
                };

                    comboBoxThread3.DataSource = comboString11;
                }

                if (comboBoxThread2.Text.Equals("M14"))//m14
                {
                    string[] comboString12 = new string[]
                {
                  "M14x2",
                };

                    comboBoxThread3.DataSource = comboString12;
                }

                if (comboBoxThread2.Text.Equals("M16"))//m16
                {
                    string[] comboString13 = new string[]
                {
                  "M16x2"
                };

                    comboBoxThread3.DataSource = comboString13;
                }

                if (comboBoxThread2.Text.Equals("M18"))//m18
                {
                    string[] comboString14 = new string[]
                {
                  "M18x2.5"
                };

                    comboBoxThread3.DataSource = comboString14;
                }

                if (comboBoxThread2.Text.Equals("M20"))//m20
                {
                    string[] comboString15 = new string[]
                {
                  "M20x2.5"
                };

                    comboBoxThread3.DataSource = comboString15;
                }

                if (comboBoxThread2.Text.Equals("M24"))//m24
                {
                    string[] comboString16 = new string[]
                {
                  "M24x3"
                };

                    comboBoxThread3.DataSource = comboString16;
                }

                if (comboBoxThread2.Text.Equals("M30"))//m30
                {
                    string[] comboString17 = new string[]
                {
                  "M30x3.5"
                };

                    comboBoxThread3.DataSource = comboString17;
                }

                if (comboBoxThread2.Text.Equals("M40"))//m40
                {
                    string[] comboString18 = new string[]
                {
                  "M40x3.5"
                };

                    comboBoxThread3.DataSource = comboString18;
                }

                if (comboBoxThread2.Text.Equals("M50"))//m50
                {
                    string[] comboString19 = new string[]
                {
                  "M50x4"
                };

                    comboBoxThread3.DataSource = comboString19;
                }

                if (comboBoxThread2.Text.Equals("M60"))//m60
                {
                    string[] comboString20 = new string[]
                {
                  "M60x5.5"
                };

                    comboBoxThread3.DataSource = comboString20;
                }

                if (comboBoxThread2.Text.Equals("M70"))//m70
                {
                    string[] comboString21 = new string[]
                {
                  "M70x6"
                };

                    comboBoxThread3.DataSource = comboString21;
                }

                if (comboBoxThread2.Text.Equals("M80"))//m80
                {
                    string[] comboString22 = new string[]
                {
                  "M80x6"
                };

                    comboBoxThread3.DataSource = comboString22;
                }

                if (comboBoxThread2.Text.Equals("M90"))//m90
                {
                    string[] comboString23 = new string[]
                {
                  "M90x6"
                };

                    comboBoxThread3.DataSource = comboString23;
                }

                // "M100" is the largest size in the list; its "M100x6" entry matches the last row
                // of the dimension table in btnInsert_Click.
                if (comboBoxThread2.Text.Equals("M100"))//m100
                {
                    string[] comboString24 = new string[]
                {
                  "M100x6"
                };

                    comboBoxThread3.DataSource = comboString24;
                }
            }
        }

        /// <summary>
        /// Threads every selected circular edge in one write task. Per edge it reads length and
        /// pitch, looks up the size's dimensions, finds the thread axis and end plane from the
        /// faces bordering the edge, sweeps a groove along a helix and a ring along the edge, trims
        /// the groove between two planes, and subtracts both from a copy of the owning body, which
        /// then replaces the original.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            // The window and its main part are captured once, before the write task runs; root
            // receives the new body when the edge lies directly in the main part and the main part
            // is active.
            Window activewindow = Window.ActiveWindow;
            Part root = activewindow.Document.MainPart;
            Plane myplane;
            // Both planes start as the XY plane. mycopyPlane is recomputed for every edge, but
            // myplane is only replaced when an edge has a planar face, so otherwise it keeps the
            // previous edge's plane, or the XY plane for the first edge.
            Plane mycopyPlane = Plane.PlaneXY;

            myplane = Plane.PlaneXY;

            // Every model change happens inside this delegate, run through WriteBlock.ExecuteTask
            // under the given task name; a return inside it also ends processing of all remaining
            // selected edges.
            WriteBlock.ExecuteTask("CommonTools_v24r2.CreateThreadPanel", delegate
            {
                ICollection<IDocObject> IDocObjectSelectionEdge = activewindow.ActiveContext.Selection;
                // An empty selection only shows the prompt; the loop below then has nothing to
                // visit and nothing is changed.
                if (IDocObjectSelectionEdge.Count == 0)
                {
                    MessageBox.Show("Veuillez saisir une arête");
                }
                foreach (IDocObject selectedEdge in IDocObjectSelectionEdge)
                {
                    // The type is tested by its runtime class name, so any other selected object
                    // ends the whole task with a prompt, even if edges before it in the selection
                    // were already threaded.
                    if (selectedEdge.GetType().Name != "DesignEdgeGeneral" & selectedEdge.GetType().Name != "DesignEdge")
                    {
                        MessageBox.Show("Veuillez sélectionner une arête");
                        return;
                    }

                    // parentComponent is the component directly holding the edge and subAssembly
                    // the component above that. An edge two component levels deep is refused; an
                    // edge one level deep uses that component's placement; an edge with no
                    // component keeps the identity matrix.
                    IComponent parentComponent = selectedEdge.GetAncestor<IComponent>();
                    IComponent subAssembly = null;
                    if (parentComponent != null)
                    {
                        subAssembly = parentComponent.GetAncestor<IComponent>();
                    }
                    // Stays identity unless a component holds the edge; it is inverted and applied
                    // to the groove before the subtraction.
                    Matrix matParentWindow = Matrix.Identity;
                    if (subAssembly != null)
                    {
                        MessageBox.Show("Veuillez ouvrir le sous assemblage");
                        return;
                    }
                    if (parentComponent != null)
                    {
                        matParentWindow = parentComponent.Master.Placement;
                    }

                    if (!double.TryParse(textBox1.Text, out _))
                    {
                        MessageBox.Show("Veuillez saisir une hauteur de Filetage");
                        return;
                    }
                    if (selectedEdge.GetType().Name == "DesignEdgeGeneral" || selectedEdge.GetType().Name == "DesignEdge")
                    {
                        // The one-element foreach performs the cast from IDocObject to
                        // IDesignEdge; a continue inside it ends work on this edge and moves on to
                        // the next selected object.
                        foreach (IDesignEdge designEdge in new[] { selectedEdge })
                        {
                            //Recupere les edge circulaires
                            IDesignBody designBody = designEdge.GetAncestor<IDesignBody>();
                            // The curve type is recognised by the geometry's ToString text; a
                            // non-circular edge falls to the else branch and shows a prompt
                            // instead of being threaded.
                            if (((IHasTrimmedCurve)designEdge).Shape.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Circle")
                            {
                                //recupere la hauteur du pas
                                int P = comboBoxThread3.Text.IndexOf("x");
                                // A size-with-pitch text without "x" cannot yield a pitch, so this
                                // edge is skipped without any message.
                                if (P < 0)
                                {
                                    continue;
                                }
                                // Millimetres to model length: "20" gives 0.02. Its sign is set
                                // later by the orientation cases.
                                double threadLength = Convert.ToDouble(textBox1.Text) * 0.001;
                                double pitch = Convert.ToDouble(comboBoxThread3.Text.Substring(P + 1), System.Globalization.CultureInfo.InvariantCulture) * 0.001;

                               
                                // d, ofs_shaft, offsetForId and offset stay 0 if the text matches
                                // no table row below; pitch then keeps its parsed value.
                                double d = 0;
                                // longLim is seven eighths of the parsed pitch and is fixed here,
                                // before the table reassigns pitch: for 0.0015 it is 0.0013125. It
                                // is the axial base of the groove profile and the extra shift in
                                // some split-plane cases.
                                double longLim = pitch - pitch / 8;
                                double ofs_shaft = 0;
                                double offsetForId = 0;
                                double offset = 0;
                                // cylinder_offset is set by the orientation cases below and shifts
                                // the second split plane along the end plane's normal.
                                double cylinder_offset = 0;

                                //Diametre des tige de taraud
                                if (comboBoxThread3.Text == "M3x0.35")
                                {
                                    // Each row fixes, for one exact size-with-pitch text, the
                                    // diameter d, the pitch, the groove depth ofs_shaft, the round
                                    // radius offsetForId and the leg length offset of the
                                    // triangular ring, each written as millimetres over 1000. The
                                    // rows are independent ifs, and only the one whose text
                                    // matches changes anything.
                                    d = 3.0 / 1000;
                                    pitch = 0.35 / 1000;
                                    // d cancels, so ofs_shaft depends on pitch alone: (1.2268 / 2
                                    // + 0.866 / 6) × pitch ≈ 0.7577 × pitch. For a 0.35 mm pitch
                                    // this is about 0.265 mm, the distance from the profile's base
                                    // to its apex toward the axis.
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.03 / 1000;
                                    offset = 0.3 / 1000;
                                }
                                if (comboBoxThread3.Text == "M3x0.5")
                                {
                                    d = 3.0 / 1000;
                                    pitch = 0.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.03 / 1000;
                                    offset = 0.3 / 1000;
                                }
                                if (comboBoxThread3.Text == "M3.5x0.35")
                                {
                                    d = 3.5 / 1000;
                                    pitch = 0.35 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.035 / 1000;
                                    offset = 0.35 / 1000;
                                }

                                if (comboBoxThread3.Text == "M3.5x0.6")
                                {
                                    d = 3.5 / 1000;
                                    pitch = 0.6 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.035 / 1000;
                                    offset = 0.35 / 1000;
                                }
                                if (comboBoxThread3.Text == "M4x0.5")
                                {
                                    d = 4.0 / 1000;
                                    pitch = 0.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.04 / 1000;
                                    offset = 0.4 / 1000;
                                }
                                if (comboBoxThread3.Text == "M4x0.7")
                                {
                                    d = 4.0 / 1000;
                                    pitch = 0.7 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.04 / 1000;
                                    offset = 0.4 / 1000;
                                }
                                if (comboBoxThread3.Text == "M5x0.7")
                                {
                                    d = 5.0 / 1000;
                                    pitch = 0.7 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.05 / 1000;
                                    offset = 0.5 / 1000;
                                }
                                if (comboBoxThread3.Text == "M5x0.8")
                                {
                                    d = 5.0 / 1000;
                                    pitch = 0.8 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.05 / 1000;
                                    offset = 0.5 / 1000;
                                }
                                if (comboBoxThread3.Text == "M6x0.75")
                                {
                                    d = 6.0 / 1000;
                                    pitch = 0.75 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.06 / 1000;
                                    offset = 0.6 / 1000;
                                }
                                if (comboBoxThread3.Text == "M6x1")
                                {
                                    d = 6.0 / 1000;
                                    pitch = 1.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.06 / 1000;
                                    offset = 0.6 / 1000;
                                }
                                if (comboBoxThread3.Text == "M7x0.75")
                                {
                                    d = 7.0 / 1000;
                                    pitch = 0.75 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.07 / 1000;
                                    offset = 0.7 / 1000;
                                }
                                if (comboBoxThread3.Text == "M7x1")
                                {
                                    d = 7.0 / 1000;
                                    pitch = 1.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.07 / 1000;
                                    offset = 0.7 / 1000;
                                }
                                if (comboBoxThread3.Text == "M8x0.5")
                                {
                                    d = 8.0 / 1000;
                                    pitch = 0.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.08 / 1000;
                                    offset = 0.8 / 1000;
                                }
                                if (comboBoxThread3.Text == "M8x0.75")
                                {
                                    d = 8.0 / 1000;
                                    pitch = 1.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.08 / 1000;
                                    offset = 0.8 / 1000;
                                }
                                if (comboBoxThread3.Text == "M8x1")
                                {
                                    d = 8.0 / 1000;
                                    pitch = 1.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.1 / 1000;
                                    offset = 0.8 / 1000;
                                }
                                if (comboBoxThread3.Text == "M8x1.25")
                                {
                                    d = 8.0 / 1000;
                                    pitch = 1.25 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.2 / 1000;
                                    offset = 0.8 / 1000;
                                }
                                if (comboBoxThread3.Text == "M10x0.75")
                                {
                                    d = 10.0 / 1000;
                                    pitch = 0.75 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.1 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M10x1")
                                {
                                    d = 10.0 / 1000;
                                    pitch = 1.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.15 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M10x1.25")
                                {
                                    d = 10.0 / 1000;
                                    pitch = 1.25 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.2 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                // Worked row: M10x1.5 gives d 0.01, pitch 0.0015, ofs_shaft ≈
                                // 0.0011366, a 0.0002 round radius and a 0.001 ring leg.
                                if (comboBoxThread3.Text == "M10x1.5")
                                {
                                    d = 10.0 / 1000;
                                    pitch = 1.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.2 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M12x0.75")
                                {
                                    d = 12.0 / 1000;
                                    pitch = 0.75 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.1 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M12x1")
                                {
                                    d = 12.0 / 1000;
                                    pitch = 1.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.15 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M12x1.5")
                                {
                                    d = 12.0 / 1000;
                                    pitch = 1.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.2 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M12x1.75")
                                {
                                    d = 12.0 / 1000;
                                    pitch = 1.75 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.2 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M14x1")
                                {
                                    d = 14.0 / 1000;
                                    pitch = 1.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.15 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M14x1.25")
                                {
                                    d = 14.0 / 1000;
                                    pitch = 1.25 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.15 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M14x1.5")
                                {
                                    d = 14.0 / 1000;
                                    pitch = 1.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.2 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M14x1.75")
                                {
                                    d = 14.0 / 1000;
                                    pitch = 1.75 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.2 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M14x2")
                                {
                                    d = 14.0 / 1000;
                                    pitch = 2.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M16x1")
                                {
                                    d = 16.0 / 1000;
                                    pitch = 1.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.15 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M16x1.5")
                                {
                                    d = 16.0 / 1000;
                                    pitch = 1.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.2 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M16x2")
                                {
                                    d = 16.0 / 1000;
                                    pitch = 2.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M18x1.5")
                                {
                                    d = 18.0 / 1000;
                                    pitch = 1.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.15 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M18x2")
                                {
                                    d = 18.0 / 1000;
                                    pitch = 2.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M18x2.5")
                                {
                                    d = 18.0 / 1000;
                                    pitch = 2.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M20x1.5")
                                {
                                    d = 20.0 / 1000;
                                    pitch = 1.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.15 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M20x2")
                                {
                                    d = 20.0 / 1000;
                                    pitch = 2.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M20x2.5")
                                {
                                    d = 20.0 / 1000;
                                    pitch = 2.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M24x1.5")
                                {
                                    d = 24.0 / 1000;
                                    pitch = 1.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.15 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M24x2")
                                {
                                    d = 24.0 / 1000;
                                    pitch = 2.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M24x2.5")
                                {
                                    d = 24.0 / 1000;
                                    pitch = 2.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M24x3")
                                {
                                    d = 24.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M30x2.5")
                                {
                                    d = 30.0 / 1000;
                                    pitch = 2.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M30x3")
                                {
                                    d = 30.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M30x3.5")
                                {
                                    d = 30.0 / 1000;
                                    pitch = 3.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.3 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M40x2.5")
                                {
                                    d = 40.0 / 1000;
                                    pitch = 2.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M40x3")
                                {
                                    d = 40.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M40x3.5")
                                {
                                    d = 40.0 / 1000;
                                    pitch = 3.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.3 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M50x2.5")
                                {
                                    d = 50.0 / 1000;
                                    pitch = 2.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M50x3")
                                {
                                    d = 50.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M50x4")
                                {
                                    d = 50.0 / 1000;
                                    pitch = 4.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.3 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M60x2.5")
                                {
                                    d = 60.0 / 1000;
                                    pitch = 2.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M60x3")
                                {
                                    d = 60.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M60x4")
                                {
                                    d = 60.0 / 1000;
                                    pitch = 4.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.3 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M60x5.5")
                                {
                                    d = 60.0 / 1000;
                                    pitch = 5.5 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.4 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M70x3")
                                {
                                    d = 70.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M70x4")
                                {
                                    d = 70.0 / 1000;
                                    pitch = 4.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.3 / 1000;
                                    offset = 1.0 / 1000;
                                }
                                // Larger sizes widen the round and ring: M70x6 uses a 0.00045
                                // round radius and a 0.0015 ring leg, while ofs_shaft still
                                // follows the pitch alone, here ≈ 0.0045464.
                                if (comboBoxThread3.Text == "M70x6")
                                {
                                    d = 70.0 / 1000;
                                    pitch = 6.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.45 / 1000;
                                    offset = 1.5 / 1000;
                                }
                                if (comboBoxThread3.Text == "M80x3")
                                {
                                    d = 80.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 2.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M80x4")
                                {
                                    d = 70.0 / 1000;
                                    pitch = 4.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.3 / 1000;
                                    offset = 2.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M80x6")
                                {
                                    d = 70.0 / 1000;
                                    pitch = 6.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.45 / 1000;
                                    offset = 2.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M90x3")
                                {
                                    d = 90.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 2.5 / 1000;
                                }
                                if (comboBoxThread3.Text == "M90x4")
                                {
                                    d = 90.0 / 1000;
                                    pitch = 4.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.3 / 1000;
                                    offset = 2.5 / 1000;
                                }
                                if (comboBoxThread3.Text == "M90x6")
                                {
                                    d = 70.0 / 1000;
                                    pitch = 6.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.45 / 1000;
                                    offset = 2.5 / 1000;
                                }
                                if (comboBoxThread3.Text == "M100x3")
                                {
                                    d = 100.0 / 1000;
                                    pitch = 3.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.25 / 1000;
                                    offset = 3.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M100x4")
                                {
                                    d = 100.0 / 1000;
                                    pitch = 4.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.3 / 1000;
                                    offset = 3.0 / 1000;
                                }
                                if (comboBoxThread3.Text == "M100x6")
                                {
                                    d = 100.0 / 1000;
                                    pitch = 6.0 / 1000;
                                    ofs_shaft = (d - (d - 1.2268 * pitch)) / 2 + (0.866 * pitch) / 6;
                                    offsetForId = 0.45 / 1000;
                                    offset = 4.0 / 1000;
                                }


                                // Scans the faces bordering the edge. A cylindrical face supplies
                                // the thread axis and its direction, and a planar face supplies
                                // the end plane, its normal and whether the face is reversed. If
                                // several faces of one kind exist, the last one visited wins; if
                                // none exists, the Zero directions and the null axis remain.
                                ICollection<IDesignFace> designFaces = designEdge.Faces;
                                Line circleAxis = null;
                                Direction circleDirection = Direction.Zero;
                                Direction planeNormal = Direction.Zero;
                                bool isReversedNormal = false;

                                foreach (IDesignFace designFace in designFaces)
                                {
                                    ITrimmedSurface trimmedSurface = ((IHasTrimmedSurface)designFace).Shape;
                                    //Recupere l'axe du cylinder si il en existe un
                                    if (trimmedSurface.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Cylinder")
                                    {
                                        circleAxis = trimmedSurface.GetGeometry<Cylinder>().Axis;
                                        //la direction de l'axe du cylinder
                                        circleDirection = circleAxis.Direction;
                                    }

                                    if (trimmedSurface.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Plane")
                                    {
                                        myplane = trimmedSurface.GetGeometry<Plane>();
                                        // The normal is sampled at UV (0,0); a plane's normal is
                                        // the same everywhere, so the sample point does not affect
                                        // the result.
                                        SurfaceEvaluation trimEval = trimmedSurface.Geometry.Evaluate(PointUV.Create(0, 0));
                                        //recupere le vecteur normal
                                        planeNormal = trimEval.Normal;


                                        // IsReversed tells whether the face's orientation is
                                        // opposite to its plane geometry's normal; the cases below
                                        // combine it with the normal to choose the thread's
                                        // direction and the plane shift.
                                        isReversedNormal = ((IHasTrimmedSurface)designFace).Shape.IsReversed;
                                    }
                                }

                                // Four cases, shown with length 0.02 and longLim 0.0013125.
                                // Directions differ and the face is not reversed: threadLength
                                // −0.02, shift 0.02. Directions differ and the face is reversed:
                                // −0.02, shift −0.0213125. Directions are equal and the face is
                                // not reversed: −0.02, shift −0.0213125. Directions are equal and
                                // the face is reversed: threadLength stays 0.02, circleDirection
                                // flips, shift 0.0213125. Two Zero directions compare equal and
                                // take the equal cases.
                                if (circleDirection != planeNormal)
                                {
                                    if (isReversedNormal == false)
                                    {
                                        threadLength = -threadLength;
                                        cylinder_offset = -threadLength;

                                    }
                                    else if (isReversedNormal == true)
                                    {
                                        threadLength = -threadLength;
                                        cylinder_offset = threadLength - longLim;
                                    }
                                }
                                // Tested after the first block, but that block never changes
                                // circleDirection or planeNormal, so exactly one of the two blocks
                                // runs.
                                if (circleDirection == planeNormal)
                                {
                                    if (isReversedNormal == false)
                                    {
                                        threadLength = -threadLength;
                                        cylinder_offset = threadLength - longLim;

                                        
                                    }
                                    else if (isReversedNormal == true)
                                    {
                                        // Flipping circleDirection here also flips the ring's
                                        // axial leg and the groove profile's base segment, both
                                        // built from it below.
                                        circleDirection = -circleDirection;
                                        cylinder_offset = threadLength + longLim;
                                    }
                                }

                                // The shift runs along the plane geometry's normal, so its sign
                                // carries the choice made above. For a normal of (0,0,1) and a
                                // shift of 0.02 the translation is (0,0,0.02).
                                Vector unitV = planeNormal.UnitVector;
                                double x = unitV.X * cylinder_offset;
                                double y = unitV.Y * cylinder_offset;
                                double z = unitV.Z * cylinder_offset;

                                Vector vOffset = Vector.Create(x, y, z);

                                // mycopyPlane is the end plane moved by cylinder_offset; splitting
                                // the groove by both planes bounds its length along the axis.
                                mycopyPlane = myplane.CreateTransformedCopy(Matrix.CreateTranslation(vOffset));

                                //recupere le start et le pt de l'axe de harmonique
                                Point startPt = ((IHasTrimmedCurve)designEdge).Shape.StartPoint;
                                Frame circleFrame = ((IHasTrimmedCurve)designEdge).Shape.GetGeometry<Circle>().Frame;
                                Point circleOrigin = circleFrame.Origin;
                                // The segment runs from the circle's centre to the edge's start
                                // point, so startCenterDirection points outward and its negative
                                // points from the edge toward the axis.
                                ITrimmedCurve segmentStartCenter = CurveSegment.Create(circleOrigin, startPt);
                                // get the direction
                                Direction startCenterDirection = segmentStartCenter.GetGeometry<Line>().Direction;




                                // The ring cross-section is a right triangle at the start point.
                                // One leg of length offset runs along −circleDirection, one leg of
                                // length offset runs toward the centre, and a bridge closes them;
                                // with offset 0.001 each leg is 1 mm.
                                Line lineST = Line.Create(startPt, -circleDirection);
                                ITrimmedCurve segmentST = CurveSegment.Create(lineST, Interval.Create(0, offset));

                                Line centerDirectionLine = Line.Create(startPt, -startCenterDirection);
                                ITrimmedCurve segmentCD = CurveSegment.Create(centerDirectionLine, Interval.Create(0, offset));

                                ITrimmedCurve segmentBridge = CurveSegment.Create(segmentST.EndPoint, segmentCD.EndPoint);
                                List<ITrimmedCurve> curveTriagliSketch = new List<ITrimmedCurve>();
                                curveTriagliSketch.Add(segmentST);
                                curveTriagliSketch.Add(segmentCD);
                                curveTriagliSketch.Add(segmentBridge);

                                // The ring's sweep path is the selected circular edge itself, so
                                // the triangle travels once around the circle.
                                List<ITrimmedCurve> pathTriagliProfile = new List<ITrimmedCurve>();
                                pathTriagliProfile.Add(((IHasTrimmedCurve)designEdge).Shape);


                                Plane planeTriagliSketch = null;

                                // The start of the axial leg and the ends of both legs give the
                                // three points that define the ring's sketch plane.
                                List<Point> trianglPoints = new List<Point>();
                                trianglPoints.Add(segmentST.StartPoint);
                                trianglPoints.Add(segmentST.EndPoint);
                                trianglPoints.Add(segmentCD.EndPoint);
                                Body triagliBody = null;

                                // triagliBody is only built when the three points yield a plane;
                                // otherwise it stays null.
                                if (AddInHelper.TryCreatePlaneFromPoints(trianglPoints, out planeTriagliSketch))
                                {
                                    Profile profileTriagliSketch = new Profile(planeTriagliSketch, curveTriagliSketch);
                                    triagliBody = Body.SweepProfile(profileTriagliSketch, pathTriagliProfile); // "Triangli"
                                }

                                // The helix follows circleAxis from startPt, receives the signed
                                // threadLength from the orientation cases and the table or parsed
                                // pitch, and turns clockwise.
                                ITrimmedCurve curve = CurveSegment.CreateHelix(circleAxis, startPt, threadLength, pitch, 0, CircularSense.Clockwise);

                                // The groove profile is a triangle. Its base is a segment of
                                // length longLim along circleDirection from startPt, and its apex
                                // lies ofs_shaft toward the axis from the base's midpoint and is
                                // joined to both ends. For M10x1.5 the base is 1.3125 mm and the
                                // depth 1.1366 mm.
                                Line lineCylinder = Line.Create(startPt, circleDirection);
                                ITrimmedCurve segmentOfCylinder = CurveSegment.Create(lineCylinder, Interval.Create(0, longLim));
                                //Get the mid parameter of that line or curve
                                CurveEvaluation trimEval1 = segmentOfCylinder.Geometry.Evaluate((segmentOfCylinder.Bounds.Start + segmentOfCylinder.Bounds.End) / 2);
                                //Get the mid point of that curve.
                                Point midCPt = trimEval1.Point;
                                // Starts at the base midpoint, so the apex sits centred over the
                                // base and both flanks are equal.
                                Line lineHypo = Line.Create(midCPt, -startCenterDirection);
                                ITrimmedCurve segmentStophypo = CurveSegment.Create(lineHypo, Interval.Create(0, ofs_shaft));

                                //unify the start point first line start point
                                ITrimmedCurve segmentCylinderBridge = CurveSegment.Create(segmentOfCylinder.StartPoint, segmentStophypo.EndPoint);
                                // The two flanks share the apex as their end point, so together
                                // with the base they form a closed profile.
                                ITrimmedCurve segmentHypo = CurveSegment.Create(segmentOfCylinder.EndPoint, segmentStophypo.EndPoint);

                                activewindow.ActiveContext.Selection = null;

                                List<ITrimmedCurve> curvePlaneSketch1 = new List<ITrimmedCurve>();
                                curvePlaneSketch1.Add(segmentOfCylinder);
                                curvePlaneSketch1.Add(segmentCylinderBridge);
                                curvePlaneSketch1.Add(segmentHypo);

                                List<Point> myPoints = new List<Point>();
                                myPoints.Add(segmentOfCylinder.StartPoint);
                                myPoints.Add(segmentOfCylinder.EndPoint);
                                myPoints.Add(segmentStophypo.EndPoint);
                                Plane planeForSketch1 = null;

                                // The profile is swept along the helix to form the groove solid
                                // named Cylinder; if the three points give no plane, nothing more
                                // is built or changed for this edge.
                                if (AddInHelper.TryCreatePlaneFromPoints(myPoints, out planeForSketch1))
                                {
                                    Profile profileOfSketch1 = new Profile(planeForSketch1, curvePlaneSketch1);
                                    List<ITrimmedCurve> sweptSketch1 = new List<ITrimmedCurve>();
                                    sweptSketch1.Add(curve);
                                    Body Cylinder = Body.SweepProfile(profileOfSketch1, sweptSketch1);


                                    // The edge to round is chosen by length: edges are ordered
                                    // longest first and the third is rounded with radius
                                    // offsetForId, for example 0.0002 for M10x1.5. A body with
                                    // fewer than three edges makes EdgeSorted[2] throw.
                                    List<KeyValuePair<Edge, EdgeRound>> roundEdgeByKeyValuePairs = new List<KeyValuePair<Edge, EdgeRound>>();
                                    FixedRadiusRound roundFixedRadius = new FixedRadiusRound(offsetForId);

                                    ICollection<Edge> edges = Cylinder.Edges;



                                    // Each edge is paired with its length so the query below can
                                    // order them without measuring again.
                                    Dictionary<Edge, Double> edgeLengths = new Dictionary<Edge, Double>();
                                    foreach (Edge edgeItem in edges)
                                    {
                                        edgeLengths.Add(edgeItem, edgeItem.Length);
                                    }

                                    var edgesByLength =
                                        from entry in edgeLengths
                                        orderby entry.Value descending
                                        select entry;

                                    List<Edge> EdgeSorted = new List<Edge>();

                                    foreach (var edgeEnuratorValue in edgesByLength)
                                    {
                                        EdgeSorted.Add(edgeEnuratorValue.Key);
                                    }

                                    Edge edgeResult;
                                    edgeResult = EdgeSorted[2];

                                    roundEdgeByKeyValuePairs.Add(new KeyValuePair<Edge, EdgeRound>(edgeResult, roundFixedRadius));
                                    Cylinder.RoundEdges(roundEdgeByKeyValuePairs);
                                    // The groove was built from the edge as seen in the window;
                                    // the inverse of the component placement maps it into the
                                    // component master's own space before the master shape is cut.
                                    // Without a component the matrix is the identity.
                                    Cylinder.Transform(matParentWindow.Inverse);

                                    // Splitting by the end plane and its shifted copy cuts the
                                    // helix sweep into pieces; the largest by volume is kept as
                                    // the thread to remove, and the rest are dropped.
                                    Cylinder.Split(myplane);
                                    Cylinder.Split(mycopyPlane);

                                    // Pieces are paired with their volumes and ordered largest
                                    // first, so orderSortedSolid[0] is the kept piece.
                                    ICollection<Body> bodyList = Cylinder.SeparatePieces();
                                    Dictionary<Body, Double> bodyCylinderDico = new Dictionary<Body, Double>();


                                    foreach (Body entry in bodyList)
                                    {
                                        bodyCylinderDico.Add(entry, entry.Volume);
                                    }

                                    var piecesByVolume =
                                        from entry in bodyCylinderDico
                                        orderby entry.Value descending
                                        select entry;

                                    List<Body> orderSortedSolid = new List<Body>();

                                    foreach (var bodyEnuratorValue in piecesByVolume)
                                    {
                                        orderSortedSolid.Add(bodyEnuratorValue.Key);
                                    }

                                    // The removal set holds the trimmed groove and the ring from
                                    // the edge sweep.
                                    ICollection<Body> targetBody = new List<Body>();
                                    targetBody.Add(orderSortedSolid[0]);
                                    targetBody.Add(triagliBody);


                                    // The master shape is copied and cut, and its name and colour
                                    // are saved before the original body is deleted, so the
                                    // replacement keeps both.
                                    var myBodyTarget = designBody.Master.Shape.Copy();
                                    var myBodyColor = designBody.Master.GetColor(null);
                                    var myBodyName = designBody.Master.Name;
                                    myBodyTarget.Subtract(targetBody);


                                    // The new body goes into the main part if the active part is
                                    // the main part, otherwise into the active part's master; with
                                    // a component it goes into that component's master. The two
                                    // name comparisons are complementary, so exactly one of the
                                    // first two branches runs.
                                    if (parentComponent == null)
                                    {
                                        if (Window.ActiveWindow.ActiveContext.ActivePart.Master.Name == Window.ActiveWindow.Document.MainPart.Name)
                                        {
                                            DesignBody newDesignBody1 = DesignBody.Create(root, myBodyName, myBodyTarget);
                                            // create a new design body
                                            newDesignBody1.SetColor(null, myBodyColor);
                                        }

                                        if (Window.ActiveWindow.ActiveContext.ActivePart.Master.Name != Window.ActiveWindow.Document.MainPart.Name)
                                        {
                                            DesignBody newDesignBody2 = DesignBody.Create(Window.ActiveWindow.ActiveContext.ActivePart.Master, myBodyName, myBodyTarget);
                                            // create a new design body
                                            newDesignBody2.SetColor(null, myBodyColor);
                                        }
                                    }
                                    if (parentComponent != null)
                                    {
                                        // The cut shape lies in the component master's space
                                        // because of the inverse transform applied earlier.
                                        DesignBody newDesignBody3 = DesignBody.Create(parentComponent.Content.Master, myBodyName, myBodyTarget);
                                        // create a new design body
                                        newDesignBody3.SetColor(null, myBodyColor);
                                    }
                                    // The original design body is removed only after its
                                    // replacement exists.
                                    designBody.Delete();

                                }
                            }
                            else
                            {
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


        /// <summary>
        /// Returns the active window's selection, or an empty array when no window is active, so
        /// callers can read Count without a null check.
        /// </summary>
        static ICollection<IDocObject> SelectedEdge
        {
            get
            {
                Window window = Window.ActiveWindow;
                if (window != null)
                    return window.ActiveContext.Selection;
                return new IDesignEdge[0];
            }
        }

        /// <summary>
        /// Reads the single selected circular edge to preset the nominal size from its radius and
        /// the length box from the adjacent cylinder face. It changes no geometry and does not run
        /// inside a write task.
        /// </summary>
        private void btnUpdate_Click_1(object sender, EventArgs e)
        {
            
            Window activewindow = Window.ActiveWindow;
            
            // A null single selection only shows a prompt; nothing else happens.
            IDocObject checkInitialSelection = activewindow.ActiveContext.SingleSelection;
            if (checkInitialSelection == null)
            {
                MessageBox.Show("Merci de sélectionner une arête");
            }
            else if ((checkInitialSelection.GetType().Name != "DesignEdgeGeneral") & (checkInitialSelection.GetType().Name != "DesignEdge"))
            {
                MessageBox.Show("Veuillez sélectionner une arête");
            }
            else if (SelectedEdge.Count >= 1)
            {
                // At this point SingleSelection is a design edge, so the selection count tested
                // just above is at least one; the edge is read again as IDesignEdge.
                IDesignEdge selectedEdge = activewindow.ActiveContext.SingleSelection as IDesignEdge;
                // A master shape that is not a circle returns null here, and the edge is rejected
                // with a prompt.
                if (selectedEdge.Master.Shape.GetGeometry<Circle>() == null)
                {
                    MessageBox.Show("Veuillez sélectionner une arête circulaire");
                    return;
                }
                double radius = selectedEdge.Master.Shape.GetGeometry<Circle>().Radius;
                // The radius, rounded to four decimals, picks the size from half-open bands: a 5
                // mm radius (0.005) falls in [0.005, 0.006) and sets "M10". Radii below 0.0015,
                // from 0.014 up to 0.015, or from 0.06 upward match no band and leave the size
                // unchanged. Setting Text to a listed size selects it, which refills
                // comboBoxThread3.
                if (Math.Round(radius, 4) >= 0.0015 && Math.Round(radius, 4) < 0.0020)
                {
                    comboBoxThread2.Text = "M3";
                }
                else if (Math.Round(radius, 4) >= 0.0020 && Math.Round(radius, 4) < 0.0025)
                {
                    comboBoxThread2.Text = "M4";
                }
                else if (Math.Round(radius, 4) >= 0.0025 && Math.Round(radius, 4) < 0.0030)
                {
                    comboBoxThread2.Text = "M5";
                }
                else if (Math.Round(radius, 4) >= 0.0030 && Math.Round(radius, 4) < 0.0040)
                {
                    comboBoxThread2.Text = "M6";
                }
                else if (Math.Round(radius, 4) >= 0.0040 && Math.Round(radius, 4) < 0.0050)
                {
                    comboBoxThread2.Text = "M8";
                }
                else if (Math.Round(radius, 4) >= 0.0050 && Math.Round(radius, 4) < 0.0060)
                {
                    comboBoxThread2.Text = "M10";
                }
                else if (Math.Round(radius, 4) >= 0.0060 && Math.Round(radius, 4) < 0.0070)
                {
                    comboBoxThread2.Text = "M12";
                }
                else if (Math.Round(radius, 4) >= 0.0070 && Math.Round(radius, 4) < 0.0080)
                {
                    comboBoxThread2.Text = "M14";
                }
                else if (Math.Round(radius, 4) >= 0.0080 && Math.Round(radius, 4) < 0.0090)
                {
                    comboBoxThread2.Text = "M16";
                }
                else if (Math.Round(radius, 4) >= 0.0090 && Math.Round(radius, 4) < 0.01)
                {
                    comboBoxThread2.Text = "M18";
                }
                else if (Math.Round(radius, 4) >= 0.01 && Math.Round(radius, 4) < 0.012)
                {
                    comboBoxThread2.Text = "M20";
                }
                else if (Math.Round(radius, 4) >= 0.012 && Math.Round(radius, 4) < 0.014)
                {
                    comboBoxThread2.Text = "M24";
                }
                else if (Math.Round(radius, 4) >= 0.015 && Math.Round(radius, 4) < 0.02)
                {
                    comboBoxThread2.Text = "M30";
                }
                else if (Math.Round(radius, 4) >= 0.02 && Math.Round(radius, 4) < 0.025)
                {
                    comboBoxThread2.Text = "M40";
                }
                else if (Math.Round(radius, 4) >= 0.025 && Math.Round(radius, 4) < 0.03)
                {
                    comboBoxThread2.Text = "M50";
                }
                else if (Math.Round(radius, 4) >= 0.03 && Math.Round(radius, 4) < 0.035)
                {
                    comboBoxThread2.Text = "M60";
                }
                else if (Math.Round(radius, 4) >= 0.035 && Math.Round(radius, 4) < 0.04)
                {
                    comboBoxThread2.Text = "M70";
                }
                else if (Math.Round(radius, 4) >= 0.04 && Math.Round(radius, 4) < 0.045)
                {
                    comboBoxThread2.Text = "M80";
                }
                else if (Math.Round(radius, 4) >= 0.045 && Math.Round(radius, 4) < 0.05)
                {
                    comboBoxThread2.Text = "M90";
                }
                else if (Math.Round(radius, 4) >= 0.05 && Math.Round(radius, 4) < 0.06)
                {
                    comboBoxThread2.Text = "M100";
                }
                // For each cylindrical face, the axis length over its V range, times 1000 and
                // rounded to one decimal, goes into textBox1. With several cylindrical faces the
                // last one visited sets the value; a V interval measuring 0.02 along the axis
                // gives "20".
                ICollection<IDesignFace> designFaces = selectedEdge.Faces;
                foreach (IDesignFace designFace in designFaces)
                {
                    ITrimmedSurface trimmedSurface = ((IHasTrimmedSurface)designFace).Shape;
                    if (trimmedSurface.Geometry.ToString() == "OblaLio.Api.V251.Geometry.Cylinder")
                    {
                        Line circleAxis = trimmedSurface.GetGeometry<Cylinder>().Axis;
                        // The V range of the face's parameter box spans the face along the
                        // cylinder axis, which is what GetLength measures.
                        Interval endv = trimmedSurface.BoxUV.RangeV;

                        textBox1.Text = Math.Round(circleAxis.GetLength(endv) * 1000, 1).ToString();

                    }
                }

            }
        }

        /// <summary>
        /// Only the enabled state changes; the two checks are complementary, and btnInsert_Click
        /// still reads textBox1.Text whether or not the box is enabled.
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
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose and only if something was created
            // into it; base disposal then releases the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: creates and positions the controls, sets their default texts
        /// and attaches Click, SelectedIndexChanged, CheckedChanged and Load to the handlers above.
        /// comboBoxThread3 gets no handler, so choosing a pitch changes nothing until Insert reads
        /// it. Layout stays suspended while the controls are added and resumes at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnThreadInsert = new System.Windows.Forms.Button();
            this.comboBoxThread1 = new System.Windows.Forms.ComboBox();
            this.comboBoxThread2 = new System.Windows.Forms.ComboBox();
            this.btnUpdateThread = new System.Windows.Forms.Button();
            this.comboBoxThread3 = new System.Windows.Forms.ComboBox();
            this.checkBoxTotalLength = new System.Windows.Forms.CheckBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnThreadInsert
            // 
            this.btnThreadInsert.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnThreadInsert.Location = new System.Drawing.Point(15, 177);
            this.btnThreadInsert.Name = "btnThreadInsert";
            this.btnThreadInsert.Size = new System.Drawing.Size(75, 23);
            this.btnThreadInsert.TabIndex = 0;
            this.btnThreadInsert.Text = "Insert";
            this.btnThreadInsert.UseVisualStyleBackColor = true;
            this.btnThreadInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // comboBoxThread1
            // 
            this.comboBoxThread1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.comboBoxThread1.FormattingEnabled = true;
            this.comboBoxThread1.Items.AddRange(new object[] {
            "Banana",
            "Apple",
            "Orange",
            "Peach",
            "Grapefruit"});
            this.comboBoxThread1.Location = new System.Drawing.Point(15, 15);
            this.comboBoxThread1.Name = "comboBoxThread1";
            this.comboBoxThread1.Size = new System.Drawing.Size(121, 21);
            this.comboBoxThread1.TabIndex = 2;
            this.comboBoxThread1.SelectedIndexChanged += new System.EventHandler(this.comboBoxThread1_SelectedIndexChanged_1);
            // 
            // comboBoxThread2
            // 
            this.comboBoxThread2.FormattingEnabled = true;
            this.comboBoxThread2.Location = new System.Drawing.Point(15, 42);
            this.comboBoxThread2.Name = "comboBoxThread2";
            this.comboBoxThread2.Size = new System.Drawing.Size(121, 21);
            this.comboBoxThread2.TabIndex = 4;
            this.comboBoxThread2.SelectedIndexChanged += new System.EventHandler(this.comboBoxThread2_SelectedIndexChanged);
            // 
            // btnUpdateThread
            // 
            this.btnUpdateThread.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUpdateThread.Location = new System.Drawing.Point(142, 15);
            this.btnUpdateThread.Name = "btnUpdateThread";
            this.btnUpdateThread.Size = new System.Drawing.Size(57, 23);
            this.btnUpdateThread.TabIndex = 0;
            this.btnUpdateThread.Text = "Update";
            this.btnUpdateThread.UseVisualStyleBackColor = true;
            this.btnUpdateThread.Click += new System.EventHandler(this.btnUpdate_Click_1);
            // 
            // comboBoxThread3
            // 
            this.comboBoxThread3.FormattingEnabled = true;
            this.comboBoxThread3.Location = new System.Drawing.Point(15, 69);
            this.comboBoxThread3.Name = "comboBoxThread3";
            this.comboBoxThread3.Size = new System.Drawing.Size(121, 21);
            this.comboBoxThread3.TabIndex = 4;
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
            // ThreadControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.checkBoxTotalLength);
            this.Controls.Add(this.comboBoxThread3);
            this.Controls.Add(this.comboBoxThread2);
            this.Controls.Add(this.comboBoxThread1);
            this.Controls.Add(this.btnUpdateThread);
            this.Controls.Add(this.btnThreadInsert);
            this.Name = "ThreadControl";
            this.Size = new System.Drawing.Size(343, 449);
            this.Load += new System.EventHandler(this.ThreadControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
