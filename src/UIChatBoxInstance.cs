/*
 * Types a chat line out one character per step. SetData must come before Play, because PlayChat
 * reads m_data throughout. Play restarts the typing from scratch each time it is called.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Story
{
    /// <summary>
    /// A chat box on screen: Play types its data's lines out, pausing where they ask, holds them,
    /// then closes (as a screen when UIScreenManager shows it, else by destroying itself).
    /// </summary>
    public class UIChatBoxInstance : MonoBehaviour
    {
        public TextMeshProUGUI SpeakerText;
        public TextMeshProUGUI ChatText;

        private ChatBoxData m_data;

        public void SetData(ChatBoxData data)
        {
            m_data = data;
        }

        public void Play()
        {
            // Stops any earlier run, so a second Play restarts the text instead of running two
            // typing loops at once.
            StopAllCoroutines();
            StartCoroutine(PlayChat());
        }

        private IEnumerator PlayChat()
        {
            // ChatifyText returns the text to type and fills this map. Each key is the number of
            // characters already shown, and its value is the extra pause taken at that point.
            Dictionary<int, float> delays = new Dictionary<int, float>();
            string text = ChatBoxController.ChatifyText(m_data.Text, delays);
            SpeakerText.text = m_data.Speaker;
            ChatText.text = string.Empty;

            // At 20 characters per second each character waits 0.05 s. At zero or below there is
            // no per-character wait, so only the delays from the map slow the typing.
            float perChar = m_data.CharactersPerSecond > 0f ? 1f / m_data.CharactersPerSecond : 0f;
            // Starts at 1 so the first step shows one character, and ends with the whole text
            // shown.
            for (int i = 1; i <= text.Length; i++)
            {
                ChatText.text = text.Substring(0, i);
                float delay;
                if (delays.TryGetValue(i, out delay))
                {
                    yield return new WaitForSeconds(delay);
                }
                if (perChar > 0f)
                {
                    yield return new WaitForSeconds(perChar);
                }
            }

            yield return new WaitForSeconds(m_data.HoldSeconds);

            // Closes through the screen manager when the box is one of its screens, so the
            // manager's bookkeeping is kept.
            UIScreenManager.UIScreen screen = GetComponent<UIScreenManager.UIScreen>();
            if (screen != null)
            {
                screen.RemoveSelf();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
