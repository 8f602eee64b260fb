/*
 * Gathers every body of the active part and of its nested components whose faces are all planar
 * triangles, and hands them to StitchCapsule.Replace inside one write task. Each matching body
 * also gets a copy of its shape moved into the active part's coordinate frame. OnUpdate enables
 * the button only while the LexActivator license check returns LA_OK, and OnExecute runs the
 * gathering. Collect is also used by StitchTriangulatedSelectedCapsule, which passes its own match
 * test and keeps flat patterns. The bodies and shapes lists are filled in step, so shapes[i] is
 * always the placed copy of bodies[i].
 */
namespace OblaLio.Api.V251.Examples
{
    using System.Collections.Generic;
    using System.Linq;
    using OblaLio.Api.V251;
    using OblaLio.Api.V251.Extensibility;
    using OblaLio.Api.V251.Geometry;
    using OblaLio.Api.V251.Modeler;
    using System;

    using Cryptlex;

    class StitchTriangulatedCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.StitchTriangulated";

        //Constructor
        public StitchTriangulatedCapsule( // Click buttons
            ) : base(
            commandName: CommandName,
            displayName: Properties.Resources.StitchTriangulatedText,
            image: Properties.Resources.StitchTriangulated,
            hintText: Properties.Resources.StitchTriangulatedHint)
        { }

        protected override void OnInitialize(Command command)
        {
            // The button starts disabled; OnUpdate decides from the license check whether it may
            // be used.
            command.IsEnabled = false;
        }

        protected override void OnUpdate(Command command)
        {
            // Disabled first, so any path that does not reach LA_OK, including an exception,
            // leaves the command disabled.
            command.IsEnabled = false;

            try
            {
                // Product data and id are set again on every update, before the genuineness check
                // that depends on them.
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int genuineLicense = LexActivator.IsLicenseGenuine();

                // Only LA_OK enables the command; every other status code falls to default and
                // keeps it disabled.
                switch (genuineLicense)
                {
                    case LexStatusCodes.LA_OK:
                        {
                            string myMessage = "License is activated: " + genuineLicense;
                            command.IsEnabled = true;
                            break;
                        }
                    default:

                        string myMessage2 = "License is not activated: " + genuineLicense;
                        command.IsEnabled = false;
                        break;
                }
            }
            catch (LexActivatorException ex)
            {
                // The error code and text are shown in a message box; the command stays disabled
                // from the reset above.
                var myMessage = "Error code: " + ex.Code.ToString() + " Error message: " + ex.Message;
                System.Windows.Forms.MessageBox.Show(myMessage);
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            StitchTriangulated();
        }



        private static void StitchTriangulated()
        {
            Window window = Window.ActiveWindow;
            if (window == null)
                return;
            // Bodies are gathered from the master part, so the walk starts with the identity
            // placement at the part's own frame.
            Part part = window.ActiveContext.ActivePart.Master;
            List<DesignBody> bodies = new List<DesignBody>();
            List<Body> shapes = new List<Body>();
            // True leaves out the "Multibend part" and "Croquage" components.
            Collect(part, Matrix.Identity, true, IsTriangulated, bodies, shapes);
            WriteBlock.ExecuteTask(CommandName, delegate ()
            {
                // Replace runs inside WriteBlock.ExecuteTask under this command's name, so all
                // document changes happen within that one task.
                StitchCapsule.Replace(part, bodies, shapes);
            });
        }

        // a body made of planar triangles only (facets)
        static bool IsTriangulated(DesignBody body)
        {
            // A cube built from 12 triangles passes; a body with one quad or curved face fails.
            // Count > 0 is needed because All returns true on an empty face list, which would let
            // a faceless body through.
            return body.Shape.Faces.Count > 0 && body.Shape.Faces.All(f => f.Geometry is Plane && f.Edges.Count == 3);
        }

        // the matching bodies of the part and of its components, with copies of their shapes placed in the part; the flat
        // patterns that the bend commands read body by body ("Multibend part", "Croquage") may be left aside
        internal static void Collect(Part part, Matrix placement, bool skipFlatPatterns, Func<DesignBody, bool> match, List<DesignBody> bodies, List<Body> shapes)
        {
            // Only the direct bodies of this part are tested here; components are handled by
            // recursion below.
            foreach (DesignBody body in part.Bodies)
            {
                if (!match(body))
                    continue;
                // The shape is copied before Transform so that the design body's own geometry is
                // not moved.
                Body shape = body.Shape.Copy();
                shape.Transform(placement);
                bodies.Add(body);
                shapes.Add(shape);
            }
            foreach (Component component in part.Components)
            {
                // The component's master content is walked, so a body is matched by its master
                // definition.
                Part content = component.Content.Master;
                // The name test is an exact, case-sensitive string comparison against the two flat
                // pattern names.
                if (skipFlatPatterns && (content.Name == "Multibend part" || content.Name == "Croquage"))
                    continue;
                // Placements compose on the way down: a body two levels deep is placed by the
                // outer placement times each component placement in turn. If one master part is
                // used by two components, its bodies are added twice, each with its own placed
                // shape.
                Collect(content, placement * component.Placement, skipFlatPatterns, match, bodies, shapes);
            }
        }


    }
}
