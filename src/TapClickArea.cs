using UnityEngine;

/// <summary>
/// The per-frame reader of the pointer for the block: a press that InputController finds on the
/// block mines it, and CurrentlyTapped stays true while that finger is held (the laser pickaxe
/// fires while it is).
/// </summary>
public class TapClickArea : MonoBehaviour
{
    public static bool CurrentlyTapped;

    void Awake()
    {
        CurrentlyTapped = false;
    }

    void Update()
    {
        InputController.CheckActivityIndicatorTimeout();

        if (Input.GetMouseButtonDown(0))
        {
            // Input counts from the bottom of the screen, the GUI rects from the top.
            Vector3 mouse = Input.mousePosition;
            Vector2 guiPoint = new Vector2(mouse.x, Screen.height - mouse.y);
            if (InputController.IsTapOnBlock(guiPoint))
            {
                CurrentlyTapped = true;
                InputController.TapBlock();
            }
        }

        if (CurrentlyTapped && !Input.GetMouseButton(0))
        {
            CurrentlyTapped = false;
        }
    }
}
