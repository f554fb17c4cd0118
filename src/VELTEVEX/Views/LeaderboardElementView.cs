using BestHTTP;
using Melsatra.SocialPlatformService;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace VELTEVEX.Views
{
    public class LeaderboardElementView : BaseElementView
    {
        public Image ImageBg;

        public Text RankText;

        public Text ScoreText;

        public Text NameText;

        public RawImage ProfileImage;

        // The row's latest picture request; an answer to any other is dropped.
        private HTTPRequest _profileRequest;

        /// <summary>
        /// Marks the player's own row with a distinct background, then starts an async download of
        /// the profile picture into ProfileImage.
        /// </summary>
        public void Init(FacebookService.FBRankInfo info, bool isPlayer = false)
        {
            RankText.text = info.Rank.ToString();
            NameText.text = info.Name;
            ScoreText.text = info.Score.ToString();
            if (isPlayer)
            {
                ImageBg.sprite = ViewManager.UIAtlas.GetSprite("button_rank_select");
            }
            else
            {
                ImageBg.sprite = ViewManager.UIAtlas.GetSprite("button_brown");
            }

            // Both timeouts are 5 seconds, so a slow picture host gives up quickly and the row
            // keeps its name, rank and score without an image.
            HTTPRequest request = new HTTPRequest(new Uri(info.ProfileUrl), LoadImageSuccess)
            {
                ConnectTimeout = TimeSpan.FromSeconds(5),
                Timeout = TimeSpan.FromSeconds(5)
            };
            _profileRequest = request;
            request.Send();
        }

        private void LoadImageSuccess(HTTPRequest request, HTTPResponse response)
        {
            // Only a Finished request sets a texture; errors, aborts and timeouts leave the
            // previous texture in place, and so does the answer to an earlier Init.
            if (request != _profileRequest)
            {
                return;
            }
            switch (request.State)
            {
                case HTTPRequestStates.Finished:
                    {
                        // Profile Image
                        Texture2D texture = new Texture2D(0,0);
                        texture.LoadImage(response.Data);
                        ProfileImage.texture = texture;

                        break;
                    }
            }
        }

        /// <summary>
        /// Drops the texture reference before the element goes back to the pool, so a recycled row
        /// does not show the old picture.
        /// </summary>
        public void Release()
        {
            ProfileImage.texture = null;
            _profileRequest = null;
        }
    }
}
