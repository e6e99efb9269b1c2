// Stand-in for Unity's rendering (UnityEngine): renderers, materials, cameras, canvases and particles that keep their state and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture;
        Dictionary<string, Vector4> mVectors = new Dictionary<string, Vector4>();
        Dictionary<string, float> mFloats = new Dictionary<string, float>();
        internal Renderer mOwner;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            mVectors = new Dictionary<string, Vector4>(source.mVectors);
            mFloats = new Dictionary<string, float>(source.mFloats);
        }

        public void SetVector(string name, Vector4 value) { mVectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; mVectors.TryGetValue(name, out v); return v; }
        public void SetFloat(string name, float value) { mFloats[name] = value; }
        public float GetFloat(string name) { float f; mFloats.TryGetValue(name, out f); return f; }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public Material sharedMaterial;

        // Like Unity: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.mOwner != this)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    sharedMaterial.mOwner = this;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Read-only in this stub, unlike Unity's main module, which also lets code set duration
        /// and the start delay.
        /// </summary>
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;
        Vector3[] mPositions = new Vector3[0];

        public int positionCount
        {
            get { return mPositions.Length; }
            set { System.Array.Resize(ref mPositions, value); }
        }

        public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Empty in this stub, since no trail points are kept, unlike Unity, which removes the
        /// trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1f);
    }

    public enum RenderMode { ScreenSpaceCamera }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        // The point in the rect's local space; the camera is not needed, there is no projection.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        // Set from a view: +ParticleSystem duration=1.5 startDelay=0.5
        float duration = 5f;
        float startDelay = 0f;

        public struct MainModule
        {
            ParticleSystem mSystem;

            internal MainModule(ParticleSystem system) { mSystem = system; }

            public float duration { get { return mSystem.duration; } }
            public float startDelayMultiplier { get { return mSystem.startDelay; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>
        /// Empty in this stub: nothing starts or emits, unlike Unity, which starts the system's
        /// emission.
        /// </summary>
        public void Play() { }
    }
}
