/*
 * When its Animator state is entered, fades in a DragonBones animation on the same object and sets
 * its playback speed.
 */
using UnityEngine;
using DragonBones;
public class Attach_Animation : StateMachineBehaviour
{
    public string animationName;
    public float speed;
    public int playTime;
    public float fadeItTime;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UnityArmatureComponent _dragonBone = animator.GetComponent<UnityArmatureComponent>();

        // Layer 0 and a null group are passed, and SameLayerAndGroup fades out animations already
        // playing there.
        var animationState = _dragonBone.animation.FadeIn(animationName, fadeItTime, playTime, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        animationState.timeScale = speed;
    }
}
