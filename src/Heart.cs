/*
 * Swaps this object's UI Image sprite between spriteArray entries for an empty or a full heart.
 */
using UnityEngine.UI;
using UnityEngine;

public class Heart : MonoBehaviour
{
    Image image;
    public Sprite[] spriteArray;
    public void EmptyHeart()
    {
        image.sprite = spriteArray[0];
    }
    public void FillHeart()
    {
        image.sprite = spriteArray[2];
    }
    void Start()
    {
        // EmptyHeart and FillHeart use this cached Image, so they rely on Start having run first.
        image = GetComponent<Image>();
    }
}
