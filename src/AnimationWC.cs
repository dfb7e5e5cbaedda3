/*
 * Plays clipName on animationWC when a layer-9 collider enters this trigger.
 */
using UnityEngine;

public class AnimationWC : MonoBehaviour {
	public tk2dSpriteAnimator animationWC;
	public string clipName = "Toilet";
	
	void OnTriggerEnter(Collider aCollider){
		if(aCollider.gameObject.layer == 9){
			animationWC.Play(clipName);
		}
	}
}
