// Stand-in for the Unity engine's uGUI (UnityEngine.UI). Data only: the components keep what the
// scripts set (text, sprite, colour, interactable, sizes); there is no layout, rendering or
// raycasting. The host's `call` command stands in for a scene-wired button's click.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }
		public RectTransform rectTransform => (RectTransform)transform;
		// The nearest canvas above.
		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Canvas>() is Canvas c) return c;
				return null;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public virtual void Select()
		{
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public class Button : Selectable { }

	public class InputField : Selectable
	{
		public string text { get; set; } = "";

		// There is no on-screen keyboard to raise; the host's `text` command types into the field.
		public void ActivateInputField() { }
	}

	public abstract class LayoutGroup : UIBehaviour { }

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class LayoutElement : UIBehaviour
	{
		public float preferredWidth { get; set; } = -1f;
	}

	public static class LayoutRebuilder
	{
		// There is no layout engine to run: sizes and positions stay as the scripts set them.
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
	}
}
