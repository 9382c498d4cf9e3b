/*
 * A dialog that removes itself: HideAndCleanUp hides and destroys its object, then runs the
 * hide-complete actions, where Add chains another action and Set replaces them all.
 */
using System;
using UnityEngine;

public class Dialog : MonoBehaviour
{
    public enum AnimationType { None }

    public AnimationType animationType;

    Action onHideComplete;

    public void AddOnHideCompleteAction(Action action)
    {
        onHideComplete += action;
    }

    public void SetOnHideCompleteAction(Action action)
    {
        onHideComplete = action;
    }

    public void HideAndCleanUp()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
        if (onHideComplete != null) onHideComplete();
    }
}
