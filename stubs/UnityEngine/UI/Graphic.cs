// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (engine; written from the game's calls).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of Image and Text: a colour and nothing drawn.</summary>
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return this.m_Color; }
            set { this.m_Color = value; }
        }

        // The fade is on the rendered colour only and leaves color unchanged, as in Unity.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }

    /// <summary>A Graphic that a mask could clip; nothing more here.</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
