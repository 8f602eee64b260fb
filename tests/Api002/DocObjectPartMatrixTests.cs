/*
 * Covers object paths, modification locks and mirror matrices. Paths are built from a face or body
 * and resolved back in the same document or a different one. Lock tests set and clear locks on a
 * list of lockable kinds, then check that a list containing a non-lockable object is refused as a
 * whole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using Xunit;

namespace Manufacturing.Tests.Api002
{
    // 002's DocObjectMethods, PartMethods and MatrixMethods
    public class DocObjectPartMatrixTests
    {
        /// <summary>
        /// Unwraps the public object to its internal one and reads its modification lock state.
        /// </summary>
        static OblaLio.ModificationLockType LockOf(DocObject o) { return ((OblaLio.IHasModificationLock)DocObject.Unwrap("o", o)).ModificationLock; }

        [Fact]
        public void PathsLeadBackToTheSameObject()
        {
            Document doc = Document.Create();
            DesignBody design = DesignBody.Create(doc.MainPart, "Bloc", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 1, 1), 1));
            DesignFace face = design.Faces.Last();
            string path = DocObjectMethods.ToPath(face);

            // A face path has one segment each for the part, the body and the face.
            Assert.Equal(3, path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Length); // part, body, face
            Assert.Same(face, DocObjectMethods.FromPath(doc, path));
            Assert.Same(design, DocObjectMethods.FromPath(doc, DocObjectMethods.ToPath(design)));
            // A path resolved against another document finds nothing and gives null.
            Assert.Null(DocObjectMethods.FromPath(Document.Create(), path));
            Assert.Throws<ArgumentNullException>(() => DocObjectMethods.ToPath(null));
        }

        [Fact]
        public void LockingReachesEveryLockableKindAndRefusesOthers()
        {
            Document doc = Document.Create();
            Part part = doc.MainPart;
            DesignBody design = DesignBody.Create(part, "Bloc", Body.ExtrudeProfile(new RectangleProfile(Plane.PlaneXY, 1, 1), 1));
            var others = new List<DocObject>
            {
                DatumPlane.Create(part, "Plan", Plane.PlaneXY), DatumLine.Create(part, "Axe", Line.Create(Point.Origin, Direction.DirZ)),
                DatumPoint.Create(part, "Point", Point.Origin), CoordinateSystem.Create(part, "Repère", Frame.World),
                DesignCurve.Create(part, CurveSegment.Create(Point.Origin, Point.Create(1, 0, 0)))
            };

            DocObjectMethods.LockEntities(design, true);
            Assert.True(design.IsLocked);
            DocObjectMethods.LockEntities(others, true);
            Assert.All(others, o => Assert.Equal(OblaLio.ModificationLockType.On, LockOf(o)));
            DocObjectMethods.LockEntities(others, false);
            Assert.All(others, o => Assert.Equal(OblaLio.ModificationLockType.Off, LockOf(o)));

            // The design body is listed before the face, yet the whole call fails and the body
            // stays locked. The check is made before any lock changes.
            var refused = Assert.Throws<Exception>(() => DocObjectMethods.LockEntities(new List<DocObject> { design, design.Faces.First() }, false));
            Assert.Equal("Not a lockable entity", refused.Message);
            Assert.True(design.IsLocked); // nothing changed
        }

        [Fact]
        public void MirrorMatrixReflectsAcrossThePlane()
        {
            // The plane passes through x = 1 with normal X, so x maps to 2 − x: (3,2,5) goes to
            // (-1,2,5).
            Matrix mirror = MatrixMethods.GetMirror(Plane.Create(Frame.Create(Point.Create(1, 0, 0), Direction.DirY, Direction.DirZ)));
            Assert.Equal(0, (mirror * Point.Create(3, 2, 5) - Point.Create(-1, 2, 5)).Magnitude, 12);
            Assert.Equal(-1, (mirror * Direction.DirX).X, 12);
            // Reflecting twice gives back the identity.
            Assert.Equal(Matrix.Identity, mirror * mirror);
            Assert.Throws<ArgumentNullException>(() => MatrixMethods.GetMirror(null));
        }
    }
}
