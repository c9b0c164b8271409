// Engine stand-in: Camera with one plain orthographic mapping along its own axes (screen centre = camera position).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;    // half the view height in world units
        public bool orthographic = true;
        public RenderTexture targetTexture;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // The first enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.SceneObjects(true))
                    if (g.tag == "MainCamera")
                        foreach (Component c in g.comps)
                            if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        // z is the distance along the camera's forward axis.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Transform t = transform;
            float u = UnitsPerPixel;
            return t.position + t.right * ((p.x - pixelWidth / 2f) * u) + t.up * ((p.y - pixelHeight / 2f) * u) + t.forward * p.z;
        }

        // z is the depth along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Transform t = transform;
            Vector3 d = p - t.position;
            float u = UnitsPerPixel;
            return new Vector3(Vector3.Dot(d, t.right) / u + pixelWidth / 2f, Vector3.Dot(d, t.up) / u + pixelHeight / 2f, Vector3.Dot(d, t.forward));
        }

        // From the camera plane at the point, along the camera's forward axis.
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
    }
}
