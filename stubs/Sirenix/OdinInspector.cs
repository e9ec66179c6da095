// Stand-in for Odin Inspector's editor attributes; they only shape the Unity inspector, so here they do nothing.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Only Error is defined here; Odin's InfoMessageType also has None, Info and Warning.
    /// </summary>
    public enum InfoMessageType
    {
        Error
    }

    public enum TitleAlignments
    {
        Left,
        Centered
    }

    public class InlineButtonAttribute : Attribute
    {
        public InlineButtonAttribute(string action) { }
    }

    public class EnableIfAttribute : Attribute
    {
        public EnableIfAttribute(string condition) { }
    }

    public class DisableIfAttribute : Attribute
    {
        public DisableIfAttribute(string condition) { }
    }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition) { }
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    public class ShowInInspectorAttribute : Attribute
    {
    }

    public class InfoBoxAttribute : Attribute
    {
        public InfoBoxAttribute(string message, InfoMessageType infoMessageType, string visibleIf) { }
    }

    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title, string subtitle = null, TitleAlignments titleAlignment = TitleAlignments.Left, bool horizontalLine = true, bool bold = true) { }
    }
}
