using UnityEngine;
using System.Collections.Generic;
using System;


/**
 * InputInterpreter.cs
 * 
 * Generalist class meant to handle any input device
 * I.E Keyboard, Axis, Joysticks
 * **/
public class AxisInterpreter
{
    /// <summary>
    /// Treats one axis as a button: GreaterThan picks which side of Threshold counts as pressed.
    /// </summary>
    public string AxisName;
    public bool GreaterThan;
    public float Threshold;

    public AxisInterpreter(string axisName, bool greaterThan, float threshold)
    {
        AxisName = axisName;
        GreaterThan = greaterThan;
        Threshold = threshold;
    }

    public bool IsDown()
    {
        if(GreaterThan)
        {
            // Both comparisons include the threshold, so a value exactly equal to it reads as
            // down.
            if(Input.GetAxis(AxisName) >= Threshold)
            {
                return true;
            }
        }
        else
        {
            if (Input.GetAxis(AxisName) <= Threshold)
            {
                return true;
            }
        }
        return false;
    }
}
/// <summary>
/// Bundles every binding for one mapping ID and forwards presses and axis values to the listeners.
/// </summary>
public class InputInterpreter
{

    //The mapping id
    public string ID = null;
    // A Multiple button control takes all input as one button (keyboard,axis(any),mobile(any))
    // Thats why we need to check if a button was already down
    // Its currently not supported multiple input for the same button
    // I.E pressing up arrow and w at once
    public bool WasButtonDownLastFrame = false;
    public bool IsControlActive;

    //Keyboard input variants
    public List<KeyCode> Buttons;
    public List<KeyCode> ButtonsWin, ButtonsMac, ButtonsLinux;

    //Axis variants
    public List<AxisInterpreter> ButtonAxis;
    public List<AxisInterpreter> ButtonAxisWin, ButtonAxisMac, ButtonAxisLinux;

    public List<AxisData> Axis;
    public List<AxisData> AxisWin, AxisMac, AxisLinux;

    //Joysticks
    public List<VirtualJoystick> VirtualJoysticks = null;
    public VirtualJoystickAxis VirtualJoystickAxis;

    //Virtual Mobile Buttons
    public List<VirtualButton> VirtualButtons;

    /* Listeneres */

    //Listeners for buttons
    public List<Action<string>> ButtonListeners;
    // Listeners for axis
    public List<Action<string, float>> AxisListeners;
    
    // Constructor, saves button keys by platform and stores its listeners
    public InputInterpreter(
        string id,
        List<KeyCode> buttons, List<KeyCode> buttonsWin, List<KeyCode> buttonsMac, List<KeyCode> buttonsLinux,
        List<AxisInterpreter> buttonAxis, List<AxisInterpreter> buttonAxisWin, List<AxisInterpreter> buttonAxisMac, List<AxisInterpreter> buttonAxisLinux,        
        List<AxisData> axis, List<AxisData> axisWin, List<AxisData> axisMac, List<AxisData> axisLinux,
        List<VirtualJoystick> virtualJoysticks, VirtualJoystickAxis virtualJoystickAxis,
        List<VirtualButton> virtualButtons,
        List<Action<string>> buttonListeners, List<Action<string,float>> axisListeners, List<ControlIndicator> MappingDisplays)
    {
        //Save all inputs
        this.ID = id;
        this.Buttons = buttons;
        this.ButtonsWin = buttonsWin;
        this.ButtonsMac = buttonsMac;
        this.ButtonsLinux = buttonsLinux;
        this.ButtonAxis = buttonAxis;
        this.ButtonAxisWin = buttonAxisWin;
        this.ButtonAxisMac = buttonAxisMac;
        this.ButtonAxisLinux = buttonAxisLinux;
        this.Axis = axis;
        this.AxisWin = axisWin;
        this.AxisMac = axisMac;
        this.AxisLinux = axisLinux;
        this.VirtualJoysticks = virtualJoysticks;
        this.VirtualJoystickAxis = virtualJoystickAxis;
        this.VirtualButtons = virtualButtons;
        /* Callbacks */

        this.ButtonListeners = buttonListeners;
        this.AxisListeners = axisListeners;

        //Change if active based off statics saved on mapping names
        this.IsControlActive = InputController.MappingNames[id].MappingInUse;
        // Display all active platform icons
        foreach (ControlIndicator CI in MappingDisplays)
        {
            CI.SetActive(this.IsControlActive);
            CI.Setup(InputController.MappingNames[id].MappingName);
        }
        //send to virtual buttons the listeners
        foreach(VirtualButton VB in this.VirtualButtons)
        {
            // Virtual buttons receive the same listener list, so touch presses reach the same
            // callbacks as keys.
            VB.SetUp(this.ButtonListeners, InputController.MappingNames[id].ButtonName, InputController.MappingNames[id].MappingInUse);
        }
        //By default it's deactivated since we simulate it with keyboard
        this.SetTouchInput(InputController.obj.TouchInputEnabled);
    }

    //Main function to interpret inputs and give out the callback
    public void Interpret()
    {
        //In case we deactivated a control, do not try to interpret the input
        if (!IsControlActive)
        {
            return;
        }
        // Buttons run before axes each frame; both may fire in the same frame.
        InterpretButton();
        InterpretAxis();
    }

    public void InterpretButton()
    {
        //Get any down button
        string buttonDown = GetKeyDown();
        // Keys win over axis buttons when both are down in one frame.
        if (string.IsNullOrEmpty(buttonDown))
        {
            buttonDown = GetAxisDown();
        }
        //Do callback if any interpreted
        if (!string.IsNullOrEmpty(buttonDown))
        {
            // Fires once per press: listeners are called again only after a frame with nothing
            // down.
            if (!WasButtonDownLastFrame)
            {
                WasButtonDownLastFrame = true;
                foreach (Action<string> callback in ButtonListeners)
                {
                    callback(buttonDown);
                }
            }
        }
        else
        {
            //Reset, allows to throw another callback if another button was pressed next frame
            WasButtonDownLastFrame = false;
        }
    }

    public void InterpretAxis()
    {
        //Static values to check if we had any bigger input from another button
        float max = 0;
        string axisName = null;

        //Check the classic axis
        foreach(AxisData axisD in Axis)
        {
            float axisValue = Input.GetAxis(axisD.AxisName) * axisD.MultiplyFactor;
            //Necesitamos la variable de mayor valor para poder determinar el de mayor importacia, la suma podria producir error
            //El mayor significaria el eje que reconocio mas movimiento
            if (Mathf.Abs(axisValue) > Mathf.Abs(max))
            {
                max = axisValue;
                axisName = axisD.AxisName;
            }
        }
        //Check mac specfic axis (I.E Contoller defined mappings)
        foreach (AxisData axisD in AxisMac)
        {
            float axisValue = Input.GetAxis(axisD.AxisName) * axisD.MultiplyFactor;
            if (Mathf.Abs(axisValue) > Mathf.Abs(max))
            {
                max = axisValue;
                axisName = axisD.AxisName;
            }
        }
        //Check virtual joysticks, special case only interprets the past in axis value (X or Y)
        foreach(VirtualJoystick joystick in VirtualJoysticks)
        {
           Vector2 value = joystick.Interpret();
           // Only the configured component of each joystick competes; the other is discarded.
           switch (VirtualJoystickAxis)
           {
               case VirtualJoystickAxis.X:
                    if (Mathf.Abs(value.x) > Mathf.Abs(max))
                    {
                        max = value.x;
                        axisName = joystick.name;
                    }
                   break;
               case VirtualJoystickAxis.Y:
                    if (Mathf.Abs(value.y) > Mathf.Abs(max))
                    {
                        max = value.y;
                        axisName = joystick.name;
                    }
                   break;
               default:
                   break;
           }
        }
        //If the value of the axis with greatest absolute value (keeps the sign) if less than or greater than a minimal treshold, call listeners
        if (Mathf.Abs(max) >= 0.0001f)
        {
            foreach (Action<string, float> callback in AxisListeners)
            {
                callback(axisName, max);
            }
        }
    }

    #region  Android input
    //Gets key from any platform (can be android because only those buttons are used in android, if were any axis they wouldn't trigger becuase axis are not supported on virtual buttons)
    public string GetKeyDown()
    {
        // Lists are checked in order and the first key pressed this frame wins, so a second
        // simultaneous key is not reported.
        foreach(KeyCode code in Buttons)
        {
            if(Input.GetKeyDown(code))
            {
                return code.ToString();
            }
        }
        //Due to emulation the mac axis are also buttons that we can retrieve on mac or windows (Most windows keyboards have cmd key) and some are considered axis thats why they're AxisMac
        foreach (KeyCode code in ButtonsMac)
        {
            if (Input.GetKeyDown(code))
            {
                return code.ToString();
            }
        }
        
        return null;
    }
    #endregion
    //Check axis that are being simulated as buttons
    public string GetAxisDown()
    {
        // Only the generic and Mac axis-button lists are checked, as with keys.
        foreach (AxisInterpreter axis in ButtonAxis)
        {
            if (axis.IsDown())
            {
                return axis.AxisName;
            }
        }
        foreach (AxisInterpreter axis in ButtonAxisMac)
        {
            if (axis.IsDown())
            {
                return axis.AxisName;
            }
        }
        return null;
    }

    //Deactivaes virtual buttons and joysticks
    public void SetTouchInput(bool touch)
    {
        foreach (VirtualButton button in VirtualButtons)
        {
            button.gameObject.SetActive(touch);
        }
        foreach (VirtualJoystick joy in VirtualJoysticks)
        {
            joy.gameObject.SetActive(touch);
        }
    }

}

/***
 * Control.cs
 * 
 * This sole purpose is to manage a single input possiblity
 * Platforms supported
 * - Windows
 * - Mac
 * - Linux
 * ***/
public class Control
{
    public string AxisName = string.Empty;
    public string AxisNameWin;
    public string AxisNameMac;
    public string AxisNameLinux;
    public KeyCode KeyCode = KeyCode.Help;
    public KeyCode KeyCodeWin;
    public KeyCode KeyCodeMac;
    public KeyCode KeyCodeLinux;
    public ControlIndicator Indicator;

    public Control(string axisName, ControlIndicator indicator)
    {
        AxisName = axisName;
        this.Indicator = indicator;
    }
    public Control(string axisNameWin, string axisNameMac, string axisNameLinux, ControlIndicator indicator)
    {
        AxisNameWin = axisNameWin;
        AxisNameMac = axisNameMac;
        AxisNameLinux = axisNameLinux;
        this.Indicator = indicator;
    }
    public Control(KeyCode keyCode, ControlIndicator indicator)
    {
        KeyCode = keyCode;
        this.Indicator = indicator;
    }
    public Control(KeyCode keyCodeWin, KeyCode keyCodeMac, KeyCode keyCodeLinux, ControlIndicator indicator)
    {
        KeyCodeWin = keyCodeWin;
        KeyCodeMac = keyCodeMac;
        KeyCodeLinux = keyCodeLinux;
        this.Indicator = indicator;
    }

    //Gets axis by platform
    public string GetAxis()
    {
        // An empty generic name falls back to the Mac variant, so the Win and Linux names are
        // never returned here.
        if (AxisName != string.Empty)
        {
            return AxisName;
        }
        else
        {
            return AxisNameMac;
        }
    }
    //GEt key by platform
    public KeyCode GetKey()
    {
        // KeyCode.Help is the default that marks the generic key as unset, so binding Help itself
        // falls through to the Mac key.
        if (KeyCode != KeyCode.Help)
        {
            return KeyCode;
        }
        else
        {
            return KeyCodeMac;
        }
    }
}
