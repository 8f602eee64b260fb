using System;
using System.Collections.Generic;
using System.Drawing;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Examples.Properties;
using Cryptlex;
using Point = OblaLio.Api.V251.Geometry.Point;

namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// Custom command for the OblaLio API examples.
    /// The custom capsule contains all the plumbing necessary to define a custom command.
    /// Includes the classes:
    /// - TremieRondCarreInclineDecentreCapsule - the capsule to define a command including button definition, initialization and execution logic.
    /// - TremieRondCarreInclineDecentre - the tool that shows the tool guide.
    /// - TremieRondCarreInclineDecentre...SpinBox classes used to set the values of the command arguments.
    /// </summary>

    static class TremieRondCarreInclineDecentreStartLongueurSpinBox
    {
        #region Command creation

        /// <summary>
        /// Each spin box is its own command, registered under this name and looked up again by name
        /// every time Command is read.
        /// </summary>
        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineDecentreStartLongueur";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the start along the x of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Default 400, bounds 50 to 1000. The task scales it by 0.001, so 400 becomes a bottom
            // length of 0.4 along X.
            command.ControlState = SpinBoxState.Create(400, 50, 1000);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineDecentreStartLongueur command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                // The cast assumes Initialize has already given this command a SpinBoxState. The
                // stored value is truncated to an int.
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                // A new state replaces the old one rather than being edited. The current bounds
                // are kept and only the value changes.
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }

    static class TremieRondCarreInclineDecentreStartLargeurSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineDecentreStartLargeur";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the start along the y of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Default 300, bounds 50 to 1000. 300 becomes a bottom width of 0.3 along Y.
            command.ControlState = SpinBoxState.Create(300, 50, 1000);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineDecentreStartLargeur command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }

    static class CenterXSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.CenterX";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the center along the x of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Default 50, bounds 1 to 500. The top profile is shifted along X by this value times
            // 0.001, so it is always off-centre by at least 0.001.
            command.ControlState = SpinBoxState.Create(50, 1, 500);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.CenterX command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }

    static class CenterYSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.CenterY";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the center along the y of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Default 50, bounds 1 to 500. The top profile is shifted along Y by this value times
            // 0.001, so 50 moves it by 0.05.
            command.ControlState = SpinBoxState.Create(50, 1, 500);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.CenterY command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }

    static class TremieRondCarreInclineDecentreDiametreSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineDecentreDiametre";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the diameter of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Default 150, bounds 50 to 1000. 150 gives a top outline 0.15 across with a corner
            // radius of 0.074.
            command.ControlState = SpinBoxState.Create(150, 50, 1000);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineDecentreDiametre command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }

    static class TremieRondCarreInclineDecentreHauteurSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineDecentreHauteur";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the height of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Default 200, bounds 50 to 1500. 200 places the top profile at Z = 0.2 before it is
            // tilted.
            command.ControlState = SpinBoxState.Create(200, 50, 1500);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineDecentreHauteur command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }

    static class TremieRondCarreInclineDecentreRayonSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineDecentreRayon";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the corner radius of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Default 5, bounds 1 to 50. Only the four bottom corners use it, as 0.005 by default.
            // It must stay below half of both the bottom length and width, or neighbouring corner
            // points cross over.
            command.ControlState = SpinBoxState.Create(5, 1, 50);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineDecentreRayon command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }
    static class TremieRondCarreInclineDecentreAngleSpinBox
    {
        #region Command creation

        const string commandName = "Manufacturing_v25r1.TremieRondCarreInclineDecentreAngle";

        /// <summary>
        /// Creates and initializes the custom integer command used to set the inclination angle of the task
        /// </summary>
        public static void Initialize()
        {
            var command = Command.Create(commandName);
            // Default 20 degrees, bounds 1 to 45. It is converted to radians (20 gives about
            // 0.349) before the top profile is rotated about X.
            command.ControlState = SpinBoxState.Create(20, 1, 45);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance that handles the Manufacturing_v25r1.TremieRondCarreInclineDecentreAngle command.
        /// </summary>
        /// <returns>The command instance, or null if it is not defined</returns>
        public static OblaLio.Api.V251.Command Command { get { return Command.GetCommand(commandName); } }

        /// <summary>
        /// Gets or sets the current value of the spin box.
        /// </summary>
        public static int Value
        {
            get
            {
                var state = (SpinBoxState)Command.ControlState;
                return (int)state.Value;
            }
            set
            {
                var state = (SpinBoxState)Command.ControlState;
                Command.ControlState = SpinBoxState.Create(value, state.MinimumValue, state.MaximumValue);
            }
        }

        #endregion
    }
    class TremieRondCarreInclineDecentreCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TremieRondCarreInclineDecentre";

        public TremieRondCarreInclineDecentreCapsule()
            : base(CommandName, Resources.TremieRondCarreInclineDecentreText, Resources.TremieRondCarreIncline, Resources.TremieRondCarreInclineDecentreHint)
        {
        }


        protected override void OnInitialize(Command command)
        {
            // Starts disabled; OnUpdate decides later whether the command can be used.
            command.IsEnabled = false;
            // These commands must exist before the tool or the validate task read their Value,
            // because both cast the ControlState they find.
            TremieRondCarreInclineDecentreStartLongueurSpinBox.Initialize();
            TremieRondCarreInclineDecentreStartLargeurSpinBox.Initialize();
            CenterXSpinBox.Initialize();
            CenterYSpinBox.Initialize();
            TremieRondCarreInclineDecentreDiametreSpinBox.Initialize();
            TremieRondCarreInclineDecentreHauteurSpinBox.Initialize();
            TremieRondCarreInclineDecentreAngleSpinBox.Initialize();
            TremieRondCarreInclineDecentreRayonSpinBox.Initialize();
        }

        protected override void OnUpdate(Command command)
        {
            // Disabled first, so any failed check or exception below leaves the command unusable.
            command.IsEnabled = false;
            try
            {
                LexActivator.SetProductData("YOUR_PRODUCT_DATA");
                LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);


                int isLicenseGenuine = LexActivator.IsLicenseGenuine();
                int isTrialGenuine = LexActivator.IsTrialGenuine();

                // A genuine license or a genuine trial is enough. An open window is also required,
                // because OnExecute sets the tool on it.
                if (isLicenseGenuine == LexStatusCodes.LA_OK || isTrialGenuine == LexStatusCodes.LA_OK)
                {
                    command.IsEnabled = Window.ActiveWindow != null;
                }
            }
            catch (LexActivatorException)
            {
            }
        }

        protected override void OnExecute(Command command, ExecutionContext context, System.Drawing.Rectangle buttonRect)
        {
            // Relies on OnUpdate enabling the command only while a window is active.
            Window window = Window.ActiveWindow;
            window.SetTool(new TremieRondCarreInclineDecentre());
        }

        /// <summary>
        /// The TremieRondCarreInclineDecentre tool instance.
        /// </summary>
        private class TremieRondCarreInclineDecentre : Tool
        {
            /// <summary>
            /// Local copy of the start length. It is refreshed when the tool is enabled and
            /// whenever the spin box text changes.
            /// </summary>
            int TremieRondCarreInclineDecentreStartLongueur;
            public TremieRondCarreInclineDecentre()
                : base(InteractionMode.Solid)
            {
            }

            public override string OptionsXml { get => Resources.TremieRondCarreInclineDecentreOptions; }

            protected override void OnInitialize()
            {
                InitializeToolGuides();
            }
            /// <summary>
            /// Defines the tool guide control layout.
            /// </summary>
            private void InitializeToolGuides()
            {
                var layout = new ToolGuideLayout();
                // The only guide control is the validate button, which builds the solid from the
                // current spin box values.
                layout.AddButton(Command.GetCommand(TremieRondCarreInclineDecentreValidateCapsule.CommandName));
                SetToolGuideLayout(layout);
            }

            protected override void OnEnable(bool enable)
            {
                if (enable)
                {
                    TremieRondCarreInclineDecentreStartLongueur = TremieRondCarreInclineDecentreStartLongueurSpinBox.Value;

                    // The handler is added on enable and removed on disable, so repeated
                    // activations don't stack handlers.
                    TremieRondCarreInclineDecentreStartLongueurSpinBox.Command.TextChanged += startLongueurCommand_TextChanged;

                }
                else
                    TremieRondCarreInclineDecentreStartLongueurSpinBox.Command.TextChanged -= startLongueurCommand_TextChanged;
            }

            private void startLongueurCommand_TextChanged(object sender, CommandTextChangedEventArgs e)
            {
                TremieRondCarreInclineDecentreStartLongueur = TremieRondCarreInclineDecentreStartLongueurSpinBox.Value;
                // Writing the value back rebuilds the state with the same bounds.
                TremieRondCarreInclineDecentreStartLongueurSpinBox.Value = TremieRondCarreInclineDecentreStartLongueur;
            }
        }
    }


    class TremieRondCarreInclineDecentreValidateCapsule : CommandCapsule
    {
        public const string CommandName = "Manufacturing_v25r1.TremieRondCarreInclineDecentreValidate";

        public TremieRondCarreInclineDecentreValidateCapsule()
            : base(CommandName, Resources.TremieRectangleValidateText, Resources.ValidateImage, Resources.TremieRectangleValidateHint)
        {
        }

        protected override void OnUpdate(Command command)
        {
            Window window = Window.ActiveWindow;
        }

        protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
        {
            TremieRondCarreInclineDecentreValidate();
        }


        private static void TremieRondCarreInclineDecentreValidate()
        {
            // The hopper is built in a new document. The window is read afterwards, so it is the
            // one active once that document exists.
            Document.Create();
            Window window = Window.ActiveWindow;

            WriteBlock.ExecuteTask(CommandName, () =>
            {
                // With no active window, nothing is created.
                if (window == null) return;

                Part part = window.Document.MainPart;
                System.Diagnostics.Debug.Assert(part != null, "part != null");

                // C R E A T E   T H E   P R O F I L E   T H R O U G H   W H I C H   T H E   L O F T   P A S S E S
                List<ITrimmedCurve> startProfile = new List<ITrimmedCurve>();
                List<ITrimmedCurve> endProfile = new List<ITrimmedCurve>();
                // All lengths are scaled by 0.001. With the defaults this gives length 0.4, width
                // 0.3, top diameter 0.15, height 0.2, and offsets of 0.05 and 0.05.
                double DistanceLongueur = TremieRondCarreInclineDecentreStartLongueurSpinBox.Value * 0.001;
                double DistanceLargeur = TremieRondCarreInclineDecentreStartLargeurSpinBox.Value * 0.001;
                double DistanceCenterX = CenterXSpinBox.Value * 0.001;
                double DistanceCenterY = CenterYSpinBox.Value * 0.001;
                double DistanceDiametre = TremieRondCarreInclineDecentreDiametreSpinBox.Value * 0.001;
                double DistanceHauteur = TremieRondCarreInclineDecentreHauteurSpinBox.Value * 0.001;
                double Angle = TremieRondCarreInclineDecentreAngleSpinBox.Value * Math.PI / 180;
                // The top corner radius is kept 0.001 short of half the diameter: 150 gives 0.075
                // - 0.001 = 0.074. The top straight segments are then 0.002 long instead of zero,
                // so both profiles have the same eight segments.
                double RayonOffset = DistanceDiametre / 2 - 0.001;
                double Rayon = TremieRondCarreInclineDecentreRayonSpinBox.Value * 0.001;

                var yzPlan = DatumPlane.Create(part, "PlanYZ", Plane.PlaneYZ);
                // Reference planes are created for the part and then hidden.
                yzPlan.SetVisibility(null, false);
                var xzPlan = DatumPlane.Create(part, "PlanXZ", Plane.PlaneZX);
                xzPlan.SetVisibility(null, false);

                var p0 = Point.Create(0, 0, 0);
                var framePlaneDepart = Frame.Create(p0, Direction.DirX, Direction.DirY);
                var planFrameDepart = Plane.Create(framePlaneDepart);

                var p0fin = Point.Create(0, 0, DistanceHauteur);
                var framePlaneFin = Frame.Create(p0fin, Direction.DirX, Direction.DirY);
                var planFrameFin = Plane.Create(framePlaneFin);

                //DEPART 
                var p1 = Point.Create(DistanceLongueur / 2, DistanceLargeur / 2 - Rayon, 0);
                // Working counter-clockwise from the +X side, each bottom corner gives two tangent
                // points one radius apart. With defaults, p1 = (0.2, 0.145, 0) and p2 = (0.195,
                // 0.15, 0).
                var p2 = Point.Create(DistanceLongueur / 2 - Rayon, DistanceLargeur / 2, 0);
                var p3 = Point.Create(-DistanceLongueur / 2 + Rayon, DistanceLargeur / 2, 0);
                var p4 = Point.Create(-DistanceLongueur / 2, DistanceLargeur / 2 - Rayon, 0);
                var p5 = Point.Create(-DistanceLongueur / 2, -DistanceLargeur / 2 + Rayon, 0);
                var p6 = Point.Create(-DistanceLongueur / 2 + Rayon, -DistanceLargeur / 2, 0);
                var p7 = Point.Create(DistanceLongueur / 2 - Rayon, -DistanceLargeur / 2, 0);
                var p8 = Point.Create(DistanceLongueur / 2, -DistanceLargeur / 2 + Rayon, 0);

                // Corner arc centres sit one radius in from both sides, e.g. (0.195, 0.145, 0) for
                // center1.
                var center1 = Point.Create(DistanceLongueur / 2 - Rayon, DistanceLargeur / 2 - Rayon, 0);
                var center2 = Point.Create(-DistanceLongueur / 2 + Rayon, DistanceLargeur / 2 - Rayon, 0);
                var center3 = Point.Create(-DistanceLongueur / 2 + Rayon, -DistanceLargeur / 2 + Rayon, 0);
                var center4 = Point.Create(DistanceLongueur / 2 - Rayon, -DistanceLargeur / 2 + Rayon, 0);

                //FIN
                var p1fin = Point.Create(DistanceDiametre / 2, DistanceDiametre / 2 - RayonOffset, DistanceHauteur);
                // Same layout at Z = height, but using the near-half-diameter radius, so the top
                // outline is almost a circle. With defaults, p1fin = (0.075, 0.001, 0.2).
                var p2fin = Point.Create(DistanceDiametre / 2 - RayonOffset, DistanceDiametre / 2, DistanceHauteur);
                var p3fin = Point.Create(-DistanceDiametre / 2 + RayonOffset, DistanceDiametre / 2, DistanceHauteur);
                var p4fin = Point.Create(-DistanceDiametre / 2, DistanceDiametre / 2 - RayonOffset, DistanceHauteur);
                var p5fin = Point.Create(-DistanceDiametre / 2, -DistanceDiametre / 2 + RayonOffset, DistanceHauteur);
                var p6fin = Point.Create(-DistanceDiametre / 2 + RayonOffset, -DistanceDiametre / 2, DistanceHauteur);
                var p7fin = Point.Create(DistanceDiametre / 2 - RayonOffset, -DistanceDiametre / 2, DistanceHauteur);
                var p8fin = Point.Create(DistanceDiametre / 2, -DistanceDiametre / 2 + RayonOffset, DistanceHauteur);

                var center1fin = Point.Create(DistanceDiametre / 2 - RayonOffset, DistanceDiametre / 2 - RayonOffset, DistanceHauteur);
                var center2fin = Point.Create(-DistanceDiametre / 2 + RayonOffset, DistanceDiametre / 2 - RayonOffset, DistanceHauteur);
                var center3fin = Point.Create(-DistanceDiametre / 2 + RayonOffset, -DistanceDiametre / 2 + RayonOffset, DistanceHauteur);
                var center4fin = Point.Create(DistanceDiametre / 2 - RayonOffset, -DistanceDiametre / 2 + RayonOffset, DistanceHauteur);


                // Array order follows the outline: segment i joins points[i] to points[i+1], and
                // the last segment closes back on points[0].
                Point[] points1 = { p1, p2, p3, p4, p5, p6, p7, p8 };
                Point[] points2 = { p1fin, p2fin, p3fin, p4fin, p5fin, p6fin, p7fin, p8fin };


                //# D E P A R T   #
                startProfile.Add(CurveSegment.CreateArc(center1, p1, p2, Direction.DirZ));
                // Arcs turn counter-clockwise about +Z from one tangent point to the next,
                // alternating with straight edges. The loft pairs segments by position, so both
                // profiles must share this order and starting point.
                startProfile.Add(CurveSegment.Create(points1[1], points1[2]));
                startProfile.Add(CurveSegment.CreateArc(center2, p3, p4, Direction.DirZ));
                startProfile.Add(CurveSegment.Create(points1[3], points1[4]));
                startProfile.Add(CurveSegment.CreateArc(center3, p5, p6, Direction.DirZ));
                startProfile.Add(CurveSegment.Create(points1[5], points1[6]));
                startProfile.Add(CurveSegment.CreateArc(center4, p7, p8, Direction.DirZ));
                startProfile.Add(CurveSegment.Create(points1[7], points1[0]));

                // The tilt axis runs along X through the top centre (0, 0, height). The top
                // profile therefore pivots about its own centre, which stays at Z = height.
                Matrix RotationMatrix = Matrix.CreateRotation(Line.Create(p0fin, Direction.DirX), Angle);
                // The offsets move only the top profile, which is what makes the hopper
                // off-centre.
                Matrix TransformationMatrix = Matrix.CreateTranslation(Vector.Create(DistanceCenterX, 0, 0));
                Matrix TransformationMatrix2 = Matrix.CreateTranslation(Vector.Create(0, DistanceCenterY, 0));

                // The bottom curves are added to the part for display only; the loft uses the
                // startProfile list.
                foreach (ITrimmedCurve curveDepart in startProfile)
                    DesignCurve.Create(part, curveDepart);


                //# F I N   #
                DesignCurve endProfile1 = DesignCurve.Create(part, CurveSegment.CreateArc(center1fin, p1fin, p2fin, Direction.DirZ));
                // The top segments become design curves so the transforms can be applied to them;
                // their Shape is read back afterwards.
                DesignCurve endProfile2 = DesignCurve.Create(part, CurveSegment.Create(points2[1], points2[2]));
                DesignCurve endProfile3 = DesignCurve.Create(part, CurveSegment.CreateArc(center2fin, p3fin, p4fin, Direction.DirZ));
                DesignCurve endProfile4 = DesignCurve.Create(part, CurveSegment.Create(points2[3], points2[4]));
                DesignCurve endProfile5 = DesignCurve.Create(part, CurveSegment.CreateArc(center3fin, p5fin, p6fin, Direction.DirZ));
                DesignCurve endProfile6 = DesignCurve.Create(part, CurveSegment.Create(points2[5], points2[6]));
                DesignCurve endProfile7 = DesignCurve.Create(part, CurveSegment.CreateArc(center4fin, p7fin, p8fin, Direction.DirZ));
                DesignCurve endProfile8 = DesignCurve.Create(part, CurveSegment.Create(points2[7], points2[0]));

                // Rotation must come before the translations. After a Y shift the curves would no
                // longer lie on the tilt axis, and the turn would also move them in Z.
                endProfile1.Transform(RotationMatrix);
                endProfile2.Transform(RotationMatrix);
                endProfile3.Transform(RotationMatrix);
                endProfile4.Transform(RotationMatrix);
                endProfile5.Transform(RotationMatrix);
                endProfile6.Transform(RotationMatrix);
                endProfile7.Transform(RotationMatrix);
                endProfile8.Transform(RotationMatrix);
                endProfile1.Transform(TransformationMatrix);
                endProfile2.Transform(TransformationMatrix);
                endProfile3.Transform(TransformationMatrix);
                endProfile4.Transform(TransformationMatrix);
                endProfile5.Transform(TransformationMatrix);
                endProfile6.Transform(TransformationMatrix);
                endProfile7.Transform(TransformationMatrix);
                endProfile8.Transform(TransformationMatrix);
                endProfile1.Transform(TransformationMatrix2);
                endProfile2.Transform(TransformationMatrix2);
                endProfile3.Transform(TransformationMatrix2);
                endProfile4.Transform(TransformationMatrix2);
                endProfile5.Transform(TransformationMatrix2);
                endProfile6.Transform(TransformationMatrix2);
                endProfile7.Transform(TransformationMatrix2);
                endProfile8.Transform(TransformationMatrix2);

                // Shape is read after all three transforms, so the list holds the tilted and
                // shifted curves.
                endProfile.Add(endProfile1.Shape);
                endProfile.Add(endProfile2.Shape);
                endProfile.Add(endProfile3.Shape);
                endProfile.Add(endProfile4.Shape);
                endProfile.Add(endProfile5.Shape);
                endProfile.Add(endProfile6.Shape);
                endProfile.Add(endProfile7.Shape);
                endProfile.Add(endProfile8.Shape);

                // Lofts from the flat bottom profile to the tilted, shifted top profile.
                Body loft = Body.LoftProfiles(new List<ITrimmedCurve>[] { startProfile, endProfile }, false, false);
                DesignBody design = DesignBody.Create(part, Resources.Tremie1Text, loft);

                Window.ActiveWindow.InteractionMode = InteractionMode.Solid;

                // remove the helper curves used
                foreach (DesignCurve temp in part.Curves)
                {
                    // This runs after the body exists. It removes every design curve in the part,
                    // which in the new document are the sixteen made above.
                    temp.Delete();
                }

                // fill the graphics window
                Window.ActiveWindow.ZoomExtents();
            });
        }
    }
}
