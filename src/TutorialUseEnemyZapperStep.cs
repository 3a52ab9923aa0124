/*
 * Half a second after starting, shows the left boost buttons, the mana meter and the zapper
 * button, then waits for the zapper to be pressed. A press starts a chain of Invoke timers. After
 * 0.3 s the tutorial wizard's meshes are hidden and its zap animator plays the electrocution clip.
 * After 1 s more a tinted poof and a scorched blink play, and 0.75 s later base.Continue advances.
 * Continue is empty, so taps cannot shorten the sequence.
 */
using UnityEngine;

public class TutorialUseEnemyZapperStep : TutorialPanelStep
{
	private UIEnemyZapperButton _enemyZapperButton;
	private tk2dSpriteAnimator _zappAnimator;

	public override void StartStep() {
		base.StartStep();

		// Depends on a scene object named "GUI" with a UIEnemyZapperButton below it; if either is
		// missing, the next line throws.
		_enemyZapperButton = GameObject.Find("GUI").GetComponentInChildren<UIEnemyZapperButton>();
		_enemyZapperButton.PressedDuringTutorial += _HandleEnemyZapperUsed;

		// Invoke looks the method up by its name string, so renaming _ShowEnemyZapper stops this
		// timer from firing.
		Invoke("_ShowEnemyZapper", 0.5F);
	}
	private void _ShowEnemyZapper() {
		StateChangeMovement.MoveExternal(GameObject.Find("BoostButtonsLeft"), "Show", false);
		StateChangeMovement.MoveExternal(GameObject.Find("ManaMeterContainer"), "Show", false);
		_enemyZapperButton.ForceShow();
		
		Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.TUTORIAL_SHOW_UNDO_BUTTON, null, 0));
	}
	public override void CleanUp() {
		base.CleanUp();

		if(_enemyZapperButton != null) {
			_enemyZapperButton.PressedDuringTutorial -= _HandleEnemyZapperUsed;
		}
	}
	private void _HandleEnemyZapperUsed() {
		// Unsubscribing first means further presses cannot restart the timed chain.
		_enemyZapperButton.PressedDuringTutorial -= _HandleEnemyZapperUsed;
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.ZAPP_TUTORIAL_WIZARD));
	
		Invoke("_DoZappWizard", 0.3F);
	}
	private void _DoZappWizard() {
		GameObject tutorialWizard = Singleton<TutorialsManager>.Instance.tutorialWizard;
		MeshRenderer[] meshRenderers = tutorialWizard.GetComponentsInChildren<MeshRenderer>();

		foreach(MeshRenderer meshRenderer in meshRenderers) {
			// The two cloud renderers stay visible while the rest of the wizard is hidden, so the
			// zap animation plays on top of the cloud.
			if(meshRenderer.gameObject.name != "CharacterCloud" && meshRenderer.gameObject.name != "CharacterCloudFront") {
				meshRenderer.enabled = false;
			}
		}

		GameObject zappAnimator = WBTools.FindChildByName(tutorialWizard, "ZappAnimator");
		zappAnimator.SetActive(true);

		_zappAnimator = zappAnimator.GetComponent<tk2dSpriteAnimator>();

		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.ZAPPED));
		_zappAnimator.Play("EnemyElectrocuted");

		Invoke("_SetScorched", 1.0F);

		// The button is hidden once the zap starts.
		_enemyZapperButton.ForceHide();
	}
	private void _SetScorched() {
		GameObject tutorialWizard = Singleton<TutorialsManager>.Instance.tutorialWizard;
		GameObject poof = Singleton<ResourceManager>.Instance.InstantiateByName("POOF", Vector3.zero, tutorialWizard);
		poof.transform.localPosition = Vector3.zero;
		poof.transform.localScale = new Vector3(0.5F, 0.5F, 1.0F);
		// Each byte value is divided by 255 to convert it to Unity's 0 to 1 colour range.
		poof.GetComponent<tk2dSprite>().color = new Color(22.0F / 255.0F, 32.0F / 255.0F, 47.0F / 255.0F, 1.0F);

		_zappAnimator.Play("EnemyScorchedBlink");
		Invoke("_DoContinue", 0.75F);
	}
	private void _DoContinue() {
		base.Continue();
	}
	public override void Continue() {

	}
}
