using System;
using System.Collections.Generic;

namespace Melsatra
{
    /// <summary>
    /// The service container: the start registers one instance per type, the game resolves it
    /// wherever it needs it.
    /// </summary>
    public static class SC
    {
        private static Dictionary<Type, object> _Instances = new Dictionary<Type, object>();

        /// <summary>
        /// Registers the instance for T, replacing any instance registered before.
        /// </summary>
        public static void Register<T>(T instance)
        {
            _Instances[typeof(T)] = instance;
        }

        /// <summary>
        /// Throws when nothing is registered for T.
        /// </summary>
        public static T Resolve<T>()
        {
            T instance;
            if (!TryResolve(out instance))
            {
                throw new InvalidOperationException("SC: no instance registered for " + typeof(T).FullName);
            }
            return instance;
        }

        /// <summary>
        /// Answers false and leaves instance at its default when nothing is registered for T.
        /// </summary>
        public static bool TryResolve<T>(out T instance)
        {
            object registered;
            if (_Instances.TryGetValue(typeof(T), out registered))
            {
                instance = (T)registered;
                return true;
            }
            instance = default(T);
            return false;
        }
    }
}
