/*
 * While started, each frame adds elapsed time; when it passes a random 0.1–0.76 s interval, a poof
 * and a 20-particle fireworks burst appear at a random point in the upper half of the screen. Each
 * burst also plays a sound with a random 1.5–2.5 value. Start and stop only toggle a flag, and the
 * timer keeps its value across a stop.
 */
using UnityEngine;

public class FireworksManager : Singleton<FireworksManager> {

    public FireworksManager() {
    }

    private bool _started = false;
    private GameObject _gameWorld;
    private float time;
    private float nextTime;

    private void Start()
    {
        // Bursts are parented to the object named "GameWorld", looked up once at start.
        _gameWorld = GameObject.Find("GameWorld");
    }

    public void StartFireworks()
    {
        _started = true;
    }

    public void StopFireworks()
    {
        _started = false;
    }

    private void Update()
    {
        if (!_started)
        {
            return;
        }
        // nextTime starts at 0, so the first burst comes on the first frame after starting.
        time += Time.deltaTime;

        if (time > nextTime)
        {
            // Reset to 0 rather than reduced by the interval, so leftover time is dropped.
            time = 0;
            nextTime = Random.Range(0.1f, 0.76f);
            // Unity's int Random.Range leaves out its maximum, and Screen.height/2 is integer
            // division; z 5 is the distance from the camera, replaced by 8 below.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Screen.width), Random.Range(Screen.height/2, Screen.height), 5f));
            pos.z = 8;
            GameObject poof = Singleton<ResourceManager>.Instance.InstantiateByName("POOF", pos, _gameWorld);
            poof.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);

            GameObject fireworks = Singleton<ResourceManager>.Instance.InstantiateByName("FIREWORKS", pos, _gameWorld);
            ParticleSystem ps = fireworks.GetComponent<ParticleSystem>();
            ps.Emit(20);
            Singleton<AudioManager>.Instance.PlayClip("SFX_BRICK_PLACED_HEAVY", 0f, Random.Range(1.5f, 2.5f), 0.5f);
        }  

    }

}
