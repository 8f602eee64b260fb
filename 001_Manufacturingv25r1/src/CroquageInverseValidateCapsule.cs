/*
 * Fills the strip between two selected edges with triangular planar bodies. Each edge is split
 * into n equal parameter pieces, where n comes from the CroquageNBInverse spin box. Each piece is
 * then replaced by the straight chord between its ends. The second edge is divided starting from
 * whichever end lies nearer the first edge's start, so that piece i on each edge corresponds. Each
 * chord pair yields two triangles, which become DesignBodies named "croquage". Design curves
 * created along the way are removed at the end by comparing against a snapshot taken at the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.AddInLibrary;

namespace OblaLio.Api.V251.Examples
{
    class CroquageInverseValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.CroquageInverseValidate";

        public CroquageInverseValidateCapsule()
            : base(CommandName, Properties.Resources.ConeValidateText, Properties.Resources.ConeValidateImage, Properties.Resources.ConeValidateHint)
        { }

        protected override void OnUpdate(Command command)
        {
            // Exactly two selected trimmed curves enable the command, and whether they are edges
            // is checked again when it runs.
            command.IsEnabled = Window.ActiveWindow != null && Window.ActiveWindow.GetAllSelectedITrimmedCurves().Count() == 2; 
        }


        protected override void OnExecute(OblaLio.Api.V251.Command command, OblaLio.Api.V251.ExecutionContext context, System.Drawing.Rectangle buttonRect)

        {   CroquageInverseValidate();      }

        static void CroquageInverseValidate()
            {
                Window window = Window.ActiveWindow;
                // n is the number of pieces per edge, and the spin box is created with bounds 1 to
                // 200.
                int n = CroquageNBInverseSpinBox.Value;


                Window w = Window.ActiveWindow;
                Part PartModifiable = w.ActiveContext.ActivePart.Master;
                // The part's curves are captured before anything is added, so the final cleanup
                // deletes only curves made by this method.
                List<DesignCurve> userCurves = PartModifiable.Curves.ToList();

                ICollection<IDocObject> selectedItems = w.ActiveContext.Selection;
                List<IDocObject> DesignEdges = new List<IDocObject>();
                List<IDocObject> back = new List<IDocObject>();
                List<IDocObject> sels = new List<IDocObject>();
                List<IDocObject> visibility = new List<IDocObject>();
                


                List<OblaLio.Api.V251.Geometry.ITrimmedCurve> trimmedCurves = new List<OblaLio.Api.V251.Geometry.ITrimmedCurve>();
                List<OblaLio.Api.V251.Geometry.ITrimmedCurve> sides = new List<OblaLio.Api.V251.Geometry.ITrimmedCurve>();
            
                foreach (IDocObject ido in selectedItems)
                {
                    sels.Add(ido);
                }


                IDesignEdge design0 = sels[0] as IDesignEdge;
                IDesignEdge design1 = sels[1] as IDesignEdge;
                // If either of the first two selected items is not an edge, the user is told and
                // nothing is built.
                if (design0 == null || design1 == null) { System.Windows.Forms.MessageBox.Show("Veuillez sélectionner deux arêtes"); return; }
                design0.GetAncestor<IDesignBody>().SetVisibility(null, false);

                

                //Side 0

                double trimvalue = 0;
                // Each piece spans 1/n of the bounds as a proportion, so with n = 4 the pieces
                // cover 0–0.25, 0.25–0.5, 0.5–0.75 and 0.75–1.
                double sideincrement = 1.0 / n;

                foreach (int i in Enumerable.Range(1, n))
                {
                    Interval interval = Interval.Create(design0.Shape.Bounds.GetParameter(trimvalue), design0.Shape.Bounds.GetParameter(trimvalue + sideincrement));
                    CurveSegment trim = CurveSegment.Create(design0.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Curve>(), interval);
                    // Each piece becomes a hidden design curve so that its end points can be read
                    // as CurvePoint children.
                    DesignCurve des = DesignCurve.Create(PartModifiable, trim);
                    trimvalue = trimvalue + sideincrement;
                    des.SetVisibility(null, false);
                    DesignEdges.Add(des);
                }



                foreach (int i in Enumerable.Range(0, DesignEdges.Count()))
                {

                    // The first and second CurvePoint children are taken as the ends of the piece,
                    // and the chord between them becomes trimmedCurves[i].
                    CurvePoint P1 = DesignEdges[i].GetChildren<CurvePoint>().ToArray()[0];
                    CurvePoint P2 = DesignEdges[i].GetChildren<CurvePoint>().ToArray()[1];

                    Point pointOne = Point.Create(P1.Position.X, P1.Position.Y, P1.Position.Z);
                    Point pointTwo = Point.Create(P2.Position.X, P2.Position.Y, P2.Position.Z);

                    ITrimmedCurve trimmedCurve = CurveSegment.Create(pointOne, pointTwo);
                    trimmedCurves.Add(trimmedCurve);

                    DesignCurve defaultdesignCurve = DesignCurve.Create(PartModifiable, trimmedCurve);
                    defaultdesignCurve.SetVisibility(null, false);
                }
                // The curved pieces are deleted once their chords exist; the chord design curves
                // remain until the final cleanup.
                foreach (DesignCurve design in DesignEdges)
                {
                    design.Delete();
                }

                // The two conditions are complements, so exactly one branch fills back. This one
                // runs when the second edge's start is at least as close to the first edge's start
                // as its end is.
                if ((design0.Shape.StartPoint - design1.Shape.StartPoint).Magnitude <= (design0.Shape.StartPoint - design1.Shape.EndPoint).Magnitude)
                {
                    trimvalue = 0;
                    foreach (int i in Enumerable.Range(1, n))
                    {
                        Interval interval = Interval.Create(design1.Shape.Bounds.GetParameter(trimvalue), design1.Shape.Bounds.GetParameter(trimvalue + sideincrement));
                        CurveSegment trim = CurveSegment.Create(design1.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Curve>(), interval);
                        DesignCurve des = DesignCurve.Create(PartModifiable, trim);

                        trimvalue = trimvalue + sideincrement;
                        des.SetVisibility(null, false);
                        back.Add(des);
                    }
                }

                if ((design0.Shape.StartPoint - design1.Shape.StartPoint).Magnitude > (design0.Shape.StartPoint - design1.Shape.EndPoint).Magnitude)
                {
                    // This branch runs when the second edge's end is nearer, and it measures the
                    // pieces over an interval built from design1's End and then Start, cutting
                    // them from design1's own geometry.
                    CurveSegment reversed = CurveSegment.Create(design1.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Curve>(), Interval.Create(design1.Shape.Bounds.End, design1.Shape.Bounds.Start));
                    trimvalue = 0;
                    foreach (int i in Enumerable.Range(1, n))
                    {
                        Interval interval = Interval.Create(reversed.Bounds.GetParameter(trimvalue), reversed.Bounds.GetParameter(trimvalue + sideincrement));
                        CurveSegment trim = CurveSegment.Create(design1.Shape.GetGeometry<OblaLio.Api.V251.Geometry.Curve>(), interval);
                        DesignCurve des = DesignCurve.Create(PartModifiable, trim);

                        trimvalue = trimvalue + sideincrement;
                        des.SetVisibility(null, false);
                        back.Add(des);
                    }
                }


                // As with the first edge, each piece is replaced by its chord, giving sides[i].
                foreach (int i in Enumerable.Range(0, back.Count()))
                {

                    CurvePoint P1 = back[i].GetChildren<CurvePoint>().ToArray()[0];
                    CurvePoint P2 = back[i].GetChildren<CurvePoint>().ToArray()[1];

                    Point pointOne = Point.Create(P1.Position.X, P1.Position.Y, P1.Position.Z);
                    Point pointTwo = Point.Create(P2.Position.X, P2.Position.Y, P2.Position.Z);
                    ITrimmedCurve trimmedCurve = CurveSegment.Create(pointOne, pointTwo);
                    sides.Add(trimmedCurve);
                    DesignCurve defaultdesignCurve = DesignCurve.Create(PartModifiable, trimmedCurve);
                    defaultdesignCurve.SetVisibility(null, false);
                }
                foreach (DesignCurve design in back)
                {
                    design.Delete();
                }

                // First triangle for each i: chord i of the first edge, plus segments from both of
                // its ends to the start of chord i on the second edge. The shared point closes the
                // loop.
                foreach (int i in Enumerable.Range(0, n))
                {

                    List<OblaLio.Api.V251.Geometry.ITrimmedCurve> boundary = new List<OblaLio.Api.V251.Geometry.ITrimmedCurve>();


                    ITrimmedCurve sides0 = CurveSegment.Create(trimmedCurves[i].StartPoint, sides[i].StartPoint);
                    ITrimmedCurve sides1 = CurveSegment.Create(trimmedCurves[i].EndPoint, sides[i].StartPoint);

                    boundary.Add(trimmedCurves[i]);
                    boundary.Add(sides0);
                    boundary.Add(sides1);



                    // These design curves are only temporary; the final cleanup deletes them and
                    // leaves the bodies.
                    DesignCurve ec = DesignCurve.Create(PartModifiable, trimmedCurves[i]);


                    DesignCurve ec0 = DesignCurve.Create(PartModifiable, sides0);
                    DesignCurve ec1 = DesignCurve.Create(PartModifiable, sides1);

                    List<Point> points = new List<Point>();

                    points.Add(trimmedCurves[i].StartPoint);
                    points.Add(trimmedCurves[i].EndPoint);
                    points.Add(sides[i].StartPoint);

                    Plane plane = null;

                    // If no plane can be made from the three corners, for example when they are
                    // collinear, this triangle is skipped.
                    if (AddInHelper.TryCreatePlaneFromPoints(points, out plane))
                    {
                        // Each separate piece of the planar body becomes its own DesignBody named
                        // croquage.
                        Body body = Body.CreatePlanarBody(plane, boundary);
                        foreach (Body piece in body.SeparatePieces())
                            DesignBody.Create(PartModifiable, "croquage", piece);
                    }
                }


                // Second triangle for each i: chord i of the second edge, plus segments from both
                // of its ends to the end of chord i on the first edge. Together with the first
                // triangle it covers the quad between the two chords.
                foreach (int i in Enumerable.Range(0, n))
                {

                    List<OblaLio.Api.V251.Geometry.ITrimmedCurve> boundary = new List<OblaLio.Api.V251.Geometry.ITrimmedCurve>();


                    ITrimmedCurve sides0 = CurveSegment.Create(sides[i].StartPoint, trimmedCurves[i].EndPoint);
                    ITrimmedCurve sides1 = CurveSegment.Create(sides[i].EndPoint, trimmedCurves[i].EndPoint);

                    boundary.Add(sides[i]);
                    boundary.Add(sides0);
                    boundary.Add(sides1);



                    DesignCurve ec = DesignCurve.Create(PartModifiable, trimmedCurves[i]);


                    DesignCurve ec0 = DesignCurve.Create(PartModifiable, sides0);
                    DesignCurve ec1 = DesignCurve.Create(PartModifiable, sides1);

                    List<Point> points = new List<Point>();

                    points.Add(sides[i].StartPoint);
                    points.Add(trimmedCurves[i].EndPoint);
                    points.Add(sides[i].EndPoint);

                    Plane plane = null;

                    if (AddInHelper.TryCreatePlaneFromPoints(points, out plane))
                    {
                        Body body = Body.CreatePlanarBody(plane, boundary);
                        foreach (Body piece in body.SeparatePieces())
                            DesignBody.Create(PartModifiable, "croquage", piece);
                    }


                }

                // Every curve not in the starting snapshot is deleted, including the hidden chords
                // and the triangle edges, while the user's earlier curves are kept.
                ICollection<DesignCurve> delcurves = PartModifiable.Curves.Except(userCurves).ToList();
                foreach (DesignCurve d in delcurves)
                {
                    d.Delete();
                }
            }
            
        }
}
