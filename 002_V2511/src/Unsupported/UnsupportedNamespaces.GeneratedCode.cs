/*
 * Gives API callers access to host-application and modeler operations through two layers. Public
 * classes with static members (ModelerOperations, IncubatorOptions, FinMethods) each lazily obtain
 * a RemoteStatic-derived worker from SingleCall.Create and forward every call to it. The internal
 * workers unwrap API objects into internal modeler or document objects, call the internal
 * services, and wrap the results back. UnsupportedApplicationStatic reads and writes application
 * state, user settings and import options directly. Several modeler calls run inside
 * RemoteObject.Execute with write access, and their results leave the delegate through captured
 * locals. Events reach callers through lazily created static EventForwarder instances that
 * subscribe to internal events and re-raise them as EventHandlerArgs.
 */
namespace OblaLio.Api.V251.Unsupported
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Tools.TypeDerivation.Shims;
    using OblaLio.Api.V251;
    using OblaLio.MelmedexModeling;
    using OblaLio.MelmedexModeling.Interfaces;
    using OblaLio.Collections;
    using OblaLio.Context;
    using OblaLio.Core;
    using OblaLio.DocumentManipulations;
    using OblaLio.DocumentModel;
    using OblaLio.DocumentTemplates;
    using OblaLio.Geometry;
    using OblaLio.GeometryTools;
    using OblaLio.Graphics;
    using OblaLio.Libraries;
    using OblaLio.Measurement;
    using OblaLio.Modeler;
    using OblaLio.ModelTopology;
    using OblaLio.Playback;
    using OblaLio.Recording;
    using OblaLio.Scripting;
    using OblaLio.Selection;
    using OblaLio.Set;
    using OblaLio.ToolExtension;
    using OblaLio.UICommands;
    using OblaLio.UICommands.Event;
    using OblaLio.UICommands.Host;
    using OblaLio.UserInterface;
    using OblaLio.UserInterface.Ask;
    using OblaLio.UserInterface.Checks;
    /// <summary>
    /// Worker for application-level queries and settings. Each member reads or writes a
    /// process-wide object such as UserSettings.Default, ApplicationManager.Application or the
    /// current Session, so a change made here is seen by the whole application and not just by the
    /// caller.
    /// </summary>
    internal class UnsupportedApplicationStatic : RemoteStatic
    {
        public ModelerType Modeler
        {
            get
            {
                // Only Parasolid and Acis are recognised. Any other implementation throws instead
                // of mapping to a default value.
                switch(ModelerEnvironment.Current)
                {
                    case ModelerImplementation.Parasolid:
                        return ModelerType.Parasolid;
                    case ModelerImplementation.Acis:
                        return ModelerType.Acis;
                    default:
                        throw new InvalidOperationException(string.Format("Unexpected modeler: {0}", ModelerEnvironment.Current));
                }
            }
        }
        
        public HostApplication HostApplication
        {
            get
            {
                // Unlike Modeler, an unrecognised runtime environment does not throw. It falls
                // back to OblaLio, the same answer given for Normal and QueryingAssembly, so only
                // Discovery produces a different value.
                switch(RuntimeHelper.Current)
                {
                    case RuntimeEnvironment.Normal:
                    case RuntimeEnvironment.QueryingAssembly:
                        return HostApplication.OblaLio;
                    case RuntimeEnvironment.Discovery:
                        return HostApplication.Discovery;
                    default:
                        return HostApplication.OblaLio;
                }
            }
        }
        
        public bool IsRolling
        {
            get
            {
                // Read from the undo manager singleton on every access, so the value reflects the
                // moment of the call.
                return UndoManagerBase.Instance.IsRolling;
            }
        }
        
        public bool SettingsReset
        {
            get
            {
                return UserSettings.Default.SettingsReset;
            }
        }
        
        public bool ShowDebugMenu
        {
            get
            {
                return OblaLio.UserInterface.Session.ShowDebugOptions;
            }
        }
        
        public bool DebugSuspendIdleProcessing
        {
            get
            {
                // Pass-through to the UI command manager singleton; setting it here changes idle
                // processing for the whole application.
                return OblaLio.UICommands.UICommandManager.Instance.DebugSuspendIdleProcessing;
            }
            set
            {
                OblaLio.UICommands.UICommandManager.Instance.DebugSuspendIdleProcessing = value;
            }
        }
        
        public ICollection<StatusItem> StatusItems
        {
            get
            {
                // A new list is built on every read, so callers get a snapshot that later status
                // changes do not alter.
                List<StatusItem> list = new List<StatusItem>();
                ICollection<StatusInformationItem> statusInformation = ApplicationManager.Application.StatusInformation;
                // With no status items the empty list is returned before any iteration.
                if (!statusInformation.Any<StatusInformationItem>())
                {
                    return list;
                }

                foreach(StatusInformationItem item in statusInformation)
                {
                    // Each message is kept as is, and its type is converted to the external enum
                    // through StatusMessageTypeHelper.GetExternalType.
                    list.Add(new StatusItem(item.Message, StatusMessageTypeHelper.GetExternalType(item.Type)));
                }

                return list;
            }
        }
        
        public void ClearStatus()
        {
            ApplicationManager.Application.ClearStatus();
        }
        
        public void CreateNewDocument()
        {
            // The domain check comes first, so a call from another domain fails with that message
            // even when a write block is also active. Each failed precondition throws
            // InvalidOperationException and nothing is executed.
            if (!Api.IsMainDomain)
            {
                throw new InvalidOperationException("Method should be called from same AppDomain");
            }

            if (WriteBlockStatic.BlockIsActive)
            {
                throw new InvalidOperationException("Method should be called outside a WriteBlock");
            }

            // The session receives the command name "New" together with a delegate that triggers
            // the UI command of the same name through UICommandManager.
            OblaLio.UserInterface.Session.Current.ExecuteCommand("New", delegate {
                OblaLio.UICommands.UICommandManager.Instance.ExecuteUICommand("New");
            });
        }
        
        public bool IsScriptGroupParameter(IGroup group)
        {
            // A null argument and any IGroup that is not the internal Group type both make the as
            // cast yield null, so both return false. Otherwise the wrapped object decides the
            // answer.
            Group group1 = group as Group;
            if (group1 == null)
            {
                return false;
            }

            return Group.Unwrap("group", group1) is INamedScriptParameter;
        }
        
        /// <summary>
        /// Applies new values to script parameter groups and reruns the published scripts that
        /// depend on them. The work is split into two passes. The first loop only validates keys
        /// and collects values. It returns false at the first key that is not a Group or does not
        /// wrap an INamedScriptParameter, so an invalid entry leaves every parameter untouched.
        /// </summary>
        public bool UpdateScriptParameters(IDictionary<IGroup, double> newValues)
        {
            Dictionary<INamedScriptParameter, double> parameterValues = new Dictionary<INamedScriptParameter, double>();
            IEnumerable<IScriptGroup> scriptGroups;
            foreach(KeyValuePair<IGroup, double> keyValuePair in newValues)
            {
                Group group = keyValuePair.Key as Group;
                if (group == null)
                {
                    return false;
                }

                INamedScriptParameter namedScriptParameter = Group.Unwrap("group", group) as INamedScriptParameter;
                if (namedScriptParameter == null)
                {
                    return false;
                }

                // The indexer assignment means that if two keys unwrap to the same parameter, the
                // later value in enumeration order wins instead of throwing.
                parameterValues[namedScriptParameter] = keyValuePair.Value;
            }

            HashSet<string> groups = new HashSet<string>();
            foreach(KeyValuePair<INamedScriptParameter, double> parameterValue in parameterValues)
            {
                // SetPendingValue returns the groups affected by the new value. Their names go
                // into a set, so a name reported by several parameters is stored once. A null
                // group or a null name is recorded as the empty string.
                groups.AddRange<string>(from g in parameterValue.Key.SetPendingValue(parameterValue.Value)
                select ((g != null) ? g.Name : null) ?? string.Empty);
            }

            // Only script groups whose name is in the collected set are selected. The query is
            // deferred, so the filter runs when it is enumerated. The result of
            // RunPublishedScriptsMainThread becomes the return value.
            scriptGroups = (from g in OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptGroupManager.GetScriptGroups()
            where groups.Contains(g.Name)
            select g);
            return OblaLio.UserInterface.Session.Current.ScriptingContext.ScriptGroupManager.RunPublishedScriptsMainThread(scriptGroups);
        }
        
        public bool SoundEnabled
        {
            get
            {
                return Sounds.SoundEnabled;
            }
            set
            {
                Sounds.SoundEnabled = value;
            }
        }
        
        internal void SetTranslatorOptions(FileType fileType, ImportType importType)
        {
            // Both API enums are converted to their internal equivalents before the pairing is
            // stored in the translator options singleton.
            FileTypes internalFileType = FileTypeHelper.ToInternal(fileType);
            OblaLio.Translator.TranslatorOptions.ImportType internalImportType = ImportTypeHelper.ToInternal(importType);
            OblaLio.Translator.TranslatorOptions.Instance.SetImportTypeForFileType(internalFileType, internalImportType);
        }
        
        internal void OverrideOpenFileFilter(string filterString, int defaultFilterIndex)
        {
            // The filter string and its default index are written together on the application
            // object, so the two values describe the same filter.
            ApplicationManager.Application.OverrideOpenFilterString = filterString;
            ApplicationManager.Application.OverrideOpenFilterIndex = defaultFilterIndex;
        }
        
        public void TerminateCommand()
        {
            // The default modeler is signalled first and the current session is interrupted
            // second. Unlike InterruptModeler, this does not signal the mesh modeler.
            DefaultModeler.Modeler.SignalAbort();
            OblaLio.UserInterface.Session.Current.Interrupt();
        }
        
        public bool SetSelectionToolOn3D
        {
            get
            {
                // The value passes straight through to NotSetPullToolOn3DMode without negation, so
                // true here stores true in that setting.
                return UserSettings.Default.NotSetPullToolOn3DMode;
            }
            set
            {
                UserSettings.Default.NotSetPullToolOn3DMode = value;
            }
        }
        
        public void SetImportFreeCurvesOption(bool value)
        {
            // Each of the import option setters below writes one flag under
            // UserSettings.Default.FileSettings. Most target ImportProcessing, while the
            // hidden-components option writes ComponentSettings.AllowHiddenImport and the Catia
            // options write the Catia section.
            UserSettings.Default.FileSettings.ImportProcessing.ImportFreeCurves = value;
        }
        
        public void SetImportPointsOption(bool value)
        {
            UserSettings.Default.FileSettings.ImportProcessing.ImportPoints = value;
        }
        
        public void SetImportPlanesOption(bool value)
        {
            UserSettings.Default.FileSettings.ImportProcessing.ImportPlanes = value;
        }
        
        public void SetImportAxesOption(bool value)
        {
            UserSettings.Default.FileSettings.ImportProcessing.ImportAxes = value;
        }
        
        public void SetImportCoordinateSystemsOption(bool value)
        {
            UserSettings.Default.FileSettings.ImportProcessing.ImportCoordinateSystems = value;
        }
        
        public void SetImportObjectNamesOption(bool value)
        {
            UserSettings.Default.FileSettings.ImportProcessing.ImportObjectNames = value;
        }
        
        public void SetImportHiddenComponentsAndGeometryOption(bool value)
        {
            UserSettings.Default.FileSettings.ComponentSettings.AllowHiddenImport = value;
        }
        
        public void SetImproveImportedDataOption(bool value)
        {
            UserSettings.Default.FileSettings.ImportProcessing.ImproveImportedBodies = value;
        }
        
        public void SetHealBodiesOption(bool value)
        {
            // The boolean becomes a healing level: false stores 0 and true stores 1. No other
            // level can be set through this method.
            int healingValue = 0;
            if (value)
            {
                healingValue = 1;
            }

            UserSettings.Default.FileSettings.ImportProcessing.BodyHealingLevel = healingValue;
        }
        
        public void SetImportMaterialsOption(bool value)
        {
            UserSettings.Default.FileSettings.ImportProcessing.ImportMaterials = value;
        }
        
        public void SetCatiaMapGeometricSetsToGroupsOption(bool value)
        {
            // Writes the Catia section of the file settings, not ImportProcessing.
            UserSettings.Default.FileSettings.Catia.MapCATIAGeometricSetsToOblaLioGroups = value;
        }
        
        public void SetCatiaTrimControlPointsOutsideFaceBoundaries(bool value)
        {
            UserSettings.Default.FileSettings.Catia.ImportTrimControlPointsOutsideFaceBoundaries = value;
        }

        // Events
        private static SessionChangedForwarder sessionChangedForwarder;

        private static SessionChangedForwarder SessionChanged
        {
            get
            {
                return sessionChangedForwarder ?? (sessionChangedForwarder = new SessionChangedForwarder());
            }
        }

        /// <summary>
        /// AddHandler and RemoveHandler attach to and detach from Session.Current as it is at the
        /// moment they run. The subscription therefore follows whichever session was current at
        /// that point.
        /// </summary>
        private class SessionChangedForwarder : EventForwarder<object, EventHandlerArgs<ExtendedSessionChangedEventArgs>>
        {
            protected override void AddHandler()
            {
                OblaLio.UserInterface.Session.Current.CommandCompleted += HandleEvent;
            }
            
            protected override void RemoveHandler()
            {
                OblaLio.UserInterface.Session.Current.CommandCompleted -= HandleEvent;
            }
            
            private void HandleEvent(object sender, CommandCommittedEventArgs args)
            {
                // Failed commands are dropped. A succeeded command is forwarded with the API
                // Application type as sender, and with the name, command type name and undo flag
                // copied into a new ExtendedSessionChangedEventArgs.
                if (args.Succeeded)
                {
                    ForwardEvent(new EventHandlerArgs<ExtendedSessionChangedEventArgs>(typeof(OblaLio.Api.V251.Application), new ExtendedSessionChangedEventArgs {Name = args.Name, CommandTypeName = args.CommandTypeName, UndoStepAdded = args.UndoStepAdded}));
                }
            }
        }
        
        public void Add_SessionChanged(EventHandlerShim<ExtendedSessionChangedEventArgs> handler)
        {
            // Registration goes through the shared static forwarder, so handlers added from any
            // instance receive the same forwarded events.
            SessionChanged.AddShim(handler);
        }
        
        public void Remove_SessionChanged(EventHandlerShim<ExtendedSessionChangedEventArgs> handler)
        {
            SessionChanged.RemoveShim(handler);
        }
    }
    
    /// <summary>
    /// Plain data carrier filled by the session-changed forwarder. The Serializable attribute lets
    /// the runtime's serializers copy its three properties.
    /// </summary>
    [Serializable]
    public class ExtendedSessionChangedEventArgs : EventArgs
    {
        public string Name {
            get;
            set;
        }
        
        public string CommandTypeName {
            get;
            set;
        }
        
        public bool UndoStepAdded {
            get;
            set;
        }
    }
    
    /// <summary>
    /// Public static entry point for modeler operations, backed by a lazily created
    /// UnsupportedModelerOperationsStatic. GetModelerId, KnitBodies and OffsetLaminarEdges wrap the
    /// worker call in RemoteObject.Execute here. Sweep and Thicken call the worker directly, and
    /// the worker runs its own Execute around the modeler call.
    /// </summary>
    public class ModelerOperations
    {
        private static UnsupportedModelerOperationsStatic factory;
        
        private static UnsupportedModelerOperationsStatic Static
        {
            get
            {
                return factory ?? (factory = SingleCall.Create<UnsupportedModelerOperationsStatic>());
            }
        }
        
        public static int GetModelerId(OblaLio.Api.V251.Modeler.Topology entity)
        {
            // Callers get -1 if the delegate never assigns id. The worker also returns -1 when
            // unwrapping yields nothing.
            int id = -1;
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, delegate {
                id = Static.GetModelerId(entity);
            });
            return id;
        }
        
        public static int GetModelerId(DocObject entity)
        {
            int id = -1;
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, delegate {
                id = Static.GetModelerId(entity);
            });
            return id;
        }

        // Events

        public static event EventHandler<EventArgs> Interrupted
        {
            add
            {
                // Each add and remove wraps the handler in a new EventHandlerShim and hands it to
                // the worker's static forwarder.
                Static.Add_ModelerInterrupted(new EventHandlerShim<EventArgs>(value));
            }
            remove
            {
                Static.Remove_ModelerInterrupted(new EventHandlerShim<EventArgs>(value));
            }
        }
        
        public static void InterruptModeler()
        {
            Static.InterruptModeler();
        }
        
        public static void InterruptModelerAndWait()
        {
            // Blocks the calling thread until the modeler reports that it was interrupted. The
            // worker's polling loop does the waiting.
            Static.InterruptModelerAndWait();
        }
        
        public static SweepOutcome Sweep(IList<OblaLio.Api.V251.Geometry.ITrimmedCurve> profile, OblaLio.Api.V251.Geometry.ITrimmedCurve path, OblaLio.Api.V251.Geometry.ITrimmedCurve guide, SweepOptions options)
        {
            return Static.Sweep(profile, path, guide, options);
        }
        
        public static bool Thicken(OblaLio.Api.V251.Modeler.Body body, double distance, out ThickenErrorInfo errinfo)
        {
            // This overload defaults to one side and a tolerance of 0.00001. For example,
            // Thicken(body, 2.0, out e) behaves exactly like Thicken(body, 2.0, false, 0.00001,
            // out e).
            return Static.Thicken(body, distance, false, 0.00001, out errinfo);
        }
        
        public static bool Thicken(OblaLio.Api.V251.Modeler.Body body, double distance, bool bothsides, out ThickenErrorInfo errinfo)
        {
            return Static.Thicken(body, distance, bothsides, 0.00001, out errinfo);
        }
        
        public static bool Thicken(OblaLio.Api.V251.Modeler.Body body, double distance, bool bothsides, double tolerance, out ThickenErrorInfo errinfo)
        {
            return Static.Thicken(body, distance, bothsides, tolerance, out errinfo);
        }
        
        public static ICollection<OblaLio.Api.V251.Modeler.Body> KnitBodies(ICollection<OblaLio.Api.V251.Modeler.Body> bodies, KnitOptions opts)
        {
            // results stays null unless the worker assigns it. When the worker finds no result
            // bodies it throws instead of returning an empty collection.
            ICollection<OblaLio.Api.V251.Modeler.Body> results = null;
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, delegate {
                Static.KnitBodies(bodies, opts, out results);
            });
            return results;
        }
        
        public static ICollection<OblaLio.Api.V251.Modeler.Body> KnitBodies(ICollection<KeyValuePair<OblaLio.Api.V251.Modeler.Edge, OblaLio.Api.V251.Modeler.Edge>> edgePairs, KnitOptions opts)
        {
            ICollection<OblaLio.Api.V251.Modeler.Body> results = null;
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, delegate {
                Static.KnitBodies(edgePairs, opts, out results);
            });
            return results;
        }
        
        /// <summary>
        /// The worker refuses bodies that have a nominal body, so this overload only works on
        /// bodies without one.
        /// </summary>
        public static bool OffsetLaminarEdges(OblaLio.Api.V251.Modeler.Body body, ICollection<OblaLio.Api.V251.Modeler.Edge> specificEdges, double distance)
        {
            bool ok = false;
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, delegate {
                ok = Static.OffsetLaminarEdges(body, specificEdges, distance);
            });
            return ok;
        }
    }
    
    /// <summary>
    /// Worker behind ModelerOperations. It converts API wrappers into internal modeler objects,
    /// runs the modeler, and wraps the results back into API types.
    /// </summary>
    internal class UnsupportedModelerOperationsStatic : RemoteStatic
    {
        /// <summary>
        /// A Body is resolved through the inner IBody of its unwrapped solid body, and the key is
        /// read from that IBody. Any other topology uses its own key. For example, a Body whose
        /// ISolidBody has a null Body yields -1.
        /// </summary>
        public int GetModelerId(OblaLio.Api.V251.Modeler.Topology entity)
        {
            int id = -1;
            if (entity is OblaLio.Api.V251.Modeler.Body)
            {
                ISolidBody body = OblaLio.Api.V251.Modeler.Body.Unwrap("entity", entity as OblaLio.Api.V251.Modeler.Body);
                if (body == null)
                {
                    return id;
                }

                IBody modelerBody = body.Body;
                if (modelerBody == null)
                {
                    return id;
                }

                id = modelerBody.Key.Value;
            }
            else
            {
                ITopology topology = OblaLio.Api.V251.Modeler.Topology.Unwrap("entity", entity);
                if (topology == null)
                {
                    return id;
                }

                id = topology.Key.Value;
            }

            return id;
        }
        
        public int GetModelerId(DocObject entity)
        {
            // Handles DesignBody, DesignFace and DesignEdge through their Shape property; any
            // other DocObject returns -1. The edge test is a separate if that follows the body and
            // face chain, and it only assigns when the object is a DesignEdge.
            int id = -1;
            if (entity is DesignBody)
            {
                ISolidBody body = OblaLio.Api.V251.Modeler.Body.Unwrap("entity", (entity as DesignBody).Shape);
                if (body == null)
                {
                    return id;
                }

                IBody modelerBody = body.Body;
                if (modelerBody == null)
                {
                    return id;
                }

                id = modelerBody.Key.Value;
            }
            else if (entity is DesignFace)
            {
                ITopology topology = OblaLio.Api.V251.Modeler.Topology.Unwrap("entity", (entity as DesignFace).Shape);
                if (topology == null)
                {
                    return id;
                }

                id = topology.Key.Value;
            }

            if (entity is DesignEdge)
            {
                ITopology topology2 = OblaLio.Api.V251.Modeler.Topology.Unwrap("entity", (entity as DesignEdge).Shape);
                if (topology2 == null)
                {
                    return id;
                }

                id = topology2.Key.Value;
            }

            return id;
        }

        // Methods
        
        public void InterruptModeler()
        {
            // Signals both the solid modeler and the mesh modeler and returns at once without
            // waiting.
            DefaultModeler.Modeler.SignalAbort();
            DefaultModeler.MeshModeler.SignalAbort();
        }
        
        public void InterruptModelerAndWait()
        {
            try
            {
                // The handlers are attached before signalling, so an interrupted event raised
                // during SignalAbort still sets the flag.
                finishedInteruption = false;
                ModelerEvents.ModelerInterrupting += ModelerEvents_ModelerInterrupting;
                ModelerEvents.ModelerInterrupted += ModelerEvents_ModelerInterrupted;
                DefaultModeler.Modeler.SignalAbort();
                DefaultModeler.MeshModeler.SignalAbort();
                // The loop polls every 10 ms and calls DoEvents, so pending window messages, and
                // any events raised through them, are processed while the thread waits. A
                // ModelerInterrupting event sets the flag back to false, which extends the wait
                // until a later ModelerInterrupted arrives.
                while (!finishedInteruption)
                {
                    System.Threading.Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            finally
            {
                // Detaching in finally stops handlers from piling up across calls, even when the
                // wait ends with an exception. Resetting the flag prepares the next call.
                ModelerEvents.ModelerInterrupting -= ModelerEvents_ModelerInterrupting;
                ModelerEvents.ModelerInterrupted -= ModelerEvents_ModelerInterrupted;
                finishedInteruption = false;
            }
        }
        
        public SweepOutcome Sweep(IList<OblaLio.Api.V251.Geometry.ITrimmedCurve> profile, OblaLio.Api.V251.Geometry.ITrimmedCurve path, OblaLio.Api.V251.Geometry.ITrimmedCurve guide, SweepOptions options)
        {
            SweepOutcome outcome = SweepOutcome.NotExecuted;

            // All unwrapping happens before Execute; only the ExtrudeSketch call runs inside it.
            OblaLio.Modeler.SweepOptions opts = SweepOptions.UnWrap(options);

            OblaLio.Modeler.SweepOutcome tmpOutcome = null;
            ICollection<OblaLio.Geometry.ITrimmedCurve> profileCurves = OblaLio.Api.V251.Geometry.TrimmedCurve.Unwrap("profile", profile);
            OblaLio.Geometry.ITrimmedCurve pathCurve = OblaLio.Api.V251.Geometry.TrimmedCurve.Unwrap("path", path);
            OblaLio.Geometry.ITrimmedCurve guideCurve = OblaLio.Api.V251.Geometry.TrimmedCurve.Unwrap("guide", guide);
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, delegate {
                // The path and the guide are each wrapped as one-element collections, and the
                // third argument is passed as null.
                tmpOutcome = DefaultModeler.Modeler.CreateModel().ExtrudeSketch(new OblaLio.Geometry.ITrimmedCurve[] { pathCurve }.Create<OblaLio.Geometry.ITrimmedCurve>(), profileCurves, null, opts, new OblaLio.Geometry.ITrimmedCurve[] { guideCurve }.Create<OblaLio.Geometry.ITrimmedCurve>());
            });
            // A null outcome, including the case where the delegate never assigns one, is reported
            // as GenericError rather than NotExecuted.
            if (tmpOutcome != null)
            {
                outcome = SweepOutcome.Wrap(tmpOutcome);
            }
            else
            {
                outcome = SweepOutcome.GenericError;
            }

            return outcome;
        }
        
        public bool Thicken(OblaLio.Api.V251.Modeler.Body body, double distance, bool bothsides, double tolerance, out ThickenErrorInfo errorInfo)
        {
            bool ok = false;
            // errorInfo is non-null only when the modeler hands back an error object. ok and err
            // are captured locals assigned inside Execute.
            errorInfo = null;
            OblaLio.Modeler.ISolidBody mbody = OblaLio.Api.V251.Modeler.Body.Unwrap("body", body);
            OblaLio.Modeler.ThickenOptions options = new OblaLio.Modeler.ThickenOptions();
            options.BothSides = bothsides;
            options.Tolerance = tolerance;
            OblaLio.Modeler.ThickenErrorInfo err = null;
            RemoteObject.Execute(RemoteObject.Access.Write, RemoteObject.UseThread.Any, delegate {
                ok = DefaultModeler.Modeler.ThickenSheetBody(mbody, distance, options, out err);
            });
            if (err != null)
            {
                errorInfo = ThickenErrorInfo.Wrap(err);
            }

            return ok;
        }
        
        public void KnitBodies(ICollection<OblaLio.Api.V251.Modeler.Body> iBodies, KnitOptions opts, out ICollection<OblaLio.Api.V251.Modeler.Body> resultBodies)
        {
            resultBodies = new List<OblaLio.Api.V251.Modeler.Body>();
            ICollection<OblaLio.Modeler.ISolidBody> bodies = OblaLio.Api.V251.Modeler.Body.Unwrap("bodies", iBodies);
            OblaLio.Modeler.KnitOptions tmpOpts = KnitOptions.UnWrap(opts);
            ICollection<INominalBody> nominalTargets = new List<INominalBody>();
            INominalBody main = null;
            // The first body becomes main and the others become targets. The loop stops at the
            // first body that has no nominal body, which leaves the target list short.
            foreach(OblaLio.Api.V251.Modeler.Body body in iBodies)
            {
                INominalBody nominalTarget = NominalBody.GetNominalBody(body.Subject);
                if (nominalTarget == null)
                {
                    break;
                }

                if (main == null)
                {
                    main = nominalTarget;
                }
                else
                {
                    nominalTargets.Add(nominalTarget);
                }
            }

            ICollection<OblaLio.Modeler.ISolidBody> resultOblaLioBodies = null;
            BodyTracker tracker = null;
            // A tracker is built only when every body after the first was added. For example, with
            // 3 design bodies: main plus 2 targets gives 2 == 3 - 1, so a tracker is built. If the
            // second body has no nominal body: 0 targets, so none is built. With an empty input: 0
            // != -1, so none is built.
            if (nominalTargets.Count == bodies.Count - 1)
            {
                tracker = new BodyTracker(main, nominalTargets, null);
            }

            // A using statement accepts null, so without a tracker nothing is disposed and the
            // knit runs untracked. Otherwise the BufferedTrackerBlock is disposed right after the
            // knit.
            using (tracker != null ? new OblaLio.Modeler.BufferedTrackerBlock(tracker) : null)
            {
                DefaultModeler.Modeler.KnitBodies(bodies, tmpOpts, out resultOblaLioBodies, tracker);
            }

            if (resultOblaLioBodies != null && resultOblaLioBodies.Count > 0)
            {
                foreach(OblaLio.Modeler.ISolidBody oblaLioBody in resultOblaLioBodies)
                {
                    resultBodies.Add(OblaLio.Api.V251.Modeler.Body.Wrap(oblaLioBody));
                }
            }

            // An empty result is turned into an Error.OperationFailed exception, so callers never
            // receive an empty collection.
            if (resultBodies == null || resultBodies.Count == 0)
            {
                throw Error.OperationFailed;
            }
        }
        
        public void KnitBodies(ICollection<KeyValuePair<OblaLio.Api.V251.Modeler.Edge, OblaLio.Api.V251.Modeler.Edge>> iEdgePairs, KnitOptions opts, out ICollection<OblaLio.Api.V251.Modeler.Body> resultBodies)
        {
            resultBodies = new List<OblaLio.Api.V251.Modeler.Body>();
            List<OblaLio.Collections.Pair<OblaLio.Modeler.IEdge, OblaLio.Modeler.IEdge>> edgePairs = new List<OblaLio.Collections.Pair<OblaLio.Modeler.IEdge, OblaLio.Modeler.IEdge>>();
            List<OblaLio.Modeler.IBody> tmpBodies = new List<OblaLio.Modeler.IBody>();
            foreach(KeyValuePair<OblaLio.Api.V251.Modeler.Edge, OblaLio.Api.V251.Modeler.Edge> item in iEdgePairs)
            {
                // The body of each pair's key edge is checked for a nominal body. One such body
                // aborts the whole call before any pair is unwrapped or knitted.
                INominalBody nominalTarget = NominalBody.GetNominalBody(item.Key.Body.Subject);
                if (nominalTarget != null)
                {
                    throw Error.UnexpectedCase("Design objects not allowed");
                }

                OblaLio.Modeler.IEdge edge1 = OblaLio.Api.V251.Modeler.Edge.Unwrap("edge1", item.Key);
                OblaLio.Modeler.IEdge edge2 = OblaLio.Api.V251.Modeler.Edge.Unwrap("edge2", item.Value);
                edgePairs.Add(new OblaLio.Collections.Pair<OblaLio.Modeler.IEdge, OblaLio.Modeler.IEdge>(edge1, edge2));
                if (!tmpBodies.Contains(edge1.Body))
                {
                    tmpBodies.Add(edge1.Body);
                }

                if (!tmpBodies.Contains(edge2.Body))
                {
                    tmpBodies.Add(edge2.Body);
                }
            }

            OblaLio.Modeler.KnitOptions tmpOpts = KnitOptions.UnWrap(opts);
            ICollection<OblaLio.Modeler.ISolidBody> resultOblaLioBodies = null;
            // No tracker is passed here, unlike the overload that takes bodies.
            DefaultModeler.Modeler.KnitBodies(edgePairs, tmpOpts, out resultOblaLioBodies);
            if (resultOblaLioBodies != null && resultOblaLioBodies.Count > 0)
            {
                foreach(OblaLio.Modeler.ISolidBody oblaLioBody in resultOblaLioBodies)
                {
                    resultBodies.Add(OblaLio.Api.V251.Modeler.Body.Wrap(oblaLioBody));
                }
            }

            if (resultBodies == null || resultBodies.Count == 0)
            {
                throw Error.OperationFailed;
            }
        }
        
        public bool OffsetLaminarEdges(OblaLio.Api.V251.Modeler.Body body, ICollection<OblaLio.Api.V251.Modeler.Edge> specificEdges, double distance)
        {
            // Refuses bodies that have a nominal body, so only bodies without one are offset. The
            // modeler receives a null tracker.
            OblaLio.Modeler.ISolidBody body2 = OblaLio.Api.V251.Modeler.Body.Unwrap("body", body);
            INominalBody mBody = NominalBody.GetNominalBody(body2);
            if (mBody != null)
            {
                throw Error.UnexpectedCase("Design objects not allowed");
            }

            ICollection<OblaLio.Modeler.IEdge> sEdges = OblaLio.Api.V251.Modeler.Edge.Unwrap("edges", specificEdges);
            OblaLio.Modeler.ITracker tracker = null;
            return DefaultModeler.Modeler.OffsetLaminarEdges(body2, sEdges, distance, tracker);
        }

        // Events
        private static ModelerInterruptedForwarder modelerInterruptedForwarder;

        /// <summary>
        /// Instance flag set by ModelerInterrupted and cleared by ModelerInterrupting. The wait
        /// loop in InterruptModelerAndWait is its only reader.
        /// </summary>
        private bool finishedInteruption;

        private static ModelerInterruptedForwarder ModelerInterrupted
        {
            get
            {
                return modelerInterruptedForwarder ?? (modelerInterruptedForwarder = new ModelerInterruptedForwarder());
            }
        }
        
        /// <summary>
        /// Re-raises ModelerEvents.ModelerInterrupted with the default modeler as sender and a new
        /// empty EventArgs, so the original sender and args are not passed on.
        /// </summary>
        private class ModelerInterruptedForwarder : EventForwarder<OblaLio.Modeler.IModeler, EventHandlerArgs<EventArgs>>
        {
            protected override void AddHandler()
            {
                OblaLio.Modeler.ModelerEvents.ModelerInterrupted += HandleEvent;
            }
            
            protected override void RemoveHandler()
            {
                OblaLio.Modeler.ModelerEvents.ModelerInterrupted -= HandleEvent;
            }
            
            private void HandleEvent(object sender, EventArgs args)
            {
                ForwardEvent(new EventHandlerArgs<EventArgs>(OblaLio.Modeler.DefaultModeler.Modeler, new EventArgs()));
            }
        }
        
        private void ModelerEvents_ModelerInterrupted(object sender, EventArgs e)
        {
            finishedInteruption = true;
        }
        
        private void ModelerEvents_ModelerInterrupting(object sender, EventArgs e)
        {
            finishedInteruption = false;
        }
        
        public void Add_ModelerInterrupted(EventHandlerShim<EventArgs> handler)
        {
            // Uses the static forwarder, so handlers registered through any worker instance share
            // one subscription path.
            ModelerInterrupted.AddShim(handler);
        }
        
        public void Remove_ModelerInterrupted(EventHandlerShim<EventArgs> handler)
        {
            ModelerInterrupted.RemoveShim(handler);
        }
    }
    
    /// <summary>
    /// Static facade that forwards option queries and changes by name to the internal
    /// IncubatorOptions. IsEnabled asks Checked, SetOption goes through the Default instance, and
    /// HasOption is a static lookup.
    /// </summary>
    public class IncubatorOptions
    {
        private static UnsupportedIncubatorOptionsStatic factory;
        
        private static UnsupportedIncubatorOptionsStatic Static
        {
            get
            {
                return factory ?? (factory = SingleCall.Create<UnsupportedIncubatorOptionsStatic>());
            }
        }
        
        public static bool IsEnabled(string name)
        {
            return Static.IsEnabled(name);
        }
        
        public static void SetOption(string name, bool value)
        {
            Static.SetOption(name, value);
        }
        
        public static bool HasOption(string name)
        {
            return Static.HasOption(name);
        }
    }
    
    internal class UnsupportedIncubatorOptionsStatic : RemoteStatic
    {
        public bool IsEnabled(string name)
        {
            return OblaLio.IncubatorOptions.Checked(name);
        }
        
        public void SetOption(string name, bool value)
        {
            OblaLio.IncubatorOptions.Default.SetOption(name, value);
        }
        
        public bool HasOption(string name)
        {
            return OblaLio.IncubatorOptions.HasOption(name);
        }
    }
    
    /// <summary>
    /// Forwards ApproximateChain to a lazily created FinMethodsStatic, passing its arguments
    /// unchanged.
    /// </summary>
    public class FinMethods
    {
        private static FinMethodsStatic factory;
        
        private static FinMethodsStatic Static
        {
            get
            {
                return factory ?? (factory = SingleCall.Create<FinMethodsStatic>());
            }
        }
        
        public static IList<OblaLio.Api.V251.Geometry.ITrimmedCurve> ApproximateChain(double tolerance, IList<OblaLio.Api.V251.Modeler.Fin> fins, OblaLio.Api.V251.Geometry.FitMethod method)
        {
            return Static.ApproximateChain(tolerance, fins, method);
        }
    }
}
