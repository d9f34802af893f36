/*
 * Drives InputInterpreter through InputController with a fake Input that each test sets by hand,
 * then checks what the interpreter's listeners recorded. Each test reloads the scene, clears
 * leftover axis values, builds interpreters through the Interpreter helper and advances frames
 * before asserting. The helper registers the "Jump" mapping first, because the interpreter takes
 * its display name, button name and in-use flag from that static entry. Key, axis, joystick and
 * virtual button events all land in one list of strings, so the tests also check their order
 * across sources.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using Xunit;

public class InputTests
{
    // An interpreter of mapping "Jump" that the InputController runs; its listeners write to heard
    static InputInterpreter Interpreter(bool inUse, List<string> heard, List<KeyCode> keys = null, List<KeyCode> macKeys = null,
        List<AxisInterpreter> axisButtons = null, List<AxisInterpreter> macAxisButtons = null, List<AxisData> axes = null, List<AxisData> macAxes = null,
        List<VirtualJoystick> joysticks = null, List<VirtualButton> buttons = null, List<ControlIndicator> indicators = null)
    {
        // The entry is static and is overwritten on each call, so the latest helper call decides
        // whether the mapping is in use and what its indicator and button report.
        InputController.MappingNames["Jump"] = new InputController.Mapping { MappingName = "Jump mapping", ButtonName = "JumpButton", MappingInUse = inUse };
        // Every null list becomes empty. The axis listener writes the name, a space and the
        // invariant-culture value, so -0.5 records as "MacVertical -0.5" whatever the machine's
        // culture.
        InputInterpreter interpreter = new InputInterpreter("Jump", keys ?? new(), new(), macKeys ?? new(), new(),
            axisButtons ?? new(), new(), macAxisButtons ?? new(), new(), axes ?? new(), new(), macAxes ?? new(), new(),
            joysticks ?? new(), VirtualJoystickAxis.Y, buttons ?? new(),
            new List<Action<string>> { button => heard.Add(button) },
            new List<Action<string, float>> { (axis, value) => heard.Add(axis + " " + value.ToString(CultureInfo.InvariantCulture)) },
            indicators ?? new());
        // The controller's list is shared across helper calls, so a test that needs a single
        // interpreter clears it first.
        InputController.obj.Interpreters.Add(interpreter);
        return interpreter;
    }

    [Fact]
    public void Interpreter_SendsKeysAxesAndVirtualButtonsToListeners()
    {
        Play.Load();
        // Input.axes is static engine state, so values left by an earlier test would otherwise
        // still be read.
        Input.axes.Clear();
        List<string> heard = new List<string>();
        ControlIndicator indicator = new GameObject("Indicator").AddComponent<ControlIndicator>();
        indicator.Label = indicator.gameObject.AddComponent<TextMeshProUGUI>();
        VirtualButton button = new GameObject("Button").AddComponent<VirtualButton>();
        VirtualJoystick stick = new GameObject("Stick").AddComponent<VirtualJoystick>();
        Interpreter(true, heard, keys: [KeyCode.Space], axes: [new AxisData { AxisName = "Vertical" }],
            macAxes: [new AxisData { AxisName = "MacVertical", MultiplyFactor = -1 }],
            joysticks: [stick], buttons: [button], indicators: [indicator]);
        // Building the interpreter is enough, before any frame runs, for the indicator to show the
        // mapping's display name and be active.
        Assert.Equal("Jump mapping", indicator.Label.text);
        Assert.True(indicator.gameObject.activeSelf);

        Input.Press(KeyCode.Space);
        // Both axes are set, but only the Mac one is in the expected list, scaled by its
        // MultiplyFactor: 0.5 × -1 gives -0.5.
        Input.axes["Vertical"] = 0.3f;
        Input.axes["MacVertical"] = 0.5f;
        // The joystick's X is not the chosen component
        Input.mousePosition = new Vector3(0.7f, 0.4f, 0);
        stick.gameObject.SendMessage("OnMouseDrag");
        Play.Frames(1);
        // The second drag puts Y at 3, yet the expected list has a single "Stick 1" entry, so the
        // reported value stops at 1.
        Input.mousePosition = new Vector3(0, 3, 0);
        stick.gameObject.SendMessage("OnMouseDrag");
        Play.Frames(1);
        // The virtual button reports the mapping's ButtonName, and it comes last because it is
        // pressed after both frames have run.
        button.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(new[] { "Space", "MacVertical -0.5", "Stick 1", "JumpButton" }, heard);
        Input.axes.Clear();
    }

    [Fact]
    public void Interpreter_FiresOncePerPressKeysFirstAndStaysSilentWhenNotInUse()
    {
        Play.Load();
        Input.axes.Clear();
        List<string> heard = new List<string>();
        // Trigger is expected to fire at exactly its 0.5 threshold, and MacTrigger, built with
        // false and -0.5, once its axis reaches -1.
        Interpreter(true, heard, keys: [KeyCode.Space], macKeys: [KeyCode.D], axisButtons: [new AxisInterpreter("Trigger", true, 0.5f)],
            macAxisButtons: [new AxisInterpreter("MacTrigger", false, -0.5f)], axes: [new AxisData { AxisName = "Vertical" }]);
        // D is pressed in the same frame that Trigger reaches 0.5, and the key is expected first.
        Input.Press(KeyCode.D);
        Input.axes["Trigger"] = 0.5f;
        // A value this small on Vertical is expected to produce no axis entry at all.
        Input.axes["Vertical"] = 0.00005f;
        Play.Frames(2);
        Input.axes["Trigger"] = 0;
        Play.Frames(1);
        // Trigger drops to 0 and rises to 1 again, yet the expected list holds a single "Trigger".
        Input.axes["Trigger"] = 1;
        Play.Frames(1);
        Input.axes["Trigger"] = 0;
        Play.Frames(1);
        Input.axes["MacTrigger"] = -1;
        Play.Frames(1);
        Assert.Equal(new[] { "D", "Trigger", "MacTrigger" }, heard);

        List<string> unused = new List<string>();
        ControlIndicator indicator = new GameObject("Indicator").AddComponent<ControlIndicator>();
        indicator.Label = indicator.gameObject.AddComponent<TextMeshProUGUI>();
        VirtualButton button = new GameObject("Button").AddComponent<VirtualButton>();
        // Clearing drops the first interpreter, so only the not-in-use one runs below.
        InputController.obj.Interpreters.Clear();
        // With inUse false, neither the pressed key, the moved axis nor the virtual button press
        // reaches the listener, and the indicator is hidden.
        Interpreter(false, unused, keys: [KeyCode.Space], buttons: [button], indicators: [indicator]);
        Input.Press(KeyCode.Space);
        Input.axes["Vertical"] = 1;
        Play.Frames(1);
        button.gameObject.SendMessage("OnMouseDown");
        Assert.Empty(unused);
        Assert.False(indicator.gameObject.activeSelf);
        Input.axes.Clear();
    }

    [Fact]
    public void ToggleTouchInput_ShowsAndHidesVirtualControls()
    {
        Play.Load();
        VirtualButton button = new GameObject("Button").AddComponent<VirtualButton>();
        VirtualJoystick stick = new GameObject("Stick").AddComponent<VirtualJoystick>();
        Interpreter(true, new List<string>(), joysticks: [stick], buttons: [button]);
        // After loading, touch input starts off, so the virtual controls are already hidden once
        // the interpreter is built.
        Assert.False(button.gameObject.activeSelf || stick.gameObject.activeSelf);

        // The handler reads the toggle's isOn, so it must be set before the button message is
        // sent.
        Refs.obj.TouchInputToggle.isOn = true;
        Play.Button("INPUT_ToggleTouchInput");
        Assert.True(InputController.obj.TouchInputEnabled);
        Assert.True(button.gameObject.activeSelf && stick.gameObject.activeSelf);
        Refs.obj.TouchInputToggle.isOn = false;
        Play.Button("INPUT_ToggleTouchInput");
        Assert.False(InputController.obj.TouchInputEnabled);
        Assert.False(button.gameObject.activeSelf || stick.gameObject.activeSelf);
    }

    [Fact]
    public void Control_FallsBackToTheMacKeyAndAxis()
    {
        // With a single key the Control returns it; with three keys it returns the second, which
        // the test name calls the Mac one, and axes follow the same rule.
        Assert.Equal(KeyCode.Space, new Control(KeyCode.Space, null).GetKey());
        Assert.Equal(KeyCode.D, new Control(KeyCode.A, KeyCode.D, KeyCode.W, null).GetKey());
        Assert.Equal("Horizontal", new Control("Horizontal", null).GetAxis());
        Assert.Equal("MacHorizontal", new Control("WinHorizontal", "MacHorizontal", "LinuxHorizontal", null).GetAxis());
    }

    [Fact]
    public void GetGamepadNumber_LogsAndCountsJoysticks()
    {
        Play.Load();
        Input.joystickNames = new[] { "Pad one", "Pad two" };
        int count = 0;
        // The console output and error are captured during the call, so the log checks see each
        // pad name that was written.
        string log = Play.Output(() => count = GameController.obj.GetGamepadNumber());
        Assert.Equal(2, count);
        Assert.Contains("Pad one", log);
        Assert.Contains("Pad two", log);
        // Joystick names are static, so they are reset for the tests that follow.
        Input.joystickNames = new string[0];
    }
}
