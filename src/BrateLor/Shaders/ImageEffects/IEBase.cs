/*
 * Gives image-effect components a cached camera and a material built from shader, for blitting a
 * source texture to a destination with it. The material is created on first access and kept out of
 * the scene. It is destroyed when the component is disabled, and the next access builds a new one.
 */
using UnityEngine;

namespace BrateLor.Shaders.ImageEffects
{
    [ExecuteInEditMode, System.Serializable]
    public class IEBase : MonoBehaviour
    {
        Material _material;

        protected Material material
        {
            get
            {
                // shader must be set before the first access, since the material is built from it.
                if (!_material)
                {
                    _material = new Material(shader);
                    _material.hideFlags = HideFlags.HideAndDontSave;
                }

                return _material;
            }
        }

        protected Shader shader { get; set; }

        Camera _camera;
        protected new Camera camera
        {
            get
            {
                if (!_camera)
                {
                    _camera = GetComponent<Camera>();
                }

                return _camera;
            }
        }

        void Awake()
        {

        }

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {

        }

        protected void blit(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, material);
        }

        void OnDisable()
        {
            if (_material)
            {
                // DestroyImmediate is used because the component also runs in edit mode.
                DestroyImmediate(_material);
            }
        }
    }
}
