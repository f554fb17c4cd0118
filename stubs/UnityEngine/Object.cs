// Stand-in for Unity's engine (UnityEngine): the base of everything the engine holds; a destroyed object equals null.
namespace UnityEngine
{
    public class Object
    {
        private static int _NextId;

        private int _id = ++_NextId;
        private string _name;
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name ?? ""; }
            set { _name = value; }
        }

        public int GetInstanceID() { return _id; }

        // Marks the object; the engine finishes it (OnDisable, OnDestroy) at the end of the frame.
        public static void Destroy(Object obj) { Engine.MarkDestroyed(obj); }

        // A GameObject or Component is cloned with its hierarchy (see Engine.Clone); any other object is copied.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject || original is Component)
            {
                return (T)Engine.Clone(original);
            }
            Object copy = (Object)original.MemberwiseClone();
            copy._id = ++_NextId;
            return (T)copy;
        }

        private static bool Alive(Object o) { return (object)o != null && !o._destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            if ((object)y == null)
            {
                return !Alive(x);
            }
            if ((object)x == null)
            {
                return !Alive(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return Alive(o); }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && !Alive(this)); }

        public override int GetHashCode() { return _id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }
}
