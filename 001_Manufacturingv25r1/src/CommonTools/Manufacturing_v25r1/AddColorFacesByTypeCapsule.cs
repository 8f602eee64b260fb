using System.Drawing;
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using Point = OblaLio.Api.V251.Geometry.Point;
using Window = OblaLio.Api.V251.Window;
using Cryptlex;


namespace OblaLio.Api.V251.Examples {
class AddColorFacesByTypeCapsule : CommandCapsule {
public const string CommandName = "Manufacturing_v25r1.AddColorFacesByType";
        public AddColorFacesByTypeCapsule()
      : base(CommandName,
            Examples.Properties.Resources.AddColorFacesByTypeText,
            Examples.Properties.Resources.AddColorFacesByType,
            Examples.Properties.Resources.AddColorFacesByTypeHint)
      {}

        protected override void OnInitialize(Command command) {
            command.IsEnabled = false;

        }
        protected override void OnUpdate( Command command ) {
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");

                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);

                int status1 = LexActivator.IsLicenseGenuine();
                int status2 = LexActivator.IsTrialGenuine();
  
                if ((status1 == 0) | (status2 == 0))
                {
                    command.IsEnabled = true;
                }
                
            }
            catch (LexActivatorException ex)
            {
                
            }
        }
        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect) {
            foreach (IDocObject selected in Window.ActiveWindow.ActiveContext.Selection)
                foreach (IDesignFace face in (selected as IDesignBody ?? (selected as IDesignFace)?.Parent)?.Faces ?? new IDesignFace[0]) {
                    var surface = face.Shape.Geometry; // une couleur par type de surface
                    face.Master.SetColor(null, surface is Plane ? Color.DodgerBlue : surface is Cylinder ? Color.Red : surface is Cone ? Color.Orange : surface is Torus ? Color.Green : surface is Sphere ? Color.Magenta : Color.Yellow);
                }
        }
    }
}
