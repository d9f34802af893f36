/*
 * Passes a press on the on-screen button to every listener in the list handed to SetUp, with the
 * button's name as argument. The list is kept by reference, not copied. A mapping not in use makes
 * presses do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// On-screen button: a press reaches the same listeners as its mapping's keys
public class VirtualButton : MonoBehaviour
{
    public List<Action<string>> ButtonListeners;
    public string ButtonName;
    public bool MappingInUse;

    public void SetUp(List<Action<string>> buttonListeners, string buttonName, bool mappingInUse)
    {
        ButtonListeners = buttonListeners;
        ButtonName = buttonName;
        MappingInUse = mappingInUse;
    }

    void OnMouseDown()
    {
        if (!MappingInUse) return;
        foreach (Action<string> callback in ButtonListeners)
        {
            callback(ButtonName);
        }
    }
}
