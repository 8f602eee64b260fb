/*
 * Replaces every body of the active part, and of the parts reached through its components, with a
 * faceted copy made of planar triangles. TessellateValidate reads the segment count and walks the
 * part tree through Parts. Inside one write block it hands each body to Facets. Facets tessellates
 * the body at a temporary render quality, turns each non-degenerate triangle into a planar body
 * and knits them together. A body whose tessellation yields no triangle is left untouched.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using OblaLio.AddInLibrary;
using Point = OblaLio.Api.V251.Geometry.Point;

namespace OblaLio.Api.V251.Examples
{
    class TessellateValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TessellateValidate";
        public TessellateValidateCapsule()
            : base(CommandName, Resources.ValidateText, Resources.ValidateImage, Resources.TessellateHint)
        {
        }

        protected override void OnUpdate(Command command)
        {
            command.IsEnabled = Window.ActiveWindow != null;
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            TessellateValidate();
        }

        static void TessellateValidate()
        {
            Window window = Window.ActiveWindow;
            if (window == null)
                return;
            // Master takes the part definition behind the active occurrence, so the edit reaches
            // the part itself.
            Part part = window.ActiveContext.ActivePart.Master;
            // Facets divides 90 by this count, so it is expected to be positive.
            int number = (int)TessellateSpinBox.Value;

            WriteBlock.ExecuteTask(CommandName, delegate ()
            {
                // every body of the part and of its components becomes its faceted body, under the same name
                foreach (Part p in Parts(part))
                {
                    // ToList snapshots the bodies because the loop adds faceted bodies to p.Bodies
                    // and deletes the originals while iterating.
                    foreach (DesignBody desBody in p.Bodies.ToList())
                    {
                        ICollection<Body> facets = Facets(desBody, number);
                        if (facets.Count == 0)
                            continue;
                        foreach (Body body in facets)
                            DesignBody.Create(p, desBody.Name, body);
                        // The original is deleted only after its faceted bodies exist, and only
                        // when there was at least one.
                        desBody.Delete();
                    }
                }
            });
        }

        // the part and the parts of its components
        static IEnumerable<Part> Parts(Part part)
        {
            yield return part;
            // Depth-first and recursive: a part used by several components is yielded once per
            // use.
            foreach (Component component in part.Components)
                foreach (Part p in Parts(component.Content.Master))
                    yield return p;
        }

        // the body's tessellation with "number" segments per quarter turn (angle between neighbouring facets 90°/number, a
        // hair more so that rounding never adds a segment), each triangle a planar face, knitted into one faceted body
        internal static ICollection<Body> Facets(DesignBody desBody, int number)
        {
            double size = desBody.Shape.GetBoundingBox(Matrix.Identity).Size.Magnitude;
            RenderQuality quality = MelmedexMethods.GetRenderQuality(desBody);
            // With number = 4 the angle is 90 / 4 * 1.000001 = 22.5000225 degrees; the old quality
            // is restored right after GetTessellation so the body's own setting is unchanged.
            MelmedexMethods.SetRenderQuality(desBody, RenderQuality.Custom(size, 90.0 / number * (1 + 1e-6), 0));
            IDictionary<Face, FaceTessellation> tessellation = desBody.GetTessellation(null);
            MelmedexMethods.SetRenderQuality(desBody, quality);

            List<Body> triangles = new List<Body>();
            foreach (FaceTessellation face in tessellation.Values)
            {
                // Triangles holds three point indices per triangle; with 7 entries i takes 0 and
                // 3, and a trailing incomplete group is ignored.
                for (int i = 0; i + 2 < face.Triangles.Count; i += 3)
                {
                    Point p1 = face.Points[face.Triangles[i]];
                    Point p2 = face.Points[face.Triangles[i + 1]];
                    Point p3 = face.Points[face.Triangles[i + 2]];
                    Plane plane;
                    if (!AddInHelper.TryCreatePlaneFromPoints(new List<Point> { p1, p2, p3 }, out plane))
                        continue; // flat triangle
                    List<ITrimmedCurve> sides = new List<ITrimmedCurve> { CurveSegment.Create(p1, p2), CurveSegment.Create(p2, p3), CurveSegment.Create(p3, p1) };
                    triangles.Add(Body.CreatePlanarBody(plane, sides));
                }
            }
            // An empty list is returned without knitting; the caller then keeps the original body.
            if (triangles.Count == 0)
                return triangles;
            return ModelerOperations.KnitBodies(triangles, KnitOptions.MakeOptions());
        }
    }
}
