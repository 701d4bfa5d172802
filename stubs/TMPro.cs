// Stand-in for TextMeshPro (not the real one): a text component whose text, when set, is written to standard
// output as "[UI] <text>", in place of drawing it.
using System;
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        private string shown;

        public string text
        {
            get => shown;
            set
            {
                shown = value;
                Console.WriteLine("[UI] " + value);
            }
        }
    }
}
