// Stand-in for PaperPlaneTools' RateBox and Alert (written from the game's calls).
using UnityEngine;

namespace PaperPlaneTools
{
    /// <summary>The rate-this-app prompt; showing it prints what it would ask.</summary>
    public class RateBox
    {
        public static readonly RateBox Instance = new RateBox();

        public void Show()
        {
            new Alert("Rate", "Rate the game in the store?").Show();
        }
    }

    /// <summary>A native alert; Show prints its title and message.</summary>
    public class Alert
    {
        public string Title { get; private set; }

        public string Message { get; private set; }

        public Alert(string title = null, string message = null)
        {
            this.Title = title;
            this.Message = message;
        }

        public Alert Show()
        {
            Debug.Log("Alert: " + this.Title + " - " + this.Message);
            return this;
        }
    }
}
