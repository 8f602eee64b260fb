/*
 * Splits two selected curves into the same number of parts and fills the strip between them with
 * flat triangles. Each curve is cut into equal parameter spans, and each span is replaced by a
 * straight chord. Chord i on the first curve and chord i on the second are then joined by two
 * triangles, each made into a planar body named "croquage". The count comes from the same
 * CroquageNBSpinBox the tool uses. Every helper curve added along the way is deleted at the end,
 * so only the new bodies stay in the part.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using System.Collections.Generic;
using OblaLio.Api.V251.Modeler;
using System.Windows.Forms;
using Point = OblaLio.Api.V251.Geometry.Point;
using System;
using System.Linq;
using OblaLio.AddInLibrary;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    class CroquageValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.CroquageValidate";
        public CroquageValidateCapsule()
            : base(CommandName, Resources.ConeValidateText, Resources.ConeValidateImage, Resources.ConeValidateHint)
        {
        }

        protected override void OnUpdate(Command command)
        {
            // Enabled only when a window is active and exactly two trimmed curves are selected,
            // which matches the two-profile step below.
            command.IsEnabled = Window.ActiveWindow != null && (Window.ActiveWindow.GetAllSelectedITrimmedCurves().Count == 2);
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {

                CroquageValidate();


        }
        static void CroquageValidate()
        {
            Window ActiveWindow = Window.ActiveWindow;
            Document doc = ActiveWindow.Document;
            int CroquageNB = CroquageNBSpinBox.Value;

            Window win = Window.ActiveWindow;
            Part p = win.ActiveContext.ActivePart.Master;
            List<DesignCurve> userCurves = p.Curves.ToList();
            ICollection<IDocObject> coll = win.ActiveContext.Selection;
            List<IDocObject> collectionCroquage1 = new List<IDocObject>();
            List<IDocObject> collectionCroquage2 = new List<IDocObject>();
            List<IDocObject> collection = new List<IDocObject>();
            List<IDocObject> collectionbiscurvepoint1 = new List<IDocObject>();
            List<IDocObject> selected = new List<IDocObject>();
            List<ITrimmedCurve> pt1 = new List<ITrimmedCurve>();
            List<ITrimmedCurve> pt2 = new List<ITrimmedCurve>();

            foreach (IDocObject doco in coll)
            {
                selected.Add(doco);
            }

            IDesignEdge edge = selected[0] as IDesignEdge;
            IDesignEdge secondEdge = selected[1] as IDesignEdge;
            // The method stops with a message when the first selected object is not an edge.
            if (edge == null) { MessageBox.Show("Veuillez sélectionner deux arêtes"); return; }
            IDesignBody myBody = edge.GetAncestor<IDesignBody>();

            // Hides the body that owns the first selected edge.
            myBody.SetVisibility(null, false);
            double CurvePos = 0;
            // Span length as a fraction of each curve's bounds, e.g. CroquageNB = 4 gives 0.25 and
            // the spans [0,0.25], [0.25,0.5], [0.5,0.75], [0.75,1].
            double Croquage = 1 / (double)CroquageNB;

            // Create profile for validate
            ITrimmedCurve[] profiles = Window.ActiveWindow.GetAllSelectedITrimmedCurves().ToArray();
            CurveSegment cs0 = null;
            CurveSegment cs1 = null;
            if (!(profiles.Length == 2))
                Debug.Fail("Need exactly two curves");
            ITrimmedCurve profile = profiles[0];
            ITrimmedCurve trimmedCurve = profiles[1];

            // Orients the second curve to run the same way as the first, so span i on both curves
            // faces span i on the other. Example: if the profile starts at the origin, the second
            // curve's start is 10 away and its end is 1 away, the interval is built End-to-Start
            // (reversed).
            if ((trimmedCurve.StartPoint - profile.StartPoint).Magnitude > (trimmedCurve.EndPoint - profile.StartPoint).Magnitude)
            {
                cs1 = CurveSegment.Create(trimmedCurve.GetGeometry<Curve>(), Interval.Create(trimmedCurve.Bounds.End, trimmedCurve.Bounds.Start));
                DesignCurve curve1 = DesignCurve.Create(p, cs1);
            };
            if ((trimmedCurve.StartPoint - profile.StartPoint).Magnitude <= (trimmedCurve.EndPoint - profile.StartPoint).Magnitude)
            {
                cs1 = CurveSegment.Create(trimmedCurve.GetGeometry<Curve>(), Interval.Create(trimmedCurve.Bounds.Start, trimmedCurve.Bounds.End));
                DesignCurve curve1 = DesignCurve.Create(p, cs1);
            };


            cs0 = CurveSegment.Create(profile.GetGeometry<Curve>(), Interval.Create(profile.Bounds.Start, profile.Bounds.End));
            DesignCurve curve0 = DesignCurve.Create(p, cs0);

            // Each span is added as a hidden DesignCurve so that its end CurvePoint children can
            // be read in the next loop.
            foreach (int i in Enumerable.Range(1, CroquageNB))
            {
                Interval Plage = Interval.Create(profile.Bounds.GetParameter(CurvePos), profile.Bounds.GetParameter(CurvePos + Croquage));
                CurveSegment segment = CurveSegment.Create((profile.GetGeometry<Curve>()), Plage);
                DesignCurve segmentCurve = DesignCurve.Create(p, segment);
                CurvePos = CurvePos + Croquage;
                segmentCurve.SetVisibility(null, false);
                collectionCroquage1.Add(segmentCurve);

            }


            foreach (int i in Enumerable.Range(0, collectionCroquage1.Count()))
            {

                // The first two CurvePoint children are used as the span's endpoints.
                CurvePoint Point1 = collectionCroquage1[i].GetChildren<CurvePoint>().ToArray()[0];
                CurvePoint Point2 = collectionCroquage1[i].GetChildren<CurvePoint>().ToArray()[1];
                Point p1 = Point.Create(Point1.Position.X, Point1.Position.Y, Point1.Position.Z);
                Point p2 = Point.Create(Point2.Position.X, Point2.Position.Y, Point2.Position.Z);
                // The curved span is replaced by a straight chord between its endpoints, and the
                // chord is stored in pt1.
                ITrimmedCurve cs = CurveSegment.Create(p1, p2);
                pt1.Add(cs);
                DesignCurve curve = DesignCurve.Create(p, cs);
                curve.SetVisibility(null, false);
            }

            // The temporary span curves are only needed for their endpoints, so they are deleted
            // at once.
            foreach (DesignCurve des in collectionCroquage1)
            {
                des.Delete();
            }


            // Resets the fraction so the second curve is also split from its start.
            CurvePos = 0;
            foreach (int i in Enumerable.Range(1, CroquageNB))
            {
                // Uses cs1, the oriented copy, instead of the raw second selection, so the spans
                // follow the orientation chosen above.
                Interval Plage = Interval.Create(cs1.Bounds.GetParameter(CurvePos), cs1.Bounds.GetParameter(CurvePos + Croquage));
                CurveSegment segment = CurveSegment.Create((cs1.GetGeometry<Curve>()), Plage);
                DesignCurve segmentCurve = DesignCurve.Create(p, segment);
                CurvePos = CurvePos + Croquage;
                segmentCurve.SetVisibility(null, false);
                collectionCroquage2.Add(segmentCurve);
            }

            foreach (int i in Enumerable.Range(0, collectionCroquage2.Count()))
            {

                CurvePoint Point3 = collectionCroquage2[i].GetChildren<CurvePoint>().ToArray()[0];
                CurvePoint Point4 = collectionCroquage2[i].GetChildren<CurvePoint>().ToArray()[1];
                Point p3 = Point.Create(Point3.Position.X, Point3.Position.Y, Point3.Position.Z);
                Point p4 = Point.Create(Point4.Position.X, Point4.Position.Y, Point4.Position.Z);
                ITrimmedCurve cs2 = CurveSegment.Create(p3, p4);
                pt2.Add(cs2);
                DesignCurve curve = DesignCurve.Create(p, cs2);
                curve.SetVisibility(null, false);

            }


            foreach (DesignCurve des in collectionCroquage2)
            {
                des.Delete();
            }


            // First triangle of strip i: points pt1.Start, pt1.End and pt2.Start, bounded by chord
            // pt1[i] and two connecting lines. Both chord lists hold CroquageNB entries, so index
            // i is valid in each.
            foreach (int i in Enumerable.Range(0, CroquageNB))
            {
                List<ITrimmedCurve> listcurve = new List<ITrimmedCurve>();
                ITrimmedCurve edge1 = CurveSegment.Create(pt1[i].StartPoint, pt2[i].StartPoint);
                ITrimmedCurve edge2 = CurveSegment.Create(pt1[i].EndPoint, pt2[i].StartPoint);
                listcurve.Add(pt1[i]);
                listcurve.Add(edge1);
                listcurve.Add(edge2);

                DesignCurve curve = DesignCurve.Create(p, pt1[i]);
                DesignCurve curve2 = DesignCurve.Create(p, edge1);
                DesignCurve curve3 = DesignCurve.Create(p, edge2);


                List<Point> pp1 = new List<Point>();
                pp1.Add(pt1[i].StartPoint);
                pp1.Add(pt1[i].EndPoint);
                pp1.Add(pt2[i].StartPoint);
                Plane pl1 = null;

                // The same three corner points define the plane. If no plane can be built from
                // them, no body is made for this triangle.
                if (AddInHelper.TryCreatePlaneFromPoints(pp1, out pl1))
                {
                    // Each separate piece of the planar body becomes its own DesignBody named
                    // "croquage".
                    Body planeBody = Body.CreatePlanarBody(pl1, listcurve);
                    foreach (Body body in planeBody.SeparatePieces())
                        DesignBody.Create(p, "croquage", body);
                }
            }


            {
                // Second triangle of strip i: points pt2.Start, pt2.End and pt1.End. Together with
                // the first triangle it covers the quad between the two chords.
                foreach (int i in Enumerable.Range(0, CroquageNB))
                {
                    List<ITrimmedCurve> listcurve = new List<ITrimmedCurve>();
                    ITrimmedCurve edge1 = CurveSegment.Create(pt2[i].StartPoint, pt1[i].EndPoint);
                    ITrimmedCurve edge2 = CurveSegment.Create(pt2[i].EndPoint, pt1[i].EndPoint);
                    listcurve.Add(pt2[i]);
                    listcurve.Add(edge1);
                    listcurve.Add(edge2);

                    DesignCurve curve = DesignCurve.Create(p, pt1[i]);
                    DesignCurve curve2 = DesignCurve.Create(p, edge1);
                    DesignCurve curve3 = DesignCurve.Create(p, edge2);


                    List<Point> pp1 = new List<Point>();
                    pp1.Add(pt2[i].StartPoint);
                    pp1.Add(pt1[i].EndPoint);
                    pp1.Add(pt2[i].EndPoint);
                    Plane pl1 = null;

                    if (AddInHelper.TryCreatePlaneFromPoints(pp1, out pl1))
                    {
                        Body planeBody = Body.CreatePlanarBody(pl1, listcurve);
                        foreach (Body body in planeBody.SeparatePieces())
                            DesignBody.Create(p, "croquage", body);
                    }
                }
            }

            // Removes the chord, edge and profile curves made above. Curves that existed before
            // the command ran are kept.
            var curveTodelete = p.Curves.Except(userCurves).ToList();
            foreach (DesignCurve des in curveTodelete)
            {
                des.Delete();
            }
        }
    }
}
