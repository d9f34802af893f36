using UnityEngine;

public class CameraMove : MonoBehaviour {
    //Camera initial position target
    public Transform CameraTarget = null;
    public const float CAMERA_LERP_SPEED = 2f;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        //Do camera movement to its position but only if it has a target
        if (CameraTarget != null)
        {
            // Lerping by a fraction of the remaining gap eases in: at 60 fps each frame covers
            // about 2/60 of what is left, so the camera never quite arrives.
            Vector3 targetPos = Vector2.Lerp(this.transform.position, CameraTarget.transform.position, CAMERA_LERP_SPEED * Time.deltaTime);
            // Vector2.Lerp drops z, so it is forced back to -10 to keep the camera in front of the
            // 2D scene.
            targetPos.z = -10;
            this.transform.position = targetPos;
        }
	}
}
