using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Melsatra
{
    /// <summary>
    /// Calls a handler when one property of an INotifyPropertyChanged source changes. The handler's
    /// target (usually a view) is held weakly: once it is collected or destroyed, the subscription
    /// ends by itself. Disposing the returned object ends it at once.
    /// </summary>
    public static class PropertyWeakSubscription
    {
        /// <summary>
        /// property names the source's property, e.g. () => userData.UserCoin.
        /// </summary>
        public static IDisposable Subscribe<TSource, TProperty>(TSource source, Expression<Func<TProperty>> property, Action handler) where TSource : INotifyPropertyChanged
        {
            return new Subscription(source, GetPropertyName(property), handler, null);
        }

        /// <summary>
        /// As above; the handler gets state at each change.
        /// </summary>
        public static IDisposable Subscribe<TSource, TProperty>(TSource source, Expression<Func<TProperty>> property, Action<object> handler, object state) where TSource : INotifyPropertyChanged
        {
            return new Subscription(source, GetPropertyName(property), handler, state);
        }

        private static string GetPropertyName<TProperty>(Expression<Func<TProperty>> property)
        {
            Expression body = property.Body;
            if (body is UnaryExpression)
            {
                body = ((UnaryExpression)body).Operand;
            }
            MemberExpression member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("PropertyWeakSubscription: the expression must name a property: " + property);
            }
            return member.Member.Name;
        }

        private class Subscription : IDisposable
        {
            private INotifyPropertyChanged _Source;
            private string _PropertyName;
            private WeakReference _Target;
            private MethodInfo _Method;
            private Type _HandlerType;
            private Delegate _StaticHandler;
            private object _State;

            public Subscription(INotifyPropertyChanged source, string propertyName, Delegate handler, object state)
            {
                _Source = source;
                _PropertyName = propertyName;
                _HandlerType = handler.GetType();
                _State = state;
                // A static handler has no target to hold weakly.
                if (handler.Target != null)
                {
                    _Target = new WeakReference(handler.Target);
                    _Method = handler.Method;
                }
                else
                {
                    _StaticHandler = handler;
                }
                _Source.PropertyChanged += OnPropertyChanged;
            }

            private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Disposed while the source was raising this very event.
                if (_Source == null)
                {
                    return;
                }
                // A null or empty name means that every property changed.
                if (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != _PropertyName)
                {
                    return;
                }
                Delegate handler = _StaticHandler;
                if (_Target != null)
                {
                    object target = _Target.Target;
                    // A destroyed Unity object equals null while .NET still holds it.
                    if (target == null || (target is UnityEngine.Object && (UnityEngine.Object)target == null))
                    {
                        Dispose();
                        return;
                    }
                    handler = Delegate.CreateDelegate(_HandlerType, target, _Method);
                }
                if (handler is Action)
                {
                    ((Action)handler)();
                }
                else
                {
                    ((Action<object>)handler)(_State);
                }
            }

            public void Dispose()
            {
                if (_Source != null)
                {
                    _Source.PropertyChanged -= OnPropertyChanged;
                    _Source = null;
                }
            }
        }
    }
}
