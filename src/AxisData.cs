// An axis read by an InputInterpreter, scaled by MultiplyFactor (-1 inverts it)
public class AxisData
{
    public string AxisName;
    public float MultiplyFactor = 1f;
}
