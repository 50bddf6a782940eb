using UnityEngine;

public class TextBillboard : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Requires a camera tagged MainCamera.
        turnTo(Camera.main.transform.position);
    }

    public void turnTo(Vector3 point)
    {
        Vector3 dir = point - transform.position;
        // Slerp with t = 1 gives the full look rotation straight away.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), 1.0f);
        // Only yaw is kept so labels stay upright. Adding 180° turns the text's readable side
        // toward the camera.
        transform.eulerAngles = new Vector3(0, 180.0f + transform.eulerAngles.y, 0);
    }
}
