/*
 * On Awake, uses the Image on the same GameObject when none is assigned in the inspector, then
 * sets that Image's sprite to normalSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSpriteForPlatform : MonoBehaviour
{
    public Image targetImage = null;
    public Sprite normalSprite = null;
    public Sprite kongSprite = null;

    private void Awake()
    {
        if(null == targetImage)
        {
            targetImage = GetComponent<Image>();
        }

        UpdateImage();
    }
    
    private void UpdateImage()
    {
        // Stops here when neither the inspector nor GetComponent supplied an Image.
        if(null == targetImage)
        {
            return;
        }

        Sprite sprite = normalSprite;

        targetImage.sprite = sprite;
    }
}
