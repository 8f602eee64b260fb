/*
 * Drives the MelmedexMethods facade through warping, meshing-suppress attributes, lightweight
 * conversion, workbench attachment, script recording, new-document units, render quality,
 * associative import, document lookup, patch sheets, loop offsets, ray firing, deletion events,
 * replacements, containment and post-command work. Most tests create a fresh Document and
 * DesignBody with the helpers. Each checks both the returned value and a side effect in the
 * session, the user settings or the body's History. Where a test touches shared state such as
 * static events or the default units, it unsubscribes or restores that state in finally. The
 * nested wrapper classes feed RegisterCustomObjectPostUpdate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using Xunit;
using KN = OblaLio.Numeric;

namespace Manufacturing.Tests.Api002
{
    // 002's MelmedexMethodsStatic through the public MelmedexMethods facade
    public class MelmedexMethodsTests
    {
        /// <summary>
        /// A cube of edge side, with its base square centred on the Z axis at height z0. Box(2)
        /// spans −1..1 in X and Y and 0..2 in Z, and the offset and ray tests rely on those
        /// numbers.
        /// </summary>
        static Body Box(double side, double z0 = 0) { return Body.ExtrudeProfile(new RectangleProfile(Plane.Create(Frame.Create(Point.Create(0, 0, z0), Direction.DirX, Direction.DirY)), side, side), side); }
        static DesignBody Design(Part part, string name, Body body) { return DesignBody.Create(part, name, body); }
        /// <summary>
        /// Writes the text into the temp directory under a fixed name, replacing any earlier file,
        /// and returns the path.
        /// </summary>
        static string TempFile(string name, string text) { string p = Path.Combine(Path.GetTempPath(), name); File.WriteAllText(p, text); return p; }
        /// <summary>
        /// Counts its PostUpdate calls and records whether the facade reported this wrapper as
        /// post-updating during its own callback.
        /// </summary>
        class PostUpdated : CustomWrapper, ICustomWrapperPostUpdate { public int Count; public bool Inside; public void PostUpdate() { Count++; Inside = MelmedexMethods.IsCustomObjectPostUpdating(this); } }
        /// <summary>
        /// Lacks ICustomWrapperPostUpdate, so registering it must be rejected.
        /// </summary>
        class NoPostUpdate : CustomWrapper { }
        /// <summary>
        /// Throws from PostUpdate, so the test can check that the exception leaves the command and
        /// that later registrations still run.
        /// </summary>
        class FailingPostUpdate : CustomWrapper, ICustomWrapperPostUpdate { public void PostUpdate() { throw new InvalidOperationException("échec"); } }
        /// <summary>
        /// Constructing an instance is enough for GetAddInInstance to find it by type name.
        /// </summary>
        class TestAddIn : OblaLio.Api.V251.Extensibility.AddIn { }

        [Fact]
        public void WarpingByMeshGivesANewDesignBodyWithItsFacesMapped()
        {
            Part part = Document.Create().MainPart;
            DesignBody design = Design(part, "Pièce", Box(1));
            var pts = new[] { Point.Origin, Point.Create(1, 0, 0), Point.Create(0, 1, 0) };
            DesignMesh mesh = DesignMesh.Create(part, "Maillage", pts, new[] { 0, 1, 2 });
            DesignMesh moved = DesignMesh.Create(part, "Déformé", pts.Select(p => p + Vector.Create(0, 0, 1)).ToList(), new[] { 0, 1, 2 });
            // Pass 0 uses the overload that takes only the mesh, and pass 1 the overload that also
            // takes a moved copy.
            for (int form = 0; form < 2; form++)
            {
                IDictionary<Face, Face> map;
                IDesignBody warped = (form == 0 ? MelmedexMethods.WarpBodyByMeshNew(design, mesh, out map) : MelmedexMethods.WarpBodyByMeshNew(design, mesh, moved, out map)).Single();
                // Faces have no fixed order, so both sides are sorted by hash code. The map's keys
                // must be exactly the original body's faces.
                Assert.Equal(design.Shape.Faces.OrderBy(f => f.GetHashCode()), map.Keys.OrderBy(f => f.GetHashCode()));
                Assert.All(map.Values, f => Assert.Same(warped.Shape, f.Body));
                Assert.Contains("WarpBodyNew: mesh deformation not applied", warped.Shape.History); // plain in the stand-in
            }
            // The original body plus one warped body per pass gives 3.
            Assert.Equal(3, part.Bodies.Count);
        }

        [Fact]
        public void MeshingSuppressAttributesMarkEdgesAndTheirEnds()
        {
            Part part = Document.Create().MainPart;
            DesignBody design = Design(part, "Pièce", Box(1));
            DesignEdge edge = design.Edges.First();
            // Picks the vertex at the edge's start by distance, which leaves the other child point
            // as the end.
            CurvePoint start = edge.GetChildren<CurvePoint>().Single(p => (p.Position - edge.Shape.StartPoint).Magnitude < 1e-9);
            CurvePoint end = edge.GetChildren<CurvePoint>().Single(p => p != start);

            Assert.False(MelmedexMethods.GetMeshingSuppressAttribute(edge));
            Assert.True(MelmedexMethods.SetMeshingSuppressAttribute(edge));
            Assert.True(MelmedexMethods.GetMeshingSuppressAttribute(edge));
            // Only the edge carries the attribute at this point.
            Assert.Equal(new IDocObject[] { edge }, MelmedexMethods.GetMeshingSuppressAttributedEntities(design, false));
            Assert.True(MelmedexMethods.SetMeshingSuppressAttribute(start));
            Assert.True(MelmedexMethods.GetMeshingSuppressAttribute(start));
            Assert.False(MelmedexMethods.GetMeshingSuppressAttribute(end));
            Assert.True(MelmedexMethods.UnSetMeshingSuppressAttribute(start));
            Assert.False(MelmedexMethods.GetMeshingSuppressAttribute(start));
            Assert.True(MelmedexMethods.GetMeshingSuppressAttribute(edge)); // the edge itself stays suppressed

            // Clearing on a face with true also clears the attribute on that face's edge, as the
            // next assertion shows.
            Assert.True(MelmedexMethods.UnSetMeshingSuppressAttribute(edge.Faces.First(), true));
            Assert.False(MelmedexMethods.GetMeshingSuppressAttribute(edge));
            // A datum point has nothing to clear, so the call returns false.
            Assert.False(MelmedexMethods.UnSetMeshingSuppressAttribute(DatumPoint.Create(part, "P", Point.Origin), true));
        }

        [Fact]
        public void HybridAndHeavyweightConversionsCheckTheLightweightState()
        {
            Part part = Document.Create().MainPart;
            DesignBody a = Design(part, "A", Box(1)), b = Design(part, "B", Box(1, 2));
            Assert.False(MelmedexMethods.IsBodyLightweight(a));
            // The heavyweight toggle requires a lightweight body, and the message says why it
            // failed.
            Assert.Equal("body was not lightweight", Assert.Throws<ArgumentException>(() => MelmedexMethods.ToggleHeavyweight(a)).Message);
            Assert.True(MelmedexMethods.ConvertToHybrid(a));
            Assert.True(MelmedexMethods.IsBodyLightweight(a));
            Assert.Equal("body was already lightweight", Assert.Throws<ArgumentException>(() => MelmedexMethods.ConvertToHybrid(a)).Message);
            // Throws while a is lightweight.
            Assert.Throws<ArgumentException>(() => MelmedexMethods.HybridMultiBodyBoolean(new Dictionary<IDesignBody, bool> { { b, true }, { a, false } }, Point.Origin));
            Assert.True(MelmedexMethods.ToggleHeavyweight(a));
            Assert.False(MelmedexMethods.IsBodyLightweight(a));

            // Once a is back to heavyweight the boolean succeeds. The body mapped to false gets a
            // history entry that starts with keep=False.
            Assert.True(MelmedexMethods.HybridMultiBodyBoolean(new Dictionary<IDesignBody, bool> { { a, true }, { b, false } }, Point.Origin));
            Assert.Contains(b.Shape.History, h => h.StartsWith("HybridMultiBodyBoolean keep=False"));
            // The Body overload returns a new body rather than the input, with the unit cube's
            // volume of 1.
            Body full = MelmedexMethods.ToggleHeavyweight(a.Shape).Single();
            Assert.NotSame(a.Shape, full);
            Assert.Equal(1, full.Volume, 9);
        }

        [Fact]
        public void TheWorkbenchIsAttachedToADocumentUntilItIsDetached()
        {
            var context = (OblaLio.UserInterface.ScriptingContext)OblaLio.UserInterface.Session.Current.ScriptingContext;
            Document doc = Document.Create(), other = Document.Create();
            MelmedexMethods.AttachWorkbenchToDocument(doc);
            // Attaching the same document a second time leaves it as the workbench document.
            MelmedexMethods.AttachWorkbenchToDocument(doc);
            Assert.Same(Document.Unwrap("doc", doc), context.WorkbenchDocument);
            // Detaching a document that is not attached leaves the attached one in place.
            MelmedexMethods.DeAttachWorkbenchToDocument(other);
            Assert.Same(Document.Unwrap("doc", doc), context.WorkbenchDocument);
            MelmedexMethods.DeAttachWorkbenchToDocument(doc);
            Assert.Null(context.WorkbenchDocument);
        }

        [Fact]
        public void ScriptsAreRecordedOnlyWhileRecording()
        {
            var scripts = new List<string>();
            EventHandler<ScriptGeneratedEventArgs> handler = (s, e) => scripts.Add(e.Script);
            var environment = OblaLio.UserInterface.Session.Current.ScriptingContext.ActiveEnvironment;
            MelmedexMethods.ScriptGenerated += handler;
            try
            {
                // While recording, the active environment cannot use metadata, and EndScriptRecord
                // turns it back on.
                MelmedexMethods.StartScriptRecord(false);
                Assert.False(environment.CanUseMetaData);
                MelmedexMethods.RecordScript("Selection.Create(body)", "Sélection");
                MelmedexMethods.EndScriptRecord();
                Assert.True(environment.CanUseMetaData);
                // Recorded after EndScriptRecord, so no script is raised.
                MelmedexMethods.RecordScript("ignored()", "Après");
                Assert.Equal(new[] { "Selection.Create(body)" }, scripts);
                Assert.False(MelmedexMethods.IsScriptRunning());
            }
            finally { MelmedexMethods.ScriptGenerated -= handler; }
            // The handler is gone by now, so the count stays at one.
            MelmedexMethods.StartScriptRecord(true);
            MelmedexMethods.RecordScript("unheard()", "Sans écouteur");
            MelmedexMethods.EndScriptRecord();
            Assert.Single(scripts);
        }

        [Fact]
        public void NewDocumentUnitsAreKeptForTheMetricAndTheImperialSystems()
        {
            // These are the global defaults, so the finally block restores
            // millimetre/kilogram/degree and inch/pound/degree.
            var settings = OblaLio.Properties.UserSettings.Default;
            try
            {
                settings.DefaultUnits = new KN.DocumentUnits(KN.LengthType.Millimeter, KN.MassType.Kilogram, KN.AngularUnits.Degrees);
                settings.DefaultAlternateUnits = new KN.DocumentUnits(KN.LengthType.Inch, KN.MassType.Pound, KN.AngularUnits.Degrees);
                // Metric is the current system here, so the metric units are written to
                // DefaultUnits, as the symbol m below confirms.
                MelmedexMethods.SetNewDocumentMetricUnits(Units.Metric, new MetricUnits(KN.LengthType.Meter, KN.MassType.Gram, KN.AngularUnits.Radians));
                MetricUnits metric = MelmedexMethods.GetNewDocumentMetricUnits();
                Assert.Equal(KN.LengthType.Meter, metric.LengthType);
                Assert.Equal(MassUnit.Gram, metric.MassType);
                Assert.Equal(AngleUnit.Radians, metric.Angle);
                Assert.Equal("m", settings.DefaultUnits.LengthProperties.Symbol);
                MelmedexMethods.SetNewDocumentImperialUnits(Units.Metric, new ImperialUnits(KN.LengthType.Foot, KN.MassType.Ounce, KN.AngularUnits.Degrees));
                Assert.Equal(KN.LengthType.Foot, MelmedexMethods.GetNewDocumentImperialUnits().LengthType);

                Assert.Equal(UnitsSystemType.Metric, MelmedexMethods.GetNewDocumentUnitsSystem());
                // After the switch to imperial, the metric units are read back from the alternate
                // units.
                MelmedexMethods.SetNewDocumentUnitsSystem(Units.Metric, UnitsSystemType.Imperial);
                Assert.Equal(UnitsSystemType.Imperial, MelmedexMethods.GetNewDocumentUnitsSystem());
                Assert.Equal(KN.LengthType.Meter, MelmedexMethods.GetNewDocumentMetricUnits().LengthType); // the metric units became the alternate ones
                // A null Units argument is rejected for both setters.
                Assert.Throws<ArgumentNullException>(() => MelmedexMethods.SetNewDocumentMetricUnits(null, metric));
                Assert.Throws<ArgumentNullException>(() => MelmedexMethods.SetNewDocumentUnitsSystem(null, UnitsSystemType.Metric));
            }
            finally
            {
                settings.DefaultUnits = new KN.DocumentUnits(KN.LengthType.Millimeter, KN.MassType.Kilogram, KN.AngularUnits.Degrees);
                settings.DefaultAlternateUnits = new KN.DocumentUnits(KN.LengthType.Inch, KN.MassType.Pound, KN.AngularUnits.Degrees);
            }
        }

        [Fact]
        public void CustomRenderQualityRebuildsTheFacetsOfTheBody()
        {
            DesignBody rod = Design(Document.Create().MainPart, "Tige", Body.ExtrudeProfile(new CircleProfile(Plane.PlaneXY, 0.05, PointUV.Origin), 0.1));
            // A new body starts at Medium quality.
            Assert.Equal(OblaLio.UserInterface.TessellationQuality.Medium, MelmedexMethods.GetRenderQuality(rod).Quality);
            Func<int> triangles = () => rod.GetTessellation(null).Values.Sum(t => t.Triangles.Count);
            int medium = triangles();
            // Kept so the test can show that the global deviation is unchanged after the custom
            // faceting.
            double globalDeviation = OblaLio.Geometry.TessellationInfo.CustomSurfaceDeviation;

            MelmedexMethods.SetRenderQuality(rod, RenderQuality.Custom(1e-2, 40, 1));
            RenderQuality custom = MelmedexMethods.GetRenderQuality(rod);
            Assert.True(custom.IsCustom);
            Assert.Equal(1e-2, custom.CustomSurfaceTolerance);
            // A surface tolerance of 1e-2 on a rod of radius 0.05 is coarser than Medium, so fewer
            // triangles result.
            Assert.True(triangles() < medium);
            Assert.Equal(globalDeviation, OblaLio.Geometry.TessellationInfo.CustomSurfaceDeviation); // the custom values were only lent to the faceting
            // The session-wide render quality is still Medium.
            Assert.Equal(OblaLio.UserInterface.TessellationQuality.Medium, MelmedexMethods.RenderQuality.Quality);
        }

        [Fact]
        public void AssociativeImportAddsTheFileAsAComponentPart()
        {
            Document doc = Document.Create();
            string file = TempFile("Bride.step", "ISO-10303-21;");
            // Starts as null; the import fills it with the file's bytes, as the decode below
            // shows.
            byte[] table = null;
            IList<IDocObject> resolved;
            IPart imported = MelmedexMethods.AssociativeImport(doc.MainPart, file, ref table, null, out resolved);
            // The component part takes its name from the file name without the extension.
            Assert.Equal("Bride", ((Part)imported).Name);
            Assert.Same(doc.MainPart, imported.Parent);
            Assert.Equal("ISO-10303-21;", System.Text.Encoding.ASCII.GetString(table));
            Assert.Empty(resolved);
            // The overload with the extra flag throws for a file that does not exist.
            Assert.Throws<FileNotFoundException>(() => MelmedexMethods.AssociativeImport(doc.MainPart, file + ".absent", true, ref table, null, out resolved));
        }

        [Fact]
        public void DocumentsAreFoundByTheirIds()
        {
            Document doc = Document.Create();
            // Both the persistent ID and the runtime ID resolve to the same document.
            Assert.Same(doc, MelmedexMethods.GetDocument(MelmedexMethods.GetDocumentId(doc)));
            Assert.Same(doc, MelmedexMethods.GetDocument(MelmedexMethods.GetDocumentRuntimeId(doc)));
            // An unknown ID gives null rather than throwing.
            Assert.Null(MelmedexMethods.GetDocument(Guid.NewGuid()));
            Assert.Contains(doc, MelmedexMethods.GetAllDocuments());
            OblaLio.DocManager.Instance.Close((OblaLio.DocumentModel.DocumentNode)Document.Unwrap("doc", doc));
            Assert.DoesNotContain(doc, MelmedexMethods.GetAllDocuments()); // closed documents are retired
        }

        [Fact]
        public void PatchSheetsFillPlanarLoopsAndRuleFourSidedOnes()
        {
            // The 2 by 1 rectangle's boundary gives a single planar face of area 2.
            Body flat = MelmedexMethods.CreatePatchSheet(new RectangleProfile(Plane.PlaneXY, 2, 1).Boundary);
            Assert.Equal(2, flat.SurfaceArea, 9);
            Assert.IsType<Plane>(flat.Faces.Single().Geometry);

            // Raising the third corner to z = 1 makes the loop non-planar.
            var p = new[] { Point.Create(0, 0, 0), Point.Create(1, 0, 0), Point.Create(1, 1, 1), Point.Create(0, 1, 0) };
            // Segments from p[i] to p[(i+1) % 4] close the loop back to the first corner.
            Body twisted = MelmedexMethods.CreatePatchSheet(Enumerable.Range(0, 4).Select(i => (ITrimmedCurve)CurveSegment.Create(p[i], p[(i + 1) % 4])).ToList(), 1e-6);
            Assert.False(twisted.Faces.Single().Geometry is Plane);
            Assert.Equal(4, twisted.Edges.Count);
            // A single segment cannot close a loop.
            Assert.Throws<InvalidOperationException>(() => MelmedexMethods.CreatePatchSheet(new ITrimmedCurve[] { CurveSegment.Create(p[0], p[1]) }));
        }

        [Fact]
        public void LoopsAreOffsetAndEdgesCopiedOutwardInTheFace()
        {
            Body box = Box(2);
            // Picks the top face by its normal at the top's centre, (0, 0, 2).
            Face top = box.Faces.Single(f => f.NormalAt(Point.Create(0, 0, 2)).Z > 0.5);
            // Offsets outward by 0.5: the square's sides at ±1 move to ±1.5 and stay at height 2.
            var offsets = MelmedexMethods.OffsetLoops(top.Edges, 0.5, top);
            Assert.Equal(4, offsets.Count);
            Assert.All(offsets, c => Assert.Equal(1.5, Math.Max(Math.Abs(c.StartPoint.X), Math.Abs(c.StartPoint.Y)), 9));
            Assert.All(offsets, c => Assert.Equal(2, c.StartPoint.Z, 9));

            Edge side = top.Edges.Single(e => Math.Abs(e.StartPoint.X - 1) < 1e-9 && Math.Abs(e.EndPoint.X - 1) < 1e-9);
            // The side edge at x = 1 with length 2 is copied to x = 1.5 and keeps its length of 2.
            ITrimmedCurve copy = MelmedexMethods.CopyEdge(top, new[] { side }, 0.5).Single();
            Assert.Equal(1.5, copy.StartPoint.X, 9);
            Assert.Equal(2, copy.Length, 9);
            // Copying two adjacent edges extends each copy by 0.5 at the shared corner: 2 + 0.5 =
            // 2.5.
            var both = MelmedexMethods.CopyEdge(top, top.Edges.Take(2).ToList(), 0.5);
            Assert.All(both, c => Assert.Equal(2.5, c.Length, 9)); // neighbouring copies meet at their new corner
            Assert.Equal(8, box.Volume, 9); // the body itself is untouched
        }

        [Fact]
        public void DocumentsOpenAndExportWithTheirConfigurationFile()
        {
            // The configuration file turns ImportPoints on, but only for the duration of each
            // call.
            string config = TempFile("melmedex-config.xml", "<settings><setting name=\"FileSettings.ImportProcessing.ImportPoints\" value=\"True\" /></settings>");
            string model = TempFile("Modèle.scdoc", "model");
            Document opened = null;
            bool pointsDuringOpen = false;
            // Records the opened document and the ImportPoints value seen while the open is in
            // progress.
            EventHandler<SubjectEventArgs<Document>> handler = (s, e) => { opened = e.Subject; pointsDuringOpen = ImportOptions.Create().ImportPoints; };
            // Baseline of false, so the handler can show that the configuration took effect.
            UnsupportedApplication.SetImportPointsOption(false);
            MelmedexMethods.ScriptFileOpened += handler;
            try { MelmedexMethods.OpenDocument(model, config); }
            finally { MelmedexMethods.ScriptFileOpened -= handler; }
            Assert.Equal(model, opened.Path);
            Assert.Same(opened, Window.ActiveWindow.Document);
            Assert.True(pointsDuringOpen);
            Assert.False(ImportOptions.Create().ImportPoints); // the settings came back after the open
            // A model path that does not exist is rejected.
            Assert.Throws<ArgumentException>(() => MelmedexMethods.OpenDocument(model + ".absent", config));

            // Inserts into the active document, which is the one just opened, so the new part is
            // looked for there.
            MelmedexMethods.InsertDocument(TempFile("Vis.step", "screw"), config);
            Assert.Contains(opened.MainPart.GetChildren<Part>(), p => p.Name == "Vis");

            string saved = Path.Combine(Path.GetTempPath(), "melmedex-export.txt");
            // SaveAs gives the document a path. The body added afterwards appears in that file
            // only if ExportDocument writes there.
            opened.SaveAs(saved);
            Design(opened.MainPart, "Exportée", Box(1));
            MelmedexMethods.ExportDocument(Path.Combine(Path.GetTempPath(), "unused.step"), config);
            Assert.Contains("Exportée", File.ReadAllText(saved)); // the document is saved to its own path

            string missing = config + ".absent", lockPath = OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath + ".lock";
            // A missing configuration file must not stop any of the three calls. After each one
            // the settings lock must be free, because opening it with FileShare.None would fail
            // while it is still held.
            foreach (Action call in new Action[] { () => MelmedexMethods.OpenDocument(model, missing), () => MelmedexMethods.InsertDocument(model, missing), () => MelmedexMethods.ExportDocument(saved, missing) })
            {
                call();
                using (new FileStream(lockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None)) { } // the settings lock is free again
            }
        }

        [Fact]
        public void RaysHitTheFacesInOrderOfDistance()
        {
            Body box = Box(2);
            // A ray from (0.3, 0.2, 5) pointing down the Z axis.
            var down = Line.Create(Point.Create(0.3, 0.2, 5), -Direction.DirZ);
            var hits = MelmedexMethods.RayFire(box, down, 10);
            // Top at z = 2 then bottom at z = 0, nearest first.
            Assert.Equal(new[] { 2.0, 0.0 }, hits.Select(h => Math.Round(h.Value.Z, 9)));
            Assert.All(hits, h => Assert.IsType<Face>(h.Key));
            // With a maximum distance of 4, only the top at distance 3 is reached; the bottom is
            // at distance 5.
            Assert.Single(MelmedexMethods.RayFire(box, box.Faces, down, 4));
            Assert.NotNull(MelmedexMethods.RayFireUV(box, box.Faces, down, 10).First().Item3);

            // Two origins fired along +Z: from z = −5 both faces are ahead, bottom first.
            var ordered = MelmedexMethods.RayFireOrdered(box, box.Faces, Direction.DirZ, 0, new[] { Point.Create(0.3, 0.2, -5), Point.Create(0.3, 0.2, 1) }, 20, false);
            Assert.Equal(new[] { 0.0, 2.0 }, ordered[0].Select(h => Math.Round(h.Value.Z, 9)));
            Assert.Equal(2.0, ordered[1].Single().Value.Z, 9); // from inside the box only the top is ahead
            // The first hit from below lies on the bottom face, at z = 0.
            Assert.Equal(0, MelmedexMethods.RayFireOrderedUV(box, box.Faces, Direction.DirZ, 0, new[] { Point.Create(0.3, 0.2, -5) }, 20, false)[0][0].Item2.Z, 9);

            var inside = MelmedexMethods.RayFireFaces(box, box.Faces.ToList(), Point.Create(0.3, 0.2, 0.5), new RayFireOptions { Direction = Direction.DirZ });
            // Hits on both sides of the origin are returned, nearer first: the bottom at 0.5 and
            // the top at 1.5.
            Assert.Equal(new[] { 0.0, 2.0 }, inside.Select(e => Math.Round(e.Point.Z, 9)));
            // A MaxDistance of 1 keeps only the bottom, 0.5 away.
            Assert.Single(MelmedexMethods.RayFireFaces(box, box.Faces.ToList(), Point.Create(0.3, 0.2, 0.5), new RayFireOptions { Direction = Direction.DirZ, MaxDistance = 1 }));
        }

        [Fact]
        public void DeletionsCanBeVetoedAndAreAnnounced()
        {
            Part part = Document.Create().MainPart;
            DesignBody design = Design(part, "Pièce", Box(1));
            // Returning true vetoes the deletion whenever the design body is among the objects
            // being deleted.
            Func<object, SubjectEventArgs<ICollection<IDocObject>>, bool> veto = (s, e) => e.Subject.Contains(design);
            var deleted = new List<IDocObject>();
            EventHandler<SubjectEventArgs<ICollection<IDocObject>>> tell = (s, e) => deleted.AddRange(e.Subject);
            MelmedexMethods.ObjectsDeleting += veto;
            MelmedexMethods.ObjectsDeleted += tell;
            try
            {
                design.Delete();
                // A vetoed deletion leaves the body in place and raises no ObjectsDeleted event.
                Assert.False(design.IsDeleted);
                Assert.Empty(deleted);
                MelmedexMethods.ObjectsDeleting -= veto;
                design.Delete();
                Assert.True(design.IsDeleted);
                Assert.Same(design, deleted.Single());
            }
            finally { MelmedexMethods.ObjectsDeleting -= veto; MelmedexMethods.ObjectsDeleted -= tell; }
        }

        [Fact]
        public void ReplacementsAndNamesFollowTheDocument()
        {
            Document doc = Document.Create();
            DesignBody a = Design(doc.MainPart, "A", Box(1)), b = Design(doc.MainPart, "B", Box(1, 3));
            // After this, resolving a's moniker in the document yields b.
            MelmedexMethods.AddReplacement(doc, a.Moniker, b.Moniker);
            Assert.Same(b, a.Moniker.Resolve(doc));
            // StartReplace returns an ID that EndReplace uses to pair the old objects with their
            // replacements.
            Guid id = MelmedexMethods.StartReplace(new IDocObject[] { a });
            MelmedexMethods.EndReplace(id, new IDocObject[] { b });
            var replacements = ((OblaLio.UserInterface.ScriptingContext)OblaLio.UserInterface.Session.Current.ScriptingContext).Replacements;
            // The replacement is stored under the last segment of each object's path.
            Assert.Equal(DocObjectMethods.ToPath(b).Split('/').Last(), replacements[DocObjectMethods.ToPath(a).Split('/').Last()]);

            Face face = a.Shape.Faces.First();
            // A face has no persistent name until the body is saved.
            Assert.Null(MelmedexMethods.GetPName(face));
            a.Save(BodySaveFormat.Text, Path.Combine(Path.GetTempPath(), "pname.txt")); // saving names the faces
            // The name is F followed by the face's modeler ID.
            Assert.Equal("F" + ModelerOperations.GetModelerId(face), MelmedexMethods.GetPName(face));
            Assert.True(MelmedexMethods.GetTotalUpdateState(a).IsUpToDate);
            string invariant;
            // Surrounding spaces are trimmed from the command name.
            Assert.True(MelmedexMethods.TryGetInvariantCommandName(" Déplacer ", out invariant));
            Assert.Equal("Déplacer", invariant);
            // A name with an accented letter and '#' needs the part-manager import, and a plain
            // one does not.
            Assert.True(MelmedexMethods.DoesFileRequiresPartManagerImportDueToSpecialChars("pièce#2.step"));
            Assert.False(MelmedexMethods.DoesFileRequiresPartManagerImportDueToSpecialChars("piece2.step"));
        }

        [Fact]
        public void ContainmentSplitAndRepairWorkOnTheBodies()
        {
            Part part = Document.Create().MainPart;
            DesignBody big = Design(part, "Grand", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 4, 4), 4));
            DesignBody small = Design(part, "Petit", Body.ExtrudeProfile(new RectangleProfile(Plane.Create(Frame.Create(Point.Create(0, 0, 1), Direction.DirX, Direction.DirY)), 1, 1), 1));
            // The 1 by 1 by 1 box spans z 1..2 and fits inside the 4 by 4 by 4 box, but not the
            // other way round. A body counts as containing itself.
            Assert.True(MelmedexMethods.IsBodyContained(small, big));
            Assert.False(MelmedexMethods.IsBodyContained(big, small));
            Assert.True(MelmedexMethods.IsBodyContained((IDesignBody)big, big));

            Assert.False(MelmedexMethods.SplitOpenBodies(big.Shape, new[] { small.Shape }, new[] { Plane.PlaneXY }, true)); // plain in the stand-in: recorded
            Assert.Contains("Split by 1 body(ies) and 1 plane(s): not performed", big.Shape.History);
            // Moving down by 1 − 1e-7 puts the small box's bottom face at z = 1e-7, within the
            // 1e-6 tolerance, so its 4 bottom vertices qualify.
            MelmedexMethods.RepairBodyVerticesInXYPlane(small, Matrix.CreateTranslation(Vector.Create(0, 0, -1 + 1e-7)), 1e-6);
            Assert.Contains("RepairBodyVerticesInXYPlane: 4 vertex(es) within 1E-06 of the plane, left unchanged", small.Shape.History);
        }

        [Fact]
        public void WorkAfterACommandRunsWhenItCompletes()
        {
            // Records the order in which the task body and the queued work run.
            var order = new List<string>();
            var wrapper = new PostUpdated();
            WriteBlock.ExecuteTask("Commande", () =>
            {
                // Queued inside the command, it runs only after the task body has returned.
                MelmedexMethods.RunAfterCommand(() => order.Add("after"));
                MelmedexMethods.RegisterCustomObjectPostUpdate(wrapper);
                order.Add("inside");
            });
            Assert.Equal(new[] { "inside", "after" }, order);
            Assert.Equal(1, wrapper.Count);
            // The wrapper saw itself as post-updating during its callback, and the flag is cleared
            // afterwards.
            Assert.True(wrapper.Inside);
            Assert.False(MelmedexMethods.IsCustomObjectPostUpdating(wrapper));
            // A wrapper without the post-update interface is rejected at registration.
            Assert.Throws<ArgumentException>(() => MelmedexMethods.RegisterCustomObjectPostUpdate(new NoPostUpdate()));
            // The exception thrown by the post-update leaves ExecuteTask.
            Assert.Throws<InvalidOperationException>(() => WriteBlock.ExecuteTask("Commande", () => MelmedexMethods.RegisterCustomObjectPostUpdate(new FailingPostUpdate())));
            WriteBlock.ExecuteTask("Commande", () => MelmedexMethods.RegisterCustomObjectPostUpdate(wrapper));
            Assert.Equal(2, wrapper.Count); // a failed post-update does not stop the later ones

            var addIn = new TestAddIn();
            // Found by its full type name.
            Assert.Same(addIn, MelmedexMethods.GetAddInInstance(typeof(TestAddIn).FullName));
            Body body = Box(1);
            Body same;
            // A Body converts to Body as the same instance.
            Assert.True(MelmedexMethods.TryConvertAPI(body, out same));
            Assert.Same(body, same);
            Face face;
            Assert.False(MelmedexMethods.TryConvertAPI(body, out face)); // a body does not convert into a face
        }
    }
}
