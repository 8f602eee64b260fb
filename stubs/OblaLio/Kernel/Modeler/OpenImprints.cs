// Stand-in for the OblaLio host (kernel): open curves imprinted inside a planar face stay with the face, as the real modeler
// keeps them as edges in it, and close loops with curves imprinted later. Not the real product.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using OblaLio.Geometry;

namespace OblaLio.Modeler
{
    public static class OpenImprints
    {
        static readonly ConditionalWeakTable<ModelerFace, List<ITrimmedCurve>> kept = new ConditionalWeakTable<ModelerFace, List<ITrimmedCurve>>();

        // the curves to imprint on the face together with the open ones it keeps; the open chains left are kept for later imprints
        public static List<ITrimmedCurve> With(ModelerFace face, List<ITrimmedCurve> curves)
        {
            List<ITrimmedCurve> open = kept.GetOrCreateValue(face);
            var all = open.ToList();
            foreach (var c in curves)
                if (!all.Any(k => Same(k, c))) all.Add(c);
            var chains = new List<List<KeyValuePair<ITrimmedCurve, bool>>>();
            Construction.Chain(all, 1e-6, chains);
            open.Clear();
            open.AddRange(chains.SelectMany(chain => chain.Select(kv => kv.Key)).Where(c => face.Contains(RuledSurface.At(c, 0.5), 1e-6)));
            return all;
        }

        static bool Same(ITrimmedCurve a, ITrimmedCurve b)
        {
            Point3D ma = RuledSurface.At(a, 0.5), mb = RuledSurface.At(b, 0.5);
            return ma.IsInVicinity(mb, 1e-7) && (a.StartPoint.IsInVicinity(b.StartPoint, 1e-7) && a.EndPoint.IsInVicinity(b.EndPoint, 1e-7)
                || a.StartPoint.IsInVicinity(b.EndPoint, 1e-7) && a.EndPoint.IsInVicinity(b.StartPoint, 1e-7));
        }
    }
}
