/*
 * Checks that the hopper's ribbon spin boxes are live commands and that the hopper job builds its
 * solid from the values set in them.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Geometry;
using Xunit;

namespace Manufacturing.Tests.AddIn
{
    // the ribbon's controls are commands the launchers' OnInitialize creates; the jobs read what the ribbon set in them
    public class ControlTests
    {
        /// <summary>
        /// Parses the ribbon XML from the resources and returns the command name of every spinBox
        /// inside groups whose id starts with the prefix. The root's namespace is taken so that the
        /// element names match.
        /// </summary>
        static string[] RibbonSpinBoxes(string groupPrefix)
        {
            XNamespace ns = XDocument.Parse(Resources.Ribbon).Root.Name.Namespace;
            return XDocument.Parse(Resources.Ribbon).Descendants(ns + "group").Where(g => ((string)g.Attribute("id")).StartsWith(groupPrefix))
                .Descendants(ns + "spinBox").Select(s => (string)s.Attribute("command")).ToArray();
        }

        [Fact]
        public void TheHopperIsBuiltWithTheValuesTheRibbonSetInItsSpinBoxes()
        {
            AddInHost.Load();
            string[] spinBoxes = RibbonSpinBoxes("Manufacturing_v25r1.TremieRondCarreInclineGroup");
            // The hopper group holds six spin boxes, each bound to a command whose state is a
            // SpinBoxState.
            Assert.Equal(6, spinBoxes.Length);
            Assert.All(spinBoxes, name => Assert.IsType<SpinBoxState>(Command.GetCommand(name).ControlState));

            // Values are in millimetres: a 500 × 260 base, diameter 150, height 300, top tilted
            // 30°.
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineStartLongueur", 500);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineStartLargeur", 260);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineDiametre", 150);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineHauteur", 300);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRondCarreInclineAngle", 30);
            Command.GetCommand("Manufacturing_v25r1.TremieRondCarreInclineValidate").Execute();

            // a new document: the two datum planes and the hopper, its helper curves deleted
            Part part = Window.ActiveWindow.Document.MainPart;
            Assert.Equal(new[] { "PlanXZ", "PlanYZ" }, part.GetChildren<DatumPlane>().Select(d => d.Name).OrderBy(n => n));
            Assert.Empty(part.Curves);
            DesignBody hopper = Assert.Single(part.Bodies);
            Assert.Equal(Resources.Tremie1Text, hopper.Name);
            Assert.True(hopper.Shape.IsClosed);
            Box box = hopper.Shape.GetBoundingBox(Matrix.Identity);
            // The base becomes 0.5 × 0.26 m; the top then reaches 0.3 + 0.075 × 0.5 = 0.3375.
            Assert.Equal(0.5, box.Size.X, 6);
            Assert.Equal(0.26, box.Size.Y, 6);
            // the top (diameter 150) is tilted by 30° about X around its centre at the height
            Assert.Equal(0.3 + 0.075 * Math.Sin(Math.PI / 6), box.MaxCorner.Z, 6);
        }
    }
}
