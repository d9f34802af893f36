using UnityEngine;
using System.Collections.Generic;

/**
 * InputController.cs
 *
 * Runs every InputInterpreter each frame and switches touch input for all of them
 * **/
public class InputController : MonoBehaviour
{
    public static InputController obj;

    // Mapping id to its names and whether it is in use
    public static Dictionary<string, Mapping> MappingNames = new Dictionary<string, Mapping>();

    public List<InputInterpreter> Interpreters;

    // Off by default, since the keyboard stands in for the virtual controls
    public bool TouchInputEnabled
    {
        get { return _touchInputEnabled; }
        set
        {
            _touchInputEnabled = value;
            foreach (InputInterpreter interpreter in Interpreters)
            {
                interpreter.SetTouchInput(value);
            }
        }
    }
    bool _touchInputEnabled = false;

    void Awake()
    {
        obj = this;
    }

    void Update()
    {
        foreach (InputInterpreter interpreter in Interpreters)
        {
            interpreter.Interpret();
        }
    }

    public class Mapping
    {
        public string MappingName;
        public string ButtonName;
        public bool MappingInUse;
    }
}
