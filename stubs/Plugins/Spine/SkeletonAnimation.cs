// Stand-in for the Spine runtime's Unity component: a skeleton whose animation state moves on
// under the player loop. Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1f;

        /// <summary>The skeleton's animation tracks.</summary>
        public AnimationState state { get; } = new AnimationState(new AnimationStateData());

        void Update() => state.Update(Time.deltaTime * timeScale);
    }
}
