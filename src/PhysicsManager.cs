/*
 * When the object wakes, copies physics values from the settings singleton into the global
 * gravity, the solver iteration count and the brick material, before any Start runs.
 */
using UnityEngine;


public class PhysicsManager : MonoBehaviour
{
    public PhysicMaterial brickPhysicsMaterial;

    void Awake()
    {
        Physics.gravity = new Vector3(0.0f, Singleton<SettingsManager>.Instance.gravity, 0.0f);
        Physics.solverIterationCount = Singleton<SettingsManager>.Instance.solverIterationCount;

        // Editing the material asset changes every collider that shares it.
        if (brickPhysicsMaterial)
        {
            brickPhysicsMaterial.staticFriction = Singleton<SettingsManager>.Instance.staticFriction;
            brickPhysicsMaterial.dynamicFriction = Singleton<SettingsManager>.Instance.dynamicFriction;
            brickPhysicsMaterial.bounciness = Singleton<SettingsManager>.Instance.bounciness;
        }
    }
}
