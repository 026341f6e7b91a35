/*
 * When the object named "Player" enters this trigger, pans the "Main Camera" to this trigger's
 * stored destination.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public float destinationX;
    public float destinationY;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "Player")
        {
            GameObject.Find("Main Camera").GetComponent<CameraController>().PanCamera(destinationX, destinationY);
        }
    }
}
