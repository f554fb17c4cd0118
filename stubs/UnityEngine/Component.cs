// Stand-in for Unity's engine (UnityEngine): components, behaviours and scripts (MonoBehaviour).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        /// <summary>
        /// Read-only in this stub; Unity's Component.tag also has a setter, which sets the tag of
        /// the component's GameObject.
        /// </summary>
        public string tag { get { return _gameObject.tag; } }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        // Brings the component's messages up to date with its object's state (scripts only).
        internal virtual void Refresh() { }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    Refresh();
                }
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && _gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _onEnabled, _started;

        internal override void Refresh()
        {
            if (_destroyed || Engine.Suspended)
            {
                return;
            }
            if (!_awoken && _gameObject.activeInHierarchy)
            {
                _awoken = true;
                Engine.AwakeBehaviour(this);
            }
            bool on = _awoken && _enabled && _gameObject.activeInHierarchy && !_destroyed;
            if (on && !_onEnabled)
            {
                _onEnabled = true;
                Engine.Send(this, "OnEnable");
            }
            else if (!on && _onEnabled)
            {
                _onEnabled = false;
                if (!_gameObject.activeInHierarchy)
                {
                    StopAllCoroutines();
                }
                Engine.Send(this, "OnDisable");
            }
        }

        // Calls the named method (no parameters, any access) after time seconds of scaled time.
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

        // Runs the first step at once; as in Unity, an inactive object cannot start one (null).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine._done = true;
            }
        }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }
}
