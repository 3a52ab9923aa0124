/*
 * Power-up that turns the brick currently in play golden with a poof effect, and counts any ice
 * bricks converted this way.
 */
using UnityEngine;

public class GoldenBrickPowerUp : PowerUp
{
	private int _goldenBricksLeft;
	
	public GoldenBrickPowerUp() : base("UpgradableGoldenBricks")
	{
		
	}
	
	protected override bool _Execute()
	{
		// try current one
		if ( Singleton<BrickManager>.Instance.currentBrick == null )
		{
			// With no brick in play, the power-up reports failure and neither the executed nor the
			// completed hook runs.
			return false;
		}
		
		_TurnBrickGold(Singleton<BrickManager>.Instance.currentBrick, true);		
		
		_OnPowerUpExecuted();
				
		_OnPowerUpCompleted();
		
		return true;
	}
	
	public override void Cleanup()
	{
		base.Cleanup();
	}
	
	private void _TurnBrickGold(Brick brick, bool updateGoldenBrickCounter)
	{
		if ( brick.state == "ICE" )
		{
			Singleton<VarManager>.Instance.AddToVar<int>("IceBricksTurnedGold", 1);
		}
		
		brick.ChangeState("NORMAL");
		// The golden state data is built from the inherited level.
		brick.ChangeState("GOLDEN", new GoldenBrickStateData(level));
		
		// poof		
		Singleton<ResourceManager>.Instance.InstantiateByName("POOF", brick.gameObject.transform.position );
	}
}
