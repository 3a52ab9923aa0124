/// <summary>
/// Sets up the enemy roster: five EnemyData objects, each after the first naming the previous
/// enemy's "_End_Count_Total" key and a count (3, 3, 3, 2), registered per world with EnemyManager.
/// Later worlds get longer runs of that chain: WORLD_2 only the first enemy, WORLD_3 three, and
/// WORLD_4 to WORLD_6 all five. WORLD_1 gets nothing here. A debug setting can replace the
/// manager's first enemy, and Init is called last.
/// </summary>
public class InitEnemyCommand : AbstractCommand
{
	

	public InitEnemyCommand()
	{
	}
	
	public override void Execute()
	{
		// Only a name is passed; unlike the other four, this enemy gets no counter key or count.
		EnemyData enemySpeedUp = new EnemyData("EnemySpeedUp");
		
		EnemyData enemyIce = new EnemyData("EnemyIce", "EnemySpeedUp_End_Count_Total", 3);
		
		EnemyData enemyObstacle = new EnemyData("EnemyObstacle", "EnemyIce_End_Count_Total", 3);
		
		EnemyData enemyInvisible = new EnemyData("EnemyInvisible", "EnemyObstacle_End_Count_Total", 3);		
		
		// The last link in the chain uses a count of 2, where the earlier links use 3.
		EnemyData enemyLarge = new EnemyData("EnemyLarge", "EnemyInvisible_End_Count_Total", 2);				
		
		// register the enemies for the worlds. each enemy is after a certain amount of trys in another enemy
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_2", enemySpeedUp);

		// The same EnemyData instances are passed for every world rather than one per world,
		// always in chain order.
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_3", enemySpeedUp);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_3", enemyIce);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_3", enemyObstacle);

		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_4", enemySpeedUp);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_4", enemyIce);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_4", enemyObstacle);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_4", enemyInvisible);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_4", enemyLarge);


		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_5", enemySpeedUp);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_5", enemyIce);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_5", enemyObstacle);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_5", enemyInvisible);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_5", enemyLarge);

		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_6", enemySpeedUp);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_6", enemyIce);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_6", enemyObstacle);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_6", enemyInvisible);
		Singleton<EnemyManager>.Instance.RegisterEnemy("WORLD_6", enemyLarge);

		// A performance-measuring run forces the large enemy first. Otherwise the manager keeps its
		// default first enemy.
		if(Singleton<SettingsManager>.Instance.debugMeasurePerformance)
		{
			Singleton<EnemyManager>.Instance.firstEnemy = enemyLarge;
		}
		
		// Init runs after all registrations and after firstEnemy may have been overridden.
		Singleton<EnemyManager>.Instance.Init();
	}
}
