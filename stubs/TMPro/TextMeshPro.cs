// Stand-in for TextMesh Pro (namespace TMPro): uGUI text components that keep the text the scripts
// set; like the engine's other uGUI stand-ins there is no mesh or rendering. TMP_Text is not
// abstract here, so a scene reference of that type gets a text object as the others do.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		public string text { get; set; } = "";

		public void SetText(string sourceText) => text = sourceText;
	}

	public class TextMeshProUGUI : TMP_Text { }
}
