// Stand-in for Unity 4's UnityEngine: Camera (viewport rect, perspective projection and the world-to-screen maths).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;

        // The normalized viewport: (0,0) is the bottom-left corner of the screen, (1,1) the top-right.
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // Set through projectionMatrix; not copied by Instantiate (Unity does not keep it either).
        [System.NonSerialized] bool hasCustomProjection;
        [System.NonSerialized] Matrix4x4 customProjection;

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // The viewport in screen pixels, origin bottom-left as in Unity.
        public Rect pixelRect
        {
            get
            {
                return new Rect(rect.x * Screen.width, rect.y * Screen.height,
                                rect.width * Screen.width, rect.height * Screen.height);
            }
        }

        public float pixelWidth
        {
            get { return rect.width * Screen.width; }
        }

        public float pixelHeight
        {
            get { return rect.height * Screen.height; }
        }

        public float aspect
        {
            get { return pixelWidth / pixelHeight; }
        }

        // OpenGL-style perspective from fieldOfView (vertical), aspect and the clip planes, unless one was set.
        public Matrix4x4 projectionMatrix
        {
            get { return hasCustomProjection ? customProjection : Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
            set
            {
                customProjection = value;
                hasCustomProjection = true;
            }
        }

        // World to camera space: camera space looks down -z (Unity's convention), scale is ignored.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Transform t = transform;
                Vector3 right = t.right;
                Vector3 up = t.up;
                Vector3 back = -t.forward;
                Vector3 position = t.position;
                Matrix4x4 m = new Matrix4x4();
                m.m00 = right.x; m.m01 = right.y; m.m02 = right.z; m.m03 = -Vector3.Dot(right, position);
                m.m10 = up.x;    m.m11 = up.y;    m.m12 = up.z;    m.m13 = -Vector3.Dot(up, position);
                m.m20 = back.x;  m.m21 = back.y;  m.m22 = back.z;  m.m23 = -Vector3.Dot(back, position);
                m.m33 = 1f;
                return m;
            }
        }

        // x, y in 0..1 over the camera's viewport; z = distance in front of the camera along its view direction.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Matrix4x4 v = worldToCameraMatrix;
            float cx = v.m00 * position.x + v.m01 * position.y + v.m02 * position.z + v.m03;
            float cy = v.m10 * position.x + v.m11 * position.y + v.m12 * position.z + v.m13;
            float cz = v.m20 * position.x + v.m21 * position.y + v.m22 * position.z + v.m23;

            Matrix4x4 p = projectionMatrix;
            float x = p.m00 * cx + p.m01 * cy + p.m02 * cz + p.m03;
            float y = p.m10 * cx + p.m11 * cy + p.m12 * cz + p.m13;
            float w = p.m30 * cx + p.m31 * cy + p.m32 * cz + p.m33;
            return new Vector3((x / w + 1f) * 0.5f, (y / w + 1f) * 0.5f, -cz);
        }

        // Pixels, origin bottom-left of the screen; z as in WorldToViewportPoint.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            Rect pixels = pixelRect;
            return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
        }

        static Matrix4x4 Perspective(float fieldOfView, float aspect, float near, float far)
        {
            float f = (float)(1.0 / System.Math.Tan(fieldOfView * System.Math.PI / 360.0));
            Matrix4x4 m = new Matrix4x4();
            m.m00 = f / aspect;
            m.m11 = f;
            m.m22 = (far + near) / (near - far);
            m.m23 = 2f * far * near / (near - far);
            m.m32 = -1f;
            return m;
        }
    }
}
