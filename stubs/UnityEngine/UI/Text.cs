// Stand-in for UnityEngine.UI.Text (engine; written from the game's calls).
namespace UnityEngine.UI
{
    /// <summary>A label; holds its text (never null), which the player's `screen` prints.</summary>
    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public string text
        {
            get { return this.m_Text; }
            set { this.m_Text = value == null ? "" : value; }
        }
    }
}
