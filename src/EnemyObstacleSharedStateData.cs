/*
 * Holds the birds spawned across all obstacle casts. On a cleanup that is not natural, each living
 * bird is removed through InitDestroy, which shows its hit effect and announces it. A natural
 * cleanup leaves the birds flying. Either way the list is dropped, so the next Enable starts a new
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyObstacleSharedStateData : EnemySharedStateData {
    public List <GameObject> obstacles;
    
    public EnemyObstacleSharedStateData()
    {
    }

    public override void Cleanup (bool natural)
    {
        base.Cleanup (natural);

        if (obstacles != null) {
            foreach (GameObject obj in obstacles) {
                if (obj != null) {
                    BirdController b = obj.GetComponent <BirdController>();
                    if (!natural) {
                        b.InitDestroy();
                    }
                }
            }
            obstacles = null;
        }
    }
}
