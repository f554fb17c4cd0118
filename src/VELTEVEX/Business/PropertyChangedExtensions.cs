/*
 * Helpers for the Business classes that implement INotifyPropertyChanged. Their setters pass their
 * own event to RaisePropertyChanged, and SubscribeProperty lets callers watch one property of such
 * an object.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace VELTEVEX.Business
{
    public static class PropertyChangedExtensions
    {
        /// <summary>
        /// The handler is passed in because an event can only be read inside its declaring class. A
        /// null handler, meaning no subscribers, invokes nothing, although the event args are still
        /// built.
        /// </summary>
        public static void RaisePropertyChanged(this INotifyPropertyChanged sender, string propertyName, PropertyChangedEventHandler propertyChanged)
        {
            var e = new PropertyChangedEventArgs(propertyName);
            var changed = propertyChanged;

            if (changed != null)
            {
                changed(sender, e);
            }
        }

        /// <summary>
        /// Melsatra.PropertyWeakSubscription.Subscribe, called on the source.
        /// </summary>
        public static IDisposable SubscribeProperty<TSource, TProperty>(this TSource source, Expression<Func<TProperty>> property, Action handler) where TSource : INotifyPropertyChanged
        {
            return Melsatra.PropertyWeakSubscription.Subscribe(source, property, handler);
        }
    }
}
