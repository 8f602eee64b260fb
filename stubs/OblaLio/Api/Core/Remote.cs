// Stand-in for the OblaLio host (public API): remoting plumbing (RemoteObject, SingleCall), argument checks, errors, wrapper creation and events. Not the real product.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Manufacturing.Tests")]

namespace OblaLio.Api.V251
{
    public abstract class RemoteObject
    {
        protected RemoteObject() { }
        public enum Access { Read, Write, PermittedWrite }
        public enum UseThread { Any, Main }
        internal static T Result<T>(Access access, UseThread thread, Func<T> func) { return func(); }
        internal static void Execute(Access access, UseThread thread, OblaLio.Task task) { task(); }
    }

    public abstract class RemoteStatic { }

    internal static class SingleCall
    {
        public static T Create<T>() where T : new() { return new T(); }
    }

    // keeps objects alive on request of add-ins (the host would otherwise release remote objects)
    public static class Api
    {
        static readonly HashSet<object> kept = new HashSet<object>();
        public static void KeepAlive(object obj, bool keepAlive) { if (keepAlive) kept.Add(obj); else kept.Remove(obj); }
        internal static bool IsKeptAlive(object obj) { return kept.Contains(obj); }
        // the host runs in the application domain that loaded it; callers from other domains are remote
        static readonly AppDomain hostDomain = AppDomain.CurrentDomain;
        internal static bool IsMainDomain { get { return AppDomain.CurrentDomain == hostDomain; } }
    }

    internal static class Argument
    {
        public static void ObjectIsNotNull(string name, object value) { if (value == null) throw new ArgumentNullException(name); }
        public static void LengthIsPositive(string name, double value) { if (!(value > 0) || double.IsInfinity(value)) throw new ArgumentOutOfRangeException(name, value, "Length must be positive."); }
        public static void AngleIsPositive(string name, double value) { if (!(value > 0) || double.IsInfinity(value)) throw new ArgumentOutOfRangeException(name, value, "Angle must be positive."); }
        public static void CollectionIsNotEmpty<T>(string name, ICollection<T> value) { ObjectIsNotNull(name, value); if (value.Count == 0) throw new ArgumentException("Collection cannot be empty.", name); }
        public static void DirectionIsNotZero(string name, Geometry.Direction value) { if (value.IsZero) throw new ArgumentException("Direction cannot be zero.", name); }
        public static void PathIsValid(string name, string path)
        {
            ObjectIsNotNull(name, path);
            if (path.Trim().Length == 0 || path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0) throw new ArgumentException("Invalid path.", name);
        }
    }

    internal static class Error
    {
        public static Exception OperationFailed { get { return new InvalidOperationException("The operation failed."); } }
        public static Exception UnexpectedCase(string text) { return new InvalidOperationException(text); }
    }

    internal static class TypeHelper
    {
        public static bool IsType<T>(Type type) { return type.IsAssignableFrom(typeof(T)) || typeof(T).IsAssignableFrom(type); }
    }

    // orders the segment pairs of an edge rendering (p0 p1, p1 p2, ...) into one polyline
    internal class SegmentSorter
    {
        public List<Geometry.Point> Sort(OblaLio.Geometry.Point3D[] polyLine)
        {
            var segs = new List<KeyValuePair<OblaLio.Geometry.Point3D, OblaLio.Geometry.Point3D>>();
            for (int i = 0; i + 1 < polyLine.Length; i += 2) segs.Add(new KeyValuePair<OblaLio.Geometry.Point3D, OblaLio.Geometry.Point3D>(polyLine[i], polyLine[i + 1]));
            var chain = new List<OblaLio.Geometry.Point3D>();
            if (segs.Count == 0) return new List<Geometry.Point>();
            chain.Add(segs[0].Key); chain.Add(segs[0].Value); segs.RemoveAt(0);
            while (segs.Count > 0)
            {
                int i = segs.FindIndex(s => s.Key.IsInVicinity(chain[chain.Count - 1], 1e-9));
                if (i >= 0) { chain.Add(segs[i].Value); segs.RemoveAt(i); continue; }
                i = segs.FindIndex(s => s.Value.IsInVicinity(chain[0], 1e-9));
                if (i >= 0) { chain.Insert(0, segs[i].Key); segs.RemoveAt(i); continue; }
                i = segs.FindIndex(s => s.Value.IsInVicinity(chain[chain.Count - 1], 1e-9));
                if (i >= 0) { chain.Add(segs[i].Key); segs.RemoveAt(i); continue; }
                chain.Add(segs[0].Key); chain.Add(segs[0].Value); segs.RemoveAt(0);
            }
            return chain.Select(Geometry.Point.Wrap).ToList();
        }
    }

    internal class SegmentSorter2 : SegmentSorter { }

    internal static class WriteBlockStatic { public static bool BlockIsActive { get; set; } }

    // runs a task as one undoable step of the active document
    public static class WriteBlock
    {
        public static void ExecuteTask(string text, OblaLio.Task task)
        {
            bool outer = !WriteBlockStatic.BlockIsActive;
            WriteBlockStatic.BlockIsActive = true;
            try { OblaLio.UserInterface.Session.Current.ExecuteCommand(text, task); }
            finally { if (outer) WriteBlockStatic.BlockIsActive = false; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ExtensionAttribute : Attribute
    {
        public ExtensionAttribute(Type type) { Type = type; }
        public Type Type { get; }
    }

    internal abstract class WrapperCreator<TSubject, TWrapper>
    {
        public abstract TWrapper CreateWrapper(TSubject subject);
    }

    // one wrapper per subject and wrapper kind, so that wrappers compare by reference
    internal static class WrapperCache
    {
        static readonly ConditionalWeakTable<object, Dictionary<Type, object>> table = new ConditionalWeakTable<object, Dictionary<Type, object>>();
        public static T Get<T>(object subject, Type kind, Func<T> create) where T : class
        {
            if (subject == null) return null;
            var map = table.GetOrCreateValue(subject);
            object w;
            if (!map.TryGetValue(kind, out w)) map[kind] = w = create();
            return (T)w;
        }
    }

    // finds the wrapper creator of a subject through the [Extension(typeof(X))] attribute on nested Creator classes
    internal static class WrapperCreators
    {
        static Dictionary<Type, WrapperCreator<IEvaluation, IDocObject>> creators;
        static Dictionary<Type, WrapperCreator<IEvaluation, IDocObject>> Creators
        {
            get
            {
                if (creators != null) return creators;
                creators = new Dictionary<Type, WrapperCreator<IEvaluation, IDocObject>>();
                foreach (Type t in typeof(WrapperCreators).Assembly.GetTypes())
                {
                    var attr = t.GetCustomAttribute<ExtensionAttribute>();
                    if (attr != null && typeof(WrapperCreator<IEvaluation, IDocObject>).IsAssignableFrom(t))
                        creators[attr.Type] = (WrapperCreator<IEvaluation, IDocObject>)Activator.CreateInstance(t, true);
                }
                return creators;
            }
        }
        public static IDocObject Create(IEvaluation subject)
        {
            Type t = subject.GetType();
            var fits = Creators.Where(kv => kv.Key.IsAssignableFrom(t)).ToList();
            var best = fits.Where(kv => !fits.Any(o => o.Key != kv.Key && kv.Key.IsAssignableFrom(o.Key))).Select(kv => kv.Value).FirstOrDefault();
            if (best == null) throw new ArgumentException("No wrapper for " + t.Name);
            return best.CreateWrapper(subject);
        }
    }

    public abstract class HandlerShim
    {
        internal abstract Delegate Handler { get; }
        internal abstract void Invoke(object args);
        public override bool Equals(object obj) { var o = obj as HandlerShim; return o != null && Equals(o.Handler, Handler); }
        public override int GetHashCode() { return Handler == null ? 0 : Handler.GetHashCode(); }
    }

    public class EventHandlerArgs<T>
    {
        public EventHandlerArgs(object sender, T args) { Sender = sender; Args = args; }
        public object Sender { get; }
        public T Args { get; }
    }

    public class CancelStatus { public bool IsCanceled { get; set; } }

    public class CancelHandlerArgs<T> : EventHandlerArgs<T>
    {
        public CancelHandlerArgs(object sender, T args, CancelStatus status) : base(sender, args) { Status = status; }
        public CancelStatus Status { get; }
    }

    public class EventHandlerShim<T> : HandlerShim
    {
        readonly EventHandler<T> handler;
        public EventHandlerShim(EventHandler<T> handler) { this.handler = handler; }
        internal override Delegate Handler { get { return handler; } }
        internal override void Invoke(object args) { var a = (EventHandlerArgs<T>)args; handler(a.Sender, a.Args); }
    }

    // a handler that may cancel: it returns true to cancel the operation
    public class CancelHandlerShim<T> : HandlerShim
    {
        readonly Func<object, T, bool> handler;
        public CancelHandlerShim(Func<object, T, bool> handler) { this.handler = handler; }
        internal override Delegate Handler { get { return handler; } }
        internal override void Invoke(object args)
        {
            var a = (CancelHandlerArgs<T>)args;
            if (handler(a.Sender, a.Args)) a.Status.IsCanceled = true;
        }
    }

    // forwards a host event to the add-in handlers; listens to the host only while there are handlers
    internal abstract class EventForwarder<TSender, TArgs>
    {
        readonly List<HandlerShim> shims = new List<HandlerShim>();
        protected abstract void AddHandler();
        protected abstract void RemoveHandler();
        protected void ForwardEvent(TArgs args) { foreach (var s in shims.ToList()) s.Invoke(args); }
        public void AddShim(HandlerShim shim) { shims.Add(shim); if (shims.Count == 1) AddHandler(); }
        public void RemoveShim(HandlerShim shim) { if (shims.Remove(shim) && shims.Count == 0) RemoveHandler(); }
        public int Count { get { return shims.Count; } }
    }

    public class SubjectEventArgs<T> : EventArgs
    {
        public SubjectEventArgs(T subject) { Subject = subject; }
        public T Subject { get; }
    }

    internal static class APIHelper
    {
        public static event EventHandler<SubjectEventArgs<ICollection<IEvaluation>>> Deleted;
        public static event CancelEventHandler Deleting;
        public static event EventHandler<FeatureTrackCommandCompleteArgs> FeatureTrackStateCommandComplete;
        public static event EventHandler<FeatureTrackMessageArgs> FeatureTrackMessage;
        public enum FeatureTrackMessageKind { Information, Warning, Error }
        internal class FeatureTrackCommandCompleteArgs : EventArgs { }
        internal class FeatureTrackMessageArgs : EventArgs
        {
            public FeatureTrackMessageArgs(string message, FeatureTrackMessageKind type) { Message = message; Type = type; }
            public string Message { get; }
            public FeatureTrackMessageKind Type { get; }
        }
        // asks the listeners first (they may cancel), then deletes and tells them
        public static bool Delete(ICollection<IEvaluation> subjects)
        {
            var cancel = new CancelEventArgs();
            if (Deleting != null) Deleting(subjects, cancel);
            if (cancel.Cancel) return false;
            foreach (var s in subjects.OfType<OblaLio.DocumentModel.DocNode>()) s.Delete();
            if (Deleted != null) Deleted(null, new SubjectEventArgs<ICollection<IEvaluation>>(subjects));
            return true;
        }
    }
}
