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
            request.Send();
        }

        private void LoadImageSuccess(HTTPRequest request, HTTPResponse response)
        {
            // Only a Finished request sets a texture; errors, aborts and timeouts leave the
            // previous texture in place.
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
        }
    }
}
