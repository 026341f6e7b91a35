using UnityEngine;

/// <summary>
/// Holds the explosion's Animator field; it has no behaviour of its own.
/// </summary>
public class Explosion : MonoBehaviour
{
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
