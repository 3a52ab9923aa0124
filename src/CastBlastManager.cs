/*
 * Plays a one-shot cast blast made of two "CAST_BLAST" sprites spawned as children at this
 * object's position. One grows from scale 0 to 10 and the other shrinks from 5 to 1, both over 0.3
 * s. A parallel value tween fades their sprite alpha from 1 to 0, feeding _UpdateAlphaTween at
 * each step. When it completes it destroys both sprites and then this object, and both callbacks
 * read the blasts list filled here in Start.
 */
using UnityEngine;
using System.Collections;

public class CastBlastManager : MonoBehaviour {
    ArrayList blasts;

    // Use this for initialization
    void Start() {
        blasts = new ArrayList();
        GameObject castBlast = Singleton<ResourceManager>.Instance.InstantiateByName("CAST_BLAST", gameObject.transform.position, gameObject);
        // z stays 1 so only x and y grow, and the tween scales in local space.
        castBlast.transform.localScale = new Vector3(0, 0, 1);
        Hashtable blast1tween = new Hashtable();
        blast1tween.Add("name", "blast1tween");
        blast1tween.Add("scale", new Vector3(10, 10, 1));
        blast1tween.Add("time", 0.3f);
        blast1tween.Add("islocal", true);
        blast1tween.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(castBlast, blast1tween);
        blasts.Add(castBlast);

        castBlast = Singleton<ResourceManager>.Instance.InstantiateByName("CAST_BLAST",gameObject.transform.position, gameObject);
        castBlast.transform.localScale = new Vector3(5, 5, 1);
        blast1tween = new Hashtable();
        blast1tween.Add("name", "blast2tween");
        blast1tween.Add("scale", new Vector3(1, 1, 1));
        blast1tween.Add("time", 0.3f);
        blast1tween.Add("islocal", true);
        blast1tween.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(castBlast, blast1tween);
        blasts.Add(castBlast);



        Hashtable fadeTween = new Hashtable();
        fadeTween.Add("from", 1);
        fadeTween.Add("to", 0);
        fadeTween.Add("time", 0.3f);
        fadeTween.Add("delay", 0.01f);
        fadeTween.Add("onupdate", "_UpdateAlphaTween");
        fadeTween.Add("onupdatetarget",gameObject);
        fadeTween.Add("oncomplete", "_CompleteAlphaTween");
        fadeTween.Add("oncompletetarget",gameObject);
        fadeTween.Add("easetype", iTween.EaseType.linear);
        iTween.ValueTo(gameObject, fadeTween);
    }

    void _UpdateAlphaTween(float val) {
        foreach (GameObject castBlast in blasts) {
            // Skips entries that are already gone; each live entry must carry a tk2dSprite.
            if (castBlast != null) {
                tk2dSprite spr = castBlast.GetComponent<tk2dSprite>();
                Color c = spr.color;
                c.a = val;
                spr.color = c;
            }
        }
    }

    void _CompleteAlphaTween() {
        foreach (GameObject castBlast in blasts) {
            Destroy(castBlast);
        }
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update() {

    }
}
