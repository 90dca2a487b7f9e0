// Stands in for the Unity engine: plain components (renderer, audio, animation, 2D physics, camera).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float started;
        public bool isPlaying => playing && clip != null && (loop || Time.time - started < clip.length / Math.Max(Math.Abs(pitch), 0.01f));
        public void Play() { playing = true; started = Time.time; }
        public void Stop() => playing = false;
        // Stand-in: no sound.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Animation : Behaviour
    {
        [NonSerialized] public string lastPlayed;
        /// <summary>
        /// This plays nothing and always returns true. Unity's Animation.Play returns false when
        /// there is no clip of that name.
        /// </summary>
        public bool Play(string animation) { lastPlayed = animation; return true; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        internal abstract Vector2[] Corners();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2[] Corners()
        {
            float x = size.x / 2, y = size.y / 2;
            var t = transform;
            return new Vector2[] { t.TransformPoint(offset + new Vector2(-x, -y)), t.TransformPoint(offset + new Vector2(x, -y)),
                t.TransformPoint(offset + new Vector2(x, y)), t.TransformPoint(offset + new Vector2(-x, y)) };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        // Orthographic: z of the point is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            var local = new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
            return transform.position + transform.rotation * local;
        }
    }
}
