/*
 * Spawns a tutorial view under this transform for each tutorial whose ActionType becomes
 * "Started", and clears all spawned views when one becomes "Finished". Init subscribes to every
 * unfinished tutorial's ActionType, and UpdateTutorial notifies the HUD and main menu after every
 * change.
 */
using System.Collections.Generic;
using VELTEVEX.Business;
using VELTEVEX.ViewDataBinding;
using Melsatra;

using UnityEngine;

namespace VELTEVEX.Views  {
    public class TutorialListView : BaseUIView {
        public void Init()
        {
            Subscribe();
        }
        
        public void Subscribe()
        {
            foreach (KeyValuePair<string, UserTutorial> pair in UserService.UserTutorialDict)
            {
                // A fresh local on each iteration, so each subscription lambda reads its own
                // tutorial.
                UserTutorial userTutorial = pair.Value;
                if(userTutorial.ActionType != "Finished")
                {
                    AddDisposable(PropertyWeakSubscription.Subscribe<UserTutorial, string>(userTutorial,() => userTutorial.ActionType,OnActionTypeChanged,userTutorial));
                    // Tutorials already started at subscription time are spawned right away, since
                    // no change event will come for them.
                    if (userTutorial.ActionType == "Started")
                        UpdateTutorial(userTutorial);
                }
            }
        }
        
        public void OnActionTypeChanged(object userTutorial)
        {
            // Expects the UserTutorial passed as subscription state; any other object reaches
            // UpdateTutorial as null.
            UpdateTutorial(userTutorial as UserTutorial);
        }

        public void UpdateTutorial(UserTutorial userTutorial)
        {
            if (userTutorial.ActionType == "Finished")
            {
                // Destroys every child under this view, not only the view of the tutorial that
                // finished.
                foreach (Transform child in transform) 
                    Destroy(child.gameObject);
            }
            else if (userTutorial.ActionType == "Started")
            {
                // The prefab is looked up by tutorial name under Views/UI/Tutorial.
                GameObject tutorialPrefab = Resources.Load("Views/UI/Tutorial/" + userTutorial.TutorialName) as GameObject;
                if (tutorialPrefab != null)
                {
                    GameObject tutorial = Instantiate(tutorialPrefab);
                    RectTransform rectTransform = tutorial.GetComponent<RectTransform>();
                    rectTransform.SetParent(transform);
                    rectTransform.anchoredPosition = Vector2.zero;
                    // Zero offsets stretch the view to fill this parent.
                    rectTransform.offsetMax = Vector2.zero;
                    rectTransform.offsetMin = Vector2.zero;
                    tutorial.transform.localScale = Vector3.one;
                    tutorial.GetComponent<TutorialView>().Init(userTutorial.TutorialName);
                }
                else
                    Debug.LogWarning("no prefab found for tutorial " + userTutorial.TutorialName);
            }
            
            ViewManager.HUDView.OnTutorialUpdate();
            ViewManager.MainMenuView.OnTutorialUpdate();
        }
    }
}
