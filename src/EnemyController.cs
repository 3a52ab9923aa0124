/*
 * Drives the enemy's on-screen motion, animation and effects with iTween and tk2dSpriteAnimator,
 * and reports each phase through C# events and EnemyEvent dispatches. _Init places it at _startX
 * facing right. StartFeedForward tweens it to _castX, then starts an idle hover and raises
 * OnFeedForwardDone. StartCast plays the cast clip. The clip's frame event fires
 * OnCastExecuteStart, spawns lightning and shows effects. The clip's completion removes the
 * lightning, returns to idle and raises OnCastDone. MoveOut, also reached from StartLaughing,
 * tweens back to _startX and raises OnMoveOutDone. The intro transforms blend scale, position and
 * rotation with one 0 to 1 value. Stop cancels tweens, animator callbacks and pending invokes.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : MonoBehaviour
{
	#region Constants
	private const float _INTRO_TRANSFORM_TIME = 0.5f;
	private const float _ENLARGED_SCALING_FACTOR = 1.3f;
	/// <summary>
	/// Intro adds 2.5 to local y, adds 3 degrees to local z rotation, and multiplies scale by 1.3.
	/// </summary>
	private const float _INTRO_OFFSET_Y = 2.5f;
	private const float _INTRO_ROTATION_OFFSET_Z = 3f;
	#endregion
	
	#region Delegates
	public delegate void EnemyEventHandler ();
	#endregion
	
	#region Events
	public event EnemyEventHandler OnFeedForwardDone;
	public event EnemyEventHandler OnCastDone;
	public event EnemyEventHandler OnMoveOutDone;
	public event EnemyEventHandler OnCastExecuteStart;
	
	public event EnemyEventHandler OnTransformForIntroDone;
	public event EnemyEventHandler OnTransformAfterIntroDone;
	#endregion
	
	
	private GameObject _castEffectObject;
	private GameObject _swooshEffectObject;
	
	/// <summary>
	/// Local X where the enemy enters from and returns to. _castX is where it stops to cast.
	/// </summary>
	private float _startX = -15f;
    private float _castX = -5.8f;
	/// <summary>
	/// Duration in seconds of both the move-in and move-out tweens.
	/// </summary>
	private float time = 0.7f;
	
	
	/// <summary>
	/// Clip names played on this object's animator. They are protected so that subclasses can
	/// replace them.
	/// </summary>
	protected string _idleAnimationId = "EnemyWindIdle";
	protected string _castAnimationId = "EnemyWindCast";
    protected string _talkingAnimationId = "EnemyWindTalking";
    protected string _laughingAnimationId = "EnemyWindLaughing";
	
	/// <summary>
	/// At most one lightning instance exists. It is destroyed when replaced, when the cast clip
	/// completes, and in OnDestroy.
	/// </summary>
	protected GameObject _lightningObject;
	
	#region Intro Tweening
	/// <summary>
	/// Snapshot taken by TransformForIntro. TransformAfterIntro blends back to the pre-intro
	/// values, so it relies on TransformForIntro having run first.
	/// </summary>
	protected Vector3 _preIntroScale;
	protected Vector3 _introScale;
	protected Vector3 _preIntroPosition;
	protected Vector3 _introPosition;
	protected Vector3 _preIntroRotation;
	protected Vector3 _introRotation;
	#endregion
	
	
	void Start () {
		_Init ();
	}
	
	void OnDestroy() {
        if(_lightningObject != null) {
			Destroy(_lightningObject);
		}
	}
	
	protected virtual void _Init () {
		_castEffectObject = WBTools.FindChildByName (gameObject, "CastEffect");
		// CastEffect must exist, because it is used without a null check here and in
		// SetNormalState. SwooshEffect is optional.
		_castEffectObject.SetActive(false);
		_swooshEffectObject = WBTools.FindChildByName (gameObject, "SwooshEffect");
		if(_swooshEffectObject != null) {
			_swooshEffectObject.SetActive(false);
		}
		
		Vector3 pos = transform.localPosition;
		pos.x = _startX;
		// Only X changes. Negative X scale faces the enemy right while it enters.
		transform.localPosition = pos;
		transform.localScale = new Vector3(-1,1,1);
		iTween.Init(gameObject);
	}
	
	public void Stop() {
		iTween.Stop(gameObject);
		
		// remove the completion handler (feedforward calls its own version)
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		animator.AnimationCompleted = null;
		// Also clears the frame-event handler, so a cast stopped midway can no longer spawn
		// lightning or raise OnCastDone.
		animator.AnimationEventTriggered = null;
		
		// Cancels the MoveOut that StartLaughing schedules.
		CancelInvoke();
	}
	
	public void StartFeedForward() {
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.FEED_FORWARD_START));
		_FeedForward ();
	}
	
	virtual protected void _FeedForward() {
		_MoveRight();
	}
	
	protected void _FeedForwardDone() {
		// Hover starts before listeners are notified, so they see the enemy already idling.
		AddIdleHover ();
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.FEED_FORWARD_STOP));
		if(OnFeedForwardDone != null) {
			OnFeedForwardDone ();
		}
	}
	
	public void AddIdleHover() {
		Hashtable iTweenArgs = new Hashtable();
		// The target is computed from the current y, so the hover is relative to where the enemy
		// is at the call. The ping-pong loop runs until iTween.Stop.
		iTweenArgs.Add("y", transform.localPosition.y + 0.5f);
		iTweenArgs.Add("time", 0.8f);
		iTweenArgs.Add("islocal", true);
		iTweenArgs.Add("looptype", iTween.LoopType.pingPong);
		iTweenArgs.Add("easetype", iTween.EaseType.easeInOutSine);
		
		iTween.MoveTo(gameObject, iTweenArgs);
	}
	
	public void StartCast() {
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.CAST_START));
		_CastSpell ();
	}
	
    protected void _CastDone() {
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.CAST_STOP));
		if(OnCastDone != null) {
			OnCastDone ();
		}
	}
	
    virtual public void StartLaughing() {
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.LAUGH_START));
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		animator.Play(_laughingAnimationId);
		// MoveOut runs 1 s later, then waits its own 0.5 s delay before moving.
		Invoke("MoveOut", 1);
	}
	
    protected void _MoveOutDone() {
		if(OnMoveOutDone != null) {
			OnMoveOutDone ();
		}
	}

	private void _MoveRight() {
        // Faces right again, because MoveOut sets scale to (1,1,1).
        transform.localScale = new Vector3(-1, 1, 1);
		Hashtable iTweenArgs = new Hashtable();
		iTweenArgs.Add("x", _castX);
		iTweenArgs.Add("time", time);
		iTweenArgs.Add("islocal", true);
		// easeOutBack overshoots _castX and settles back onto it.
		iTweenArgs.Add("easetype", "easeOutBack");
		// iTween calls the handler by method name on the GameObject, so renaming _FeedForwardDone
		// breaks completion without a compile error.
		iTweenArgs.Add("oncomplete", "_FeedForwardDone");
		iTweenArgs.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(gameObject, iTweenArgs);
	}
	
	private void _CastSpell() {
		
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		// Both handlers are attached before Play, so the clip's first event and its completion are
		// both caught.
		animator.AnimationCompleted = _HandleCastAnimationCompleted;
		animator.AnimationEventTriggered = HandleAnimationEvent;
		animator.Play(_castAnimationId);

	}
	
	virtual protected void _CreateLightning() {
		// Drops any earlier lightning, so only one instance exists.
		_RemoveLightning();
		
		// The lightning runs from the current brick, if there is one, to the enemy. Its end uses
		// this object's world position at creation time.
		_lightningObject = Singleton<ResourceManager>.Instance.InstantiateByName("LIGHTNING", new Vector3(0,0,6));
		Lightning lightning = _lightningObject.GetComponent<Lightning>();
		lightning.end = gameObject.transform.position;
		if(Singleton<BrickManager>.Instance.currentBrick != null) {
			lightning.start = Singleton<BrickManager>.Instance.currentBrick.transform.position;
		}
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.LIGHTNING_START));
	}

	protected void _RemoveLightning() {
		if(_lightningObject != null) {
			Destroy(_lightningObject);
		}
	}
	
	void _HandleCastAnimationCompleted(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip) {
		
		// remove the completion handler (feedforward calls its own version)
		caller.AnimationCompleted = null;
		// If there is a lightning, then remove it
		_RemoveLightning();
		// set idle state play
		SetNormalState ();
		
		// Raised last, after the lightning is removed and idle is playing.
		_CastDone ();
	}
	
	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo) {
		//remove completion handler
		animator.AnimationEventTriggered = null;
		// Call to start lightning system
		if(OnCastExecuteStart != null) {
			// Listeners are told before the lightning is created.
			OnCastExecuteStart();
		}
		_CreateLightning();
		
		_ShowCastEffect();
	}
	
	private void _ShowCastEffect() {
		if(_castEffectObject != null) {
			_castEffectObject.SetActive(true);
		}
		if(_swooshEffectObject != null) {
			_swooshEffectObject.SetActive(true);
			tk2dSpriteAnimator animator = _swooshEffectObject.GetComponent<tk2dSpriteAnimator>();
			// The swoosh hides itself when its clip finishes.
			animator.AnimationCompleted = _HandleSwooshAnimationCompleted;
			animator.Play();
		}
	}
	
	void _HandleSwooshAnimationCompleted(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip) {
		
		// remove the completion handler (feedforward calls its own version)
		caller.AnimationCompleted = null;
		
		if(_swooshEffectObject != null) {
			_swooshEffectObject.SetActive(false);
		}
	}
	
	public void ShowTalking() {
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
        animator.Play(_talkingAnimationId);
    }
	
	public void TransformForIntro()
	{
		iTween.Stop(gameObject);
		
		_preIntroScale = transform.localScale;
		// For example, the entry scale (-1,1,1) becomes (-1.3,1.3,1.3).
		_introScale = _preIntroScale * _ENLARGED_SCALING_FACTOR;
		
		_preIntroPosition = transform.localPosition;
		_introPosition = transform.localPosition;
		_introPosition.y += _INTRO_OFFSET_Y;
		
		_preIntroRotation = transform.localEulerAngles;
		_introRotation = _preIntroRotation;
		_introRotation.z += _INTRO_ROTATION_OFFSET_Z;
		
		Hashtable iTweenArgs = new Hashtable();
		iTweenArgs.Add("time", _INTRO_TRANSFORM_TIME);
		iTweenArgs.Add("from", 0);
		iTweenArgs.Add("to", 1);
		// Unlike the cloud colour fade, this blend follows Time.timeScale.
		iTweenArgs.Add("ignoretimescale", false);
		iTweenArgs.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTweenArgs.Add("onupdate", "_HandleIntroTransformUpdate");
		iTweenArgs.Add("onupdatetarget", gameObject);
		iTweenArgs.Add("oncomplete", "_HandleTransformForIntroCompleted");
		iTweenArgs.Add("oncompletetarget", gameObject);
		
		iTween.ValueTo(gameObject, iTweenArgs);
	}
	
	public void TransformAfterIntro()
	{		
		iTween.Stop(gameObject);
		
		Hashtable iTweenArgs = new Hashtable();
		iTweenArgs.Add("time", _INTRO_TRANSFORM_TIME);
		// Runs the same blend backward, from the intro pose to the stored pre-intro pose.
		iTweenArgs.Add("from", 1);
		iTweenArgs.Add("to", 0);
		iTweenArgs.Add("ignoretimescale", false);
		iTweenArgs.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTweenArgs.Add("onupdate", "_HandleIntroTransformUpdate");
		iTweenArgs.Add("onupdatetarget", gameObject);
		iTweenArgs.Add("oncomplete", "_HandleTransformAfterIntroCompleted");
		iTweenArgs.Add("oncompletetarget", gameObject);
		
		iTween.ValueTo(gameObject, iTweenArgs);
	}
	
	private void _HandleIntroTransformUpdate(float val)
	{
		// Linear blend between the snapshots. For example, val 0.5 with scale -1 to -1.3 gives an
		// x scale of -1.15.
		transform.localScale = (1-val) * _preIntroScale + val * _introScale;
		transform.localPosition = (1-val) * _preIntroPosition + val * _introPosition;
		transform.localEulerAngles = (1-val) * _preIntroRotation + val * _introRotation;
	}
	
	private void _HandleTransformForIntroCompleted()
	{
		if(OnTransformForIntroDone != null) {
			OnTransformForIntroDone ();
		}
	}
	
	private void _HandleTransformAfterIntroCompleted()
	{
		// Restarts the hover, because TransformForIntro stopped all tweens.
		AddIdleHover();
		
		if(OnTransformAfterIntroDone != null) {
			OnTransformAfterIntroDone ();
		}
	}
	
	public void MoveOut() {
		iTween.Stop (gameObject);
		
		// Positive x scale faces the enemy left while it leaves.
		transform.localScale = new Vector3(1,1,1);
		float delay = 0.5f;
		Hashtable iTweenArgs = new Hashtable();
		iTweenArgs.Add("time", time);
		// The tween waits 0.5 s before it starts, so the move-out takes 1.2 s in total.
		iTweenArgs.Add("delay", delay);
		iTweenArgs.Add("islocal", true);
		iTweenArgs.Add("x", _startX);
		iTweenArgs.Add("easetype", iTween.EaseType.easeInBack);
		iTweenArgs.Add("oncomplete", "_MoveOutDone");
		iTweenArgs.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(gameObject, iTweenArgs);
	}
	
	public void SetNormalState(){
		_castEffectObject.SetActive(false);
		
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		animator.Play(_idleAnimationId);
	}
}
