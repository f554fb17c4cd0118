/*
 * Places a popover over the player. AssignPlayerView scales it for the screen aspect, maps the
 * player's world position to the viewport with the main camera and back to world space with the UI
 * camera, then hides SmirkBubble.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VELTEVEX.Views
{
    public class PlayerPopover : MonoBehaviour
    {


        //Always only one UI camera
        Camera _UICamera;
        /// <summary>
        /// Looked up by the UICamera tag on first use and cached after that.
        /// </summary>
        public Camera UICamera
        {
            get
            {
                if (_UICamera == null)
                {
                    _UICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
                }

                return _UICamera;

            }
        }

        public CanvasGroup SmirkBubble;


        public PlayerView PlayerView { get; set; }

        public void AssignPlayerView(PlayerView playerView)
        {

            // With aspect 640/1136 the factor is 1; with aspect 0.75 it is 640 / 0.75 / 1136,
            // about 0.75.
            transform.localScale = Vector3.one * (640f / Camera.main.aspect) / 1136f;

            PlayerView = playerView;

            Vector3 viewPos = Camera.main.WorldToViewportPoint(PlayerView.transform.position);

            transform.position = UICamera.ViewportToWorldPoint(viewPos);

            SmirkBubble.alpha = 0;


        }


    }
}
