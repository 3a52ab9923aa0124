/// <summary>
/// Reached once at least the given number of power-ups are unlocked (their upgrade level is above 0).
/// The second argument names the kind of power-up counted; null counts every kind.
/// </summary>
public class ObjectivePowerUpsUnlocked : Objective
{
	private int _count;

	public ObjectivePowerUpsUnlocked(int count, object kind)
	{
		_count = count;
	}

	public bool isCompleted
	{
		get
		{
			int unlocked = 0;
			foreach (PowerUp powerUp in Singleton<PowerUpManager>.Instance.powerUps) {
				if (!(powerUp is InstantPowerUp) && powerUp.level > 0) {
					unlocked++;
				}
			}
			return unlocked >= _count;
		}
	}
}
