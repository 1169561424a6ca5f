using UnityEngine;

/// <summary>
/// Sways its object gently around the local position it had when it started, while enabled (the
/// main-menu camera drift). CameraManager turns it off for the game views.
/// </summary>
public class OscillatePosition : MonoBehaviour
{
    public Vector3 amplitude = new Vector3(0.3f, 0.2f, 0.0f);
    public float speed = 0.3f;

    private Vector3 startLocalPosition;
    private float time;

    void Start()
    {
        startLocalPosition = this.transform.localPosition;
    }

    void Update()
    {
        time += Time.deltaTime * speed;
        // The axes run at different rates so the drift does not repeat along one line.
        this.transform.localPosition = startLocalPosition + new Vector3(amplitude.x * Mathf.Sin(time), amplitude.y * Mathf.Sin(time * 0.7f), amplitude.z * Mathf.Cos(time * 0.5f));
    }
}
