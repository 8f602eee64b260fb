// Stand-in for the OblaLio host (kernel): what a window shows (visible edges and curves, placed), zoom to extents, and export as DXF or as a wire-frame image. Not the real product.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using OblaLio.DocumentModel;
using OblaLio.Geometry;
using Point3D = OblaLio.Geometry.Point3D;

namespace OblaLio.UserInterface
{
    public static class WindowExport
    {
        public class Shown
        {
            public Shown(ITrimmedCurve curve, string layer) { Curve = curve; Layer = layer; }
            public ITrimmedCurve Curve { get; }
            public string Layer { get; }
        }

        static bool IsVisible(DocNode n)
        {
            var layer = n.Layer as LayerNode;
            return !n.IsSuppressed && (n.Visible ?? (layer == null || layer.LayerVisible));
        }
        static string LayerName(DocNode n) { var l = n.Layer as LayerNode; return l == null || string.IsNullOrEmpty(l.Name) ? "0" : l.Name; }

        // the edges of the visible bodies and the visible design curves, placed in the world by their components
        public static List<Shown> Content(InteractionWindow window)
        {
            var shown = new List<Shown>();
            Walk(window.Document.MainPart, Matrix.Identity, shown);
            return shown;
        }
        static void Walk(PartNode part, Matrix placement, List<Shown> shown)
        {
            foreach (var child in part.Children.Where(IsVisible))
            {
                var body = child as NominalBodyNode;
                if (body != null) foreach (var e in body.Body.EdgeList) shown.Add(new Shown(e.Geometry.Transformed(placement), LayerName(body)));
                var curve = child as DesignCurveNode;
                if (curve != null) shown.Add(new Shown(curve.Shape.Transformed(placement), LayerName(curve)));
                var component = child as ComponentNode;
                if (component != null) Walk(component.Content, placement * component.Placement, shown);
            }
        }

        static List<Point3D> Projected(InteractionWindow w, ITrimmedCurve c)
        {
            return GeoMath.Polyline(c, 1e-5, 0.1).Select(p => { Vector l = w.ViewFrame.ToLocal(p); return new Point3D(l.X, l.Y, 0); }).ToList();
        }

        public static void ZoomExtents(InteractionWindow window)
        {
            var pts = Content(window).SelectMany(s => Projected(window, s.Curve)).ToList();
            if (pts.Count == 0) return;
            Box box = Box.Of(pts);
            window.ViewFrame = new Frame(window.ViewFrame.At(box.Center.X, box.Center.Y, 0), window.ViewFrame.DirX, window.ViewFrame.DirY);
            double size = Math.Max(box.Size.X, box.Size.Y) * 1.1;
            window.ViewSize = size > 1e-9 ? size : 1;
        }

        // DXF (ASCII) in the view's plane and the document's length unit: lines, circles and arcs facing the view, points,
        // and polylines for everything else
        public static void WriteDxf(InteractionWindow window, string path)
        {
            double k = new[] { 1, 100, 1000, 1e6, 1 / 0.0254, 1 / 0.3048 }[(int)window.Units.LengthProperties.Type];
            int insUnits = new[] { 6, 5, 4, 13, 1, 2 }[(int)window.Units.LengthProperties.Type];
            var dxf = new StringBuilder();
            Action<int, object> put = (code, value) => dxf.Append(code).Append('\n').Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append('\n');
            put(0, "SECTION"); put(2, "HEADER"); put(9, "$INSUNITS"); put(70, insUnits); put(0, "ENDSEC");
            put(0, "SECTION"); put(2, "ENTITIES");
            Frame view = window.ViewFrame;
            foreach (var s in Content(window))
            {
                ITrimmedCurve c = s.Curve;
                Func<Point3D, Vector> local = p => view.ToLocal(p) * k;
                var circle = c.Curve as ICircle;
                if (c.Curve is PointCurve || c.Length < 1e-12 && c.StartPoint.IsInVicinity(c.EndPoint, 1e-12))
                {
                    Vector p = local(c.StartPoint);
                    put(0, "POINT"); put(8, s.Layer); put(10, p.X); put(20, p.Y); put(30, 0.0);
                }
                else if (c.Curve is ILine)
                {
                    Vector a = local(c.StartPoint), b = local(c.EndPoint);
                    if (Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y) < 1e-9) continue;
                    put(0, "LINE"); put(8, s.Layer); put(10, a.X); put(20, a.Y); put(30, 0.0); put(11, b.X); put(21, b.Y); put(31, 0.0);
                }
                else if (circle != null && circle.Frame.DirZ.IsParallel(view.DirZ))
                {
                    Vector o = local(circle.Frame.Origin);
                    double r = circle.Radius * k;
                    if (c.Interval.Span >= 2 * Math.PI - 1e-9) { put(0, "CIRCLE"); put(8, s.Layer); put(10, o.X); put(20, o.Y); put(30, 0.0); put(40, r); continue; }
                    Func<double, double> angle = t => { Vector p = local(circle.Evaluate(t)) - o; return GeoMath.Angle(Math.Atan2(p.Y, p.X)) * 180 / Math.PI; };
                    bool ccw = Direction.Dot(circle.Frame.DirZ, view.DirZ) > 0;
                    double a0 = angle(ccw ? c.Interval.Start : c.Interval.End), a1 = angle(ccw ? c.Interval.End : c.Interval.Start);
                    put(0, "ARC"); put(8, s.Layer); put(10, o.X); put(20, o.Y); put(30, 0.0); put(40, r); put(50, a0); put(51, a1);
                }
                else
                {
                    var pts = Projected(window, c).Select(p => new Vector(p.X * k, p.Y * k, 0)).ToList();
                    bool closed = pts.Count > 2 && (pts[0] - pts.Last()).Magnitude < 1e-9;
                    if (closed) pts.RemoveAt(pts.Count - 1);
                    if (pts.Count < 2 || pts.All(p => (p - pts[0]).Magnitude < 1e-9)) continue;
                    put(0, "LWPOLYLINE"); put(8, s.Layer); put(90, pts.Count); put(70, closed ? 1 : 0);
                    foreach (var p in pts) { put(10, p.X); put(20, p.Y); }
                }
            }
            put(0, "ENDSEC"); put(0, "EOF");
            File.WriteAllText(path, dxf.ToString());
        }

        // black lines of the projected edges and curves on white; the view's span fills the shorter side of the image
        public static void WriteImage(InteractionWindow window, string path, int format)
        {
            const int width = 800, height = 600;
            double scale = Math.Min(width, height) / window.ViewSize;
            var formats = new[] { ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Tiff, ImageFormat.Gif };
            using (var bitmap = new Bitmap(width, height))
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            using (var pen = new Pen(Color.Black, 1))
            {
                g.Clear(Color.White);
                foreach (var s in Content(window))
                {
                    var pts = Projected(window, s.Curve).Select(p => new PointF((float)(width / 2.0 + p.X * scale), (float)(height / 2.0 - p.Y * scale))).ToArray();
                    if (pts.Length > 1) g.DrawLines(pen, pts);
                }
                bitmap.Save(path, formats[format]);
            }
        }
    }
}
