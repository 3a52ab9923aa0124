/*
 * Tints a cloud sprite for lightning flashes. The normal color tween result is blended toward
 * lightningStartColor by lightningTweenValue, and setting that value repaints the tk2dSprite at
 * once.
 */
using UnityEngine;

public class BackgroundCloudBehaviour : CloudBehaviour
{
    public Color lightningStartColor;
    private float _lightningTweenValue = 1f;
    
    #region Property Getters & Setters
    public float lightningTweenValue
    {
        get { return _lightningTweenValue; }
        set { _lightningTweenValue = value; _UpdateColor(); }
    }
    #endregion

    protected override void _UpdateColor()
    {
        var currentColor = Color.Lerp(_currentColor, _targetColor, _colorTweenValue);
        // At 0 the sprite shows lightningStartColor fully, and at 1 it shows the plain tweened
        // color. BackgroundCloudManager drives the value from 1 to 0 and back.
        currentColor = Color.Lerp(lightningStartColor, currentColor, _lightningTweenValue);
        var sprite = gameObject.GetComponent<tk2dSprite>();
        sprite.color = currentColor;
    }
}
