/*
 * Animates items flying into the inventory, in two ways: as textures drawn in OnGUI through
 * tweened LTRects, and as pooled UI Images moved on a canvas. It also shows kill-feed entries.
 * Start builds the launch rectangles from the main GUI button and creates the two pools that every
 * canvas method spawns from. The "tween into" methods end by starting a normal pop, so an item
 * travels from its origin and then drops into the inventory. Canvas objects go back to their pool
 * when their final tween completes, through ReleasePoolObject.
 */
using System.Collections;
using System.Collections.Generic;
using Fentetix;
using I2.Loc;
using M8;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPop : MonoBehaviour
{    
    /// <summary>
    /// These index tweenPopLocations, which picks the button a canvas pop flies toward.
    /// </summary>
    public const int BUTTONINDEX_INVENTORY = 0;
    public const int BUTTONINDEX_STORE = 1;
    public const int BUTTONINDEX_EQUIP = 2;
    public const int BUTTONINDEX_CHEST = 3;
    public const int BUTTONINDEX_MAP = 4;

    private List<popAnimation> tweenToPopList = new List<popAnimation>(); 
	private List<popAnimation> popList = new List<popAnimation>();

    public GameObject tweenPopTemplate;
    private Vector2 canvasPopStartDelta, canvasPopStartOversizeDelta;
    public RectTransform[] tweenPopLocations;
    public RectTransform tweenPopParent;

    public GameObject killfeedTemplate;
    public RectTransform killfeedRoot;
    public RectTransform landscapeKillfeedRoot;

	private Rect inventoryPopStart, inventoryPopStartOversize;
	private Vector2 centerLoc;

    public float killfeedTime = 3;
    public float killfeedDelay = 1;
    private System.Action popFinishedCallback;
    /// <summary>
    /// The lambda is created on first use and cached, so repeated pops reuse one delegate instead
    /// of allocating a new one per tween.
    /// </summary>
    private System.Action finishedPopCallback
    {
        get { return popFinishedCallback ?? (popFinishedCallback = () => { AudioManager.Play(ResourceManager.AudioLabel.ItemToInventory); }); }
    }
    private System.Action itemPopFinishedCallback;
    private System.Action finishedItemPopCallback
    {
        get { return itemPopFinishedCallback ?? (itemPopFinishedCallback = () => { AudioManager.Play(ResourceManager.AudioLabel.ItemToInventory); }); }
    }

    private class popAnimation
	{
		public Texture2D img;
		/// <summary>
		/// LeanTween moves, scales and fades this rect, and OnGUI reads its rect and alpha every
		/// frame.
		/// </summary>
		public LTRect tween_rect;

		public popAnimation(Texture2D image, Rect startPos)
		{
			img = image;
			tween_rect = new LTRect(startPos);
		}		
	}

    private class CanvasPop
    {
        public Transform trans;
    }

	void Start () {
        Rect rect = ResourceManager.mainGUI.baseButton1_imgLoc;
		// The start rectangle is centred on the button horizontally and sits a quarter of its
		// height above it. For example, a button at (100,500) sized 80×80 gives (140,480,48,48),
		// and the oversized version gives (140,420,96,96).
		inventoryPopStart = new Rect(rect.x + (rect.width / 2), rect.y - (rect.height / 4), rect.width * 0.6f, rect.width * 0.6f);
        inventoryPopStartOversize = new Rect(rect.x + (rect.width / 2), rect.y - (rect.height), rect.width * 1.2f, rect.width * 1.2f);
        centerLoc = rect.center;

        // The pool names given here must match the names passed to PoolController.Spawn below.
        PoolController.CreatePool("InventoryPop").AddType(tweenPopTemplate.transform, 10, 20, null);
        PoolController.CreatePool("KillfeedPop").AddType(killfeedTemplate.transform, 10, 10, null);
	}

    void OnGUI()
	{
        GUI.depth = 0;
        if (tweenToPopList.Count > 0)
        {
            foreach (popAnimation pop in tweenToPopList)
            {
                // Pops whose fade has reached zero are skipped until their completion callback
                // removes them.
                if (0 < pop.tween_rect.alpha)
                {
                    GUI.DrawTexture(pop.tween_rect.rect, pop.img);
                }
            }
        }
		if(popList.Count > 0)
		{
			foreach(popAnimation pop in popList )
			{
                // Image
                if (0 < pop.tween_rect.alpha)
                {
                    GUI.DrawTexture(pop.tween_rect.rect, pop.img);
                }
            }
		}
	}

    public void AddPopWithDelay(Sprite image, float delay)
    {
        StartCoroutine(PopAfterDelay(image, delay));
    }

    IEnumerator PopAfterDelay(Sprite img, float delay)
    {
        yield return new WaitForSeconds(delay);
        AddPopCanvas(img, 1);
    }

    /// <summary>
    /// Each copy starts 0.5 s after the previous one. The fade starts at 71% of speed and lasts 42%
    /// of it, so it ends after the move. At speed 0.7 the move ends at 0.7 s and the fade runs from
    /// 0.497 s to 0.791 s.
    /// </summary>
    public void AddPop(Texture2D image, int quantity = 1, bool oversized = false)
	{
        float delay = 0;
		for(int x = 0; x < quantity; x++)
		{
			float speed = oversized ? 1.2f : .7f;
			// Instantiate new item
			popAnimation pop = new popAnimation(image, oversized ? inventoryPopStartOversize : inventoryPopStart);
            popList.Add(pop);
            // Size
            LeanTween.move(pop.tween_rect, centerLoc, speed).setEase(LeanTweenType.easeInCirc).setDelay(delay).setOnComplete(finishedPopCallback);
			LeanTween.scale(pop.tween_rect, new Vector2(1f, 1), speed).setEase(LeanTweenType.easeInCirc).setDelay(delay);
            // Alpha fade
            LeanTween.alpha(pop.tween_rect, 0, speed * 0.42f).setOnComplete(PopRenderComplete, pop).setDelay(speed * 0.71f + delay);
			delay += 0.5f;
		}
	}

    public void AddPopCanvas(Sprite image, int quantity = 1, bool oversized = false, int buttonIndex = 0)
    {
        float delay = 0;
        for (int x = 0; x < quantity; x++)
        {
            float speed = oversized
                ? 1.2f
                : .7f;
            // Instantiate new item
            Image img = GetCanvasPop();
            // If spawning returns null, that copy is skipped, but the delay still advances, so
            // later copies keep their timing.
            if (null != img)
            {
                img.sprite = image;
                RectTransform rt = img.rectTransform;
                CanvasPop pop = new CanvasPop { trans = rt };

                // Clamping keeps out-of-range button indices within 0..5 before tweenPopLocations
                // is read.
                int safeIndex = Mathf.Clamp(buttonIndex, 0, 5);
                RectTransform target = tweenPopLocations[safeIndex];
                rt.SetParent(target.parent);
                Vector2 delta = target.sizeDelta * 0.6f;
                delta = oversized
                    ? delta * 2f
                    : delta;
                rt.sizeDelta = delta;
                // For a target at the origin sized 100×100, the pop starts at (50,0), or at
                // (25,100) if oversized, and moves to (25,-50) at 60×60, or 120×120 if oversized.
                rt.anchoredPosition = new Vector2(target.localPosition.x, target.localPosition.y) + new Vector2((target.rect.width) * (oversized ? 0.25f : 0.5f), oversized ? target.rect.height : 0);
                Vector3 endLoc = target.localPosition;
                endLoc.x += target.rect.width * 0.25f;
                endLoc.y -= target.rect.height * 0.5f;
                // Size 
                LeanTween.move(rt, endLoc, speed).setEase(LeanTweenType.easeInCirc).setDelay(delay).setOnComplete(finishedItemPopCallback);
                LeanTween.size(rt, Vector2.one, speed).setEase(LeanTweenType.easeInCirc).setDelay(delay);
                LeanTween.alpha(rt, 0, speed * 0.42f).setDelay(speed * 0.71f + delay).setOnComplete(ReleasePoolObject, pop);
            }
            
            delay += 0.5f;
        }
    }

	public void TweenIntoPop(Texture2D image, Rect origin, float speed = .8f, float delay = 0f, LeanTweenType easing = LeanTweenType.easeInSine)
	{
		popAnimation pop=new popAnimation (image, origin);
        tweenToPopList.Add(pop);
		LeanTween.move (pop.tween_rect, new Vector2(inventoryPopStart.x, inventoryPopStart.y), speed).setEase(easing).setDelay(delay);
		// When the scale finishes, the flying image hands off to a normal AddPop at the inventory
		// start rect and leaves tweenToPopList, so the motion looks continuous.
		LeanTween.scale (pop.tween_rect, new Vector2(inventoryPopStart.width,inventoryPopStart.height), speed).setEase(easing).setDelay (delay).setOnComplete(()=>{
			AddPop(pop.img);
            tweenToPopList.Remove(pop);
		});
	}

    public void TweenIntoPopCanvas(Sprite image, Rect origin, float speed = .8f, float delay = 0f, LeanTweenType easing = LeanTweenType.easeInSine, bool useWorld = false, int buttonIndex = 0)
    {
        Image img = GetCanvasPop();
        img.sprite = image;
        RectTransform rt = img.rectTransform;
        CanvasPop pop = new CanvasPop { trans = rt };

        int safeIndex = Mathf.Clamp(buttonIndex, 0, 5);
        RectTransform target = tweenPopLocations[safeIndex];
        rt.SetParent(target.parent);
        Vector2 delta = new Vector2(origin.width, origin.height);
        rt.sizeDelta = delta;
        // useWorld chooses whether origin is read as an anchored position or a world position.
        if (!useWorld)
        {
            rt.anchoredPosition = new Vector3(origin.x, origin.y);
        }
        else
        {
            rt.position = new Vector3(origin.x, origin.y);
        }
        LeanTween.move(rt, new Vector3(target.localPosition.x + (target.rect.width * 0.5f), target.localPosition.y), speed).setEase(easing).setDelay(delay);
        // The completion spawns a fresh standard pop at the target button and returns this object
        // to the pool.
        LeanTween.size(rt, target.sizeDelta * 0.6f, speed).setEase(easing).setDelay(delay).setOnComplete(() => 
        {
            AddPopCanvas(image, 1, false, buttonIndex);
            ReleasePoolObject(pop);
        });
    }

    public RectTransform TweenFromToCanvas(Sprite image, Vector2 origin, Vector2 destination, Vector2 startSize, float speed = .8f, float delay = 0f, LeanTweenType easing = LeanTweenType.easeInSine, bool useWorld = false, System.Action callback = null)
    {
        Image img = GetCanvasPop();
        img.sprite = image;
        RectTransform rt = img.rectTransform;
        CanvasPop pop = new CanvasPop { trans = rt };
        
        Vector2 delta = new Vector2(startSize.x, startSize.y);
        rt.sizeDelta = delta;
        // Setting the world position to destination and then reading localPosition converts
        // destination into the parent's local space, which is the final tween target. After that
        // the object is moved to origin.
        rt.position = new Vector3(destination.x, destination.y);
        Vector3 finalLoc = rt.localPosition;
        if (!useWorld)
        {
            rt.anchoredPosition = new Vector3(origin.x, origin.y);
        }
        else
        {
            rt.position = new Vector3(origin.x, origin.y);
        }
        LeanTween.move(rt, finalLoc, speed).setEase(easing).setDelay(delay).setOnComplete(() =>
        {
            ReleasePoolObject(pop);
            if (null != callback)
            {
                callback();
            }
        });

        // The transform is returned so the caller can adjust it, but it goes back to the pool when
        // the move completes.
        return rt;
    }

    public void TweenKillFeedPopCanvas(BlockIndex bIndex, int number)
    {
        StartCoroutine(DoKillFeed(bIndex, number));
    }

    IEnumerator DoKillFeed(BlockIndex bIndex, int number)
    {
        RectTransform prevRt = null;
        RectTransform targetRect = GetKillfeedRootForOrientation();

        Transform spawned = PoolController.Spawn("KillfeedPop", killfeedTemplate.name, killfeedTemplate.name, GetKillfeedRootForOrientation() );
        UIKillfeedWidget widget = spawned.GetComponent<UIKillfeedWidget>();
        Image img = widget.icon;
        CanvasGroup cg = widget.fadeGroup;
        RectTransform rt = widget.transform as RectTransform;
        CanvasPop pop = new CanvasPop { trans = rt };

        img.sprite = BlockLevelManager.BlockDataDict[bIndex].Icon;
        for (int t = 0; t < widget.textComponent.Length; t++)
        {
            widget.textComponent[t].text = "+" + GUIUtil.SuffixifyFloat(number);
        }
        // The entry stays invisible while its layout is rebuilt and it is positioned.
        cg.alpha = 0;

        LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
        // Waiting one frame lets the rebuilt layout settle before it is reparented and positioned.
        yield return null;
        // The orientation is checked again after the wait, so the entry lands under the root for
        // the current orientation.
        rt.SetParent(GetKillfeedRootForOrientation());

        float anchorYPos = targetRect.localPosition.y;
        if (null != prevRt)
        {
            anchorYPos = prevRt.localPosition.y - (rt.sizeDelta.y * 0.4f);
        }
        // The x offset comes to -5% of the root width. For example, a 200-wide root places the
        // entry 10 units left of the root.
        rt.anchoredPosition = new Vector2(targetRect.localPosition.x - (targetRect.rect.width * 0.55f), anchorYPos) + new Vector2(targetRect.rect.width * 0.5f, 0f);

        prevRt = rt;

        LeanTween.alphaCanvas(cg, 1, killfeedTime * 0.1f);
        // With the defaults of 3 and 1, the entry fades in over 0.3 s, fades out from 3.13 s to
        // 4.39 s, and is then released.
        LeanTween.alphaCanvas(cg, 0, killfeedTime * 0.42f).setDelay(killfeedTime * 0.71f + killfeedDelay).setOnComplete(ReleasePoolObject, pop);
    }

    /// <summary>
    /// This takes object because it matches LeanTween's parameterised onComplete, which passes the
    /// popAnimation back.
    /// </summary>
    private void PopRenderComplete(object popObject)
    {
        popAnimation pop = popObject as popAnimation;
        popList.Remove(pop);
    }

    private Image GetCanvasPop()
    {
        Transform spawned = PoolController.Spawn("InventoryPop", tweenPopTemplate.name, tweenPopTemplate.name, tweenPopParent);
        Image img = spawned.GetComponent<Image>();

        // Pooled images come back with alpha faded to zero by the alpha tween, so the color is
        // reset before reuse.
        img.color = Color.white;

        return img;
    }

    /// <summary>
    /// Canvas tweens pass a CanvasPop as their completion parameter, and this hands its transform
    /// back to the pool.
    /// </summary>
    private void ReleasePoolObject(object p_obj)
    {
        CanvasPop pop = (CanvasPop) p_obj;
        PoolController.ReleaseAuto(pop.trans);
    }

    private RectTransform GetKillfeedRootForOrientation()
    {
        return GUIextensions.IsLandscape 
            ? landscapeKillfeedRoot
            : killfeedRoot;
    }
}
