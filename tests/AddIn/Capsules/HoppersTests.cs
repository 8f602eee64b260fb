/*
 * Tests of the hopper and cone commands. A launcher opens a tool whose single guide button is the
 * validate command, and validate builds the body from the spin boxes and thickness text on the
 * ribbon. The add-in is loaded once per process, so the inner/outer type buttons and the thickness
 * text keep their state between tests. A test that changes them puts back inner dimensions and a
 * thickness of "2" in a finally block. Ring picks out the flat rings at the open ends so their
 * areas show where the thickness went.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Examples;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using Xunit;

namespace Manufacturing.Tests.AddIn.Capsules
{
    // hoppers and cone: the launcher's tool leads to its validate, which builds the body from the ribbon's controls
    public class HoppersTests
    {
        /// <summary>
        /// The two type buttons: inner dimensions put the thickness outside the given sizes, outer
        /// dimensions put it inside.
        /// </summary>
        const string Int = "Manufacturing_v25r1.TypeTremieInt", Ext = "Manufacturing_v25r1.TypeTremieExt";

        /// <summary>
        /// Starts from a new document and checks the launcher's options and validate button. It
        /// then clears the tool, so the validate command is run on its own afterwards.
        /// </summary>
        static void RunLauncher(string launcher, string options, string validate)
        {
            Document.Create();
            Command.GetCommand(launcher).Execute();
            Assert.Equal(options, Window.ActiveWindow.ActiveTool.OptionsXml);
            Assert.Equal(validate, Window.ActiveWindow.ActiveTool.GuideLayout.Buttons.Single().Name);
            Window.ActiveWindow.SetTool(null);
        }

        /// <summary>
        /// Prismatoid volume h/6·(A0 + 4·Am + A1): the mid section is (l0+l1)/2 by (w0+w1)/2, so
        /// 4·Am = (l0+l1)·(w0+w1).
        /// </summary>
        static double Prismatoid(double l0, double w0, double l1, double w1, double h)
        {
            return h / 6 * (l0 * w0 + (l0 + l1) * (w0 + w1) + l1 * w1);
        }

        /// <summary>
        /// The single planar face parallel to XY at height z. Single throws if there is none or
        /// more than one, which also fails the test.
        /// </summary>
        static Face Ring(DesignBody body, double z)
        {
            return body.Shape.Faces.Single(f => f.Geometry is Plane && Math.Abs(((Plane)f.Geometry).Frame.Origin.Z - z) < 1e-9 && ((Plane)f.Geometry).Frame.DirZ.IsParallel(Direction.DirZ));
        }

        [Fact]
        public void Tremie1BuildsARectangleToRoundWallOutsideTheGivenInnerDimensions()
        {
            AddInHost.Load();
            Assert.True(Command.GetCommand(Int).IsChecked); // inner dimensions by default
            RunLauncher("Manufacturing_v25r1.Tremie1", Resources.Tremie1Options, "Manufacturing_v25r1.TremieValidate");

            AddInHost.SetSpinBox("Manufacturing_v25r1.Tremie1Long", 500);
            AddInHost.SetSpinBox("Manufacturing_v25r1.Tremie1Larg", 300);
            AddInHost.SetSpinBox("Manufacturing_v25r1.Tremie1Diametre", 200);
            AddInHost.SetSpinBox("Manufacturing_v25r1.Tremie1Hauteur", 400);
            Command.GetCommand("Manufacturing_v25r1.Epaisseur").Text = "3";
            Document before = Window.ActiveWindow.Document;
            // This validate builds its hopper in a new document, not the launcher's.
            Command.GetCommand("Manufacturing_v25r1.TremieValidate").Execute();

            Assert.NotSame(before, Window.ActiveWindow.Document);
            DesignBody hopper = Assert.Single(Window.ActiveWindow.Document.MainPart.Bodies);
            Assert.Equal(Resources.Tremie1Text, hopper.Name);
            Assert.True(hopper.Shape.IsClosed);
            // Inner 500×300 mm with 3 mm outside on each side gives 0.506×0.306 m, while the
            // height stays 0.4.
            Box box = hopper.Shape.GetBoundingBox(Matrix.Identity);
            Assert.Equal(0.506, box.Size.X, 6);
            Assert.Equal(0.306, box.Size.Y, 6);
            Assert.Equal(0.4, box.Size.Z, 9);
            // two walls of four faces each (rectangle side to quarter circle), open ends ringed by the thickness
            Assert.Equal(10, hopper.Shape.Faces.Count);
            Assert.Equal(0.506 * 0.306 - 0.5 * 0.3, Ring(hopper, 0).Area, 9);
            // The top ring runs from the given radius 0.1 out to 0.1 + 0.003.
            Assert.Equal(Math.PI * (0.103 * 0.103 - 0.1 * 0.1), Ring(hopper, 0.4).Area, 6);
        }

        [Fact]
        public void TheTypeButtonsExcludeEachOtherAndOuterDimensionsPutTheThicknessInside()
        {
            AddInHost.Load();
            Command.GetCommand(Ext).Execute();
            Assert.False(Command.GetCommand(Int).IsChecked);
            AddInHost.SetSpinBox("Manufacturing_v25r1.Tremie1Long", 500);
            AddInHost.SetSpinBox("Manufacturing_v25r1.Tremie1Larg", 300);
            AddInHost.SetSpinBox("Manufacturing_v25r1.Tremie1Diametre", 200);
            AddInHost.SetSpinBox("Manufacturing_v25r1.Tremie1Hauteur", 400);
            Command.GetCommand("Manufacturing_v25r1.Epaisseur").Text = "3";
            try
            {
                Command.GetCommand("Manufacturing_v25r1.TremieValidate").Execute();
                DesignBody hopper = Window.ActiveWindow.Document.MainPart.Bodies.Single();
                Box box = hopper.Shape.GetBoundingBox(Matrix.Identity);
                // With outer dimensions the sizes are the box itself. The openings shrink by 3 mm
                // a side: 0.494×0.294 below and radius 0.097 on top.
                Assert.Equal(0.5, box.Size.X, 6);
                Assert.Equal(0.3, box.Size.Y, 6);
                Assert.Equal(0.5 * 0.3 - 0.494 * 0.294, Ring(hopper, 0).Area, 9);
                Assert.Equal(Math.PI * (0.1 * 0.1 - 0.097 * 0.097), Ring(hopper, 0.4).Area, 6);

                // a thickness that leaves no opening inside, or no thickness at all: a message and no document
                Document before = Window.ActiveWindow.Document;
                // 100 mm takes the top radius of 0.1 down to nothing, so validate shows only the
                // too-thick message.
                Command.GetCommand("Manufacturing_v25r1.Epaisseur").Text = "100";
                Assert.Equal(new[] { TremieValidateCapsule.EpaisseurTropGrande },
                    MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.TremieValidate").Execute()));
                // Text that does not parse as a number gives the invalid-thickness message
                // instead.
                Command.GetCommand("Manufacturing_v25r1.Epaisseur").Text = "deux";
                Assert.Equal(new[] { TremieValidateCapsule.EpaisseurInvalide },
                    MessageBoxes.Answer(() => Command.GetCommand("Manufacturing_v25r1.TremieValidate").Execute()));
                // Neither failed validate replaced the window's document.
                Assert.Same(before, Window.ActiveWindow.Document);
            }
            finally
            {
                // Restores the shared defaults even when an assert above fails; running Int must
                // also uncheck Ext, as checked after.
                Command.GetCommand(Int).Execute();
                Command.GetCommand("Manufacturing_v25r1.Epaisseur").Text = "2";
            }
            Assert.False(Command.GetCommand(Ext).IsChecked);
        }

        [Fact]
        public void TremieRectangleLoftsBothRectanglesIntoAWallInTheLaunchersDocument()
        {
            AddInHost.Load();
            Command.GetCommand(Int).Execute();
            Command.GetCommand("Manufacturing_v25r1.TremieRectangle").Execute();
            Document launched = Window.ActiveWindow.Document;
            Assert.Equal("Manufacturing_v25r1.TremieRectangleValidate", Window.ActiveWindow.ActiveTool.GuideLayout.Buttons.Single().Name);

            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRectangleStartLongueur", 600);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRectangleStartLargeur", 400);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRectangleEndLongueur", 200);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRectangleEndLargeur", 100);
            AddInHost.SetSpinBox("Manufacturing_v25r1.TremieRectangleHauteur", 300);
            Command.GetCommand("Manufacturing_v25r1.TremieRectangleEpaisseur").Text = "5";
            Command.GetCommand("Manufacturing_v25r1.TremieRectangleValidate").Execute();
            Window.ActiveWindow.SetTool(null);

            // Unlike Tremie1, this validate builds into the document that was open when the
            // launcher ran.
            Assert.Same(launched, Window.ActiveWindow.Document);
            DesignBody hopper = Assert.Single(launched.MainPart.Bodies);
            Assert.Equal(Resources.Tremie1Text, hopper.Name);
            Assert.True(hopper.Shape.IsClosed);
            Assert.All(hopper.Shape.Faces, f => Assert.IsType<Plane>(f.Geometry));
            // the wall is the outer frustum less the given (inner) one
            Assert.Equal(Prismatoid(0.61, 0.41, 0.21, 0.11, 0.3) - Prismatoid(0.6, 0.4, 0.2, 0.1, 0.3), hopper.Shape.Volume, 9);
        }

        [Fact]
        public void ConeLoftsTheTwoCirclesIntoAFrustum()
        {
            AddInHost.Load();
            RunLauncher("Manufacturing_v25r1.Cone", Resources.ConeOptions, "Manufacturing_v25r1.ConeValidate");
            Assert.Equal(Resources.ConeValidateText, Command.GetCommand("Manufacturing_v25r1.ConeValidate").Text);

            AddInHost.SetSpinBox("Manufacturing_v25r1.ConeStartDiameter", 100);
            AddInHost.SetSpinBox("Manufacturing_v25r1.ConeEndDiameter", 300);
            AddInHost.SetSpinBox("Manufacturing_v25r1.ConeHauteur", 250);
            Document before = Window.ActiveWindow.Document;
            Command.GetCommand("Manufacturing_v25r1.ConeValidate").Execute();

            Assert.NotSame(before, Window.ActiveWindow.Document);
            DesignBody cone = Assert.Single(Window.ActiveWindow.Document.MainPart.Bodies);
            Assert.Equal(Resources.ConeText, cone.Name);
            Assert.True(cone.Shape.IsClosed);
            Assert.Single(cone.Shape.Faces, f => f.Geometry is Cone);
            // Diameters of 100 and 300 mm give radii 0.05 and 0.15. The frustum volume is
            // πh/3·(r0² + r0·r1 + r1²), and the box is as wide as the larger diameter.
            double r0 = 0.05, r1 = 0.15, h = 0.25;
            Assert.Equal(Math.PI * h / 3 * (r0 * r0 + r0 * r1 + r1 * r1), cone.Shape.Volume, 6);
            Box box = cone.Shape.GetBoundingBox(Matrix.Identity);
            Assert.Equal(0.3, box.Size.X, 6);
            Assert.Equal(h, box.Size.Z, 9);
        }
    }
}
