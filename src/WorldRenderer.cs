/*
 * Shows a world's lock state on its house object. _Init finds the Lock child, its Body, and chain
 * groups Chain01, Chain02 and so on, and records every other tk2d sprite for tinting. Setting
 * world, or calling UpdateUnlockedState, shows or hides the lock parts and tints the recorded
 * sprites grey or white. PlayUnlockAnimation starts a chain of timed Invoke calls: it hides one
 * chain group every 0.1 s, poofs the body, fades the house color in, then sets world.unlockShown
 * and dispatches WORLD_UNLOCKED. _Init is lazy and runs once, whether from Start or from the first
 * state update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldRenderer : MonoBehaviour
{
	private World _world;
	/// <summary>
	/// The world setter can run before Start; this flag stops the sprite and chain lists from being
	/// filled twice.
	/// </summary>
	private bool _initialized = false;

	private GameObject _lock;
	private GameObject _lockBody;
	private List<tk2dBaseSprite> _colorSprites = new List<tk2dBaseSprite>();
	private List<GameObject[]> _lockChains = new List<GameObject[]>();

	/// <summary>
	/// Next chain group to hide during the unlock animation.
	/// </summary>
	private int currentLockChainIndex = 0;

	/// <summary>
	/// Locked sprites are drawn at half brightness.
	/// </summary>
	private Color LOCKED_COLOR = new Color(0.5f, 0.5f, 0.5f);
	private Color UNLOCKED_COLOR = new Color(1, 1, 1);

    #region Property Getters & Setters
    public World world
    {
        get { return _world; }
        // The setter uses world.unlocked alone, while UpdateUnlockedState also requires
        // unlockShown.
        set { _world = value; _UpdateUnlockedState(_world.unlocked); }
    }
    #endregion
	
	private void Start()
	{
		if (!_initialized)
		{
			_Init();
		}
	}

	private void _Init()
	{
		var allLockObjectsList = new List<GameObject>();

		// Get special gameobjects that should not change color
		_lock = WBTools.FindChildByName(gameObject, "Lock");
		if (_lock != null)
		{
			_lockBody = WBTools.FindChildByName(_lock, "Body");
			// Chain names are "Chain0" plus i, so i=1 looks for Chain01. The loop stops at the
			// first missing name, so the groups must be numbered without gaps.
			for (int i = 1; true; i++)
			{
				var lockChainContainer = WBTools.FindChildByName(_lock, "Chain0" + i);
				if (lockChainContainer == null)
				{
					break;
				}

				var lockChainsTemp = WBTools.GetChildGameObjects(lockChainContainer, "ChainPart");
				_lockChains.Add(lockChainsTemp);

				allLockObjectsList.Add( lockChainContainer );
				allLockObjectsList.AddRange( lockChainsTemp );
			}
		}

		// Find sprites that change color
		var allRecursiveSprites = WBTools.GetComponentsInChildrenRecursively<tk2dBaseSprite>(gameObject);
		foreach (var recursiveSprite in allRecursiveSprites)
		{
			GameObject recursiveObject = recursiveSprite.gameObject;
			// The lock, the body, the chain containers and the chain parts are excluded so they
			// keep their own colors.
			if (recursiveObject == _lock || recursiveObject == _lockBody)
			{
				continue;
			}

			var fail = false;
			foreach (var lockObject in allLockObjectsList)
			{
				if (recursiveObject == lockObject)
				{
					fail = true;
					break;
				}
			}

			if (!fail)
			{
				_colorSprites.Add(recursiveSprite);
			}
		}

		_initialized = true;
	}
    
	#region Event Handlers
	public void PlayUnlockAnimation()
	{
		// Shows the lock and greys the house first, so the animation starts from the locked look.
		_UpdateUnlockedState(false);

		currentLockChainIndex = 0;
		// Invoke targets methods by name, so renaming any step of this chain breaks it silently.
		Invoke("_DestroyLockChain", 0.6f);
	}
    #endregion
    #region State
    public void UpdateUnlockedState()
    {
        // Shows the world unlocked only after the unlock animation has been seen.
        _UpdateUnlockedState(world.unlocked && world.unlockShown);
    }

    private void _UpdateUnlockedState(bool unlocked)
    {
        if (!_initialized)
        {
            _Init();
        }

        // Show/Hide lock stuff
        if (_lock != null)
		{
            _lock.SetActive(!unlocked);
			_lockBody.SetActive(!unlocked);

			foreach (GameObject[] lockChain in _lockChains)
			{
				foreach( var piece in lockChain )
				{
					piece.SetActive(!unlocked);
				}
			}
		}
        
        // Update color
        foreach(tk2dBaseSprite colorSprite in _colorSprites)
        {
            if (unlocked)
            {
                colorSprite.color = UNLOCKED_COLOR;
            }
            else
            {
                colorSprite.color = LOCKED_COLOR;
            }
        }
    }

    #endregion

    #region Animation & Co

    private void _DestroyLockChain()
    {
        if (currentLockChainIndex < _lockChains.Count)
		{
			// The post-increment advances one group per call. With 3 groups, groups are hidden at
			// 0.6, 0.7 and 0.8 s; the call at 0.9 s finds none left, so the body goes at 1.1 s and
			// the fade runs from 1.2 to 1.5 s.
			foreach (var lockChainGameObject in _lockChains[currentLockChainIndex++])
			{
				lockChainGameObject.SetActive(false);
			}

            Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.LOCK_CHAIN_DESTROY, null, 0));

			Invoke("_DestroyLockChain", 0.1f);
		}
		else
		{
			Invoke("_DestroyLockBody", 0.2f);
		}
    }

	private void _DestroyLockBody()
    {
        Singleton<ResourceManager>.Instance.InstantiateByName("POOF", _lockBody.transform.position);

        Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.LOCK_BODY_DESTROY, null, 0));

        _lockBody.SetActive(false);

		Invoke("_FadeInHouse", 0.1f);
    }

    private void _FadeInHouse()
    {
        // tween iTween
		var ht = new Hashtable();
		ht.Add("from", LOCKED_COLOR);
		ht.Add("to", UNLOCKED_COLOR);
		ht.Add("time", 0.3f);

		ht.Add("onupdate", "_HandleHouseColorUpdate");
		ht.Add("onupdatetarget", gameObject);
		ht.Add("oncomplete", "_HandleAnimationFinished");
		ht.Add("oncompletetarget", gameObject);

		iTween.ValueTo(gameObject, ht);
    }

	/// <summary>
	/// iTween calls this each frame with the interpolated Color between LOCKED_COLOR and
	/// UNLOCKED_COLOR.
	/// </summary>
	private void _HandleHouseColorUpdate(Color currentColor)
	{
        foreach(tk2dBaseSprite colorSprite in _colorSprites)
        {
        colorSprite.color = currentColor;
        }
	}

    private void _HandleAnimationFinished()
    {
        // Persisting unlockShown makes later UpdateUnlockedState calls show the world unlocked
        // without replaying the animation.
        _world.unlockShown = true;
        Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.WORLD_UNLOCKED, null, 0));
    }
    #endregion
}
