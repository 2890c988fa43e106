using UnityEngine;

public class FollowsCamera : MonoBehaviour
{
    //the camera
    Transform toFollow;

    // Use this for initialization
    public void Start()
    {
        // Needs a camera tagged MainCamera to exist when Start runs.
        toFollow = Camera.main.transform;
    }

    // Update is called once per frame
    public void LateUpdate()
    {
        // LateUpdate runs after every Update, so this uses the camera position CameraMovement set
        // this frame. The object's own z is kept.
        this.transform.position = new Vector3(toFollow.position.x, toFollow.position.y, this.transform.position.z);
    }
}
