/*
 * Gives scripts access to internal modeling, session and settings operations through the API
 * wrapper layer. Most public methods unwrap API wrappers into internal objects, call modeler,
 * command or session services, and wrap the results back; several route the work through the
 * main-thread script helper or RemoteObject. Meshing suppression flags live in attributes on
 * design edges and their end points, and the set, get and unset methods read and rewrite those
 * flags. Nested forwarders are created lazily in static fields and relay internal session events
 * to registered shims as wrapped event arguments. Post-update registrations collect wrappers in a
 * set that is drained once after the next completed command, and document open, export and insert
 * swap the configuration file under a lock file and restore it afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Geometry;
using OblaLio.Api.V251.Modeler;
using OblaLio.Api.V251.Unsupported;
using OblaLio.Collections;
using OblaLio.Geometry;
using OblaLio.Modeler;
using OblaLio.Scripting;
using OblaLio.Properties;
using OblaLio.Commands.Scripting.Helpers;
using OblaLio.Commands;
using OblaLio.Core.Graphics;
using Body = OblaLio.Api.V251.Modeler.Body;
using Face = OblaLio.Api.V251.Modeler.Face;
using Edge = OblaLio.Api.V251.Modeler.Edge;

namespace OblaLio.Api.V251.Unsupported.Internal
{
  using Api = OblaLio.Api;
  //========================================================================
  //  Class: MelmedexMethodsStatic
  //  Internal Class used by Melmedex to provide additional ScriptingWrappers.
  //========================================================================
  #pragma warning disable 1591
  internal class   MelmedexMethodsStatic : RemoteStatic
  {
    /// <summary>
    /// Each forwarder field starts null and is filled on first use of its matching private
    /// property. Because the fields are static, handlers added through any instance attach to the
    /// same forwarder.
    /// </summary>
    private static ScriptDocOpenedForwarder scriptDocOpenedForwarder;
    private static SelectedGroupChangedForwarder selectedGroupChangedForwarder;
    private static ScriptGeneratedForwarder scriptGeneratedForwarder;
    private static ObjectsDeletedForwarder objectsDeletedForwarder;
    private static ObjectsDeletingForwarder objectsDeletingForwarder;
    private static FeatureTrackCommandFinishedForwarder featureTrackCommandCompleteForwarder;
    private static FeatureTrackMessageForwarder featureTrackMessageForwarder;

    /// <summary>
    /// Warps a design body to an arbitrary mesh using the assumption that it existed in the original position.
    /// </summary>
    /// <param name="originalCAD">The body to warp</param>
    /// <param name="originalMesh">The original mesh that is implied for the body</param>
    /// <param name="faceMapOut">The face map</param>
    /// <param name="negateDeformation"></param>
    /// <param name="fitTol"></param>
    /// <returns>The warped body (or null if there was any failure)</returns>
    public IList<IDesignBody> WarpBodyByMeshNew(IDesignBody originalCAD, IDesignMesh originalMesh, out IDictionary<Face, Face> faceMapOut, bool negateDeformation = false, double fitTol = -1)
    {
      // Both collections are captured by the delegate below and filled inside it. The method
      // returns whatever they hold once ExecuteAllOnMainThread has returned.
      var ret = new List<IDesignBody>();
      var faceMap = new Dictionary<Face, Face>();
      OblaLio.SessionCore.ScriptHelper.ExecuteAllOnMainThread(() =>
      {
        // The original body and its implied mesh are unwrapped inside the delegate, so argument
        // checks run in the same context as the warp.
        var nomBody = DesignBodyGeneral.Unwrap("designBody", originalCAD);
        var nomMesh = DesignMeshGeneral.Unwrap("designMesh", originalMesh);
        // WarpBodyNew returns the warped internal bodies plus a tracker that pairs internal faces,
        // and both are rewrapped below. With the default fitTol of -1, the value is passed through
        // unchanged and the helper decides how to interpret it.
        var tbody = OblaLio.Commands.MeshBodyHelper.WarpBodyNew(nomBody, nomMesh, negateDeformation, fitTol, out var trackerOut);

        // Each resulting internal body is wrapped in order, so the returned list has the same
        // length and order as the helper's result. An empty result gives an empty list.
        for (var j = 0; j < tbody.Count; j++)
        {
          ret.Add(DesignBodyGeneral.Wrap(tbody[j]));
        }

        foreach (var entry in trackerOut)
        {
          // The indexer is used instead of Add, so two tracker entries whose keys wrap to the same
          // Face overwrite each other instead of throwing.
          faceMap[Face.Wrap(entry.Key)] = Face.Wrap(entry.Value);
        }
      });

      // The out parameter is assigned only after the delegate has run, so callers always get a
      // dictionary object, even an empty one.
      faceMapOut = faceMap;
      return ret;
    }

    /// <summary>
    /// Warps a design body to an arbitrary mesh where the undeformed is also given.
    /// </summary>
    /// <param name="originalCAD">The original CAD body</param>
    /// <param name="originalMesh">The problem is that the body model doesn't necessarily correlate to the undefomed mesh because it's sometimes simplified</param>
    /// <param name="deformedMesh">The deformed body</param>
    /// <param name="faceMapOut">The face mapping structure</param>
    /// <param name="negateDeformation"></param>
    /// <param name="fitTol"></param>
    /// <returns>The warped body</returns>
    public IList<IDesignBody> WarpBodyByMeshNew(IDesignBody originalCAD, IDesignMesh originalMesh, IDesignMesh deformedMesh, out IDictionary<Face, Face> faceMapOut, bool negateDeformation = false, double fitTol = -1)
    {
      // Same flow as the two-mesh overload above, but the undeformed mesh and the deformed mesh
      // are passed separately. This lets the body be warped even when it does not match the
      // undeformed mesh exactly.
      var ret = new List<IDesignBody>();
      var faceMap = new Dictionary<Face, Face>();
      OblaLio.SessionCore.ScriptHelper.ExecuteAllOnMainThread(() =>
      {
        var nomBody = DesignBodyGeneral.Unwrap("designBody", originalCAD);
        var nomMesh = DesignMeshGeneral.Unwrap("designMesh", originalMesh);
        var defMesh = DesignMeshGeneral.Unwrap("designMesh", deformedMesh);
        // The helper receives the nominal body, the undeformed reference mesh and the deformed
        // target mesh, and reports face correspondences through trackerOut.
        var tbody = OblaLio.Commands.MeshBodyHelper.WarpBodyNew(nomBody, nomMesh, defMesh, negateDeformation, fitTol, out var trackerOut);

        for (var j = 0; j < tbody.Count; j++)
        {
          ret.Add(DesignBodyGeneral.Wrap(tbody[j]));
        }

        foreach (var entry in trackerOut)
        {
          // Keys are faces before warping and values are faces after, as reported by the helper;
          // duplicate wrapped keys keep the last value.
          faceMap[Face.Wrap(entry.Key)] = Face.Wrap(entry.Value);
        }
      });
      faceMapOut = faceMap;
      return ret;
    }

    /// <summary>
    /// Returns the body's PName attribute and falls back to EName when PName is null or empty.
    /// Example: PName "" and EName "Plate" gives "Plate".
    /// </summary>
    public string GetPName(Topology body)
    {
      // The topology is cast to IHasAttributes with as, so the attribute lookup depends on the
      // internal object implementing that interface.
      var strTmpPName = (Topology.Unwrap("body", body) as IHasAttributes).GetAttribute(AttributeType.PName);

      if (!string.IsNullOrEmpty(strTmpPName))
      {
        return strTmpPName;
      }

      return (Topology.Unwrap("body", body) as IHasAttributes).GetAttribute(AttributeType.EName);
    }

    public bool IsBodyContained(DesignBody desBodyA, DesignBody desBodyB)
    {
      // Collision is computed for A against B from the shapes' collision data. A result of
      // SubsetOf or Equal counts as contained, and any other collision type gives false.
      var res = GetCollision(desBodyA.Shape, desBodyB.Shape);
      return ((res == CollisionType.SubsetOf) || (res == CollisionType.Equal));
    }

    public bool IsBodyContained(IDesignBody desBodyA, IDesignBody desBodyB)
    {
      // Interface overload of the same test; GetCollision throws NotSupportedException when either
      // shape lacks collision data.
      var res = GetCollision(desBodyA.Shape, desBodyB.Shape);
      return ((res == CollisionType.SubsetOf) || (res == CollisionType.Equal));
    }

    public int GetBodyID(Api.V251.Modeler.Body body)
    {
      // The ID is the integer value of the internal body's key, so it identifies the body only as
      // long as that key stays the same.
      return Body.Unwrap("body", body).Key.Value;
    }

    public void SetDefaultTab(string commandName)
    {
      // Stores the given command name as the application context's default tab name.
      OblaLio.SessionCore.SessionCore.ApplicationContext.DefaultTabName = commandName;
    }

    public void SetSystemName(string systemName)
    {
      // Sets the system name on whichever interaction window is active at call time.
      OblaLio.UserInterface.InteractionWindow.ActiveWindow.MelmedexSystemName = systemName;
    }

    public void SetMeshForBody(DesignBody desBody, IList<Api.V251.Geometry.Point> vertices, IList<int> polygons, IList<int> edges)
    {
      // Unwrapping desBody checks the argument; the internal body itself is not used in the mesh
      // built below.
      DesignBody.Unwrap("desBody", desBody);
      // The array is sized from vertices.Count and filled in enumeration order, so after the loop
      // j equals the vertex count.
      var points = new OblaLio.Geometry.Point3D[vertices.Count];
      var j = 0;
      foreach (var point3D in Api.V251.Geometry.Point.Unwrap("vertices", vertices))
      {
        points[j++] = point3D;
      }
      // Builds the mesh proxy from the copied points and array copies of the polygon and edge
      // index lists, with null as the last argument.
      var mesh = new MelmedexMeshProxy(points, CollectionHelper.ToArray(polygons), CollectionHelper.ToArray(edges), null);
    }

    public bool SetMeshingSuppressAttribute(DesignEdge desEdge)
    {
      var edge = DesignEdge.Unwrap("desEdge", desEdge);
      // A fresh attribute is created with only IsSuppressed set, and SetAttribute's result is
      // returned as the success flag.
      IMeshingEdgeAttribute attr = new MeshingEdgeAttribute();
      attr.IsSuppressed = true;

      return MeshingAttributeHelper.SetAttribute(edge, attr);
    }

    public bool GetMeshingSuppressAttribute(DesignEdge desEdge)
    {
      var ret = false;
      IMeshingAttribute attr;
      // Returns false when the edge carries no meshing attribute. Otherwise it reads IsSuppressed
      // through a cast to IMeshingEdgeAttribute.
      if (MeshingAttributeHelper.GetAttribute(DesignEdge.Unwrap("desEdge", desEdge), out attr))
      {
        ret = (attr as IMeshingEdgeAttribute).IsSuppressed;
      }

      return ret;
    }

    /// <summary>
    /// Suppresses meshing at an edge end point. The curve point must belong to a DesignEdge;
    /// otherwise the method returns false without touching anything.
    /// </summary>
    public bool SetMeshingSuppressAttribute(CurvePoint vertexPoint)
    {
      var ret = false;
      var edgePoint = CurvePoint.Unwrap("vertexPoint", vertexPoint);
      IBoundedGeometric foundEntity = null;

      if (vertexPoint.Parent is DesignEdge)
      {
        var parent = vertexPoint.Parent as DesignEdge;
        // The edge's end points are looked up on the internal edge so the vertex found below can
        // carry the attribute itself.
        var endPoints = DesignEdge.Unwrap("edgeparent", parent).GetEndPoints();
        if (endPoints.Count > 0)
        {
          // Index 0 is tested first and index 1 only if it did not match, both within
          // LinearResolution. On an edge whose two ends coincide, the first end point wins.
          if (endPoints.GetMemberByIndex(0).Point.IsInVicinity(edgePoint.Point, Api.V251.Geometry.Accuracy.LinearResolution))
          {
            foundEntity = endPoints.GetMemberByIndex(0);
          }
        }
        if ((foundEntity == null) && (endPoints.Count > 1))
        {
          if (endPoints.GetMemberByIndex(1).Point.IsInVicinity(edgePoint.Point, Api.V251.Geometry.Accuracy.LinearResolution))
          {
            foundEntity = endPoints.GetMemberByIndex(1);
          }
        }
      }
      else
      {
        return ret;
      }

      // If neither end point lies within tolerance of the curve point, foundEntity stays null and
      // false is returned.
      if (foundEntity != null)
      {
        ret = MeshingAttributeHelper.SetSuppressAttribute(foundEntity);
      }

      return ret;
    }

    /// <summary>
    /// Reads the start-point or end-point suppression flag from the parent edge's attribute,
    /// depending on which vertex the curve point lies at.
    /// </summary>
    public bool GetMeshingSuppressAttribute(CurvePoint vertexPoint)
    {
      var edgePoint = CurvePoint.Unwrap("vertexPoint", vertexPoint);
      // The parent is resolved from the internal curve point; any parent other than an internal
      // design edge gives false.
      var parent = DocObjectHelper.GetInternalParent(edgePoint);
      if (parent is OblaLio.IDesignEdge)
      {
        var desEdge = parent as OblaLio.IDesignEdge;

        IMeshingAttribute attr;
        if (MeshingAttributeHelper.GetAttribute(desEdge, out attr))
        {
          // The start vertex is checked before the end vertex, so on a closed edge where both
          // coincide the start flag is reported.
          if (desEdge.ModelerEdge.StartVertexPoint.IsInVicinity(edgePoint.Point, Api.V251.Geometry.Accuracy.LinearResolution))
          {
            return (attr as IMeshingEdgeAttribute).IsStartPointSuppressed;
          }
          else if (desEdge.ModelerEdge.EndVertexPoint.IsInVicinity(edgePoint.Point, Api.V251.Geometry.Accuracy.LinearResolution))
          {
            return (attr as IMeshingEdgeAttribute).IsEndPointSuppressed;
          }
        }
      }

      // Also reached when the edge has no attribute or the point is near neither vertex.
      return false;
    }

    /// <summary>
    /// Collects the wrapped objects that the helper reports as carrying meshing suppression
    /// attributes under the given parent, passing b through unchanged.
    /// </summary>
    public IList<IDocObject> GetMeshingSuppressAttributedEntities(DocObject parentObjectMaster, bool b)
    {
      // A Set is used so entities that wrap to the same object appear once in the returned list.
      var entities = new Set<IDocObject>();

      var parentObject = DocObject.Unwrap("parent", parentObjectMaster);

      // Only IBoundedGeometric parents are searched; for any other parent, or when the helper
      // returns false, an empty list is returned.
      if ((parentObject is IBoundedGeometric) && MeshingAttributeHelper.GetSuppressedMeshingAttributedEntities(parentObject, b, out var attributedEntities))
      {
        foreach (var de in attributedEntities)
        {
          entities.Add(DocObject.Wrap(de));
        }
      }

      return entities.ToList();
    }

    /// <summary>
    /// Clears suppression attributes for the given object, dispatching on its wrapper type. Bodies,
    /// faces and edges always return true whatever the nested calls report; curve points return
    /// their own result; any other type returns false.
    /// </summary>
    public bool UnSetMeshingSuppressAttribute(DocObject parentObject, bool allchildren)
    {
      if (parentObject is DesignBody)
      {
        // For a body, the body-level attribute is removed only when allchildren is true; with
        // false nothing is changed, yet true is still returned.
        if (allchildren)
        {
          UnSetMeshingSuppressAttribute(parentObject as DesignBody);
        }
        return true;
      }
      else if (parentObject is DesignFace)
      {
        if (allchildren)
        {
          // A face has no attribute of its own here, so only its edges are cleared, each
          // recursively with allchildren kept.
          foreach (var edge in (parentObject as DesignFace).Edges)
          {
            UnSetMeshingSuppressAttribute(edge, allchildren);
          }
        }
        return true;
      }
      else if (parentObject is DesignEdge)
      {
        var dedge = parentObject as DesignEdge;
        // The edge's own attribute is always removed; its curve points are visited only when
        // allchildren is true.
        UnSetMeshingSuppressAttribute(dedge);
        if (allchildren)
        {
          foreach (var point in dedge.GetChildren<CurvePoint>())
          {
            UnSetMeshingSuppressAttribute(point, allchildren);
          }
        }
        return true;
      }
      else if (parentObject is CurvePoint)
      {
        return UnSetMeshingSuppressAttribute(parentObject as CurvePoint);
      }

      return false;
    }

    public bool UnSetMeshingSuppressAttribute(DesignBody body)
    {
      // Removes the body's meshing attribute and returns the helper's result.
      return MeshingAttributeHelper.RemoveAttribute(DesignBody.Unwrap("body", body));
    }

    public bool UnSetMeshingSuppressAttribute(DesignEdge desEdge)
    {
      // Removes the whole edge attribute, including any start-point and end-point flags stored in
      // it.
      return MeshingAttributeHelper.RemoveAttribute(DesignEdge.Unwrap("desEdge", desEdge));
    }

    /// <summary>
    /// Clears the suppression flag for the end point the curve point lies at. The attribute is
    /// dropped only when no flag remains, and is otherwise written back.
    /// </summary>
    public bool UnSetMeshingSuppressAttribute(CurvePoint vertexPoint)
    {
      var edgePoint = CurvePoint.Unwrap("vertexPoint", vertexPoint);
      var parent = DocObjectHelper.GetInternalParent(edgePoint);
      if (parent is OblaLio.IDesignEdge)
      {
        // The parent edge is taken from the internal edge point, and the attribute is read from
        // that edge.
        var point = edgePoint as IEdgePoint;
        var desEdge = point.Parent;
        IMeshingAttribute attr;
        if (MeshingAttributeHelper.GetAttribute(desEdge, out attr))
        {
          var meshAttr = attr as IMeshingEdgeAttribute;
          // Both ends are tested independently. On a closed edge whose ends coincide, both flags
          // are cleared in one call.
          if (desEdge.ModelerEdge.StartVertexPoint.IsInVicinity(edgePoint.Point, Api.V251.Geometry.Accuracy.LinearResolution))
          {
            meshAttr.IsStartPointSuppressed = false;
          }
          if (desEdge.ModelerEdge.EndVertexPoint.IsInVicinity(edgePoint.Point, Api.V251.Geometry.Accuracy.LinearResolution))
          {
            meshAttr.IsEndPointSuppressed = false;
          }

          // Example: IsSuppressed false, start true, end false, with the point at the start. The
          // start flag is cleared, all three are false, and the attribute is removed.
          if (!meshAttr.IsSuppressed && !meshAttr.IsStartPointSuppressed && !meshAttr.IsEndPointSuppressed)
          {
            return MeshingAttributeHelper.RemoveAttribute(point);
          }
          else
          {
            // At least one flag is still set, so the modified attribute object is stored again.
            return MeshingAttributeHelper.SetAttribute(point, attr);
          }
        }
      }

      return false;
    }


    /// <summary>
    /// Unwraps the design body and the matrix and passes the body's internal modeler body to the
    /// modeler's repair routine with the cutoff tolerance.
    /// </summary>
    public void RepairBodyVerticesInXYPlane(DesignBody desBody, Api.V251.Geometry.Matrix transform, double cutoffTol)
    {
      var nomBody = DesignBody.Unwrap("desBody", desBody);

      var mat = Api.V251.Geometry.Matrix.Unwrap("transform", transform);
      DefaultModeler.Modeler.RepairBodyVerticesInXYPlane(nomBody.Form.Body, mat, cutoffTol);
    }

    public bool IsBodyLightweight(IDesignBody body)
    {
      // An unwrap that yields null is turned into ArgumentException before the lightweight flag is
      // read.
      var nomBody = DesignBodyGeneral.Unwrap("body", body);
      if (nomBody == null)
      {
        throw new ArgumentException("body was null");
      }

      return nomBody.IsLightweight;
    }

    /// <summary>
    /// Kept for API compatibility; both obsolete labeling methods do nothing and always return
    /// false.
    /// </summary>
    [Obsolete]
    public bool LabelLightweightFaces(IDesignBody body)
    {
      return false;
    }

    [Obsolete]
    public bool LabelLightweightEdges(IDesignFace face)
    {
      return false;
    }

    /// <summary>
    /// Converts a non-lightweight body into a hybrid body inside a named command and returns
    /// ExecuteCommand's success value. Null or already lightweight bodies are rejected with
    /// ArgumentException before any command starts.
    /// </summary>
    public bool ConvertToHybrid(IDesignBody body)
    {
      var nomBody = DesignBodyGeneral.Unwrap("body", body);
      if (nomBody == null)
      {
        throw new ArgumentException("body was null");
      }

      if (nomBody.IsLightweight)
      {
        throw new ArgumentException("body was already lightweight");
      }

      return OblaLio.UserInterface.Session.Current.ExecuteCommand("Toggle to Hybrid", () =>
      {
        // The replacement tracker is created for the nominal body and disposed when the using
        // block ends, after CreateHybridBody has recorded its changes into it.
        using (var mod = new BodyReplacementModificationAndCreationTracker(nomBody))
        {
          ((MixedModeler)DefaultModeler.Modeler).LightweightModeler.CreateHybridBody(nomBody.Form.Body, mod);
        }
      });
    }

    /// <summary>
    /// Validates every body like ConvertToHybrid, then runs one boolean over all of them inside a
    /// single command. Each body is keyed by its internal solid body with the caller's bool value.
    /// </summary>
    public bool HybridMultiBodyBoolean(Dictionary<IDesignBody, bool> bodies, Api.V251.Geometry.Point seedPoint)
    {
      var innerBodies = new Dictionary<ISolidBody, bool>();

      INominalBody first = null;

      foreach (var item in bodies)
      {
        var nomBody = DesignBodyGeneral.Unwrap("body", item.Key);
        if (nomBody == null)
        {
          throw new ArgumentException("body was null");
        }

        if (nomBody.IsLightweight)
        {
          throw new ArgumentException("body was already lightweight");
        }

        // The first body in dictionary enumeration order becomes the tracker's subject for the
        // whole operation.
        if (first == null)
        {
          first = nomBody;
        }

        // Add throws ArgumentException when two design bodies share the same internal solid body.
        innerBodies.Add(nomBody.Form.Body, item.Value);
      }

      return OblaLio.UserInterface.Session.Current.ExecuteCommand("Toggle to Hybrid", () =>
      {
        using (var mod = new BodyModificationAndCreationTracker(first))
        {
          // The seed point is unwrapped inside the command delegate, immediately before the
          // boolean runs.
          var point = seedPoint.Unwrap("seedPoint");
          // The modeler call runs inside a TrackerBlock on the modification tracker, so the
          // changes it makes go through that tracker.
          using (new TrackerBlock(mod))
          {
            ((MixedModeler)DefaultModeler.Modeler).LightweightModeler.HybridMultiBodyBoolean(innerBodies, point, mod);
          }
        }
      });
    }

    /// <summary>
    /// Converts a lightweight body back to a heavyweight one with a ToggleStrideCommand on the
    /// active window. Non-lightweight or null bodies throw ArgumentException.
    /// </summary>
    public bool ToggleHeavyweight(IDesignBody body)
    {
      var nomBody = DesignBodyGeneral.Unwrap("body", body);
      if (nomBody == null)
      {
        throw new ArgumentException("body was null");
      }

      if (!nomBody.IsLightweight)
      {
        throw new ArgumentException("body was not lightweight");
      }

      var command = new ToggleStrideCommand(OblaLio.UserInterface.InteractionWindow.ActiveWindow, new List<INominalBody> { nomBody });
      return OblaLio.UserInterface.Session.Current.ExecuteCommand(command);
    }

    public ICollection<Api.V251.Modeler.Body> ToggleHeavyweight(Api.V251.Modeler.Body body)
    {
      // Works on a modeler body directly and without a command. Only a body whose subject is an
      // IStrideBody is converted, and the body, face and edge maps from the conversion are
      // discarded.
      if (body.Subject is IStrideBody strideBody)
      {
        var selection = new List<ISolidBody>();
        selection.Add(strideBody);
        var ret = StrideTranslator.ConvertFromFullStride(selection, out var bodyMap, out var faceMap, out var edgeMap);
        return Body.Wrap(ret);
      }
      else
      {
        throw new ArgumentException("body was not lightweight");
      }
    }

    public bool TryUpgradeLegacyGroup(IGroup group)
    {
      // The cast to Group throws InvalidCastException for other IGroup implementations. An
      // unwrapped group that is not an INamedSelection, including null, raises ArgumentException.
      if (Group.Unwrap("group", (Group)group) is INamedSelection nominalGroup)
      {
        return ApplicationManager.Application.TryUpgradeNamedSelection(nominalGroup);
      }
      else
      {
        throw new ArgumentException("group was null");
      }
    }

    public bool IsScriptRunning()
    {
      // Reports the script helper's running flag; RecordScript below uses the same flag to skip
      // recording.
      return OblaLio.SessionCore.ScriptHelper.IsScriptRunning;
    }

    public void CloseAllScriptWindows()
    {
      ApplicationHelper.Instance.IMainForm.CloseAllScriptWindows();
    }

    /// <summary>
    /// Returns the id that must be handed to EndReplace, together with the items, to finish the
    /// replacement started here.
    /// </summary>
    public Guid StartReplace(IList<IDocObject> items)
    {
      return (OblaLio.UserInterface.Session.Current.ScriptingContext.StartReplace(DocObjectGeneral.Unwrap("items", items)));
    }

    public void EndReplace(Guid id, IList<IDocObject> items)
    {
      OblaLio.UserInterface.Session.Current.ScriptingContext.EndReplace(id, DocObjectGeneral.Unwrap("items", items));
    }

    public void EnableFileDragDropPresSelection(string filter)
    {
      // The null-conditional makes this a no-op when no application context exists.
      OblaLio.SessionCore.SessionCore.ApplicationContext?.SetDragDropFilePreSelection(filter);
    }

    public bool TryGetInvariantCommandName(string commandName, out string invariantCommandName)
    {
      // Returns the helper's result; invariantCommandName is whatever TryGetInvariantString
      // writes.
      return ApplicationManager.Application.TryGetInvariantString(commandName, out invariantCommandName);
    }

    /// <summary>
    /// Both spaces must expose collision data; any other combination throws NotSupportedException
    /// and no collision type is returned.
    /// </summary>
    private static OblaLio.Modeler.CollisionType GetCollision(OblaLio.Api.V251.Geometry.ITrimmedSpace spaceA, OblaLio.Api.V251.Geometry.ITrimmedSpace spaceB)
    {
      var hasDataA = spaceA as IHasCollisionData;
      var hasDataB = spaceB as IHasCollisionData;
      if ((hasDataA != null) && (hasDataB != null))
      {
        return GetCollision(hasDataA.TransformedData, hasDataB.TransformedData);
      }

      throw new NotSupportedException("GetCollision is not supported for this combination of objects.");
    }

    private static CollisionType GetCollision(TransformedData<ISolidBody> spaceA, TransformedData<ISolidBody> spaceB)
    {
      // When == reports the two transformed data objects as equal, the result is Equal without a
      // modeler query.
      if (spaceA == spaceB)
      {
        return CollisionType.Equal;
      }
      // Otherwise the query runs on A's data against B's data, with each side's transform applied.
      return ((IBodyWithFacesInternal)spaceA.Data).GetCollisionType(spaceB.Data, spaceA.Transform, spaceB.Transform);
    }

    /// <summary>
    /// Returns whichever of the primary and alternate default unit sets is metric, read on any
    /// thread.
    /// </summary>
    public MetricUnits GetNewDocumentMetricUnits()
    {
      return RemoteObject.Result(RemoteObject.Access.Read, RemoteObject.UseThread.Any, () =>
      {
        var theDefaultUnits = UserSettings.Default.DefaultUnits;
        // When the primary defaults are imperial, the alternate set is taken as the metric one.
        if (theDefaultUnits.IsMetric == false)
          theDefaultUnits = UserSettings.Default.DefaultAlternateUnits;

        return new MetricUnits(theDefaultUnits.LengthProperties.Type, theDefaultUnits.MassType.Value, theDefaultUnits.AngularUnits.Value);
      });
    }

    /// <summary>
    /// Both default sets are copied, the metric one is edited, and both copies go to the units
    /// command so the edits become the new defaults.
    /// </summary>
    public void SetNewDocumentMetricUnits(Units sourceUnits, MetricUnits metricUnits)
    {
      Argument.ObjectIsNotNull("sourceUnits", sourceUnits);
      Argument.ObjectIsNotNull("metricUnits", metricUnits);

      RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Main, () =>
      {
        var source = Units.Unwrap("sourceUnits", sourceUnits);

        var defaultUnits = UserSettings.Default.DefaultUnits.CreateLocalCopy();
        var defaultAlternateUnits = UserSettings.Default.DefaultAlternateUnits.CreateLocalCopy();

        // Picks the metric set: the primary one when it is metric, otherwise the alternate one.
        if (defaultUnits.IsMetric)
        {
          defaultUnits.LengthProperties.Type = metricUnits.LengthType;
          // The symbol is recomputed from the new length type so it matches the type set on the
          // line above.
          defaultUnits.LengthProperties.Symbol = Numeric.LengthProperties.GetSymbol(metricUnits.LengthType);
          defaultUnits.MassType = (Numeric.MassType)metricUnits.MassType;
          defaultUnits.AngularUnits = (Numeric.AngularUnits)metricUnits.AngularUnits;
          // Only Degrees maps to the degree factor; every other AngleUnit value becomes radians.
          defaultUnits.AngleFactor = (metricUnits.Angle == AngleUnit.Degrees) ? Numeric.AngleFactor.Degrees : Numeric.AngleFactor.Radians;
        }
        else
        {
          defaultAlternateUnits.LengthProperties.Type = metricUnits.LengthType;
          defaultAlternateUnits.LengthProperties.Symbol = Numeric.LengthProperties.GetSymbol(metricUnits.LengthType);
          defaultAlternateUnits.MassType = (Numeric.MassType)metricUnits.MassType;
          defaultAlternateUnits.AngularUnits = (Numeric.AngularUnits)metricUnits.AngularUnits;
          defaultAlternateUnits.AngleFactor = (metricUnits.Angle == AngleUnit.Degrees) ? Numeric.AngleFactor.Degrees : Numeric.AngleFactor.Radians;
        }

        // The command receives the source units, the primary and alternate copies, and true; the
        // same call ends all three setters.
        OblaLio.Commands.UserSetUnitsCommand.Execute(source, defaultUnits, defaultAlternateUnits, true);
      });
    }

    /// <summary>
    /// Mirrors the metric getter: returns the non-metric set, taking the alternate one when the
    /// primary is metric.
    /// </summary>
    public ImperialUnits GetNewDocumentImperialUnits()
    {
      return RemoteObject.Result(RemoteObject.Access.Read, RemoteObject.UseThread.Any, () =>
      {
        var theDefaultUnits = UserSettings.Default.DefaultUnits;
        if (theDefaultUnits.IsMetric)
          theDefaultUnits = UserSettings.Default.DefaultAlternateUnits;

        return new ImperialUnits(theDefaultUnits.LengthProperties.Type, theDefaultUnits.MassType.Value, theDefaultUnits.AngularUnits.Value);
      });
    }

    /// <summary>
    /// Edits the imperial set, which is the alternate when the primary is metric and the primary
    /// otherwise, then applies both copies through the units command.
    /// </summary>
    public void SetNewDocumentImperialUnits(Units sourceUnits, ImperialUnits imperialUnits)
    {
      Argument.ObjectIsNotNull("sourceUnits", sourceUnits);
      Argument.ObjectIsNotNull("metricUnits", imperialUnits);

      RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Main, () =>
      {
        var source = Units.Unwrap("sourceUnits", sourceUnits);

        var defaultUnits = UserSettings.Default.DefaultUnits.CreateLocalCopy();
        var defaultAlternateUnits = UserSettings.Default.DefaultAlternateUnits.CreateLocalCopy();

        if (defaultUnits.IsMetric)
        {
          defaultAlternateUnits.LengthProperties.Type = imperialUnits.LengthType;
          defaultAlternateUnits.LengthProperties.Symbol = Numeric.LengthProperties.GetSymbol(imperialUnits.LengthType);
          defaultAlternateUnits.MassType = (Numeric.MassType)imperialUnits.MassType;
          defaultAlternateUnits.AngularUnits = (Numeric.AngularUnits)imperialUnits.AngularUnits;
          defaultAlternateUnits.AngleFactor = (imperialUnits.Angle == AngleUnit.Degrees) ? Numeric.AngleFactor.Degrees : Numeric.AngleFactor.Radians;
        }
        else
        {
          defaultUnits.LengthProperties.Type = imperialUnits.LengthType;
          defaultUnits.LengthProperties.Symbol = Numeric.LengthProperties.GetSymbol(imperialUnits.LengthType);
          defaultUnits.MassType = (Numeric.MassType)imperialUnits.MassType;
          defaultUnits.AngularUnits = (Numeric.AngularUnits)imperialUnits.AngularUnits;
          defaultUnits.AngleFactor = (imperialUnits.Angle == AngleUnit.Degrees) ? Numeric.AngleFactor.Degrees : Numeric.AngleFactor.Radians;
        }

        OblaLio.Commands.UserSetUnitsCommand.Execute(source, defaultUnits, defaultAlternateUnits, true);
      });
    }

    /// <summary>
    /// Metric exactly when the primary default units are metric; Imperial otherwise.
    /// </summary>
    public UnitsSystemType GetNewDocumentUnitsSystem()
    {
      return RemoteObject.Result(RemoteObject.Access.Read, RemoteObject.UseThread.Any, () =>
      {
        return (UserSettings.Default.DefaultUnits.IsMetric) ? UnitsSystemType.Metric : UnitsSystemType.Imperial;
      });
    }

    /// <summary>
    /// Changes the new-document system by swapping the roles of the primary and alternate unit
    /// sets. No command runs when the requested system is already current.
    /// </summary>
    public void SetNewDocumentUnitsSystem(Units sourceUnits, UnitsSystemType unitsSystem)
    {
      Argument.ObjectIsNotNull("sourceUnits", sourceUnits);
      var curSystem = GetNewDocumentUnitsSystem();

      if (unitsSystem == curSystem)
        return;

      RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Main, () =>
      {
        var source = Units.Unwrap("sourceUnits", sourceUnits);

        var defaultUnits = UserSettings.Default.DefaultUnits.CreateLocalCopy();
        var defaultAlternateUnits = UserSettings.Default.DefaultAlternateUnits.CreateLocalCopy();
        // The swap is done by passing the alternate copy as primary and the primary copy as
        // alternate. Example: primary metric and alternate imperial with Imperial requested makes
        // the imperial set primary.
        OblaLio.Commands.UserSetUnitsCommand.Execute(source, defaultAlternateUnits, defaultUnits, true);
      });
    }

    public bool DoesFileRequiresPartManagerImportDueToSpecialChars(string path)
    {
      // Runs on the main thread under write access and returns the file-name check's result for
      // the given path.
      return RemoteObject.Result(RemoteObject.Access.Write, RemoteObject.UseThread.Main, () =>
      {
        return FileName.DoesFileRequiresPartManagerImport(path);
      });
    }

    public TotalUpdateState GetTotalUpdateState(IDocObject docObject)
    {
      var doc = DocObjectGeneral.Unwrap("docObject", docObject);
      // Wraps the internal object's update state in a new TotalUpdateState for each call.
      return new TotalUpdateState(doc.UpdateState);
    }

    public RenderQuality RenderQuality
    {
      get
      {
        // Built from the current user settings on each read, so later settings changes show up on
        // the next read.
        return new RenderQuality(OblaLio.Properties.UserSettings.Default);
      }
    }

    public RenderQuality GetRenderQuality(DesignBody desBody)
    {
      // The display must exist for the internal body; otherwise InvalidOperationException is
      // thrown.
      var display = OblaLio.UserInterface.GraphicsSceneContext.GetBodyDisplay(DesignBody.Unwrap("desBody", desBody));
      if (display == null)
      {
        throw new InvalidOperationException("Unable to get faceting information for body");
      }
      var quality = display.TessellationQuality;
      var customTessQuality = display.CustomTessQuality;
      // Combines the display's tessellation quality with its custom tessellation quality.
      return new RenderQuality(quality, customTessQuality);
    }

    /// <summary>
    /// Rebuilds the body's faceting at the requested quality. For custom quality, the global custom
    /// tolerances are swapped in only for the rebuild.
    /// </summary>
    public void SetRenderQuality(DesignBody desBody, RenderQuality renderQuality)
    {
      var display = OblaLio.UserInterface.GraphicsSceneContext.GetBodyDisplay(DesignBody.Unwrap("desBody", desBody));
      if (display == null)
      {
        throw new InvalidOperationException("Unable to get faceting information for body");
      }
      // The old values start at zero and are only replaced and restored when the quality is
      // custom.
      var oldSurfaceDeviation = 0.0;
      var oldNormalDeviation = 0.0;
      var oldMaxEdgeLength = 0.0;
      if (renderQuality.IsCustom)
      {
        oldSurfaceDeviation = TessellationInfo.CustomSurfaceDeviation;
        oldNormalDeviation = TessellationInfo.CustomNormalDeviation;
        oldMaxEdgeLength = TessellationInfo.CustomMaxEdgeLength;
        // Each custom tolerance is read with .Value, so a custom quality must have all three set
        // or InvalidOperationException is thrown.
        TessellationInfo.CustomSurfaceDeviation = renderQuality.CustomSurfaceTolerance.Value;
        TessellationInfo.CustomNormalDeviation = renderQuality.CustomNormalTolerance.Value;
        TessellationInfo.CustomMaxEdgeLength = renderQuality.CustomMaxEdgeLength.Value;
      }
      // Faceting is rebuilt with the quality enum, 0.0 and null; for custom quality, the rebuild
      // reads the global values set just above.
      display.BuildBodyFaceting(true, renderQuality.Quality, 0.0, null);
      if (renderQuality.IsCustom)
      {
        // The previous global values are put back after the rebuild.
        TessellationInfo.CustomSurfaceDeviation = oldSurfaceDeviation;
        TessellationInfo.CustomNormalDeviation = oldNormalDeviation;
        TessellationInfo.CustomMaxEdgeLength = oldMaxEdgeLength;
      }
    }

    public void StartScriptRecord(bool withMetaData)
    {
      // Recording and the metadata flag are set on the active environment, so an environment must
      // exist when this is called.
      OblaLio.UserInterface.Session.Current.ScriptingContext.ActiveEnvironment.RecordEnabled = true;
      OblaLio.UserInterface.Session.Current.ScriptingContext.ActiveEnvironment.CanUseMetaData = withMetaData;
    }

    public void EndScriptRecord()
    {
      OblaLio.UserInterface.Session.Current.ScriptingContext.ActiveEnvironment.RecordEnabled = false;
      // Recording is switched off and the metadata flag is set back to true, whatever
      // StartScriptRecord set.
      OblaLio.UserInterface.Session.Current.ScriptingContext.ActiveEnvironment.CanUseMetaData = true; // Previous default
    }

    /// <summary>
    /// Passes the part, file and id table to the script file manager's associative import and wraps
    /// the resulting part. The table is passed by ref, so the caller sees any table the import
    /// writes back.
    /// </summary>
    public IPart AssociativeImport(IPart part, string fileName, bool ignoreUnmodified, ref byte[] table, IList<IDocObject> forceId, out IList<IDocObject> heuristicResolve)
    {
      IList<OblaLio.IEvaluation> heur;
      var iPart = PartGeneral.Wrap(OblaLio.UserInterface.Session.Current.ScriptingContext
        .ScriptFileManager.AssociativeImport(part.Unwrap("part"), fileName, ref table,
          forceId == null ? null : forceId.Unwrap("ids"), out heur, ignoreUnmodified));
      // heuristicResolve is never null; it is empty when the import reports no heuristic matches.
      heuristicResolve = (heur != null ? heur.Wrap() : new List<IDocObject>());
      return (iPart);
    }

    /// <summary>
    /// Same as the overload above with ignoreUnmodified fixed to false.
    /// </summary>
    public IPart AssociativeImport(IPart part, string fileName, ref byte[] table, IList<IDocObject> forceId, out IList<IDocObject> heuristicResolve)
    {
      IList<OblaLio.IEvaluation> heur;
      var iPart = PartGeneral.Wrap(OblaLio.UserInterface.Session.Current.ScriptingContext
        .ScriptFileManager.AssociativeImport(part.Unwrap("part"), fileName, ref table,
          forceId == null ? null : forceId.Unwrap("ids"), out heur, false));
      heuristicResolve = (heur != null ? heur.Wrap() : new List<IDocObject>());
      return (iPart);
    }

    public void RecordScript(string script, string comment)
    {
      // Short-circuit order matters: ActiveEnvironment is read only after HasEnvironment is true.
      // Calls made while a script is running are not recorded.
      if (!OblaLio.UserInterface.Session.Current.ScriptingContext.HasEnvironment
        || !OblaLio.UserInterface.Session.Current.ScriptingContext.ActiveEnvironment.RecordEnabled
        || OblaLio.SessionCore.ScriptHelper.IsScriptRunning)
      {
        return;
      }

      // The recorded entry carries the script text and uses the comment as its name.
      var scripter = new OblaLio.UserInterface.ManualScripter { Script = script, Name = comment };
      OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptRecordManager.Add(scripter);
    }

    // Event with "ScriptFileOpened" tag. Triggered after a script finishes opening a document file.
    public void Add_ScriptFileOpened(EventHandlerShim<SubjectEventArgs<Document>> handler)
    {
      // Shim registration goes through the shared lazily created forwarder, so every caller adds
      // to the same instance.
      ScriptDocOpened.AddShim(handler);
    }

    public void Remove_ScriptFileOpened(EventHandlerShim<SubjectEventArgs<Document>> handler)
    {
      ScriptDocOpened.RemoveShim(handler);
    }

    private static ScriptDocOpenedForwarder ScriptDocOpened
    {
      // Lazy creation on first read; later reads return the same forwarder object.
      get { return scriptDocOpenedForwarder ?? (scriptDocOpenedForwarder = new ScriptDocOpenedForwarder()); }
    }

    private class ScriptDocOpenedForwarder : EventForwarder<Document, EventHandlerArgs<SubjectEventArgs<Document>>>
    {
      protected override void AddHandler()
      {
        // AddHandler and RemoveHandler subscribe and unsubscribe HandleEvent on the scripting
        // context's ScriptOpenFile event.
        OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptOpenFile += HandleEvent;
      }

      protected override void RemoveHandler()
      {
        OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptOpenFile -= HandleEvent;
      }

      private void HandleEvent(object sender, OblaLio.SubjectEventArgs<OblaLio.IDocument> e)
      {
        // The opened internal document is wrapped and forwarded with typeof(Document) as the first
        // argument.
        Document doc = Document.Wrap(e.Subject);
        ForwardEvent(new EventHandlerArgs<SubjectEventArgs<Document>>(typeof(Document),
          new SubjectEventArgs<Document>(doc)));
      }
    }

    public void Add_SelectedGroupChanged(EventHandlerShim<SelectedGroupChangedEventArgs> handler)
    {
      SelectedGroupChanged.AddShim(handler);
    }

    public void Remove_SelectedGroupChanged(EventHandlerShim<SelectedGroupChangedEventArgs> handler)
    {
      SelectedGroupChanged.RemoveShim(handler);
    }

    private static SelectedGroupChangedForwarder SelectedGroupChanged
    {
      // Same lazy pattern as the other forwarders: created on first read and shared afterwards.
      get { return selectedGroupChangedForwarder ?? (selectedGroupChangedForwarder = new SelectedGroupChangedForwarder()); }
    }

    private class SelectedGroupChangedForwarder : EventForwarder<object, EventHandlerArgs<SelectedGroupChangedEventArgs>>
    {
      protected override void AddHandler()
      {
        // Subscribes to the application context's SelectedGroupChanged event.
        SessionCore.SessionCore.ApplicationContext.SelectedGroupChanged += HandleEvent;
      }

      protected override void RemoveHandler()
      {
        SessionCore.SessionCore.ApplicationContext.SelectedGroupChanged -= HandleEvent;
      }

      private void HandleEvent(object sender, ICollection<IEvaluation> selection)
      {
        // The whole selection is wrapped and only Group instances are kept. A selection with no
        // groups forwards an empty list.
        var groups = new List<Group>(DocObject.Wrap(selection).OfType<Group>());
        ForwardEvent(new EventHandlerArgs<SelectedGroupChangedEventArgs>("Melmedex",
          new SelectedGroupChangedEventArgs(groups)));
      }
    }

    public void Add_ScriptGenerated(EventHandlerShim<ScriptGeneratedEventArgs> handler)
    {
      ScriptGenerated.AddShim(handler);
    }

    public void Remove_ScriptGenerated(EventHandlerShim<ScriptGeneratedEventArgs> handler)
    {
      ScriptGenerated.RemoveShim(handler);
    }

    private static ScriptGeneratedForwarder ScriptGenerated
    {
      // Created once and reused by every Add_ and Remove_ call for ScriptGenerated.
      get { return scriptGeneratedForwarder ?? (scriptGeneratedForwarder = new ScriptGeneratedForwarder()); }
    }

    private class ScriptGeneratedForwarder : EventForwarder<object, EventHandlerArgs<ScriptGeneratedEventArgs>>
    {
      protected override void AddHandler()
      {
        // Listens on the script record manager, the same manager RecordScript adds entries to.
        OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptRecordManager.ScriptGenerated += HandleEvent;
      }

      protected override void RemoveHandler()
      {
        OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptRecordManager.ScriptGenerated -= HandleEvent;
      }

      private void HandleEvent(object sender, string script)
      {
        // The generated script text is forwarded unchanged inside ScriptGeneratedEventArgs.
        ForwardEvent(new EventHandlerArgs<ScriptGeneratedEventArgs>("Melmedex", new ScriptGeneratedEventArgs(script)));
      }
    }

    public void Add_ObjectsDeleted(EventHandlerShim<SubjectEventArgs<ICollection<IDocObject>>> handler)
    {
      ObjectsDeleted.AddShim(handler);
    }

    public void Remove_ObjectsDeleted(EventHandlerShim<SubjectEventArgs<ICollection<IDocObject>>> handler)
    {
      ObjectsDeleted.RemoveShim(handler);
    }

    private static ObjectsDeletedForwarder ObjectsDeleted
    {
      // Created on first read; later reads return the same forwarder.
      get { return objectsDeletedForwarder ?? (objectsDeletedForwarder = new ObjectsDeletedForwarder()); }
    }

    private class ObjectsDeletedForwarder : EventForwarder<object, EventHandlerArgs<SubjectEventArgs<ICollection<IDocObject>>>>
    {
      protected override void AddHandler()
      {
        APIHelper.Deleted += ApiHelperOnDeleted;
      }

      /// <summary>
      /// Relays deletions as wrapped objects. Each object is wrapped on its own, so one that can no
      /// longer be wrapped is skipped while the rest are still forwarded.
      /// </summary>
      private void ApiHelperOnDeleted(object sender, SubjectEventArgs<ICollection<IEvaluation>> e)
      {
        try
        {
          var wrappedObjects = new List<IDocObject>();
          foreach (var evaluation in e.Subject)
          {
            try
            {
              wrappedObjects.Add(DocObjectGeneral.Wrap(evaluation));
            }
            catch
            {
              // We are in a delete state here, so might not always be able to wrap the object.
            }
          }

          // The outer catch also swallows any exception thrown while forwarding, including
          // exceptions from subscribed handlers.
          ForwardEvent(new EventHandlerArgs<SubjectEventArgs<ICollection<IDocObject>>>("Deleted",
            new SubjectEventArgs<ICollection<IDocObject>>(wrappedObjects)));
        }
        catch
        {
          // We are in a delete state here, so might not always be able to wrap.
        }
      }

      protected override void RemoveHandler()
      {
        APIHelper.Deleted -= ApiHelperOnDeleted;
      }
    }

    /// <summary>
    /// Registers a moniker replacement on the document. When both monikers are BasicMoniker, the
    /// object-id pair is also registered with the scripting context.
    /// </summary>
    public void AddReplacement<T>(Document document, Moniker<T> original, Moniker<T> replacement)
      where T : class, IDocObject
    {
      var doc = Document.Unwrap("doc", document);
      var orig = Moniker<T>.Unwrap("orig", original);
      var replacementMoniker = Moniker<T>.Unwrap("replacement", replacement);
      if ((orig is BasicMoniker basicOrig) && (replacementMoniker is BasicMoniker basicNew))
      {
        // Both ids are resolved through the same document, so both monikers are expected to belong
        // to it.
        var origId = doc.GetObjectId(basicOrig.Id);
        var newId = doc.GetObjectId(basicNew.Id);
        OblaLio.UserInterface.Session.Current.ScriptingContext.AddReplacement(origId, newId);
      }
      // Runs for every moniker kind, after the optional id-level registration.
      doc.AddReplacement(orig, replacementMoniker);
    }

    public Guid GetDocumentId(Document doc)
    {
      var document = Document.Unwrap("doc", doc);
      // Returns the document's Guid, the value GetDocument(Guid) searches for.
      return (document.Id);
    }

    public int GetDocumentRuntimeId(Document doc)
    {
      var document = Document.Unwrap("doc", doc);
      // RuntimeKey is unsigned and is cast to int, so keys above int.MaxValue come back negative.
      return ((int)document.RuntimeKey);
    }

    public Document GetDocument(Guid id)
    {
      // Returns the first open document whose Id matches, or null when none does.
      var document = DocManager.Instance.Documents.FirstOrDefault(d => d.Id == id);
      if (document != null)
      {
        return Document.Wrap(document);
      }
      return null;
    }

    public Document GetDocument(int runtimeId)
    {
      // The unchecked cast reverses the one in GetDocumentRuntimeId. Example: RuntimeKey
      // 4294967295 is reported as -1, and -1 maps back to 4294967295 here.
      var document = DocManager.Instance.Documents.FirstOrDefault(d => d.RuntimeKey == unchecked((uint)runtimeId));
      if (document != null)
      {
        return Document.Wrap(document);
      }
      return null;
    }

    public Body CreatePatchSheet(ICollection<Api.V251.Geometry.ITrimmedCurve> curves)
    {
      // Uses the API's linear resolution as the default tolerance.
      return CreatePatchSheet(curves, Api.V251.Geometry.Accuracy.LinearResolution);
    }

    public Body CreatePatchSheet(ICollection<Api.V251.Geometry.ITrimmedCurve> curves, double tol)
    {
      // Runs the patch-sheet command directly on the unwrapped curves; a false Outcome raises
      // Error.OperationFailed instead of returning null.
      var result = new OblaLio.Commands.UICreatePatchSheetCommand
        (curves.Unwrap("c"), tol).Execute();
      if (!result.Outcome)
      {
        throw Error.OperationFailed;
      }
      return Body.Wrap(result.NewBody);
    }

    public ICollection<Api.V251.Geometry.ITrimmedCurve> OffsetLoops(ICollection<Edge> edges, double distance, Face face)
    {
      // The offset runs on the main thread with OffsetCurveGapType.None, and the returned curves
      // are wrapped as trimmed curves.
      return OblaLio.SessionCore.ScriptHelper.ExecuteAllOnMainThread(() =>
      {
        {
          return Api.V251.Geometry.TrimmedCurve.Wrap(
            DefaultModeler.Modeler.OffsetLoops(Edge.Unwrap("f", edges), distance,
              OffsetCurveGapType.None, Face.Unwrap("f", face)));
        }
      });
    }

    /// <summary>
    /// Extends edges of a copy of the face by the given distance and returns the extended edges as
    /// curve segments, or null when the extension fails.
    /// </summary>
    public ICollection<Api.V251.Geometry.ITrimmedCurve> CopyEdge(Face face, ICollection<Edge> edges, double distance)
    {
      return OblaLio.SessionCore.ScriptHelper.ExecuteAllOnMainThread<List<Api.V251.Geometry.ITrimmedCurve>>(() =>
      {
        using (var trans = new Transaction())
        {
          // The modifier is created for the original face's internal edges and spans the copy and
          // the extension.
          using (new MergeAttributeModifier<OblaLio.Modeler.IEdge>(face.Unwrap("f").Edges))
          {
            IDictionary<Face, Face> faceMap;
            IDictionary<Edge, Edge> edgeMap;
            var body = face.Body;
            var copyBody = (body.CopyFaces(new List<Face>() { face }, out faceMap, out edgeMap)).Unwrap("b");//copies the face to create edges unique values
            var tracker = new EdgeModificationTracker();
            // The edge map is indexed directly, so an edge that does not belong to the copied face
            // throws KeyNotFoundException.
            var copyEdges = edges.Select(e => edgeMap[e]).ToList(); //List needed to keep our edges alive (since our wrapper objects only really hold weak references to the real object)
            var options = new SheetExtendOptions();
            // The extension works on the copied sheet body, and the tracker records edge changes.
            if (copyBody.Extend(copyEdges.Unwrap("e"), distance, options, null, tracker) == false)
              return null;

            // Each curve segment is created from a copied edge's geometry and bounds after the
            // extension.
            return copyEdges.Select<Edge, Api.V251.Geometry.ITrimmedCurve>(e => Api.V251.Geometry.CurveSegment.Create(e.Geometry, e.Bounds)).ToList();
          }
        }
      });
    }

    /// <summary>
    /// Returns a stream once the file opens. With FileShare.None the caller holds the file
    /// exclusively, which makes the lock file act as a mutex. Every IOException causes a retry
    /// after 50 ms with no limit; other exceptions propagate.
    /// </summary>
    private FileStream WaitForFile(string fullPath, FileMode mode, FileAccess access, FileShare share)
    {
      for (; ; )
      {
        FileStream fs = null;
        try
        {
          fs = new FileStream(fullPath, mode, access, share);
          return fs;
        }
        catch (IOException)
        {
          if (fs != null)
          {
            fs.Dispose();
          }
          Thread.Sleep(50);
        }
      }
    }

    // ----- Do not use from API
    public void OpenDocument(string filePath, string configFilePath)
    {
      // The exception handling below passes ArgumentException through, or the ArgumentException
      // inner to another exception. Any other exception ends the call silently.
      try
      {
        OblaLio.SessionCore.ScriptHelper.ExecuteScriptOnMainThread(() =>
        {
          //temp config hack
          var extSettingsPath = OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath;
          // The lock is taken before the configuration file is backed up, so others waiting on the
          // same lock file see the file's original or restored state.
          var extSettingsStream = WaitForFile(OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
          // The current configuration is saved beside the original with a suffix, overwriting any
          // earlier backup.
          File.Copy(extSettingsPath, extSettingsPath + ".ScriptBackup", true);
          try
          {
            File.Copy(configFilePath, extSettingsPath, true);
            // Settings are reloaded after the caller's configuration is copied in. The lock is
            // then released before opening, so it is not held during the open.
            SettingsAPIHelper.Reset(OblaLio.SessionCore.SessionCore.ApplicationContext.IsHeadless);
            extSettingsStream.Close();
            extSettingsStream.Dispose();
            // The document is opened while the caller's configuration is active.
            OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptFileManager.OpenSCDocDocument(filePath, null);
          }
          finally
          {
            extSettingsStream.Dispose();
            // The lock is taken again before the backup is copied back and the settings are
            // reloaded, whether or not the open succeeded.
            extSettingsStream = WaitForFile(OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            File.Copy(extSettingsPath + ".ScriptBackup", extSettingsPath, true);
            SettingsAPIHelper.Reset(OblaLio.SessionCore.SessionCore.ApplicationContext.IsHeadless);
            extSettingsStream.Close();
            extSettingsStream.Dispose();
          }
        });
      }
      catch (ArgumentException)
      {
        throw; //make sure this is passed through
      }
      catch (Exception exception)
      {
        if (exception.InnerException is ArgumentException)
        {
          // Only an inner ArgumentException is rethrown; it is thrown as the inner exception
          // object itself.
          throw exception.InnerException;
        }
      }
    }

    // ----- Do not use from API
    public void ExportDocument(string filePath, string configFilePath)
    {
      // Same configuration swap and exception rules as OpenDocument, but the work done under the
      // swapped configuration is saving the active window's document.
      try
      {
        OblaLio.SessionCore.ScriptHelper.ExecuteScriptOnMainThread(() =>
        {
          //temp config hack
          var extSettingsPath = OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath;
          var extSettingsStream = WaitForFile(OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
          File.Copy(extSettingsPath, extSettingsPath + ".ScriptBackup", true);
          try
          {
            File.Copy(configFilePath, extSettingsPath, true);
            SettingsAPIHelper.Reset(OblaLio.SessionCore.SessionCore.ApplicationContext.IsHeadless);
            extSettingsStream.Close();
            extSettingsStream.Dispose();
            // Saves the document of the active window while the caller's configuration is loaded.
            Window.ActiveWindow.Document.Save();
          }
          finally
          {
            // Restores the backed-up configuration under the lock and reloads settings, as in
            // OpenDocument.
            extSettingsStream.Dispose();
            extSettingsStream = WaitForFile(OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            File.Copy(extSettingsPath + ".ScriptBackup", extSettingsPath, true);
            SettingsAPIHelper.Reset(OblaLio.SessionCore.SessionCore.ApplicationContext.IsHeadless);
            extSettingsStream.Close();
            extSettingsStream.Dispose();
          }
        });
      }
      catch (ArgumentException)
      {
        throw; //make sure this is passed through
      }
      catch (Exception exception)
      {
        if (exception.InnerException is ArgumentException)
        {
          throw exception.InnerException;
        }
      }
    }

    public bool IsProgressTrackerEnabled
    {
      // Reports whether the progress tracker singleton is running.
      get { return ProgressTracker.Instance.IsRunning; }
    }

    /// <summary>
    /// Wrappers waiting for post-update. Null means nothing is pending; creating it schedules
    /// ProcessPostUpdate once.
    /// </summary>
    private ISet<ICustomWrapperPostUpdate> _postUpdateSet;
    /// <summary>
    /// Copy of the pending set that is non-null only while ProcessPostUpdate is iterating.
    /// </summary>
    private ISet<ICustomWrapperPostUpdate> _postUpdating;

    public bool IsCustomObjectPostUpdating(Api.V251.Unsupported.ICustomWrapperPostUpdate wrapper)
    {
      // True only for a wrapper in the pass currently running; false when no pass is running.
      return _postUpdating?.Contains(wrapper) ?? false;
    }

    public void AttachWorkbenchToDocument(Document doc)
    {
      // Both attach and detach do nothing when there is no scripting context.
      OblaLio.UserInterface.Session.Current.ScriptingContext?.AttachWorkbenchDocument(Document.Unwrap("doc", doc));
    }

    public void DeAttachWorkbenchToDocument(Document doc)
    {
      OblaLio.UserInterface.Session.Current.ScriptingContext?.DetachWorkbenchDocument(Document.Unwrap("doc", doc));
    }

    public IList<KeyValuePair<Topology, Api.V251.Geometry.Point>> RayFire(Api.V251.Modeler.Body body, Api.V251.Geometry.Line ray, double maxDistance)
    {
      // Fires the ray against every face of the body, with the modeler's IsAcis flag as the last
      // argument.
      var nbody = Body.Unwrap("body", body);
      var selectedGeometries = nbody.SelectGeometry(ray.Unwrap("line"), nbody.Faces, maxDistance, DefaultModeler.IsAcis);

      var retList = new List<KeyValuePair<Topology, Api.V251.Geometry.Point>>();
      // Only hits whose target is topology are kept, each paired with its hit point. The order is
      // whatever SelectGeometry returned.
      foreach (var selectedGeometry in selectedGeometries)
      {
        if (selectedGeometry.Target is ITopology top)
        {
          retList.Add(new KeyValuePair<Topology, Api.V251.Geometry.Point>(Topology.Wrap(top), Api.V251.Geometry.Point.Wrap(selectedGeometry.Point)));
        }
      }
      return retList;
    }

    /// <summary>
    /// Same as the overload above, but the ray is tested only against the given faces.
    /// </summary>
    public IList<KeyValuePair<Topology, Api.V251.Geometry.Point>> RayFire(Api.V251.Modeler.Body body, ICollection<Api.V251.Modeler.Face> topologies, Api.V251.Geometry.Line ray, double maxDistance)
    {
      var faces = topologies.Unwrap("topologies");
      var selectedGeometries = body.Unwrap("body").SelectGeometry(ray.Unwrap("line"), faces, maxDistance, DefaultModeler.IsAcis);

      var retList = new List<KeyValuePair<Topology, Api.V251.Geometry.Point>>();
      foreach (var selectedGeometry in selectedGeometries)
      {
        if (selectedGeometry.Target is ITopology top)
        {
          retList.Add(new KeyValuePair<Topology, Api.V251.Geometry.Point>(Topology.Wrap(top), Api.V251.Geometry.Point.Wrap(selectedGeometry.Point)));
        }
      }
      return retList;
    }

    /// <summary>
    /// Fires one ray per point along the shared direction with the given radius. For each point it
    /// returns the hits sorted by distance from that point.
    /// </summary>
    public IList<IList<KeyValuePair<Topology, Api.V251.Geometry.Point>>> RayFireOrdered(Api.V251.Modeler.Body body, ICollection<OblaLio.Api.V251.Modeler.Face> faces, Api.V251.Geometry.Direction direction, double rayRadius, ICollection<Api.V251.Geometry.Point> points, double maxDistance, bool tightTolerance)
    {
      var nFaces = faces.Unwrap("faces");
      var nBody = body.Unwrap("body");
      var nPoints = points.Unwrap("points");
      // The API direction is rebuilt component by component as an internal direction.
      var nDir = new OblaLio.Geometry.Direction(direction.X, direction.Y, direction.Z);
      var retList = new List<IList<KeyValuePair<Topology, Api.V251.Geometry.Point>>>();

      var selectedGeometries = nBody.SelectGeometry(nDir, rayRadius, nPoints, nFaces, tightTolerance, maxDistance, false);
      // selectedGeometries is indexed by point position, so the i-th list belongs to the i-th
      // input point.
      for (int i = 0; i < points.Count; ++i)
      {
        var currList = selectedGeometries[i];
        var refPoint = points.GetMemberByIndex(i);

        var wrappedList = new List<KeyValuePair<Topology, Api.V251.Geometry.Point>>();
        foreach (var item in currList)
        {
          if (item.Target is ITopology)
          {
            var topology = (item.Target is IFace) ? Topology.Wrap(item.Target as ITopology) : Topology.Wrap(item.Target as ITopology);
            wrappedList.Add(new KeyValuePair<Topology, Api.V251.Geometry.Point>(topology, Api.V251.Geometry.Point.Wrap(item.Point)));
          }
        }

        // Sorts nearest first from the point the ray starts at; see DistanceSorter.
        wrappedList.Sort(new DistanceSorter(refPoint));
        retList.Add(wrappedList);
      }
      return retList;
    }

    /// <summary>
    /// Same ray query as RayFireOrdered, but it asks the modeler for UV data and keeps face hits
    /// with their UV and edge hits without UV. The lists are left in modeler order.
    /// </summary>
    public IList<IList<Tuple<Topology, OblaLio.Api.V251.Geometry.Point, OblaLio.Api.V251.Geometry.PointUV?>>> RayFireOrderedUV(Api.V251.Modeler.Body body, ICollection<OblaLio.Api.V251.Modeler.Face> faces, Api.V251.Geometry.Direction direction, double rayRadius, ICollection<Api.V251.Geometry.Point> points, double maxDistance, bool tightTolerance)
    {
      var nFaces = faces.Unwrap("faces");
      var nBody = body.Unwrap("body");
      var nPoints = points.Unwrap("points");
      var nDir = new OblaLio.Geometry.Direction(direction.X, direction.Y, direction.Z);
      var retList = new List<IList<Tuple<Topology, Api.V251.Geometry.Point, Api.V251.Geometry.PointUV?>>>();
      var selectedGeometries = nBody.SelectGeometry(nDir, rayRadius, nPoints, nFaces, tightTolerance, maxDistance, true);
      for (int i = 0; i < points.Count; ++i)
      {
        var currList = selectedGeometries[i];
        var refPoint = points.GetMemberByIndex(i);

        var wrappedList = new List<Tuple<Topology, Api.V251.Geometry.Point, Api.V251.Geometry.PointUV?>>();
        foreach (var item in currList)
        {
          if (item.Target is ITopology)
          {
            // A face hit whose UV has no value is still added, with a null UV.
            if (item is ISelectedFace)
            {
              var face = item as ISelectedFace;
              var wrappedFace = Face.Wrap(face.Face);
              ParamUV? param = face.UV;
              Api.V251.Geometry.PointUV? uvPoint = null;
              if (param.HasValue)
              {
                uvPoint = Api.V251.Geometry.PointUV.Wrap(param.Value);
              }
              wrappedList.Add(new Tuple<Topology, Api.V251.Geometry.Point, Api.V251.Geometry.PointUV?>(wrappedFace, Api.V251.Geometry.Point.Wrap(item.Point), uvPoint));
            }

            // Edge hits always carry a null UV. Topology hits that are neither faces nor edges are
            // dropped.
            if (item is ISelectedEdge)
            {
              var wrappedEdge = Edge.Wrap((item as ISelectedEdge).Edge);
              wrappedList.Add(new Tuple<Topology, Api.V251.Geometry.Point, Api.V251.Geometry.PointUV?>(wrappedEdge, Api.V251.Geometry.Point.Wrap(item.Point), null));
            }
          }
        }
        retList.Add(wrappedList);
      }
      return retList;
    }

    /// <summary>
    /// Single-ray variant that always requests UV data (true) instead of passing the IsAcis flag.
    /// </summary>
    public IList<Tuple<Topology, Api.V251.Geometry.Point, Api.V251.Geometry.PointUV?>> RayFireUV(Api.V251.Modeler.Body body, ICollection<Api.V251.Modeler.Face> topologies, Api.V251.Geometry.Line ray, double maxDistance)
    {
      var faces = topologies.Unwrap("topologies");
      var selectedGeometries = body.Unwrap("body").SelectGeometry(ray.Unwrap("line"), faces, maxDistance, true);

      var retList = new List<Tuple<Topology, Api.V251.Geometry.Point, Api.V251.Geometry.PointUV?>>();
      foreach (var selectedGeometry in selectedGeometries)
      {
        if (selectedGeometry.Target is ITopology top)
        {
          // Non-face hits give a null param through the null-conditional and so get a null UV.
          ParamUV? param = (selectedGeometry as ISelectedFace)?.UV;
          Api.V251.Geometry.PointUV? uvPoint = null;
          if (param.HasValue)
          {
            uvPoint = Api.V251.Geometry.PointUV.Wrap(param.Value);
          }
          retList.Add(new Tuple<Topology, Api.V251.Geometry.Point, Api.V251.Geometry.PointUV?>(Topology.Wrap(top), Api.V251.Geometry.Point.Wrap(selectedGeometry.Point), uvPoint));
        }
      }
      return retList;
    }

    public IList<FaceEvaluation> RayFireFaces(Api.V251.Modeler.Body body, IList<OblaLio.Api.V251.Modeler.Face> faces, Api.V251.Geometry.Point point, RayFireOptions options)
    {
      List<Api.V251.Geometry.Point> points = new List<Api.V251.Geometry.Point>();
      points.Add(point);
      // Wraps the single point in a list and returns the first, and only, per-point result list.
      var result = RayFireFaces(body, faces, points, options);
      return result.GetFirstMember();
    }

    /// <summary>
    /// Picks the given faces with one ray per point using the unwrapped options. It returns one
    /// list of face evaluations per modeler result, in the modeler's order.
    /// </summary>
    public IList<IList<FaceEvaluation>> RayFireFaces(Api.V251.Modeler.Body body, IList<OblaLio.Api.V251.Modeler.Face> faces, IList<Api.V251.Geometry.Point> points, RayFireOptions options)
    {
      IList<IList<FaceEvaluation>> resultLists = new List<IList<FaceEvaluation>>();
      var nBody = body.Unwrap("body");
      var nFaces = faces.Unwrap("faces");
      var nPoints = points.Unwrap("points");
      var nOptions = RayFireOptions.UnWrap(options);

      var result = DefaultModeler.Modeler.RayPickFaces(nBody, nFaces, nPoints, nOptions);

      foreach (var rayFireResult in result)
      {
        List<FaceEvaluation> resultList = new List<FaceEvaluation>();
        // Each face evaluation in a result is wrapped in order.
        foreach (var rayFaceEvaluation in rayFireResult.Results)
        {
          resultList.Add(FaceEvaluation.Wrap(rayFaceEvaluation));
        }
        resultLists.Add(resultList);
      }

      return resultLists;
    }

    public void LogUpdateParameterCommand(Command command)
    {
      var unwrappedCommand = Command.Unwrap("c", command);
      // Stores the command on the scripting context, replacing any earlier one.
      OblaLio.UserInterface.Session.Current.ScriptingContext.UpdateParameterCommand =
        unwrappedCommand;
    }

    public void RunAfterCommand(Action action)
    {
      // Defers the action until the session's current command completes.
      OblaLio.UserInterface.Session.Current.WhenCommandCompleted(action);
    }

    public bool FeatureTrackRunToEnd(Document doc)
    {
      // Returns true when there is no scripting context.
      return OblaLio.UserInterface.Session.Current.ScriptingContext?.RunToEnd
               (Document.Unwrap("doc", doc)) ?? true;
    }

    public void RegisterCustomObjectPostUpdate(CustomWrapper wrapper)
    {
      // Registrations made while an undo or redo updates the session are ignored.
      if (OblaLio.UserInterface.Session.Current.UpdateFromUndoRedo)
        return;

      // Wrappers that do not implement ICustomWrapperPostUpdate are rejected with
      // ArgumentException.
      if (!(wrapper is ICustomWrapperPostUpdate postUpdate))
      {
        throw new ArgumentException(
          "Wrapper must implement the ICustomWrapperPostUpdate interface to register for post update.");
      }

      // Only the first registration in a cycle creates the set and schedules ProcessPostUpdate;
      // later ones just join the set.
      if (_postUpdateSet == null)
      {
        _postUpdateSet = new HashSet<ICustomWrapperPostUpdate>();
        OblaLio.UserInterface.Session.Current.WhenCommandCompleted(ProcessPostUpdate);
      }
      // HashSet ignores duplicates, so a wrapper registered several times is updated once.
      _postUpdateSet.Add(postUpdate);
    }

    private void ProcessPostUpdate()
    {
      // All post-updates run inside one "Custom Update" command.
      OblaLio.UserInterface.Session.Current.StartCommand("Custom Update");
      // The loop runs over this copy. Wrappers added to _postUpdateSet while PostUpdate runs are
      // not in this pass, and the finally block clears the set.
      _postUpdating = new HashSet<ICustomWrapperPostUpdate>(_postUpdateSet);
      try
      {
        foreach (var wrapper in _postUpdating)
        {
          wrapper.PostUpdate();
        }
      }
      finally
      {
        // The command is ended and both sets are cleared even when a wrapper throws. The next
        // registration then creates a new set and schedules processing again.
        OblaLio.UserInterface.Session.Current.EndCommand(true);
        _postUpdating = null;
        _postUpdateSet = null;
      }
    }

    public bool SplitOpenBodies(Api.V251.Modeler.Body targetBody, ICollection<Api.V251.Modeler.Body> toolBodies,
      ICollection<Api.V251.Geometry.Plane> toolPlanes, bool extendIntersections)
    {
      // Runs the split on the main thread and returns its bool result.
      return OblaLio.SessionCore.ScriptHelper.ExecuteScriptOnMainThread(
        () => SplitOpenTarget.Split(targetBody.Unwrap("b"), toolBodies.Unwrap("t"), toolPlanes.Unwrap("p"),
          extendIntersections));
    }

    /// <summary>
    /// Uses the same configuration swap and exception rules as OpenDocument, then inserts the file
    /// into the session.
    /// </summary>
    public void InsertDocument(string filePath, string configFilePath)
    {
      try
      {
        OblaLio.SessionCore.ScriptHelper.ExecuteScriptOnMainThread(() =>
        {
          //temp config hack
          var extSettingsPath = OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath;
          var extSettingsStream = WaitForFile(OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
          File.Copy(extSettingsPath, extSettingsPath + ".ScriptBackup", true);
          try
          {
            File.Copy(configFilePath, extSettingsPath, true);
            SettingsAPIHelper.Reset(OblaLio.SessionCore.SessionCore.ApplicationContext.IsHeadless);
            extSettingsStream.Close();
            extSettingsStream.Dispose();
            // A .def extension, in any letter case, goes to InsertSCDocDocument as a one-item
            // list; any other file is inserted as a component with null and false.
            if (0 == String.Compare(Path.GetExtension(filePath), ".def", StringComparison.InvariantCultureIgnoreCase))
            {
              OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptFileManager.InsertSCDocDocument(filePath.List(), null);
            }
            else
            {
              ApplicationManager.Application.InsertComponent(null, filePath, false);
            }
          }
          finally
          {
            // Restores the backed-up configuration under the lock and reloads settings, as in
            // OpenDocument.
            extSettingsStream.Dispose();
            extSettingsStream = WaitForFile(OblaLio.SessionCore.SessionCore.ApplicationContext.ConfigurationFilePath + ".lock", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            File.Copy(extSettingsPath + ".ScriptBackup", extSettingsPath, true);
            SettingsAPIHelper.Reset(OblaLio.SessionCore.SessionCore.ApplicationContext.IsHeadless);
            extSettingsStream.Close();
            extSettingsStream.Dispose();
          }
        });
      }
      catch (ArgumentException)
      {
        throw; //make sure this is passed through
      }
      catch (Exception exception)
      {
        if (exception.InnerException is ArgumentException)
        {
          throw exception.InnerException;
        }
      }
    }

    /// <summary>
    /// Converts an API object to T. It is returned as is when already assignable; otherwise it is
    /// re-wrapped through the matching V251 type found in this assembly by reflection.
    /// </summary>
    public bool TryConvertAPI<T>(object obj, out T value)
    {
      // A null obj throws NullReferenceException here.
      var objType = obj.GetType();
      if (typeof(T).IsAssignableFrom(objType))
      {
        value = (T)obj;
        return (true);
      }
      value = default;
      // Every "V" followed by digits in the full type name becomes "V251". Example:
      // "Api.V23.Modeler.Body" becomes "Api.V251.Modeler.Body", which is then looked up in this
      // assembly.
      var objTypeName = Regex.Replace(objType.FullName, @"V\d+", "V251");
      var targetType = GetType().Assembly.GetType(objTypeName);
      if (targetType is null)
      {
        return (false);
      }
      object unwrapped = null;
      // Each non-public static Unwrap on the source type is tried with "auto" and the object. The
      // first non-null result is used, and exceptions move on to the next candidate.
      foreach (var convertMthd in objType.GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
        .Where(mi => mi.Name == "Unwrap"))
      {
        try
        {
          unwrapped = convertMthd.Invoke(null, new[] { "auto", obj });
          if (unwrapped != null)
          {
            break;
          }
        }
        catch
        {
        }
      }
      if (unwrapped is null)
      {
        return (false);
      }
      // Each non-public static Wrap on the target type is tried. The first non-null value that
      // casts to T is returned, and failures, including failed casts, are swallowed.
      foreach (var convertMthd in targetType.GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
        .Where(mi => mi.Name == "Wrap"))
      {
        try
        {
          value = (T)convertMthd.Invoke(null, new[] { unwrapped });
          if (value != null)
          {
            return (true);
          }
        }
        catch
        {
        }
      }
      // Reached when no Wrap candidate produced a value; value keeps the default assigned earlier.
      return (false);
    }

    public ICollection<Document> GetAllDocuments()
    {
      // Unused documents are retired first, so the returned list holds only the documents that
      // remain afterwards.
      DocManager.Instance.RetireUnusedDocuments(true, true);
      return DocManager.Instance.Documents.Select(Document.Wrap).ToList();
    }

    // Event with "ObjectsDeleting" tag. Triggered prior to DocObjects getting deleted in the session (can cancel).
    public void Add_ObjectsDeleting(CancelHandlerShim<SubjectEventArgs<ICollection<IDocObject>>> handler)
    {
      ObjectsDeleting.AddShim(handler);
    }

    public void Remove_ObjectsDeleting(CancelHandlerShim<SubjectEventArgs<ICollection<IDocObject>>> handler)
    {
      ObjectsDeleting.RemoveShim(handler);
    }

    private static ObjectsDeletingForwarder ObjectsDeleting
    {
      // Created on first read and shared by every registration.
      get { return objectsDeletingForwarder ?? (objectsDeletingForwarder = new ObjectsDeletingForwarder()); }
    }

    private class ObjectsDeletingForwarder : EventForwarder<object, CancelHandlerArgs<SubjectEventArgs<ICollection<IDocObject>>>>
    {
      protected override void AddHandler()
      {
        APIHelper.Deleting += ApiHelperOnDeleting;
      }

      /// <summary>
      /// Lets subscribers cancel a deletion. The objects arrive as the sender, not in the event
      /// arguments, and the handlers' combined answer is copied into args.Cancel.
      /// </summary>
      private void ApiHelperOnDeleting(object sender, CancelEventArgs args)
      {
        try
        {
          var evaluations = sender as ICollection<IEvaluation>;

          // The status object is passed with the forwarded args so handlers can mark the deletion
          // canceled.
          var status = new CancelStatus();
          var wrappedObjects = new List<IDocObject>();
          // If sender is not an IEvaluation collection, evaluations is null, the loop throws, and
          // the outer catch leaves args.Cancel unchanged.
          foreach (var evaluation in evaluations)
          {
            try
            {
              wrappedObjects.Add(DocObjectGeneral.Wrap(evaluation));
            }
            catch
            {
              //We are in a delete state here, so might not always be able to wrap the object.
            }
          }

          ForwardEvent(new CancelHandlerArgs<SubjectEventArgs<ICollection<IDocObject>>>("Deleting",
            new SubjectEventArgs<ICollection<IDocObject>>(wrappedObjects), status));
          // Copies the handlers' decision back to the internal event, which can stop the deletion.
          args.Cancel = status.IsCanceled;
        }
        catch { }
      }

      protected override void RemoveHandler()
      {
        APIHelper.Deleting -= ApiHelperOnDeleting;
      }
    }

    public void Add_FeatureTrackCommandComplete(EventHandlerShim<FeatureTrackCommandCompleteEventArgs> handler)
    {
      FeatureTrackCommandComplete.AddShim(handler);
    }

    public void Remove_FeatureTrackCommandComplete(EventHandlerShim<FeatureTrackCommandCompleteEventArgs> handler)
    {
      FeatureTrackCommandComplete.RemoveShim(handler);
    }

    private static FeatureTrackCommandFinishedForwarder FeatureTrackCommandComplete
    {
      get
      {
        // Created on first read and reused afterwards.
        return featureTrackCommandCompleteForwarder ?? (featureTrackCommandCompleteForwarder = new FeatureTrackCommandFinishedForwarder());
      }
    }

    private class FeatureTrackCommandFinishedForwarder : EventForwarder<object, EventHandlerArgs<FeatureTrackCommandCompleteEventArgs>>
    {
      protected override void AddHandler()
      {
        APIHelper.FeatureTrackStateCommandComplete += ApiHelperOnFeatureTrackChanging;
      }

      /// <summary>
      /// Forwards an empty FeatureTrackCommandCompleteEventArgs; nothing from the internal args is
      /// passed on.
      /// </summary>
      private void ApiHelperOnFeatureTrackChanging(object sender, APIHelper.FeatureTrackCommandCompleteArgs args)
      {
        ForwardEvent(new EventHandlerArgs<FeatureTrackCommandCompleteEventArgs>("Melmedex",
          new FeatureTrackCommandCompleteEventArgs()));
      }

      protected override void RemoveHandler()
      {
        APIHelper.FeatureTrackStateCommandComplete -= ApiHelperOnFeatureTrackChanging;
      }
    }

    public void Add_FeatureTrackMessage(EventHandlerShim<FeatureTrackMessageEventArgs> handler)
    {
      FeatureTrackMessage.AddShim(handler);
    }

    public void Remove_FeatureTrackMessage(EventHandlerShim<FeatureTrackMessageEventArgs> handler)
    {
      FeatureTrackMessage.RemoveShim(handler);
    }

    private static FeatureTrackMessageForwarder FeatureTrackMessage
    {
      get
      {
        // Created on first read and reused afterwards.
        return featureTrackMessageForwarder ?? (featureTrackMessageForwarder = new FeatureTrackMessageForwarder());
      }
    }

    private class FeatureTrackMessageForwarder : EventForwarder<object, EventHandlerArgs<FeatureTrackMessageEventArgs>>
    {
      protected override void AddHandler()
      {
        APIHelper.FeatureTrackMessage += HandleEvent;
      }

      protected override void RemoveHandler()
      {
        APIHelper.FeatureTrackMessage -= HandleEvent;
      }

      private void HandleEvent(object sender, APIHelper.FeatureTrackMessageArgs args)
      {
        // The message text is passed through and its internal type is converted with ToExternal.
        ForwardEvent(new EventHandlerArgs<FeatureTrackMessageEventArgs>("Melmedex",
          new FeatureTrackMessageEventArgs(args.Message, args.Type.ToExternal())));
      }
    }

    public AddIn GetAddInInstance(string typeName)
    {
      // Returns null when no add-in is found for typeName or the one found is not an AddIn.
      return ApplicationManager.Application.GetAddIn(typeName) as AddIn;
    }

    //====================================================================
    //  Class: DistanceSorter
    //  Nested Internal Class used for comparing items in a list.
    //====================================================================
    private class DistanceSorter : IComparer<KeyValuePair<Topology, Api.V251.Geometry.Point>>
    {
      /// <summary>
      /// The reference point used for sorting.
      /// </summary>
      private Api.V251.Geometry.Point _refPoint;

      /// <summary>
      /// Constructor for creating a sorter for the given reference point.
      /// </summary>
      /// <param name="refPoint"></param>
      public DistanceSorter(Api.V251.Geometry.Point refPoint)
      {
        // Each sorter keeps one reference point, so RayFireOrdered creates a new one per input
        // point.
        _refPoint = refPoint;
      }

      /// <summary>
      /// Compares two items using the reference point.
      /// </summary>
      public int Compare(KeyValuePair<Topology, Api.V251.Geometry.Point> x,
        KeyValuePair<Topology, Api.V251.Geometry.Point> y)
      {
        // Orders hits by Euclidean distance from the reference point, nearest first. Example: with
        // the reference at the origin, x 3 away and y 1 away, the result is 1 and y sorts before
        // x. Equal distances return 0, and since List.Sort is not stable, tied hits can swap.
        var distX = (x.Value - _refPoint).Magnitude;
        var distY = (y.Value - _refPoint).Magnitude;

        if (distX > distY)
        {
          return 1;
        }
        else if (distX < distY)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }
    }
  }
  #pragma warning restore 1591
}
