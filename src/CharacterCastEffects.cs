using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the wizard's cast visuals for power-ups, undo, enemy blocker and the tutorial wizard zap,
/// and reports CAST_EFFECT_COMPLETE when they end.
/// </summary>
public class CharacterCastEffects : MonoBehaviour {
	// lightning height on which the light converges and spreads
	private static float _LIGHTNING_HEIGHT = 20.0f;

	// lightning width to place lightnings evenly
	private static float _LIGHTNING_WIDTH = 15.0f;

	// lightning objects created
	private ArrayList _lightningObjects;

	// current power up level cast
	private int _powerUpLevel;

	// effect objects
	private GameObject castEffectsContainer;
	private GameObject rays;

	// swap effect items
	private GameObject _zappLightningObject;
	private GameObject _undoneBrick;

	// utility positioner to get character facing direction
	private FloatingCharacterPositioner positioner;

	// status flags for effects done
	private bool lightningDone = true;
	/// <summary>
	/// The three flags start true, so a cast that skips the clouds or sky still completes once the
	/// lightning part is done.
	/// </summary>
	private bool gradientDone = true;
	private bool cloudsDone = true;

	/**
	 * Initialize the values.
	 */
	void Start () {

		// initialize the lightning array
		_lightningObjects = new ArrayList();

		// get floating positioner
		positioner = gameObject.GetComponent<FloatingCharacterPositioner>();

		// track the effect items
		castEffectsContainer = WBTools.FindChildByName(gameObject, "CastEffectsContainer");
		rays = WBTools.FindChildByName(castEffectsContainer, "Rays");

		// add event handler
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.POWERUP_USED, _handlePowerUpUsed);
		// The two DONE events reach this class from outside and set the matching flags, which gate
		// the completion event.
		Singleton<EventManager>.Instance.AddEventListener(CastEffectEvent.DARK_SKY_DONE, _HandleSkyGradientDone);
		Singleton<EventManager>.Instance.AddEventListener(CastEffectEvent.DARK_CLOUDS_DONE, _HandleCloudsDone);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.UNDO_USED, _HandleUndoUsed);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.ENEMY_BLOCKER_USED, _HandleEnemyBlockerUsed);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.ZAPP_TUTORIAL_WIZARD, _HandleZappTutorialWizard);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleGameOver);
	}

	/**
	 * On destroy stuff.
	 */
	void OnDestroy() {
		// During shutdown the manager may already be gone; reading Instance then could create a
		// new one, so the exists check comes first.
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_USED, _handlePowerUpUsed);
			Singleton<EventManager>.Instance.RemoveEventListener(CastEffectEvent.DARK_SKY_DONE, _HandleSkyGradientDone);
			Singleton<EventManager>.Instance.RemoveEventListener(CastEffectEvent.DARK_CLOUDS_DONE, _HandleCloudsDone);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.UNDO_USED, _HandleUndoUsed);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.ENEMY_BLOCKER_USED, _HandleEnemyBlockerUsed);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.ZAPP_TUTORIAL_WIZARD, _HandleZappTutorialWizard);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleGameOver);
		}

		// clean anything from the field
		_RemoveLightnings();
	}

	/**
	 * Handle game over - destroy lightenings
	 */
	private void _HandleGameOver(BaseEvent evt) {

		// clean delayed calls
		CancelInvoke("_CreateLightning");
		// Invoke calls are matched by method name, so these strings must be kept in step if a
		// method is renamed.
		CancelInvoke("_CreateUndoLightning");
		CancelInvoke("_RemoveZappLightning");
		CancelInvoke("_CreateEnemyBlockerLightning");
		CancelInvoke("_CreateTutorialWizardLightning");
		CancelInvoke("_EffectDone");

		// clean lightnings
		rays.SetActive(false);
		_RemoveLightnings();

		// destroy zapp lightning if any
		if (_zappLightningObject != null) { Destroy(_zappLightningObject);	}
	}

	/**
	 * Handle power up used.
	 */
	private void _handlePowerUpUsed(BaseEvent evt) {

		// set the right position for the lighting casting effect based on player position
		castEffectsContainer.transform.localPosition = new Vector3(positioner.flipped ? -0.25f : 0.6f, 0.65f, 0.0f);

		// extract the power up level
		string powerUpId = (string) evt.data;
		// The level decides what _CreateLightning adds: 1 or more gives a blast, 2 gives one bolt,
		// 3 or more gives three bolts plus the sky and cloud effects.
		_powerUpLevel = Singleton<PowerUpManager>.Instance.GetPowerUpById(powerUpId).level;

		// dispatch cast effect started
		Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.CAST_EFFECT_STARTED, _powerUpLevel));

		// dispatch effect for enemy
		Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.POWER_UP_CAST_STARTED, _powerUpLevel));

		// add some delay
		Invoke("_CreateLightning", 0.3f);
	}

	/**
	 * Handle undo used - the player undone a brick
	 */
	private void _HandleUndoUsed(BaseEvent evt) {

		// set the right position for the lighting casting effect based on player position
		castEffectsContainer.transform.localPosition = new Vector3(positioner.flipped ? -1.0f : 1.4f, 0.1f, 0.0f);

		// dispatch cast effect started
		Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.CAST_EFFECT_STARTED));

		// dispatch effect for enemy
		Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.UNDO_CAST_STARTED));

		// get the object that was undone - zapp it!
		_undoneBrick = ((Brick) evt.data).gameObject;

		// add some delay
		Invoke("_CreateUndoLightning", 0.3f);
	}

	/**
	 * Create an undo lightning.
	 */
	private void _CreateUndoLightning() {
		// If the brick was destroyed during the 0.3 s delay, no bolt is made, but the removal
		// below still runs, so CAST_EFFECT_COMPLETE is still sent.
		if (_undoneBrick != null) {
			// Only one zap object is tracked; an older bolt still shown is destroyed before the
			// field is overwritten.
			if (_zappLightningObject != null) { Destroy(_zappLightningObject); }
			_zappLightningObject = Singleton<ResourceManager>.Instance.InstantiateByName("LIGHTNING", new Vector3(0,0,6));
			Lightning lightning = _zappLightningObject.GetComponent<Lightning>();
			lightning.segments = 10;
			lightning.startWidth = 0.4f;
			lightning.endWidth = 0.4f;
			lightning.range = 0.6f;

			// set lightning start and direction
			lightning.start = castEffectsContainer.transform.position;
			lightning.end = _undoneBrick.transform.position;

			// The blast is parented to the cast container, so it follows the wizard and not the
			// brick.
			GameObject blast = Singleton<ResourceManager>.Instance.InstantiateByName("CAST_BLAST_EFFECT", _undoneBrick.transform.position, castEffectsContainer);
			blast.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

			Singleton<ResourceManager>.Instance.InstantiateByName("UNDO_PARTICLE", _undoneBrick.transform.position, null);
		}

		// remove lightning
		Invoke("_RemoveZappLightning", 0.2f);
	}

	/**
	 * Remove zapp lightning.
	 */
	private void _RemoveZappLightning() {
		// This always sends CAST_EFFECT_COMPLETE, even when no bolt was made, so every zap handler
		// finishes its cast.
		if (_zappLightningObject != null) { Destroy(_zappLightningObject); }

		// euphoric!
		Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.CAST_EFFECT_COMPLETE));
	}

	/**
	 * Handle enemy blocker used - zaps the enemy
	 */
	private void _HandleEnemyBlockerUsed(BaseEvent evt) {

		// set the right position for the lighting casting effect based on player position
		castEffectsContainer.transform.localPosition = new Vector3(positioner.flipped ? -1.0f : 1.4f, 0.1f, 0.0f);

		// dispatch cast effect started
		Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.CAST_EFFECT_STARTED));

		// dispatch effect for enemy
		Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.UNDO_CAST_STARTED));

		// get the object that was undone - zapp it!
		_undoneBrick = (GameObject) evt.data;

		// add some delay
		Invoke("_CreateEnemyBlockerLightning", 0.3f);

	}

	/**
	 * Create a lightning from the wizard to the enemy.
	 */
	private void _CreateEnemyBlockerLightning() {

		// create a lightning ball to the brick
		if (Singleton<EnemyManager>.Instance.currentEnemy != null) {
			// The same zap setup as the undo path; here the bolt stays for 1 s and not 0.2 s.
			if (_zappLightningObject != null) { Destroy(_zappLightningObject); }
			_zappLightningObject = Singleton<ResourceManager>.Instance.InstantiateByName("LIGHTNING", new Vector3(0,0,6));
			Lightning lightning = _zappLightningObject.GetComponent<Lightning>();
			Vector3 enemyPosition = Singleton<EnemyManager>.Instance.currentEnemy.enemyPosition;

			// set lightning start and direction
			lightning.segments = 10;
			lightning.startWidth = 0.4f;
			lightning.endWidth = 0.4f;
			lightning.range = 0.6f;
			lightning.start = castEffectsContainer.transform.position;
			lightning.end = enemyPosition;
		}

		// remove lightning
		Invoke("_RemoveZappLightning", 1f);
	}

	/**
	 * Handle zapp tutorial wizard.
	 */
	private void _HandleZappTutorialWizard(BaseEvent evt) {
		// set the right position for the lighting casting effect based on player position
		castEffectsContainer.transform.localPosition = new Vector3(positioner.flipped ? -1.0f : 1.4f, 0.1f, 0.0f);
		
		// dispatch cast effect started
		Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.CAST_EFFECT_STARTED));
		
		// dispatch effect for enemy
		Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.UNDO_CAST_STARTED));
		
		// get the object that was undone - zapp it!
		_undoneBrick = (GameObject) evt.data;
		
		// add some delay
		Invoke("_CreateTutorialWizardLightning", 0.3f);
	}

	/**
	 * Create a lightning from the wizard to the enemy.
	 */
	private void _CreateTutorialWizardLightning() {
		
		// create a lightning ball to the brick
		if (Singleton<TutorialsManager>.Instance.currentTutorial != null) {
			if (_zappLightningObject != null) { Destroy(_zappLightningObject); }
			_zappLightningObject = Singleton<ResourceManager>.Instance.InstantiateByName("LIGHTNING", new Vector3(0,0,6));
			Lightning lightning = _zappLightningObject.GetComponent<Lightning>();

			// set lightning start and direction
			Vector3 target = Singleton<TutorialsManager>.Instance.tutorialWizard.transform.position;
			lightning.segments = 10;
			lightning.startWidth = 0.4f;
			lightning.endWidth = 0.4f;
			lightning.range = 0.6f;
			lightning.start = castEffectsContainer.transform.position;
			lightning.end = target;
		}
		
		// remove lightning
		Invoke("_RemoveZappLightning", 1f);
	}

	/**
	 * Keep lightnings positioned.
	 */
	void Update () {
		// The index goes up even for destroyed entries, so each live bolt keeps the slot it was
		// given at creation.
		int lightningIndex = 0;
		foreach (GameObject lightningObject in _lightningObjects) {
			if (lightningObject != null) {
				Lightning lightning = lightningObject.GetComponent<Lightning>();

				// position top of lightning
				Vector3 endVector = castEffectsContainer.transform.position;
				endVector.y += _LIGHTNING_HEIGHT;
				// Bolt tops are spread evenly across _LIGHTNING_WIDTH, centred on the container.
				// With 3 bolts the x offsets are -7.5, 0 and +7.5. With a single bolt the spread
				// is skipped, which also avoids dividing by zero.
				if (_lightningObjects.Count > 1) { 	endVector.x += -(_LIGHTNING_WIDTH / 2) + lightningIndex * (_LIGHTNING_WIDTH / (_lightningObjects.Count - 1));	}

				// set lightning start and direction
				lightning.start = castEffectsContainer.transform.position;
				lightning.end = endVector;
			}
			lightningIndex++;
		}

		// Only the start point follows the wizard; the end stays where the zap target was when the
		// bolt was made.
		if (_zappLightningObject != null) {
			Lightning lightning = _zappLightningObject.GetComponent<Lightning>();

			// set lightning start position
			lightning.start = castEffectsContainer.transform.position;
		}
	}

	/**
	 * Create some lightnings.
	 */
	private void _CreateLightning() {

		int lightningsCount = 0;

		// utilize the rays
		rays.SetActive(true);

		// add a small blast
		if (_powerUpLevel >= 1) {
			Singleton<ResourceManager>.Instance.InstantiateByName("CAST_BLAST_EFFECT", castEffectsContainer.transform.position, castEffectsContainer);
		}

		// calculate the number of lightnings and add them to the top
		if (_powerUpLevel >= 2) {
			// A level of 0 or below gives no bolts, but the rays still turn on and _EffectDone
			// still runs.
			lightningsCount = 1;
		}
		if (_powerUpLevel >= 3) {

			// add dark clouds only if enabled from settings
			if (Singleton<VarManager>.Instance.GetVar<bool>("HIGH_QUALITY")) {
				// If high quality is off, cloudsDone stays true and no DARK_CLOUDS_DONE is needed
				// for completion.
				this.cloudsDone = false;
				Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.DARK_CLOUDS));
			}

			// always change gradient
			this.gradientDone = false;
			Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.DARK_SKY));

			// add lightnings
			lightningsCount = 3;
		}

		// create the lightnings
		if (lightningsCount > 0) {
			for (int i=0; i<lightningsCount; i++) {
				GameObject lightningObject = Singleton<ResourceManager>.Instance.InstantiateByName("LIGHTNING", new Vector3(0,0,6));
				Lightning lightning = lightningObject.GetComponent<Lightning>();
				lightning.segments = 25;
				lightning.startWidth = 0.2f;
				lightning.endWidth = 0.8f;
				lightning.range = 0.6f;

				// set lightning start and direction
				lightning.start = castEffectsContainer.transform.position;

				// position top of lightning
				Vector3 endVector = castEffectsContainer.transform.position;
				endVector.y += _LIGHTNING_HEIGHT;
				// The same spread formula as Update, so the bolts do not jump on their first
				// frame.
				if (lightningsCount > 1) { 	endVector.x += -(_LIGHTNING_WIDTH / 2) + i * (_LIGHTNING_WIDTH / (lightningsCount - 1));	}
				lightning.end = endVector;

				// add to list
				_lightningObjects.Add(lightningObject);
			}
		}

		// add some delay
		lightningDone = false;
		// This is cancelled on game over, which shuts off the rays itself; lightningDone stays as it
		// was when the game ended.
		Invoke("_EffectDone", 0.5f);
	}

	/**
	 * One effect is completed.
	 */
	protected void _EffectDone() {
		// shut off the rays
		rays.SetActive(false);

		// remove lightnings
		_RemoveLightnings();

		// mark done
		lightningDone = true;
		_CheckEffectsDone();
	}

	/**
	 * Remove lightnings.
	 */
	private void _RemoveLightnings() {
		if (_lightningObjects != null) {
			foreach (GameObject lightning in _lightningObjects) {
				if (lightning != null) { Destroy(lightning);	}
			}
			// A new list replaces the old one so Update never walks through destroyed entries.
			_lightningObjects = new ArrayList();
		}
	}

	/**
	 * Sky gradient is now back to normal.
	 */
	private void _HandleSkyGradientDone(BaseEvent evt) {
		gradientDone = true;
		_CheckEffectsDone();
	}

	/**
	 * Sky clouds is now back to normal.
	 */
	private void _HandleCloudsDone(BaseEvent evt) {
		cloudsDone = true;
		_CheckEffectsDone();
	}

	/**
	 * Check if all cast effects are done.
	 */
	private void _CheckEffectsDone() {
		// Sent only when all three parts have finished, whatever order they finish in.
		if (cloudsDone && gradientDone && lightningDone) {
			Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.CAST_EFFECT_COMPLETE));
		}
	}
}
