// The component of a virtual joystick that an InputInterpreter reads
public enum VirtualJoystickAxis
{
    X,
    Y
}
