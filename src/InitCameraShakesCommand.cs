/*
 * Wires up camera shaking. It puts two camera containers into one named shake group and binds four
 * shaker configurations to the events that start them. It then registers two events that stop
 * shaking and only then calls the manager's Init. Every ShakerData in the file lists that same
 * group name.
 */
using UnityEngine;

public class InitCameraShakesCommand : AbstractCommand
{																

	public InitCameraShakesCommand()
	{
	}
	
	public override void Execute()
	{
		// add script to the togehter object which indicate which objects to shake
		Singleton<CameraShakeManager>.Instance.RegisterShakeGroupObject("GAMEWORLD_CAMERAS_GROUP", GameObject.Find("CameraContainer"));
		// GameObject.Find takes a slash-separated hierarchy path here and returns null when no
		// active object matches, so a renamed or inactive container reaches the registration as
		// null.
		Singleton<CameraShakeManager>.Instance.RegisterShakeGroupObject("GAMEWORLD_CAMERAS_GROUP", GameObject.Find("BackgroundParallax/ParallaxCameraContainer"));

		// configure the shakes
		ShakerData<BrickPlacedShaker> brickPlacedShakeData = new ShakerData<BrickPlacedShaker>(new string[] { "GAMEWORLD_CAMERAS_GROUP" }, new Vector2(0.1f, 0.13f), 0.2f, true);
		Singleton<CameraShakeManager>.Instance.RegisterShakeStarter(new string[] { GameEvent.BRICK_PLACED }, brickPlacedShakeData);

		// The large-brick and roof shakers have identical settings and differ only in shaker type
		// and starting event; both pass -1f where the other two pass a positive third argument.
		ShakerData<LargeBrickShaker> largeShakeData = new ShakerData<LargeBrickShaker>(new string[] { "GAMEWORLD_CAMERAS_GROUP" }, new Vector2(0.18f, 0f), -1f, true);
		Singleton<CameraShakeManager>.Instance.RegisterShakeStarter(new string[] { ShakeEvent.START_LARGE_BRICK_SHAKE }, largeShakeData);

		ShakerData<RoofShaker> roofShakeData = new ShakerData<RoofShaker>(new string[] { "GAMEWORLD_CAMERAS_GROUP" }, new Vector2(0.18f, 0f), -1f, true);
		Singleton<CameraShakeManager>.Instance.RegisterShakeStarter(new string[] { ShakeEvent.START_PERMANENT_HEAVY_SHAKE }, roofShakeData);

		ShakerData<PowerUpShaker> powerUpShakeData = new ShakerData<PowerUpShaker>(new string[] { "GAMEWORLD_CAMERAS_GROUP" }, new Vector2(0.1f, 0.1f), 0.3f, true);
		Singleton<CameraShakeManager>.Instance.RegisterShakeStarter(new string[] { GameEvent.POWERUP_USED }, powerUpShakeData);

		Singleton<CameraShakeManager>.Instance.RegisterShakeStopper(ShakeEvent.STOP_CURRENT_SHAKE);
		Singleton<CameraShakeManager>.Instance.RegisterShakeStopper(GameEvent.END_GAME);

		// Init is called after every group, starter and stopper is registered.
		Singleton<CameraShakeManager>.Instance.Init();
	}
}
