using UnityEngine;

namespace Story
{
    /// <summary>
    /// One scripted chat box (Resources/ScriptableObjects/ChatBoxData/&lt;key&gt;): who speaks and the
    /// lines, which may hold {[d_N]} pauses of N seconds (see ChatBoxController.ChatifyText).
    /// The box stays HoldSeconds after the last line, then closes.
    /// </summary>
    public class ChatBoxData : ScriptableObject
    {
        public string Speaker;
        public string Text;
        public float CharactersPerSecond = 40f;
        public float HoldSeconds = 2f;
    }
}
