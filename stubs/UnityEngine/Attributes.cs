// Stand-in for the UnityEngine inspector attributes (engine; written from the game's calls).
using System;

namespace UnityEngine
{
    /// <summary>Serializes a non-public field (or, as the game writes it, a property); inert.</summary>
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>A heading above fields in the inspector; inert.</summary>
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    /// <summary>A slider range in the inspector; inert.</summary>
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>A field hint in the inspector; inert.</summary>
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    /// <summary>Hides a field in the inspector; inert.</summary>
    public class HideInInspector : Attribute
    {
    }
}
