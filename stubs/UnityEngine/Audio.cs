// Stand-in for the Unity engine's AudioSource: keeps its values and plays silently; a clip plays
// for its length (a looping one until the scene ends).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        double playingUntil = -1;

        public bool isPlaying { get { return playingUntil >= 0 && (loop || Time.timeD < playingUntil); } }

        public void Play() { playingUntil = Time.timeD + (clip != null ? clip.length : 0f); }
        public void PlayOneShot(AudioClip clip) { }
    }
}
