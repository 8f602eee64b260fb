// Stand-in for the OblaLio host (kernel): body editing (pieces, imprint of another body, plain offsets, rounds and splits) and the host's repairs (stitch, merge of coplanar faces, fill). Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Geometry;

namespace OblaLio.Modeler
{
    public static class BodyEditing
    {
        // the sets of faces joined by shared edges, each copied into a body of its own (a body without faces is one piece)
        public static List<ModelerBody> Pieces(ModelerBody body)
        {
            var pieces = new List<ModelerBody>();
            var left = new HashSet<ModelerFace>(body.FaceList);
            foreach (var seed in body.FaceList)
            {
                if (!left.Remove(seed)) continue;
                var set = new List<ModelerFace> { seed };
                for (int i = 0; i < set.Count; i++)
                    foreach (var next in set[i].EdgeObjects.SelectMany(e => e.FaceList).Where(left.Contains).ToList()) { left.Remove(next); set.Add(next); }
                pieces.Add(body.CopyFaces(body.FaceList.Where(set.Contains), null, null));
            }
            if (pieces.Count == 0) pieces.Add(body.Copy());
            foreach (var piece in pieces) piece.History.AddRange(body.History); // each piece keeps the record of its body
            return pieces;
        }

        // imprints the closed loops of the other body's edges that lie in planar faces of this body
        public static int Imprint(ModelerBody body, ModelerBody other)
        {
            int before = body.EdgeList.Count;
            body.ImprintCurves(other.EdgeList.Select(e => e.Geometry.Copy()).ToList());
            int imprinted = body.EdgeList.Count - before;
            body.History.Add(string.Format("Imprint of body {0}: {1} edge(s) imprinted", other.Key.Value, imprinted));
            return imprinted;
        }

        // plain: recorded in the body's history, the shape is left as it is (see stubs/README.md)
        public static void Record(ModelerBody body, string operation) { body.History.Add(operation + ": not performed"); }

        // stitches the sheets into one body (edges that coincide are merged); null when there is nothing to stitch
        public static ModelerBody Stitch(ICollection<ModelerBody> sheets, double tolerance)
        {
            if (sheets.Count == 0) return null;
            ICollection<ISolidBody> result;
            new MixedModeler().KnitBodies(sheets.Cast<ISolidBody>().ToList(), new KnitOptions { Tolerance = tolerance }, out result, null);
            return (ModelerBody)result.First();
        }

        // merges each pair of coplanar planar faces facing the same way that share one edge in their outer loops, then the line
        // edges left continuing each other; returns the number of merges
        public static int MergeCoplanarFaces(ModelerBody body)
        {
            int merged = 0;
            for (bool again = true; again;)
            {
                again = false;
                foreach (var e in body.EdgeList.Where(x => x.Fins.Count == 2).ToList())
                {
                    ModelerFin fa = e.Fins[0], fb = e.Fins[1];
                    ModelerFace a = fa.Loop.FaceObject, b = fb.Loop.FaceObject;
                    if (a == b || a.Plane == null || b.Plane == null || !fa.Loop.IsOuter || !fb.Loop.IsOuter) continue;
                    if (Direction.Dot(Outward(a), Outward(b)) < 1 - 1e-9) continue;
                    if (Math.Abs(a.Plane.SignedDistance(b.Plane.Origin)) > 1e-9) continue;
                    if (a.EdgeObjects.Count(x => x.FaceList.Contains(b)) != 1) continue;
                    MergeInto(body, a, fa, b, fb);
                    merged++;
                    again = true;
                    break;
                }
            }
            body.DeleteMergeableTopology(null);
            return merged + MergeCollinearEdges(body);
        }

        // joins two line edges that continue each other through a vertex no other edge uses, between the same faces
        static int MergeCollinearEdges(ModelerBody body)
        {
            int merged = 0;
            foreach (var v in body.VertexList.ToList())
            {
                var es = body.EdgeList.Where(e => e.StartVertex == v || e.EndVertex == v).ToList();
                if (es.Count != 2 || es[0] == es[1] || !(es[0].Curve is ILine) || !(es[1].Curve is ILine)) continue;
                ModelerEdge e1 = es[0], e2 = es[1];
                if (!((ILine)e1.Curve).Direction.IsParallel(((ILine)e2.Curve).Direction) || !new HashSet<ModelerFace>(e1.FaceList).SetEquals(e2.FaceList)) continue;
                ModelerVertex a = e1.StartVertex == v ? e1.EndVertex : e1.StartVertex, c = e2.StartVertex == v ? e2.EndVertex : e2.StartVertex;
                if (e1.EndVertex == v) { e1.Geometry = new LineSegment(a.Position, c.Position); e1.EndVertex = c; }
                else { e1.Geometry = new LineSegment(c.Position, a.Position); e1.StartVertex = c; }
                foreach (var fin in e2.Fins) fin.Loop.FinList.Remove(fin);
                e2.Fins.Clear();
                body.EdgeList.Remove(e2);
                e2.IsDeleted = true;
                body.VertexList.Remove(v);
                v.IsDeleted = true;
                merged++;
            }
            return merged;
        }

        static Direction Outward(ModelerFace f) { return f.NormalAt(f.IsRegion ? f.Plane.Origin : f.SamplePoint); }

        // a becomes the planar region bounded by both faces' loops
        static void MergeInto(ModelerBody body, ModelerFace a, ModelerFin fa, ModelerFace b, ModelerFin fb)
        {
            Direction outward = Outward(a);
            a.Sense = Direction.Dot(outward, a.Plane.DirZ) > 0;
            a.Domain = null;
            var la = fa.Loop.FinList;
            var lb = fb.Loop.FinList;
            int ia = la.IndexOf(fa), ib = lb.IndexOf(fb);
            var fins = Enumerable.Range(1, la.Count - 1).Select(i => la[(ia + i) % la.Count])
                .Concat(Enumerable.Range(1, lb.Count - 1).Select(i => lb[(ib + i) % lb.Count])).ToList();
            var edge = fa.EdgeObject;
            edge.Fins.Clear();
            foreach (var f in lb) f.EdgeObject.Fins.Remove(f);
            foreach (var f in la) f.EdgeObject.Fins.Remove(f);
            a.LoopList.Remove(fa.Loop);
            body.AddLoop(a, true, fins.Select(f => new KeyValuePair<ModelerEdge, bool>(f.EdgeObject, f.IsReversed)));
            foreach (var hole in b.LoopList.Where(l => !l.IsOuter).ToList()) { b.LoopList.Remove(hole); hole.FaceObject = a; a.LoopList.Add(hole); }
            body.FaceList.Remove(b);
            b.IsDeleted = true;
            a.OrientLoops();
        }

        // fills holes: closed loops of the given edges that are inner loops of planar faces are removed from them
        public static int FillHoles(ModelerBody body, ICollection<ModelerEdge> edges)
        {
            int filled = 0;
            foreach (var face in body.FaceList.Where(f => f.IsRegion))
                foreach (var loop in face.LoopList.Where(l => !l.IsOuter && l.FinList.All(f => edges.Contains(f.EdgeObject))).ToList())
                {
                    foreach (var fin in loop.FinList) fin.EdgeObject.Fins.Remove(fin);
                    face.LoopList.Remove(loop);
                    filled++;
                }
            body.DeleteMergeableTopology(null);
            return filled;
        }

        // planar sheets filling the closed planar loops the curves make
        public static List<ModelerBody> FillLoops(ICollection<ITrimmedCurve> curves)
        {
            var result = new List<ModelerBody>();
            foreach (var loop in Construction.Chain(curves, 1e-6))
            {
                var pieces = loop.Select(kv => kv.Key).ToList();
                var plane = Construction.FitPlane(pieces.SelectMany(c => GeoMath.Polyline(c, 1e-5, 0.2)).ToList(), 1e-6);
                if (plane != null) result.Add(Construction.Regions(plane, pieces, null));
            }
            return result;
        }
    }
}
