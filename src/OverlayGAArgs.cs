/*
 * Holds an action string and a label string, both set only through the constructor.
 */
using System;

namespace OMENOverlayLib.Models
{
    public class OverlayGAArgs
    {
        public string Action { get; private set; }
        public string Label { get; private set; }

        public OverlayGAArgs(string action, string label)
        {
            Action = action; Label = label;
        }
    }
}
