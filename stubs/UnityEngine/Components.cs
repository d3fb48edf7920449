// Stand-in of the Unity engine: animation, audio, camera, light, renderers and assets. They keep
// their state (parameters, the last state or clip, what plays); nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object { public Material(string name) { this.name = name; } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class Animator : Behaviour
    {
        [NonSerialized] internal Dictionary<string, object> _Parameters = new Dictionary<string, object>();
        internal string _State = "";

        public string CurrentState { get { return _State; } }
        public IReadOnlyDictionary<string, object> Parameters { get { return _Parameters; } }

        public void Play(string stateName) { _State = stateName; }
        public void SetBool(string name, bool value) { _Parameters[name] = value; }
        public bool GetBool(string name) { return _Parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { _Parameters[name] = value; }
        public int GetInteger(string name) { return _Parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
    }

    public class Animation : Behaviour
    {
        internal string _Clip = "";
        public string LastPlayed { get { return _Clip; } }
        public bool Play(string animation) { _Clip = animation; return true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        internal bool _Playing;

        public bool isPlaying { get { return _Playing; } }
        public void Play() { _Playing = clip != null; }
        public void Pause() { _Playing = false; }
        public void Stop() { _Playing = false; }
        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged in this stub; Unity plays the clip once on
        /// this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    /// <summary>A perspective camera over a fixed screen of Screen.width x Screen.height.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                    if (!go._Destroyed && go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        private float TanHalf { get { return (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        private float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = (pos.x / Screen.width * 2f - 1f) * TanHalf * Aspect;
            float y = (pos.y / Screen.height * 2f - 1f) * TanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (local.z == 0) return new Vector3(0.5f, 0.5f, 0f);
            return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1f) * 0.5f, (local.y / (local.z * TanHalf) + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    /// <summary>
    /// Fixed at 1920 x 1080 in this stub, unlike Unity, where width and height follow the actual
    /// screen or window.
    /// </summary>
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];

        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; }
        }

        /// <summary>Inside the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (cam == null || !enabled || !gameObject.activeInHierarchy) return false;
                Vector3 v = cam.WorldToViewportPoint(transform.position);
                return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Alpha is kept within 0..1; interactable and blocksRaycasts reach the UI below it.</summary>
    public class CanvasGroup : Behaviour
    {
        private float _Alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;

        public float alpha { get { return _Alpha; } set { _Alpha = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight toward its destination at its speed; Warp moves it at once.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3 _Destination;
        internal bool _HasPath;

        /// <summary>
        /// Accepts any target and later moves straight at it, ignoring the NavMesh. Unity searches
        /// a path over the NavMesh instead.
        /// </summary>
        public bool SetDestination(Vector3 target) { _Destination = target; _HasPath = true; return true; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            _HasPath = false;
            return true;
        }

        private void Update()
        {
            if (!_HasPath) return;
            Vector3 to = _Destination - transform.position;
            to.y = 0;
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_Destination.x, transform.position.y, _Destination.z), speed * Time.deltaTime);
            if (to.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
