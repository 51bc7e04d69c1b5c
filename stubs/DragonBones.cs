// Stand-in for the DragonBones runtime (a renderer and skeletal animation runtime): plain animation states with no art.
// Every animation lasts one second (a placeholder); a state with playTimes above 0 completes after that many plays,
// while 0 or -1 loops. States advance by scaled time times their timeScale.
using UnityEngine;

namespace DragonBones
{
    public enum AnimationFadeOutMode { SameLayerAndGroup }

    public class AnimationState
    {
        public string name;
        public int playTimes;
        public float timeScale = 1, time;
        public bool isCompleted => playTimes > 0 && time >= playTimes;
    }

    public class Animation
    {
        AnimationState playing;
        public bool isCompleted => playing != null && playing.isCompleted;

        public AnimationState Play(string animationName, int playTimes) => playing = new AnimationState { name = animationName, playTimes = playTimes };

        public AnimationState FadeIn(string animationName, float fadeInTime, int playTimes, int layer, string group, AnimationFadeOutMode fadeOutMode) => Play(animationName, playTimes);

        public AnimationState GetState(string animationName) => playing?.name == animationName ? playing : null;

        internal void Advance(float seconds)
        {
            if (playing != null)
            {
                playing.time += seconds * playing.timeScale;
            }
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation { get; } = new Animation();

        void Update() => animation.Advance(Time.deltaTime);
    }
}
