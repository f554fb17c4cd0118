/*
 * Root of the view hierarchy. It gives each view lazily resolved, cached access to shared managers
 * and services through SC, and it owns a list of IDisposable subscriptions that is disposed when
 * the view is disposed or destroyed. Subclasses add subscriptions with AddDisposable and drop them
 * one at a time, all at once with ClearDisposables, or through Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq.Expressions;
using UnityEngine.EventSystems;
using Melsatra;
using VELTEVEX.Managers;
using VELTEVEX.Services;

namespace VELTEVEX.Views
{
    public abstract class BaseView : MonoBehaviour, IDisposable
    {
        private IUserService _UserService;

        /// <summary>
        /// Resolved on first use and then cached. A failed TryResolve leaves the field null, so the
        /// lookup is retried on every later access; the other TryResolve properties follow the same
        /// pattern.
        /// </summary>
        public IUserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    SC.TryResolve(out _UserService);
                }
                return _UserService;
            }
        }

        private ViewManager _ViewManager;

        public ViewManager ViewManager
        {
            get
            {
                if (_ViewManager == null)
                {
                    SC.TryResolve(out _ViewManager);
                }
                return _ViewManager;
            }
        }

        private PopoverManager _PopoverManager;

        public PopoverManager PopoverManager
        {
            get
            {
                if (_PopoverManager == null)
                {
                    // Uses Resolve instead of TryResolve, as EffectManager does; the result is
                    // cached once it is non-null.
                    _PopoverManager = SC.Resolve<PopoverManager>();
                }
                return _PopoverManager;
            }
        }

        private EffectManager _EffectManager;

        public EffectManager EffectManager
        {
            get
            {
                if (_EffectManager == null)
                {
                    _EffectManager = SC.Resolve<EffectManager>();
                }
                return _EffectManager;
            }
        }


        private SoundManager _SoundManager;
        public SoundManager SoundManager
        {
            get
            {
                if (_SoundManager == null)
                {
                    SC.TryResolve(out _SoundManager);
                }
                return _SoundManager;
            }
        }
        private UpdateManager _UpdateManager;
        public UpdateManager UpdateManager
        {
            get
            {
                if (_UpdateManager == null)
                {
                    SC.TryResolve(out _UpdateManager);
                }
                return _UpdateManager;
            }
        }

        private VeltevexFacebookService _facebookService;
        public VeltevexFacebookService FacebookService
        {
            get
            {
                if(_facebookService == null)
                {
                    SC.TryResolve(out _facebookService);
                }
                return _facebookService;
            }
        }

        private ServerEventService _serverEventService;
        public ServerEventService ServerEventService
        {
            get
            {
                if (_serverEventService == null)
                {
                    SC.TryResolve(out _serverEventService);
                }
                return _serverEventService;
            }
        }

        /// <summary>
        /// Invoke finds its target by the method name string after 0.1 s, so renaming
        /// CommitDatabase breaks the call without a compile error.
        /// </summary>
        public void InvokeCommitDatabase()
        {
            Invoke("CommitDatabase", 0.1f);
        }

        private void CommitDatabase()
        {
            UserService.CommitDatabase();
        }

        protected List<IDisposable> _disposables = new List<IDisposable>();

        protected BaseView() { }

        /// <summary>
        /// Unity calls this when the GameObject is destroyed, so subscriptions are released even if
        /// nothing disposed the view explicitly.
        /// </summary>
        private void OnDestroy()
        {
            Dispose();
        }

        protected void AddDisposable(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        /// <summary>
        /// The item is disposed before it is removed, so an item that is not in the list still gets
        /// disposed.
        /// </summary>
        protected void RemoveDisposable(IDisposable disposable)
        {
            disposable.Dispose();
            _disposables.Remove(disposable);
        }

        virtual public void ClearDisposables()
        {
            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
            _disposables.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passing false does nothing. With true, update jobs for this GameObject are cleared when
        /// an UpdateManager resolves, then each subscription is disposed and the list emptied, so a
        /// second call disposes nothing again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (UpdateManager != null)
                {
                    UpdateManager.ClearUpdateJob(gameObject);
                }

                foreach (var disposable in _disposables)
                {
                    disposable.Dispose();
                }
                _disposables.Clear();
            }
        }
    }
}
