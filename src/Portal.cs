/*
 * Holds the scene name that Player loads after touching this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
    public string destination;
}
