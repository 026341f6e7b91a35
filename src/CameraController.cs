/*
 * Moves the camera in two modes, both handled in LateUpdate. The first mode follows the lookAt
 * target with a dead zone and clamps the camera's y to zero or above. The second mode pans at a
 * fixed step toward a destination set by PanCamera. PanCamera and FreezeCamera switch to the
 * second mode, and only UnfreezeCamera, with both pan flags cleared, returns to following.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// This is the target being followed. boundX and boundY are the half-sizes of the dead zone
    /// around the camera in which the target can move without the camera moving.
    /// </summary>
    public Transform lookAt;
    public float boundX;
    public float boundY;

    private bool isPanningX;
    private bool isPanningY;

    /// <summary>
    /// While this is true, LateUpdate stays in the panning branch even after the destination is
    /// reached, so the camera holds there.
    /// </summary>
    public bool cameraFrozen;   
    public float destinationX;
    public float destinationY;
    /// <summary>
    /// This is the distance moved per LateUpdate call. It is not scaled by deltaTime, so pan speed
    /// depends on frame rate.
    /// </summary>
    public float panSpeed;

    private void LateUpdate()
    {
        Vector3 delta = Vector3.zero;

        // Following happens only when no axis is panning and the camera is not frozen.
        if (isPanningX == false && isPanningY == false && cameraFrozen == false)
        {

            //check if player is lagging behind target horizontally and move if needed
            float deltaX = lookAt.position.x - transform.position.x;
            if (deltaX > boundX || deltaX < -boundX)
            {
                if (transform.position.x < lookAt.position.x)
                {
                    // The camera moves just far enough to put the target back on the dead-zone
                    // edge. For example, with boundX 2 and the target 5 units to the right,
                    // delta.x is 3, leaving the target 2 units off-centre.
                    delta.x = deltaX - boundX;
                }
                else
                {
                    delta.x = deltaX + boundX;
                }
            }

            //check if player is lagging behind target vertically and move if needed
            float deltaY = lookAt.position.y - transform.position.y;
            if (deltaY > boundY || deltaY < -boundY)
            {
                if (transform.position.y < lookAt.position.y)
                {
                    delta.y = deltaY - boundY;
                }
                else
                {
                    delta.y = deltaY + boundY;
                }
            }

            transform.position += new Vector3(delta.x, delta.y, 0);
            // After following, y is clamped to 0–99999, so the camera never goes below y = 0 while
            // following.
            transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, 0, 99999), transform.position.z);
        }
        else
        {
            // Both axes are re-checked every frame in this branch, whichever pan flag is still
            // set. An axis within 0.25 of its destination stays put and clears its flag, and the
            // other axis keeps moving.
            float posX = 0;
            float posY = 0;
            //Panning X axis
            if (Mathf.Abs(transform.position.x - destinationX) > 0.25)
            {
                if (transform.position.x < destinationX) {
                    posX = transform.position.x + panSpeed;
                }
                else
                {
                    posX = transform.position.x - panSpeed;
                }
            }
            else
            {
                posX = transform.position.x;
                isPanningX = false;
            }
            //Panning Y axis 
            if (Mathf.Abs(transform.position.y - destinationY) > 0.25)
            {
                if (transform.position.y < destinationY)
                {
                    posY = transform.position.y + panSpeed;
                }
                else
                {
                    posY = transform.position.y - panSpeed;
                }
            }
            else
            {
                posY = transform.position.y;
                isPanningY = false;
            }


            // z is kept, so panning never changes the camera's depth.
            transform.position = new Vector3(posX, posY, transform.position.z);
        }

    }
    /// <summary>
    /// Starts a pan to (destX, destY). It also freezes the camera, so once the pan ends the camera
    /// stays at the destination until UnfreezeCamera is called.
    /// </summary>
    public void PanCamera(float destX, float destY)
    {
        isPanningX = true;
        isPanningY = true;
        FreezeCamera();
        destinationX = destX;
        destinationY = destY;
    }
    public void FreezeCamera()
    {
        cameraFrozen = true;
    }
    public void UnfreezeCamera()
    {
        cameraFrozen = false;
    }
}
