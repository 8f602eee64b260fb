namespace OblaLio.Api.V251.Examples
{
    /// <summary>
    /// What a scene graph shows (implemented by the SceneGraphOptions dialog).
    /// </summary>
    public interface IGraphicsOptions
    {
        /// <summary>
        /// Read-only flags, so code holding this interface can read what is shown but cannot change
        /// it.
        /// </summary>
        bool ShowFaces { get; }

        bool ShowEdges { get; }

        bool ShowVertices { get; }

        bool ShowCurves { get; }

        bool ShowNotes { get; }

        bool UseInstances { get; }

        bool MeshEachFace { get; }
    }
}
