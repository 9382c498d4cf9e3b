using System;
using UnityEngine;

// The Android back key: runs the dialog's override when one is set, else the screen's default.
public class BackButtonAction : MonoBehaviour
{
    Action defaultAction;
    Action overrideAction;

    public void SetDefaultAction(Action action)
    {
        defaultAction = action;
    }

    public void SetOverrideAction(Action action)
    {
        overrideAction = action;
    }

    public void DeleteOverrideAction()
    {
        overrideAction = null;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (overrideAction != null) overrideAction();
            else if (defaultAction != null) defaultAction();
        }
    }
}
