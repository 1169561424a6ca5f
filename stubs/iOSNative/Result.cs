// Stand-in for iOS Native's SA.Common.Models.Result and Error (written from the game's calls).
namespace SA.Common.Models
{
    /// <summary>Outcome of a native call; the stand-in never produces one.</summary>
    public class Result
    {
        public bool IsSucceeded { get; protected set; }

        public Error Error { get; protected set; }
    }

    /// <summary>Error carried by a failed Result.</summary>
    public class Error
    {
        public string Message { get; protected set; }
    }
}
