/*
 * Cuts a hexagonal pocket around each selected circular edge or cylinder face. OnUpdate enables
 * the command only when the licensing checks pass and at least one edge or face is selected, using
 * the SelectedEdge and SelectedFace properties. OnExecute reads the width and depth settings. For
 * each selection it finds a circular edge and a planar face next to it, and sizes a regular
 * hexagon that encloses the circle. It then extrudes the hexagon, adds it as a body named
 * "Hexagone" and subtracts it from the body that owns the edge.
 */
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Scripting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OblaLio.Api.V251.Examples.Properties;
using Cryptlex;

namespace OblaLio.Api.V251.Examples
{
	class HexagoneFromCylinderCapsule : CommandCapsule
	{
		public const string CommandName = "Manufacturing_v25r1.HexagoneFromCylinder";

		public HexagoneFromCylinderCapsule() : base(CommandName,
			Resources.HexagoneFromCylinderText,
			Resources.HexagoneFromCylinder,
			Resources.HexagoneFromCylinderHint)
		{
		}

		protected override void OnUpdate(Command command)
		{
			Window window = Window.ActiveWindow;
			// The command starts disabled, so it stays disabled when a licensing check fails or
			// throws.
			command.IsEnabled = false;

			try
			{
				LexActivator.SetProductData("YOUR_PRODUCT_DATA");
				LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);
				int b = LexActivator.IsLicenseGenuine();
				int c = LexActivator.IsTrialGenuine();
				if (b == 0 || c == 0)
				{
					command.IsEnabled = SelectedEdge.Count >= 1 || SelectedFace.Count >= 1;
				}


			}

			catch (LexActivatorException)
			{
			}

		}
		protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
		{
			Document doc = Window.ActiveWindow.Document;
			Part part = doc.MainPart;
			double radius = 0.0;
			// The depth setting is scaled by 0.001, while Width stays in the same units as the
			// radius after that value is multiplied by 1000.
			double depth = Double.Parse(Properties.Settings.Default["textBoxHexagoneProfondeur"].ToString()) * 0.001;
			double Width = Double.Parse(Properties.Settings.Default["textBoxHexagone"].ToString());
			double defaultDepth = depth;

			//Selection
			Window window = Window.ActiveWindow;
			ICollection<IDocObject> selObjets = window.ActiveContext.Selection;
			if (selObjets.Count == 0)
			{
				MessageBox.Show("Veuillez sélectinner des arêtes");
			}
			foreach (IDocObject s in selObjets)
			{
				// Depth is reset for every selection because a cylinder face replaces it with the
				// cylinder's own length.
				depth = defaultDepth;
				IDesignEdge edge = null;
				IDesignFace face = null;
				IDesignFace faceCylinder = null;
				IPart Parent = null;
				//test si on a selecitonne une design edge ou une design face
				if (s.GetType().Name.ToString() == "DesignEdgeGeneral" || s.GetType().Name.ToString() == "DesignEdge")
				{
					edge = s as IDesignEdge;
					ICollection<IDesignFace> edgeFaces = edge.Faces;

					foreach (IDesignFace f in edgeFaces)
					{
						// When several planar faces touch the edge, the last one found is used.
						if (f.Shape.Geometry.GetType().Name.ToString() == "Plane")
						{
							face = f;
						}
					}
				}
				if (s.GetType().Name.ToString() == "DesignFaceGeneral" || s.GetType().Name.ToString() == "DesignFace")
				{
					faceCylinder = s as IDesignFace;
					ICollection<IDesignEdge> edgesCollection = faceCylinder.Edges;
					// The first edge of the cylinder face supplies the circle and the planar face.
					edge = edgesCollection.ToArray()[0];
					ICollection<IDesignFace> faces = edge.Faces;
					foreach (IDesignFace f in faces)
					{
						if (f.Shape.Geometry.GetType().Name.ToString() == "Plane")
						{
							face = f;
						}
					}
					if (edgesCollection.Count() == 2)
					{
						IDesignEdge edge1 = edgesCollection.ToArray()[0];
						IDesignEdge edge2 = edgesCollection.ToArray()[1];
						// A cylinder bounded by two edges is cut to its full length: the gap
						// between its two end circles.
						depth = edge1.Shape.GetClosestSeparation(edge2.Shape).Distance;
					}
				}
				// Selections that are not exactly a circle, or that have no adjacent planar face,
				// are skipped.
				if (edge == null || face == null || edge.Shape.Geometry.GetType() != typeof(Circle))
				{
					continue;
				}
				radius = (edge.Shape.GetGeometry<Circle>().Radius * 1000);
				double size = 0;
				double step1 = 0;

				step1 = (radius + (Width / 2));
				// step1 is the hexagon's apothem. For example, radius 5 and Width 2 give step1 = 6
				// and size = 12/√3 ≈ 6.93. For a regular hexagon, that is both its side and its
				// circumradius.
				size = (2 * step1) / System.Math.Sqrt(3);
				DesignBody designBody = edge.Master.GetAncestor<DesignBody>();
				Plane circlePlane = edge.Master.Shape.GetGeometry<Circle>().Plane;
				Direction dirCircle = circlePlane.Frame.DirZ;
				bool isReversed = face.Shape.IsReversed;
				Direction dirFace = face.Master.Shape.GetGeometry<Plane>().Frame.DirZ;
				if (faceCylinder != null)
				{
					if (faceCylinder.Shape.GetGeometry<Cylinder>() == null) continue;
					Direction dirCylinder = faceCylinder.Shape.GetGeometry<Cylinder>().Axis.Direction;
					// The cylinder axis must be parallel to the circle normal, or the extrusion
					// would not line up with the hole.
					if (dirCircle.IsParallel(dirCylinder).Equals(false)) continue;
				}
				// Depth is negated when the face orientation and the circle normal disagree in
				// either of the two ways checked here. This sets which side of the face the
				// extrusion goes to.
				if (isReversed.Equals(true) && !dirCircle.Equals(dirFace))
				{
					depth = -depth;
				}
				if (isReversed.Equals(false) && dirCircle.Equals(dirFace))

				{
					depth = -depth;
				}
				OblaLio.Api.V251.Geometry.Point pt = edge.Shape.GetGeometry<Circle>().Frame.Origin;
				PointUV center = PointUV.Origin;
				RegularPolygonProfile hexagone = new RegularPolygonProfile(circlePlane, 6, (size * 0.001), center, 0);
				Body hexagoneBody = Body.ExtrudeProfile(hexagone, depth);
				Direction hexagoneDir = edge.Shape.GetGeometry<Circle>().Frame.DirZ;
				double dirX = hexagoneDir.UnitVector.X;
				double dirY = hexagoneDir.UnitVector.Y;
				double dirZ = hexagoneDir.UnitVector.Z;
				double offset = 0.02;
				IComponent component = edge.GetAncestor<IComponent>();
				DesignBody body = null;
				// A body inside a component gets the new body in that component's master. Without
				// a component, the body goes into the active part, and a subtraction failure is
				// not caught there.
				if (component != null)
				{
					body = DesignBody.Create(component.Content.Master, "Hexagone", hexagoneBody);
					try
					{
						designBody.Shape.Subtract(hexagoneBody);
					}
					catch (ArgumentException)
					{
						MessageBox.Show("error");
					}

				}
				if (component == null)
				{
					body = DesignBody.Create(Window.ActiveWindow.ActiveContext.ActivePart.Master, "Hexagone", hexagoneBody);
					designBody.Shape.Subtract(hexagoneBody);
				}
			}
		}
		/// <summary>
		/// Returns an empty array when no window is active, so the count check in OnUpdate never
		/// sees null.
		/// </summary>
		static ICollection<IDesignEdge> SelectedEdge
		{
			get
			{
				Window window = Window.ActiveWindow;
				if (window != null)
					return window.ActiveContext.GetSelection<IDesignEdge>();
				return new IDesignEdge[0];
			}
		}
		static ICollection<IDesignFace> SelectedFace
		{
			get
			{
				Window window = Window.ActiveWindow;
				if (window != null)
					return window.ActiveContext.GetSelection<IDesignFace>();
				return new IDesignFace[0];
			}
		}
	}
}
