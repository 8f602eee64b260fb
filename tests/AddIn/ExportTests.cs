using System.IO;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;

namespace Manufacturing.Tests.AddIn
{
    /// <summary>
    /// the export command run through its journal replay.
    /// </summary>
    public class ExportTests
    {
        // the journal replays the export with the data it recorded: no dialog, the DXF of the view is written
        [Fact]
        public void ReplayedExportWritesTheBoxEdgesSeenFromAboveAsDxfLines()
        {
            AddInHost.Load();
            Document doc = Document.Create();
            DesignBody.Create(doc.MainPart, "box", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 0.2, 0.1, PointUV.Origin), 0.05));
            // projected onto the world XY plane at scale 1, the box is seen from above.
            Window.ActiveWindow.SetProjection(Frame.World, 1);
            string path = Path.Combine(Path.GetTempPath(), "Manufacturing.Tests.box.dxf");
            // the string the journal records for the export; Replay takes it in place of the
            // dialog.
            string data = new ExportData(WindowExportFormat.Dxf, path).ToString();

            Command.GetCommand("Manufacturing_v25r1.Export").Replay(data);

            string[] codes = File.ReadAllLines(path);
            // a DXF file is pairs of lines (group code, then value); code 0 starts an entity and
            // its value is the entity type.
            var entities = Enumerable.Range(0, codes.Length / 2).Where(i => codes[2 * i] == "0").Select(i => codes[2 * i + 1]).ToList();
            // top and bottom rectangles (the vertical edges are seen end on), in millimetres
            Assert.Equal(8, entities.Count(e => e == "LINE"));
            // code 10 is an X coordinate; the 0.2 m width centred on the origin gives -100 and 100
            // mm.
            Assert.Equal(new[] { -100.0, 100.0 }, codes.Where((c, i) => i % 2 == 1 && codes[i - 1] == "10").Select(c => double.Parse(c, System.Globalization.CultureInfo.InvariantCulture)).Distinct().OrderBy(x => x));
            // the replay is journalled again with the same data.
            Assert.EndsWith(data, OblaLio.UserInterface.Journal.Entries.Last());
        }
    }
}
