// Stand-in for the ParadoxNotion.Design attributes (editor metadata; written from the game's calls).
using System;

namespace ParadoxNotion.Design
{
    /// <summary>Editor menu category of a task or node; only stored.</summary>
    public class CategoryAttribute : Attribute
    {
        public readonly string category;

        public CategoryAttribute(string category)
        {
            this.category = category;
        }
    }

    /// <summary>Display name of a task or node; only stored.</summary>
    public class NameAttribute : Attribute
    {
        public readonly string name;

        public NameAttribute(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Editor description of a task or node; only stored.</summary>
    public class DescriptionAttribute : Attribute
    {
        public readonly string description;

        public DescriptionAttribute(string description)
        {
            this.description = description;
        }
    }

    /// <summary>Types whose value inputs the editor may fill from context; only stored.</summary>
    public class ContextDefinedInputsAttribute : Attribute
    {
        public readonly Type[] types;

        public ContextDefinedInputsAttribute(params Type[] types)
        {
            this.types = types;
        }
    }

    /// <summary>Marks a type (also a delegate) for ahead-of-time spoofing; no effect here.</summary>
    public class SpoofAOTAttribute : Attribute
    {
    }
}
