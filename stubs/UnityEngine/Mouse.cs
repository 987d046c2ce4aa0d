// Stand-in for the Unity engine: the pointer (a mouse, or one finger on a touch screen) that the input
// device drives, and the mouse messages Unity sends to the collider under it. Not a Unity API: the host
// (Game/) and the tests call Press, MoveTo and Release between frames; Engine.Step calls Frame.
using System;

namespace UnityEngine
{
    public static class Mouse
    {
        /// <summary>In the frame the pointer goes down: the host adds its finger here.</summary>
        public static event Action TouchBegan;
        /// <summary>In the frame the pointer goes up, after OnMouseUpAsButton and OnMouseUp: the host removes its finger here.</summary>
        public static event Action TouchEnded;

        static GameObject s_DownHit;

        /// <summary>Puts the pointer down at a screen point (pixels from the bottom left).</summary>
        public static void Press(Vector3 screenPosition)
        {
            Input.mousePosition = screenPosition;
            Input.SetMouseButton(0, true);
        }

        public static void MoveTo(Vector3 screenPosition) { Input.mousePosition = screenPosition; }

        public static void Release() { Input.SetMouseButton(0, false); }

        /// <summary>
        /// Each frame, before the scripts' Update, as Unity's mouse events: OnMouseDrag to the object
        /// under a new press while held, and on release OnMouseUpAsButton (when still over it) then
        /// OnMouseUp.
        /// </summary>
        internal static void Frame()
        {
            bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0), held = Input.GetMouseButton(0);
            if (!down && !up && !held) return;
            GameObject hit = UnderPointer();
            if (down)
            {
                if (TouchBegan != null) TouchBegan();
                s_DownHit = hit;
            }
            else if (held && s_DownHit != null) Send(s_DownHit, "OnMouseDrag");
            if (up)
            {
                if (s_DownHit != null)
                {
                    GameObject was = s_DownHit;
                    s_DownHit = null;
                    if (hit == was) Send(was, "OnMouseUpAsButton");
                    Send(was, "OnMouseUp");
                }
                if (TouchEnded != null) TouchEnded();
            }
        }

        /// <summary>
        /// What Unity's mouse events find: the nearest collider on the main camera's ray, on any layer
        /// but Ignore Raycast; the object of its Rigidbody if it has one, else its own.
        /// </summary>
        static GameObject UnderPointer()
        {
            Camera cam = Camera.main;
            RaycastHit hit;
            if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, cam.farClipPlane - cam.nearClipPlane, Physics.DefaultRaycastLayers))
                return null;
            Rigidbody body = hit.collider.attachedRigidbody;
            return body != null ? body.gameObject : hit.collider.gameObject;
        }

        static void Send(GameObject g, string message)
        {
            if (g.activeInHierarchy) g.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset()
        {
            s_DownHit = null;
            Input.Reset();
        }
    }
}
