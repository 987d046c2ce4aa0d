// Stand-in for the Unity engine: camera, renderers, materials, lights, animation, particles and audio.
// Only the camera does real work (one perspective projection); the others hold state, as nothing is
// drawn or played here. The Animator sends the animation events that the scene names for a clip.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public static Camera main
        {
            get
            {
                return Engine.Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
        float Focal { get { return Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
        /// <summary>x, y in pixels from the bottom left; z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (Mathf.Abs(l.z) < 1e-5f) l.z = 1e-5f;
            return new Vector3(Screen.width / 2f + l.x / l.z * Focal, Screen.height / 2f + l.y / l.z * Focal, l.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 d = new Vector3(s.x - Screen.width / 2f, s.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }

    public class Shader : Object
    {
        public bool isSupported { get { return false; } }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetColor(string name, Color c) { props[name] = c; if (name == "_Color") color = c; }
        public void SetFloat(string name, float f) { props[name] = f; }
        public void SetTextureOffset(string name, Vector2 o) { props[name + "_ST"] = o; }
        public bool SetPass(int pass) { return true; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material((Shader)null);
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
        public void SetPosition(int i, Vector3 p) { points[i] = p; }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public LightType type;
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class AnimationClip : Object { public float length = 1f; }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
        public float weight;
    }

    /// <summary>The clips' events live here, so an Animator's copies share them, as they share Unity's controller asset.</summary>
    public class RuntimeAnimatorController : Object { public readonly Dictionary<string, string> Events = new Dictionary<string, string>(); }

    /// <summary>
    /// Holds the parameters the scripts set. The scene may name, for a trigger, bool or state, the clip
    /// that it starts and the animation event method that clip calls (Events): starting the clip sends it.
    /// A clip that a bool holds loops, sending its event again each second while the bool stays true.
    /// </summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
        public Dictionary<string, string> Events { get { return runtimeAnimatorController.Events; } }
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string CurrentClip = "Idle";
        float clipStart;
        public void SetBool(string name, bool v) { bool old = GetBool(name); parameters[name] = v; if (v && !old) StartClip(name); }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetTrigger(string name) { StartClip(name); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = CurrentClip }, weight = 1 } };
        }
        void Update() { if (GetBool(CurrentClip) && Time.time - clipStart >= 1f) StartClip(CurrentClip); }
        void StartClip(string name)
        {
            CurrentClip = name;
            clipStart = Time.time;
            string method;
            if (Events.TryGetValue(name, out method) && isActiveAndEnabled) gameObject.SendMessage(method);
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public string Playing;
        public bool isPlaying { get { return Playing != null; } }
        public bool Play() { Playing = clip != null ? clip.name : ""; return true; }
        public bool Play(string name) { Playing = name; return true; }
        public void Stop() { Playing = null; }
        public AnimationClip GetClip(string name) { return new AnimationClip { name = name }; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true, isPaused;
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { isPaused = true; }
        public void Clear() { }
        public bool IsAlive(bool withChildren) { return isPlaying; }
    }

    public class AudioClip : Object { public float length = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }
}
