// Stand-in for the DOTween plug-in's DOTweenAnimation component (namespace DG.Tweening): an
// animation set up in the inspector. Nothing is animated here; a play runs on game time for
// its duration and then invokes onComplete. Played backwards it
// runs back to its start, where onComplete is not invoked.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1f;
        public UnityEvent onComplete = new UnityEvent();

        float elapsed;      // 0 .. duration
        int direction;      // 1 forward, -1 backwards, 0 still

        /// <summary>Plays forward from where it is; from the start when it had ended.</summary>
        public void DOPlay()
        {
            if (direction == 0 && elapsed >= duration)
                elapsed = 0f;
            direction = 1;
        }

        /// <summary>Plays forward; an animation already at its end stays there.</summary>
        public void DOPlayForward()
        {
            if (elapsed < duration)
                direction = 1;
        }

        public void DOPlayBackwards()
        {
            direction = -1;
        }

        /// <summary>Plays from the start (fromHere is about the animated value, which is not kept here).</summary>
        public void DORestart(bool fromHere = false)
        {
            elapsed = 0f;
            direction = 1;
        }

        /// <summary>DOPlay on each animation of this object with that id.</summary>
        public void DOPlayById(string id)
        {
            foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
                if (a.id == id)
                    a.DOPlay();
        }

        /// <summary>DORestart on each animation of this object with that id.</summary>
        public void DORestartById(string id)
        {
            foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
                if (a.id == id)
                    a.DORestart();
        }

        void Update()
        {
            if (direction == 0)
                return;
            elapsed += Time.deltaTime * direction;
            if (direction < 0 && elapsed <= 0f)
            {
                elapsed = 0f;
                direction = 0;
            }
            else if (direction > 0 && elapsed >= duration)
            {
                elapsed = duration;
                direction = 0;
                onComplete.Invoke();
            }
        }
    }
}
