/*
 * Adds a test command that shows, in a message box for each selected design face, whether that
 * face's shape is reversed. Like the points table command, it is enabled only when a licensing
 * check returns zero, and it ignores selected objects that are not faces.
 */
using System.Collections.Generic;
using System.Drawing;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Examples.Properties;
using System.Windows.Forms;
using OblaLio.Api.V251.Scripting;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Geometry;
using Plane = OblaLio.Api.V251.Geometry.Plane;
using Line = OblaLio.Api.V251.Geometry.Line;
using Point = OblaLio.Api.V251.Geometry.Point;
using OblaLio.AddInLibrary;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
    class TestReverseCapsule : CommandCapsule
    {

        public const string CommandName = "Manufacturing_v25r1.TestReverse";
        public TestReverseCapsule()
        : base("Manufacturing_v25r1.TestReverse",
                "test teverse",
                Examples.Properties.Resources.Hexagone,
                Examples.Properties.Resources.HexagoneHint)
        {
        }

        protected override void OnUpdate(Command command)
        {
            // The active window is read here, but whether the command is enabled depends only on
            // the license checks, and any LexActivator exception leaves it disabled.
            Window oblaLio = Window.ActiveWindow;

            command.IsEnabled = false;
         


            try
            {
                // PARTIE LEXPROTECTOR
                LexActivator.SetProductData("PRODUCT_DATA_PLACEHOLDER");
                LexActivator.SetProductId("PRODUCT_ID_PLACEHOLDER", LexActivator.PermissionFlags.LA_USER);

                int license = LexActivator.IsLicenseGenuine();
                int trial = LexActivator.IsTrialGenuine();
                if (license == 0 || trial == 0)
                {
                    command.IsEnabled = true;
                }

            }
            catch (LexActivatorException) { }

        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            Window oblaLio = Window.ActiveWindow;

            ICollection<IDocObject> MySelection = oblaLio.ActiveContext.Selection;

            // An empty selection shows a prompt, and the loop below then runs zero times.
            if(MySelection.Count == 0)

            {
                MessageBox.Show("Veuillez sélectinner des arêtes");
            }


            foreach (IDocObject Mysel in MySelection)
            {
                
                // Objects that are not faces are skipped, and each face gets its own message box,
                // so selecting several faces opens several dialogs one after another.
                IDesignFace face = Mysel as IDesignFace;
                if (face == null) continue;
               
                

                

                MessageBox.Show(face.Shape.IsReversed.ToString());
                bool reverse = face.Shape.IsReversed;

            }

        }

        /// <summary>
        /// Returns the design edges selected in the active window, or an empty array when there is
        /// no active window, so callers can loop over the result without checking for null.
        /// </summary>
        private static ICollection<IDesignEdge> SelectedEdge
        {
            

            get
            {
                Window oblaLio = Window.ActiveWindow;
                if (oblaLio != null)
                    return oblaLio.ActiveContext.GetSelection<IDesignEdge>();
                return new IDesignEdge[0];
            }

        }
    }
}
