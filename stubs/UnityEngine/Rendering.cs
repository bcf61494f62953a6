// Stand-in for the Unity engine: sprites, sprite renderers and animators of sprite clips. Nothing is
// drawn: what shows is the sprite each renderer holds.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// The stand-in's own: a blank sprite with that name.
        /// </summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    /// <summary>
    /// Plays clips of sprites by state name on its object's SpriteRenderer, holding the last frame.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float frameRate, Sprite[] frames)> clips = new Dictionary<string, (float, Sprite[])>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        float stateTime;

        /// <summary>
        /// The stand-in's own: adds a clip of sprites shown at frameRate per second.
        /// </summary>
        public void AddClip(string stateName, float frameRate, params Sprite[] frames)
        {
            clips[stateName] = (frameRate, frames);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            stateTime = normalizedTime * GetCurrentAnimatorStateInfo(0).length;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (state == null || !clips.ContainsKey(state))
                return new AnimatorStateInfo();
            return new AnimatorStateInfo { length = clips[state].frames.Length / clips[state].frameRate };
        }

        internal void Advance(float step)
        {
            if (state == null || !clips.ContainsKey(state))
                return;
            stateTime += step;
            (float frameRate, Sprite[] frames) = clips[state];
            int frame = System.Math.Min((int)(stateTime * frameRate + PlayerLoop.epsilon), frames.Length - 1);
            GetComponent<SpriteRenderer>().sprite = frames[frame];
        }
    }
}
