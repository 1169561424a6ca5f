using UnityEngine;

/// <summary>
/// Rocks its object gently around the local rotation it had when it started, while enabled (the
/// main-menu camera drift). CameraManager turns it off for the game views.
/// </summary>
public class OscillateRotation : MonoBehaviour
{
    // Degrees around each axis.
    public Vector3 amplitude = new Vector3(1.0f, 2.0f, 0.0f);
    public float speed = 0.25f;

    private Quaternion startLocalRotation;
    private float time;

    void Start()
    {
        startLocalRotation = this.transform.localRotation;
    }

    void Update()
    {
        time += Time.deltaTime * speed;
        this.transform.localRotation = startLocalRotation * Quaternion.Euler(amplitude.x * Mathf.Sin(time * 0.8f), amplitude.y * Mathf.Sin(time), amplitude.z * Mathf.Cos(time * 0.6f));
    }
}
