/*
 * Shows a full-screen white flash that fades out and then removes itself. Start places and sizes
 * the quad and starts a 0.7 s value tween from 1 to 0. On each step the tween calls back by name
 * to write that value as the alpha of every vertex colour. On completion it destroys the object.
 * OnDestroy stops the tween and frees the material and mesh instances that reading
 * renderer.material and MeshFilter.mesh create.
 */
using System.Collections;
using UnityEngine;

public class CameraFlash : MonoBehaviour {

    private Material _material;
    
    private void Start() {
        var pos = transform.localPosition;
        pos.z = -6f;
        transform.localPosition = pos;
        // A z scale of 0 keeps the quad flat.
        transform.localScale = new Vector3(900f, 1200f, 0f);
        _material = gameObject.renderer.material;
        _material.color = Color.white;

        var tween = new Hashtable();
        tween.Add("from", 1);
        tween.Add("to", 0);
        tween.Add("time", 0.7f);
        // iTween calls the update and complete handlers by their method names on this object, so
        // those names must match the strings below.
        tween.Add("onupdatetarget", gameObject);
        tween.Add("onupdate", "_CameraFlashUpdateCallBack");
        tween.Add("oncompletetarget", gameObject);
        tween.Add("oncomplete", "_CameraFlashCompleteCallBack");
        iTween.ValueTo(gameObject, tween);
    }

    public void OnDestroy() {
        iTween.Stop(gameObject);
        Destroy(_material);
        Destroy(GetComponent<MeshFilter>().mesh);
    }

    private void _CameraFlashUpdateCallBack(float newValue) {
        var mesh = GetComponent<MeshFilter>().mesh;
        var uvs = mesh.uv;
        // uv.Length is used as the vertex count, one colour per entry.
        var colors = new Color[uvs.Length];
        var white = Color.white;
        white.a = newValue;
        
        for (var i = 0; i < uvs.Length; i++) {
            colors[i] = white;
        }
        mesh.colors = colors;
    }

    private void _CameraFlashCompleteCallBack() {
        Destroy(gameObject);
    }
}
