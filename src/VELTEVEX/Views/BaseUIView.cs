/*
 * Relocalizes labels: each non-null Text in UITextList gets the UI text looked up by its
 * GameObject name, so renaming that object changes the key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VELTEVEX.Views
{
    public abstract class BaseUIView : BaseView
    {
        public List<Text> UITextList = new List<Text>();

        public virtual void RefreshLanguage()
        {
            foreach(var text in UITextList)
            {
                if(text != null)
                {
                    text.text = UserService.GetUIText(text.name);
                }
            }
        }
    }
}
