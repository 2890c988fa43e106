using UnityEngine;

    public class CameraMovement : MonoBehaviour {
        public PlayerMovement toFollow;
        public Vector2 targetLocation;

    // Update is called once per frame
    public void Update () {
            // don't attempt to set camera position until toFollow field is set.
            if (toFollow == null) {
                return;
            }

            targetLocation = toFollow.getTargetCameraLocation();
            Vector2 currentLocation= new Vector2(transform.position.x, transform.position.y);
            // move more slowly once the camera is close to the target position
            if (Vector2.Distance(currentLocation, targetLocation) < 1.0f) {
                // Each frame covers a fixed share of the remaining gap, e.g. 0.03 of a 10-unit gap
                // is 0.3 units. The smaller share near the target slows the final approach.
                currentLocation = Vector2.Lerp(currentLocation, targetLocation, 0.02f);    
            } else {
                currentLocation = Vector2.Lerp(currentLocation, targetLocation, 0.03f);
            }
            // The camera's own z is kept so its depth never changes.
            transform.position = new Vector3(currentLocation.x, currentLocation.y, transform.position.z);
        }


    }
