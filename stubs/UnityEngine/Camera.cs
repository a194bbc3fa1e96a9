// Part of the stand-in for the Unity engine: a camera. Nothing is drawn; it projects points between world, viewport and
// screen space (orthographic or perspective, from its transform and the Screen size) as Unity does. Every camera made is
// remembered so that Camera.main and Camera.allCameras can find the enabled cameras of active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> s_lisAll = new List<Camera>();

        internal bool m_bOrthographic;
        internal float m_fOrthographicSize = 5f;
        internal float m_fFieldOfView = 60f;
        internal float m_fNearClipPlane = 0.3f;
        internal float m_fAspect = -1f;
        internal float m_fDepth;
        internal int m_iCullingMask = -1;
        internal Color m_colBackground = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        internal Rect m_rect = new Rect(0f, 0f, 1f, 1f);

        public Camera()
        {
            lock (s_lisAll)
            {
                s_lisAll.Add(this);
            }
        }

        // The first enabled camera of an active object tagged "MainCamera"; failing that, the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera[] arrCameras = allCameras;
                foreach (Camera camera in arrCameras)
                {
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return arrCameras.Length > 0 ? arrCameras[0] : null;
            }
        }

        // The enabled cameras of active objects, in the order they were made.
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> lisLive = new List<Camera>();
                lock (s_lisAll)
                {
                    s_lisAll.RemoveAll(c => c == null);
                    foreach (Camera camera in s_lisAll)
                    {
                        if (camera.gameObject != null && camera.isActiveAndEnabled)
                        {
                            lisLive.Add(camera);
                        }
                    }
                }
                return lisLive.ToArray();
            }
        }

        public bool orthographic { get { return m_bOrthographic; } set { m_bOrthographic = value; } }
        public float orthographicSize { get { return m_fOrthographicSize; } set { m_fOrthographicSize = value; } }
        public float fieldOfView { get { return m_fFieldOfView; } set { m_fFieldOfView = value; } }
        public float depth { get { return m_fDepth; } set { m_fDepth = value; } }
        public int cullingMask { get { return m_iCullingMask; } set { m_iCullingMask = value; } }
        public Color backgroundColor { get { return m_colBackground; } set { m_colBackground = value; } }

        // The viewport rectangle, normalized to the screen.
        public Rect rect { get { return m_rect; } set { m_rect = value; } }

        // The viewport rectangle in pixels (the normalized rect clipped to the screen).
        public Rect pixelRect
        {
            get
            {
                float fXMin = Clamp01(m_rect.xMin);
                float fYMin = Clamp01(m_rect.yMin);
                float fXMax = Clamp01(m_rect.xMax);
                float fYMax = Clamp01(m_rect.yMax);
                return new Rect(fXMin * Screen.width, fYMin * Screen.height, (fXMax - fXMin) * Screen.width, (fYMax - fYMin) * Screen.height);
            }
            set
            {
                m_rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
            }
        }

        // Width over height of the viewport unless set.
        public float aspect
        {
            get
            {
                if (m_fAspect > 0f)
                {
                    return m_fAspect;
                }
                Rect rectPixels = pixelRect;
                return rectPixels.height > 0f ? rectPixels.width / rectPixels.height : 1f;
            }
            set { m_fAspect = value; }
        }

        // ---- projections ----

        // View space: the camera's local frame (x right, y up, z forward), without its scale.
        private Vector3 WorldToView(Vector3 position)
        {
            Transform trans = transform;
            return Quaternion.Inverse(trans.rotation) * (position - trans.position);
        }

        private Vector3 ViewToWorld(Vector3 view)
        {
            Transform trans = transform;
            return trans.position + trans.rotation * view;
        }

        // Half the height of the view at the given view depth.
        private float HalfHeightAt(float viewZ)
        {
            if (m_bOrthographic)
            {
                return m_fOrthographicSize;
            }
            return viewZ * (float)Math.Tan(m_fFieldOfView * 0.5f * Math.PI / 180.0);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 vecView = WorldToView(position);
            float fHalfHeight = HalfHeightAt(vecView.z);
            float fHalfWidth = fHalfHeight * aspect;
            return new Vector3(vecView.x / fHalfWidth * 0.5f + 0.5f, vecView.y / fHalfHeight * 0.5f + 0.5f, vecView.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float fHalfHeight = HalfHeightAt(position.z);
            float fHalfWidth = fHalfHeight * aspect;
            Vector3 vecView = new Vector3((position.x - 0.5f) * 2f * fHalfWidth, (position.y - 0.5f) * 2f * fHalfHeight, position.z);
            return ViewToWorld(vecView);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect rectPixels = pixelRect;
            return new Vector3(rectPixels.x + position.x * rectPixels.width, rectPixels.y + position.y * rectPixels.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect rectPixels = pixelRect;
            return new Vector3(rectPixels.width > 0f ? (position.x - rectPixels.x) / rectPixels.width : 0f,
                rectPixels.height > 0f ? (position.y - rectPixels.y) / rectPixels.height : 0f, position.z);
        }

        // x, y in pixels from the bottom left of the screen; z the depth in world units in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        // A ray from the near plane through the point: along the view direction for an orthographic camera, away from
        // the camera's position for a perspective one.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 vecOrigin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_fNearClipPlane));
            if (m_bOrthographic)
            {
                return new Ray(vecOrigin, transform.forward);
            }
            return new Ray(vecOrigin, vecOrigin - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        private static float Clamp01(float f)
        {
            return f < 0f ? 0f : (f > 1f ? 1f : f);
        }
    }
}
