/*
 * Runs the redeem-code popup: Show resets the layout, EnterCodeAction grows the background and
 * fades in the input, and RedeemCode shrinks it while a request runs. Each animated graphic has an
 * LTRect in m_dict that LeanTween changes, and UpdateAnims copies those values onto the real
 * RectTransforms and colors each frame. The AMPCodes request ends through RedemptionCallback,
 * which starts ShowResult, or through RedeemFailCallback. ShowResult sets m_serverCallOver, which
 * stops the dots loop. InitDict must run before any tween, since every tween and copy looks
 * graphics up in m_dict.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using TMPro;


public class UIRedeemCodePopup : UIScreenManager.UIScreen
{
    private const float aniSpeed = 0.35f;

    //references
    public Graphic backgroundGraphic;
    public Graphic inputFieldGraphic;
    public Graphic cancelButtonGraphic;
    public Graphic submitButtonGraphic;
    public Graphic enterCodeButtonGraphic;
    public TextMeshProUGUI dotsText; //animated text for "..."
    public Localize titleTextLoc;
    public InputField codeInput;
    public Button submitButton;

    //state
    private bool m_serverCallOver = false;

    /// <summary>
    /// Tween targets keyed by graphic; UpdateAnims writes the background's height into its bottom
    /// offset and every other entry's alpha into its color.
    /// </summary>
    private Dictionary<Graphic, LTRect> m_dict = new Dictionary<Graphic, LTRect>();


    void Start()
    {
        InitDict();
    }

    public override void Show()
    {
        base.Show();
        // Rebuilt on each Show so the tween start values match the current layout rather than the
        // one captured in Start.
        InitDict();
        titleTextLoc.SetTerm("UI_POPUP/AMP_ENTER_TITLE");
        //set input transparent
        Color gColor = inputFieldGraphic.color;
        // Starting the input at zero alpha lets the alpha tween in EnterCodeAction fade it in from
        // nothing.
        gColor.a = 0f;
        inputFieldGraphic.color = gColor;
        enterCodeButtonGraphic.gameObject.SetActive(true);
        submitButtonGraphic.gameObject.SetActive(false);
        dotsText.gameObject.SetActive(false);
    }

    void InitDict()
    {
        // Clearing first is required because Dictionary.Add throws on a duplicate key and this
        // runs from both Start and Show.
        m_dict.Clear();

        LTRect bgRect = UGUItoLeanTween.RectTransformToLTRect(backgroundGraphic.rectTransform);
        bgRect.width = backgroundGraphic.rectTransform.anchorMin.x;
        bgRect.height = backgroundGraphic.rectTransform.anchorMax.y;
        m_dict.Add(backgroundGraphic, bgRect);

        m_dict.Add(inputFieldGraphic, UGUItoLeanTween.RectTransformToLTRect(inputFieldGraphic.rectTransform));
        m_dict.Add(cancelButtonGraphic, UGUItoLeanTween.RectTransformToLTRect(cancelButtonGraphic.rectTransform));

        LTRect submitRect = UGUItoLeanTween.RectTransformToLTRect(submitButtonGraphic.rectTransform);
        // The submit tween starts from zero alpha so it fades in alongside the input field.
        submitRect.alpha = 0f;
        m_dict.Add(submitButtonGraphic, submitRect);

        m_dict.Add(enterCodeButtonGraphic, UGUItoLeanTween.RectTransformToLTRect(enterCodeButtonGraphic.rectTransform));
    }

    //Animation to make input field visible, and show submit button
    public void EnterCodeAction()
    {
        //anchor trick to keep scale tween correct
        RectTransform rect = backgroundGraphic.rectTransform;
        // minRef holds the current anchorMax and maxRef holds anchorMin; anchorMax is briefly set
        // to anchorMin plus 0.3 in y only to measure the grown height, then restored. For example,
        // with a 1000 px parent, anchorMin.y 0.4 and an original height of 100, the temporary
        // height is 300 and finalSize is 200.
        Vector2 minRef = rect.anchorMax;
        Vector2 maxRef = rect.anchorMin;
        float originalHeight = rect.rect.height;

        maxRef.y += 0.3f; //size up
        rect.anchorMax = maxRef;
        rect.sizeDelta = Vector2.zero;
        float finalSize = rect.rect.height - originalHeight;

        rect.anchorMax = minRef;
        rect.sizeDelta = Vector2.zero;

        // The tweened height is applied later as a negative bottom offset, so the background
        // extends downward by finalSize.
        LeanTween.scale(m_dict[backgroundGraphic], new Vector2(m_dict[backgroundGraphic].width, finalSize), aniSpeed).setEase(LeanTweenType.easeOutCubic);
                
        LeanTween.alpha(m_dict[submitButtonGraphic], 1f, aniSpeed).setEase(LeanTweenType.easeOutCubic);                 
        LeanTween.alpha(m_dict[inputFieldGraphic], 1f, aniSpeed).setEase(LeanTweenType.easeOutCubic);
        // Submit is enabled only for non-empty input, matching OnInputStringChanged.
        submitButton.interactable = codeInput.text.Length > 0;

        // Without this coroutine the LTRect values change but nothing moves on screen.
        StartCoroutine(UpdateAnims());
    }

    public void EnableInteractable()
    {
        codeInput.Select();
        codeInput.ActivateInputField();
    }

    public override void Hide()
    {
        RemoveSelf();
    }

    public void CancelAction()
    {
        UIScreenManager.Instance.BackToRoot();
        RemoveSelf();
    }

    public void SubmitCodeAction()
    {
        RedeemCode(codeInput.text);
    }

    public void OnInputStringChanged(string p_input)
    {
        submitButton.interactable = codeInput.text.Length > 0;
    }

    void RedeemCode(string inputString)
    {
        if(!string.IsNullOrEmpty(inputString))
        {
            InputController.DisableKeyboard();
            // A code that SpecialCodeCheck accepts closes the popup at once and sends no redeem
            // request.
            if(AMPCodes.SpecialCodeCheck(inputString))
            {
                RemoveSelf();
                return;
            }

            titleTextLoc.SetTerm("UI_POPUP/AMP_NET_STATUS"); 
            AMPCodes.RedeemCode(inputString, RedemptionCallback, RedeemFailCallback);

            float totalSizeUp = backgroundGraphic.rectTransform.rect.height;
            float animDist = totalSizeUp * 0.6f;
            float animDist2 = totalSizeUp - animDist;

            // This moves the bottom edge up by 40% of the current height; with height 500 and
            // offsetMin.y -300, delta is -100, so the offset tweens toward -100.
            float delta = backgroundGraphic.rectTransform.offsetMin.y + animDist2;            

            LeanTween.scale(m_dict[backgroundGraphic], new Vector2(0f, -delta), aniSpeed);
            StartCoroutine(UpdateAnims());

            inputFieldGraphic.gameObject.SetActive(false);
            submitButtonGraphic.gameObject.SetActive(false);
            cancelButtonGraphic.gameObject.SetActive(false);
            InputController.DisableKeyboard();
            //animate dots
            dotsText.gameObject.SetActive(true);
            StartCoroutine(AnimateDots());          
        }
        else
        {
            AudioManager.Play(ResourceManager.AudioLabel.InsufficientFunds);
        }
    }

    IEnumerator AnimateDots()
    {
        // One wait object is reused for every half-second step.
        WaitForSeconds waitFrame = new WaitForSeconds(0.5f);

        while(!m_serverCallOver)
        {
            //check reset case
            if(dotsText.text.Length > 3)
            {
                dotsText.text = ".";
            }
            else
            {
                dotsText.text += ".";
            }

            yield return waitFrame;
        }
    }


    public void RedemptionCallback(bool success)
    {
        // Runs on GameLogic's instance, so the result display does not depend on this popup's
        // object staying active.
        GameLogic.Instance.StartCoroutine(ShowResult(success));
    }

    void RedeemFailCallback()
    {
        //go back to begin
        UIScreenManager.Instance.BackToRoot();
    }

    IEnumerator ShowResult(bool success)
    {
        // Ends the AnimateDots loop on its next check and leaves the final message in dotsText.
        m_serverCallOver = true;

        if(success)
        {
            dotsText.text = ScriptLocalization.Get("UI_POPUP/NET_STATUS_SUCCESS");
            yield return new WaitForSeconds(2.25f);
            UIScreenManager.Instance.BackToRoot();
        }
        else //display error for period
        {
            dotsText.text = "X_X";
            yield return new WaitForSeconds(1.2f);
            UIScreenManager.Instance.BackToRoot();
        }


    }

    IEnumerator UpdateAnims()
    {
        float timer = 0f;
        // 0.6 s covers the 0.35 s tweens, so the last tweened values are copied before the loop
        // stops.
        float endTimer = 0.6f; //animation time

        WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();
        float startTime = Time.time;
        while(timer < endTimer)
        {            
            foreach (KeyValuePair<Graphic, LTRect> pair in m_dict)
            {
                RectTransform rect = pair.Key.rectTransform;

                LTRect r = m_dict[pair.Key];
                if(pair.Key == backgroundGraphic)
                {
                    rect.offsetMin = new Vector2(0, -r.height);
                    rect.offsetMax = Vector2.zero;
                }
                else
                {
                    Color graphColor = pair.Key.color;
                    graphColor.a = r.alpha;
                    pair.Key.color = graphColor;
                }
            }
                        
            // Measured from Time.time, so the copy loop lasts about 0.6 s however many frames
            // pass.
            timer = Time.time - startTime;

            yield return waitFrame;
        }
    }
}
