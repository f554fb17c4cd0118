/*
 * Deactivates an element's first child while the element sits too far from its enclosing
 * ScrollRect, and reactivates it when the element comes back. UpdateScrollRect must run first to
 * find the ScrollRect and cache the transforms; until it does, the coroutine started in OnEnable
 * only waits. The check repeats every 0.1 s of real time while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public class BaseElementView : BaseUIView
    {

        private ScrollRect _scrollRect;
        private RectTransform _selfRectTransform;
        private RectTransform _scrollRectTransform;
        private GameObject _firstChild;
        private bool _shouldShow;

        /// <summary>
        /// The lookups are cached only once a parent ScrollRect is found, so while none exists
        /// every call searches again. The element needs at least one child, since GetChild(0)
        /// becomes the content that is toggled.
        /// </summary>
        public void UpdateScrollRect()
        {
            if (_scrollRect == null)
            {
                _selfRectTransform = GetComponent<RectTransform>();
                _scrollRect = gameObject.GetComponentInParent<ScrollRect>();
                if (_scrollRect != null) {
                    _scrollRectTransform = _scrollRect.GetComponent<RectTransform>();
                    _firstChild = transform.GetChild(0).gameObject;
                }
            }
        }

        public void OnEnable()
        {
            StartCoroutine(UpdateShowElement());
        }

        public void OnDisable()
        {
            StopAllCoroutines();
        }

        IEnumerator UpdateShowElement()
        {
            while (true)
            {
                if (_scrollRect != null && _firstChild != null)
                {
                    // The element counts as visible while its vertical offset from the
                    // ScrollRect's pivot is under the viewport height. For example, a height of
                    // 600 and an offset of -650 hides it.
                    _shouldShow = Mathf.Abs(_scrollRect.transform.InverseTransformPoint(_selfRectTransform.position).y) < _scrollRectTransform.rect.height;

                    if (_shouldShow != _firstChild.activeSelf)
                    {
                        _firstChild.SetActive(_shouldShow);
                    }
                }
                yield return new WaitForSecondsRealtime(0.1f);
            }
        }

        override public void ClearDisposables()
        {
            UpdateManager.ClearUpdateJob(gameObject);
            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
            _disposables.Clear();
        }
    }
}
