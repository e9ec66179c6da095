/*
 * Shows an indicator image that starts as a collapsed point, fades in while growing to a target
 * rectangle with an overshooting ease, then fades out after a delay. The texture path keeps the
 * animated state in an LTRect: Start creates it, showIndicatorWithSize resets it and starts the
 * LeanTween animations, and OnGUI draws the texture from it every frame. The sprite path animates
 * the RectTransform of targetImage instead, using the root canvas's CanvasScaler to size it.
 * showIndicatorWithSize writes to the tweenRect that Start creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_imagePulse : MonoBehaviour 
{
	/// <summary>
	/// Holds the position, size and alpha that LeanTween changes; OnGUI reads its rect each frame
	/// to draw the texture.
	/// </summary>
	public LTRect tweenRect;
	public Texture2D textureToShow;
	/// <summary>
	/// Filled on the first ShowIndicatorSprite call and reused after that.
	/// </summary>
	private CanvasScaler m_canvasScaler;
	
	public Image targetImage;

	void Start()
	{
        // Starts as a 1x1 rect at the horizontal centre of mainGUI.TouchClickLocation and the
        // vertical centre of the screen, with alpha 0, so OnGUI draws nothing until a show call.
        tweenRect = new LTRect(mainGUI.TouchClickLocation.x + (mainGUI.TouchClickLocation.width * 0.5f),
                               Screen.height * 0.5f,
                               1f,
                               1f,
                               0f);
	}


	void OnGUI()
	{
		GUI.depth = 4;
		// The alpha check skips drawing while the indicator is fully faded, and the null check
		// covers the time before any texture has been shown.
		if(tweenRect.alpha != 0f && textureToShow != null)
			GUI.DrawTexture(tweenRect.rect,textureToShow); 
	}

    public void showIndicator(Texture2D image)
    {
        // Gives a square 80% of the area's width, centred in it horizontally and on the screen
        // vertically; e.g. x=100, width=500 and screen height 1000 give a 400x400 square at (150,
        // 300).
        Vector2 pos = new Vector2(mainGUI.TouchClickLocation.x + (mainGUI.TouchClickLocation.width * 0.1f), (Screen.height - (mainGUI.TouchClickLocation.width * 0.8f)) / 2f);
        Vector2 size = new Vector2(mainGUI.TouchClickLocation.width * 0.8f, mainGUI.TouchClickLocation.width * 0.8f);

        showIndicatorWithSize(image, new Rect(pos.x, pos.y, size.x, size.y));
    }

    public void showIndicatorWithSize(Texture2D image, Rect size)
    {
        // Puts the rect back at the collapsed starting point so every call plays the whole
        // grow-and-fade animation from the same place.
        tweenRect.alpha = 0f;
        tweenRect.width = 1f;
        tweenRect.height = 1f;
        tweenRect.x = mainGUI.TouchClickLocation.x + (mainGUI.TouchClickLocation.width * 0.5f);
        tweenRect.y = Screen.height * 0.5f;
        textureToShow = image;

        Vector2 pos = new Vector2(size.x, size.y);
        Vector2 size2 = new Vector2(size.width, size.height);

        // Fades in over 0.6 s while move and scale run for 1 s with overshoot, then fades out over
        // 0.8 s starting at 2 s, so the image is gone at about 2.8 s.
        LeanTween.alpha(tweenRect, 1f, 0.6f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.move(tweenRect, pos, 1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(tweenRect, size2, 1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alpha(tweenRect, 0f, 0.8f).setEase(LeanTweenType.easeInOutCubic).setDelay(2f);
    }

    public void ShowIndicatorSprite(Sprite image)
    {
        if (null == m_canvasScaler)
        {
            // targetImage must be assigned, and its root canvas must carry a CanvasScaler.
            m_canvasScaler = targetImage.canvas.rootCanvas.GetComponent<CanvasScaler>();
        }
        Vector2 pos = new Vector2(mainGUI.TouchClickLocation.x + (mainGUI.TouchClickLocation.width * 0.1f), (Screen.height - (mainGUI.TouchClickLocation.width * 0.8f)) / 2f);
        // Sizes the sprite at 80% of the canvas reference resolution on each axis rather than as a
        // square.
        Vector2 size = new Vector2((m_canvasScaler.referenceResolution.x * 0.8f), m_canvasScaler.referenceResolution.y * 0.8f);
        ShowIndicatorSpriteWithSize(image, new Rect(pos.x, pos.y, size.x, size.y));
    }

    public void ShowIndicatorSpriteWithSize(Sprite p_sprite, Rect size)
    {
        // Makes the image invisible and 1x1 at its anchor before the tweens, so it grows from a
        // point to size.width by size.height.
        Color toSet = targetImage.color;
        toSet.a = 0;
        targetImage.color = toSet;
        targetImage.rectTransform.sizeDelta = Vector2.one;
        targetImage.rectTransform.anchoredPosition = Vector2.zero;
        targetImage.sprite = p_sprite;

        Vector2 pos = new Vector2(size.x, size.y);
        Vector2 size2 = new Vector2(size.width, size.height);
        // Uses the same timeline as the texture path: in over 0.6 s, grow over 1 s, out over 0.8 s
        // after 2 s.
        LeanTween.alpha(targetImage.rectTransform, 1f, 0.6f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.move(targetImage.rectTransform, Vector3.zero, 1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.size(targetImage.rectTransform, size2, 1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alpha(targetImage.rectTransform, 0f, 0.8f).setEase(LeanTweenType.easeInOutCubic).setDelay(2f);
    }
}
