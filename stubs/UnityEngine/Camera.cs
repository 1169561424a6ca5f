// Stand-in for UnityEngine.Camera (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// A camera with real perspective or orthographic projection both ways on the Screen's pixels.
    /// Camera space: x right, y up, z the distance along the camera's forward.
    /// </summary>
    public class Camera : Behaviour
    {
        private float aspectOverride;

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float depth { get; set; }

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        public float aspect
        {
            get { return this.aspectOverride > 0f ? this.aspectOverride : (float)this.pixelWidth / this.pixelHeight; }
            set { this.aspectOverride = value; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(this.transform.rotation) * (position - this.transform.position);
            // Half the view height at this depth (perspective) or everywhere (orthographic).
            float halfHeight = this.orthographic ? this.orthographicSize : local.z * Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + local.x / (halfHeight * this.aspect) * 0.5f, 0.5f + local.y / halfHeight * 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = this.orthographic ? this.orthographicSize : position.z * Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfHeight * this.aspect, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return this.transform.position + this.transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = this.WorldToViewportPoint(position);
            return new Vector3(viewport.x * this.pixelWidth, viewport.y * this.pixelHeight, viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return this.ViewportToWorldPoint(new Vector3(position.x / this.pixelWidth, position.y / this.pixelHeight, position.z));
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            // Starts on the near plane; perspective rays spread from the camera, orthographic ones
            // run along its forward.
            Vector3 origin = this.ScreenToWorldPoint(new Vector3(pos.x, pos.y, this.nearClipPlane));
            Vector3 direction = this.orthographic ? this.transform.rotation * Vector3.forward : origin - this.transform.position;
            return new Ray(origin, direction);
        }
    }
}
