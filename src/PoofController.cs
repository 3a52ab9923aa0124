/*
 * One-shot effect: it moves itself to z 3, plays its named sprite animation, then notifies
 * animationCompleted listeners and destroys its own GameObject.
 */
using UnityEngine;

public class PoofController : MonoBehaviour
{
	public System.Action<PoofController> animationCompleted;
	public string animationName = "Poof";
	
	// Use this for initialization
	void Start () 
	{
		Vector3 pos = transform.position;
		pos.z = 3.0f;
		transform.position = pos;
		
		Animate();
	}
	
	void Animate()
	{
		tk2dSpriteAnimator anim = gameObject.GetComponent<tk2dSpriteAnimator>();
		
		anim.AnimationCompleted = _HandleAnimationCompleted;
		anim.Play(animationName);
	}
	
	private void _OnAnimationCompleted()
	{
		if ( animationCompleted != null )
		{
			animationCompleted(this);
		}
	}
	
	private void _HandleAnimationCompleted(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip)
	{
		// Clears the callback first so it cannot fire again; listeners are notified before Destroy
		// is called.
		caller.AnimationCompleted = null;
		_OnAnimationCompleted();
		Destroy(gameObject);		
	}
	
}
