/*
 * Scales a shake by the level stored in VarManager under the powerup class name carried in the
 * event data, then starts it.
 */
using UnityEngine;

public class PowerUpShaker : Shaker {
    public override void StartEffect(BaseEvent evt) {
        string powerupClassName = evt.data as string;
        
        int powerupLevel = Singleton<VarManager>.Instance.GetVar<int>(powerupClassName);
        
        // Strengthen the shake for each leveled up powerup. 
        _shakeAmount *= (powerupLevel + 1);
        _duration += 0.1f * powerupLevel;
        
        base.StartEffect(evt);
    }
}
