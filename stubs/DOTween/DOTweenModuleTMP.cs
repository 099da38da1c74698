// Stand-in for DG.Tweening.DOTweenModuleTMP (tweening package): fading, colouring and typing out a
// text.
using System;
using System.Text;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleTMP
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTweenModuleUI.DOFade(target, endValue, duration);
        }

        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration)
        {
            return DOTweenModuleUI.DOColor(target, endValue, duration);
        }

        // Types endValue out over the duration: the text shows the first characters of endValue,
        // as many as the eased progress gives; with rich text on, a <tag> counts as no character.
        public static Tweener DOText(this TMP_Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string end = endValue ?? "";
            int length = Visible(end, int.MaxValue, richTextEnabled).Length;
            return new Tweener(target, duration, null, t =>
            {
                int shown = (int)Math.Floor(Math.Max(0f, Math.Min(1f, t)) * length + 0.5);
                target.text = shown >= length ? end : Visible(end, shown, richTextEnabled).Text;
            });
        }

        // The start of s holding `count` visible characters, and how many it holds.
        static (string Text, int Length) Visible(string s, int count, bool rich)
        {
            StringBuilder sb = new StringBuilder();
            int n = 0;
            int i = 0;
            while (i < s.Length)
            {
                if (n >= count)
                {
                    break;
                }
                if (rich && s[i] == '<')
                {
                    int close = s.IndexOf('>', i);
                    if (close > i)
                    {
                        sb.Append(s, i, close - i + 1);
                        i = close + 1;
                        continue;
                    }
                }
                sb.Append(s[i]);
                n++;
                i++;
            }
            return (sb.ToString(), n);
        }
    }
}
