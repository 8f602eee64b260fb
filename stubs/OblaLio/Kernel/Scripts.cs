// Stand-in for the OblaLio host (kernel): the host scripts add-ins run (stitch faces, fix extra edges, fill), recognised by their text. Not the real product.
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.DocumentModel;
using OblaLio.Geometry;
using OblaLio.Modeler;

namespace OblaLio.UserInterface
{
    public static class HostScripts
    {
        // runs a known script on the window's document as one command; false for a script the stand-in does not know
        public static bool Run(InteractionWindow window, string script, ScriptEnvironmentData environment)
        {
            string s = (script ?? "").Replace(" ", "");
            Func<bool> action = null;
            if (s.Contains("StitchFaces.FindAndFix()")) action = () => { StitchSheets(window.Document.MainPart); return true; };
            else if (s.Contains("FixExtraEdges.FindAndFix()")) action = () => { foreach (var b in Bodies(window.Document.MainPart)) if (BodyEditing.MergeCoplanarFaces(b.Body) > 0) Replace(b, b.Body); return true; };
            else if (s.Contains("Fill.Execute(")) action = () => Fill(window);
            if (action == null || window == null) { environment.ErrorMessage("Unknown script: " + script); return false; }
            bool done = false;
            Session.Current.ExecuteCommand("Script", () => done = action());
            return done;
        }

        static IEnumerable<NominalBodyNode> Bodies(PartNode part) { return part.Children.OfType<NominalBodyNode>().ToList(); }

        // the part's sheet bodies become one body: the first keeps the stitched shape, the others go
        static void StitchSheets(PartNode part)
        {
            var sheets = Bodies(part).Where(b => b.Body.IsSheet).ToList();
            var stitched = BodyEditing.Stitch(sheets.Select(b => b.Body).ToList(), 1e-5);
            if (stitched == null) return;
            Replace(sheets[0], stitched);
            foreach (var b in sheets.Skip(1)) b.Delete();
        }

        internal static void Replace(NominalBodyNode node, ModelerBody body)
        {
            node.Replace(body);
            node.Children.RemoveAll(c => c is DesignFaceNode && !body.FaceList.Contains(((DesignFaceNode)c).Face) || c is DesignEdgeNode && !body.EdgeList.Contains(((DesignEdgeNode)c).Edge));
        }

        // the selected edges that make inner loops of planar faces fill those holes; otherwise the closed planar loops
        // of the selected edges and curves become planar sheets of the active part
        static bool Fill(InteractionWindow window)
        {
            var selected = window.Selection.OfType<DocNode>().ToList();
            var edges = selected.OfType<DesignEdgeNode>().ToList();
            int holes = 0;
            foreach (var group in edges.GroupBy(e => (NominalBodyNode)e.Parent))
            {
                int n = BodyEditing.FillHoles(group.Key.Body, group.Select(e => e.Edge).ToList());
                if (n > 0) Replace(group.Key, group.Key.Body);
                holes += n;
            }
            if (holes > 0) return true;
            var curves = edges.Select(e => e.Edge.Geometry.Copy()).Concat(selected.OfType<DesignCurveNode>().Select(c => c.Shape.Copy())).ToList();
            var sheets = BodyEditing.FillLoops(curves);
            foreach (var sheet in sheets) window.Document.MainPart.AddBody("Fill", sheet);
            return sheets.Count > 0;
        }
    }
}
