/*
 * Adds a command that exports the datum points or curve points of the active design's main part,
 * including those inside component masters, to a new visible Excel worksheet as a table of name,
 * X, Y and Z. The command is enabled only when the licensing checks in OnUpdate report a zero
 * status, and OnExecute picks which export to run from the saved radio button settings. Both
 * exports follow the same steps: gather the points, open Excel, write a header in row 6, then
 * write one row per point. Coordinates come from Placed and, when a coordinate system is selected
 * first, are offset by the position of that object's point shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Extensibility;
using Prime = OblaLio.Api.V251;
using Cryptlex;

// Microsoft Excel 15 Interop
using D = Microsoft.Office.Interop.Excel;


using OblaLio.Api.V251.Examples.Properties;
using System.Windows.Forms;
using OblaLio.Api.V251.Scripting;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251;
using OblaLio.AddInLibrary;
using System.Xml.Linq;


namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Command capsule registered under the same name as CommandName, with its text, image and hint
    /// taken from resources.
    /// </summary>
    class PointsTableCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.PointsTable";
        public PointsTableCapsule()
            : base("Manufacturing_v25r1.PointsTable",
                Examples.Properties.Resources.PointsTableText,
                Examples.Properties.Resources.PointsTable,
                Examples.Properties.Resources.PointsTableHint)
        {
        }

        /// <summary>
        /// The command starts disabled, and OnUpdate decides later whether it becomes available.
        /// </summary>
        protected override void OnInitialize(Command command)
        {
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // The command is disabled by default, so a LexActivatorException, which is caught and
            // ignored below, leaves it unavailable.
            command.IsEnabled = false;
            try
            {
                // PARTIE LEXPROTECTOR
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int license = LexActivator.IsLicenseGenuine();
                int trial = LexActivator.IsTrialGenuine();
                // The command is enabled when either the license check or the trial check returns
                // zero, and both calls always run before this test.
                if (license == 0 || trial == 0)
                {
                    command.IsEnabled = true;
                }

            }
            catch (LexActivatorException) { }

        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {


            

            // Each setting is tested on its own, so when both radio settings are true both exports
            // run, each in its own Excel window.
            if (Examples.Properties.Settings.Default.radioButtonPoint.Equals(true))
            {
                Point();
            }

            if (Examples.Properties.Settings.Default.radioButtonPointCurve.Equals(true))
            {
                PointCurve();
            }

           
        }
        /// <summary>
        /// Exports datum points: points directly under the main part come first, then those from
        /// each component's master. The order of this list sets both the renaming sequence and the
        /// row order in the sheet.
        /// </summary>
        private static void Point()
        {

            
            // PARTIE OBLALIO
            Prime.Document activeDocument = Window.ActiveWindow.Document;
            Window oblaLio = Window.ActiveWindow;
            Part part1 = oblaLio.Document.MainPart;

            List<DatumPoint> DatumPoints = new List<DatumPoint>();
            
            ICollection<IDocObject> SelectionSC = oblaLio.ActiveContext.Selection;
            List<IDocObject> MyselectionObjet = new List<IDocObject>();


            ICollection<DatumPoint> points1 = part1.GetDescendants<DatumPoint>();
         



            // The message appears only when the main part has no datum points and no component
            // master has any either. An empty component set makes All true, so a part with no
            // components and no points also gets the message.
            if (points1.Count == 0 && part1.GetDescendants<IComponent>().All(cp => cp.Content.Master.GetDescendants<DatumPoint>().Count == 0))
            {
                MessageBox.Show("no points");
            }
            else
            {



                foreach (DatumPoint pnt in points1)
                {
                    DatumPoints.Add(pnt);

                }


                ICollection<IComponent> comp = part1.GetDescendants<IComponent>();


                foreach (IComponent cp in comp)
                {
                    var point = cp.Content.Master.GetDescendants<DatumPoint>();

                    foreach (DatumPoint pnt in point)
                    {
                        
                        // Contains stops a master's points being listed again when several
                        // components share that master, so each one is exported once.
                        if (!DatumPoints.Contains(pnt)) DatumPoints.Add(pnt);
                    }
                }
                

                //PARTIE RENAME `POINTS

                int i = 0;

                // When the saved checkbox is set, the points are renamed Points1, Points2 and so
                // on in list order before export. The sheet then shows the new names, and the
                // renaming changes the design itself.
                if (Examples.Properties.Settings.Default.checkBoxRenamePoints)
                {
                    foreach (DatumPoint pnt in DatumPoints)
                    {
                        
                        i++;

                        pnt.Name = "Points" + i.ToString();

                    }
                }


                //PARTIE EXCEL 


                D.Application excel = new D.Application();
                excel.Visible = true;
                D.Workbook workbook = excel.Workbooks.Add();
                D.Worksheet worksheet = excel.Worksheets[1];


                
                // Clears A6:T40 and puts the header in row 6, columns B to E. Data rows start at
                // row 7 because a is incremented before each write.
                var excelcells = worksheet.get_Range("A6", "T40");
                excelcells.ClearContents();

                int a = 6;


                //Create Header row
                worksheet.Cells[a, 2] = "Points";
                worksheet.Cells[a, 3] = "X";
                worksheet.Cells[a, 4] = "Y";
                worksheet.Cells[a, 5] = "Z";

                //PARTIE PRISE EN COMPTE DOINS LE CAS D'UNE SELECTION D'UN REPERE


                if (SelectionSC.Count > 0)
                {
                    foreach (IDocObject obj in SelectionSC)
                    {
                        MyselectionObjet.Add(obj);
                    }

                    MyselectionObjet.AddRange(SelectionSC);

                    var EntityRepere = MyselectionObjet[0] as ICoordinateSystem;
                    if (EntityRepere == null)
                    {
                        MessageBox.Show("Sélectionnez un repère.");
                        return;
                    }



                    foreach (DatumPoint pnt in DatumPoints)
                    {


                        // The reference position is read from the selected object's point curve
                        // shape. Each exported value is the placed point minus that position, with
                        // no rotation applied.
                        double xI = ((Prime.Geometry.IHasCurveShape<Prime.Geometry.PointCurve>)EntityRepere).Shape.Geometry.Position.X;
                        double yI = ((Prime.Geometry.IHasCurveShape<Prime.Geometry.PointCurve>)EntityRepere).Shape.Geometry.Position.Y;
                        double zI = ((Prime.Geometry.IHasCurveShape<Prime.Geometry.PointCurve>)EntityRepere).Shape.Geometry.Position.Z;

                        // EXTRACTION DONNEES X Y Z 
                        double pntX = Placed(pnt, pnt.Position).X;
                        double pntY = Placed(pnt, pnt.Position).Y;
                        double pntZ = Placed(pnt, pnt.Position).Z;
                        // FIN EXTRACTIONS DONNEES X Y Z


                        double calculatePointX = pntX - xI;
                        double calculatePointY = pntY - yI;
                        double calculatePointZ = pntZ - zI;


                        // Each value is scaled by 1000 and rounded to two decimals before being
                        // written as text; for example, an X of 0.0123456 becomes "12.35".
                        a = a + 1;

                        worksheet.Cells[a, 2] = pnt.Name;
                        worksheet.Cells[a, 3] = Math.Round(calculatePointX * 1000, 2).ToString();                      
                        worksheet.Cells[a, 4] = Math.Round(calculatePointY * 1000, 2).ToString();
                        worksheet.Cells[a, 5] = Math.Round(calculatePointZ * 1000, 2).ToString();

                        
                    }
                }



                // PARTIE AU CAS OU IL N'Y A PAS DE SELECTION DU REPERE
                if (SelectionSC.Count == 0)
                {

                    foreach (DatumPoint pnt in DatumPoints)
                    {

                        double pntX = Placed(pnt, pnt.Position).X;
                        double pntY = Placed(pnt, pnt.Position).Y;
                        double pntZ = Placed(pnt, pnt.Position).Z;


                        a = a + 1;

                        worksheet.Cells[a, 2] = pnt.Name;
                        worksheet.Cells[a, 3] = Math.Round(pntX * 1000, 2).ToString();
                        worksheet.Cells[a, 4] = Math.Round(pntY * 1000, 2).ToString();
                        worksheet.Cells[a, 5] = Math.Round(pntZ * 1000, 2).ToString();

                    }
                }

                worksheet = null;
                workbook = null;
                excel = null;

                


                
            }


            
        }

        // FIN DU TRAITEMENT DES POINTS

        // POSITION DU POINT DANS LA PIECE PRINCIPALE : A TRAVERS LES PLACEMENTS DES COMPOSANTS QUI LE PORTENT
        private static Prime.Geometry.Point Placed(IDocObject point, Prime.Geometry.Point position)
        {
            // Climbs the component ancestors from the innermost outward and applies each master's
            // placement in turn. A point two components deep therefore gets the inner placement
            // first and then the outer one. With no component ancestor, the position is returned
            // unchanged.
            for (IComponent component = point.GetAncestor<IComponent>(); component != null; component = component.GetAncestor<IComponent>())
                position = component.Master.Placement * position;
            return position;
        }


        /// <summary>
        /// Follows the same steps as Point but for curve points and without renaming. Rows are
        /// labelled Point1, Point2 and so on from the ID counter, not from the objects' names.
        /// </summary>
        private static void PointCurve()
        {



            // PARTIE OBLALIO
            Prime.Document activeDocument = Window.ActiveWindow.Document;
            Window oblaLio = Window.ActiveWindow;
            Part part1 = oblaLio.Document.MainPart;

            List<ICurvePoint> Points = new List<ICurvePoint>();

            ICollection<IDocObject> SelectionSC = oblaLio.ActiveContext.Selection;
            List<IDocObject> MyselectionObjet = new List<IDocObject>();



            ICollection<ICurvePoint> curvePoints = part1.GetDescendants<ICurvePoint>();

            if (curvePoints.Count == 0 && part1.GetDescendants<IComponent>().All(cp => cp.Content.Master.GetDescendants<ICurvePoint>().Count == 0))
            {
                MessageBox.Show("no points");
            }

            else
            {

                foreach (ICurvePoint pt in curvePoints)
                {
                    Points.Add(pt);
                }

                ICollection<IComponent> comp = part1.GetDescendants<IComponent>();


                foreach (IComponent cp in comp)
                {
                    var point = cp.Content.Master.GetDescendants<ICurvePoint>();

                    foreach (ICurvePoint pt in point)
                    {
                        // As in Point, a curve point already in the list is not added again, so a
                        // master shared by several components adds its points once.
                        if (!Points.Contains(pt)) Points.Add(pt);
                    }
                }


               
           

                //PARTIE EXCEL 


                D.Application excel = new D.Application();
                excel.Visible = true;
                D.Workbook workbook = excel.Workbooks.Add();
                D.Worksheet worksheet = excel.Worksheets[1];



                D.Range excelcells = worksheet.get_Range("A6", "T40");
                excelcells.ClearContents();

                int row = 6;


                //Create Header row
                worksheet.Cells[row, 2] = "Points";
                worksheet.Cells[row, 3] = "X";
                worksheet.Cells[row, 4] = "Y";
                worksheet.Cells[row, 5] = "Z";


                // ID counts the exported rows in whichever branch runs, so the first point is
                // labelled with 1.
                int ID = 0;



                // The same rule applies here: the first selected object must be a coordinate
                // system, or the method returns with only the header written.
                if (SelectionSC.Count > 0)
                {
                    foreach (IDocObject obj in SelectionSC)
                    {
                        MyselectionObjet.Add(obj);
                    }

                    MyselectionObjet.AddRange(SelectionSC);

                    var EntityRepere = MyselectionObjet[0] as ICoordinateSystem;
                    if (EntityRepere == null)
                    {
                        MessageBox.Show("Sélectionnez un repère.");
                        return;
                    }


                    foreach (ICurvePoint pt in Points)
                    {

                        ID = ID + 1;

                        double xI = ((Prime.Geometry.IHasCurveShape<Prime.Geometry.PointCurve>)EntityRepere).Shape.Geometry.Position.X;
                        double yI = ((Prime.Geometry.IHasCurveShape<Prime.Geometry.PointCurve>)EntityRepere).Shape.Geometry.Position.Y;
                        double zI = ((Prime.Geometry.IHasCurveShape<Prime.Geometry.PointCurve>)EntityRepere).Shape.Geometry.Position.Z;

                        // EXTRACTION DONNEES X Y Z 
                        double ptX = Placed(pt, pt.Position).X;
                        double ptY = Placed(pt, pt.Position).Y;
                        double ptZ = Placed(pt, pt.Position).Z;
                        // FIN EXTRACTIONS DONNEES X Y Z


                        double PTclacX = ptX - xI;
                        double PTclacY = ptY - yI;
                        double PTclacZ = ptZ - zI;


                        row++;


                        worksheet.Cells[row, 2] = "Point" + ID.ToString();
                        worksheet.Cells[row, 3] = Math.Round(PTclacX * 1000, 2).ToString();
                        worksheet.Cells[row, 4] = Math.Round(PTclacY * 1000, 2).ToString();
                        worksheet.Cells[row, 5] = Math.Round(PTclacZ * 1000, 2).ToString();






                    }



                }

                if (SelectionSC.Count == 0)
                {

                    
                    foreach (ICurvePoint pt in Points)
                    {
                        ID++;

                        double ptX = Placed(pt, pt.Position).X;
                        double ptY = Placed(pt, pt.Position).Y;
                        double ptZ = Placed(pt, pt.Position).Z;


                        row++;


                        worksheet.Cells[row, 2] = "Point" + ID.ToString();
                        worksheet.Cells[row, 3] = System.Math.Round(ptX * 1000, 2).ToString();
                        worksheet.Cells[row, 4] = System.Math.Round(ptY * 1000, 2).ToString();
                        worksheet.Cells[row, 5] = System.Math.Round(ptZ * 1000, 2).ToString();

                    }
                }

               
                worksheet = null ;
                workbook = null;
                excel = null;


            }

        }


    }
}
