using UnityEngine;

// On-screen joystick: dragging deflects it toward the pointer, releasing re-centres it
public class VirtualJoystick : MonoBehaviour
{
    // Pointer distance for a full deflection
    public float Radius = 1f;
    Vector2 deflection;

    void OnMouseDrag()
    {
        Vector2 offset = Input.mousePosition - transform.position;
        deflection = Vector2.ClampMagnitude(offset / Radius, 1f);
    }

    void OnMouseUp()
    {
        deflection = new Vector2(0, 0);
    }

    public Vector2 Interpret()
    {
        return deflection;
    }
}
