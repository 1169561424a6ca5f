// Stand-in for the camera image effects (UnityStandardAssets.ImageEffects, gbFactory.DepthOfField) that CameraManager switches; inert.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Vignette effect; only enabled is set.</summary>
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
    }

    /// <summary>Colour lookup effect; only enabled is set.</summary>
    public class ColorCorrectionLookup : MonoBehaviour
    {
    }
}

namespace gbFactory
{
    /// <summary>Depth-of-field effect on the main camera; only enabled is set.</summary>
    public class DepthOfField : MonoBehaviour
    {
    }
}
