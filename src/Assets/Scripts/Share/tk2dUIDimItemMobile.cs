using UnityEngine;

using System.Collections;

/// <summary>
/// Tints the sprite between its resting colour and onDownScale on press and release. Despite the
/// "Scale" names, these fields hold colours.
/// </summary>
public class tk2dUIDimItemMobile : tk2dUIBaseItemControl
{
    /// <summary>
    /// Color of the UIItem when the button goes down
    /// </summary>
    public Color onDownScale = Color.white;
    private Color onUpScale;

    /// <summary>
    /// Time that specifies how long it takes for the transitions to happen when 
    /// the button is released.  Released is when button goes from
    ///  Down ==> Hover 
    ///  Down ==> Idle
    /// </summary>
    public float tweenDuration = .1f;

    /// <summary>
    /// This determines if the DimItem should return to "onUpScale" once the iTem is pressed down
    /// </summary>
    public bool canButtonBeHeldDown = true;
    
    /// <summary>
    ///  if true , onreleaseUp make scale as same as onDowm scale
    ///         if false , onRelease not make any change
    ///       ,the reason for adding this is because our project wan to make click as same as original image size.
    ///       But the default onRelease not allowed change any scale that will affect other UI button. When item enable ,
    ///       at the first time of release , the item will chagne from transparent to original size .which is not we 
    ///       really wanted.
    ///       Therefore, be adding this valuable , we can custom whether we want only use onDownScale for this item 
    ///       or allow custom this by 
    ///       <use "useOnReleaseInsteadOfOnUp" for tk2dUIItem and onReleaseScale>
    /// </summary>
    [SerializeField] private bool useOnReleaseInsteadOfOnUp;
    
    /// <summary>
    /// return true if allow OnReleaseScale change ,false if allow OnUpScale change
    /// </summary>
    /// <value>
    /// The use on release instead of on up.
    /// </value>
    public bool UseOnReleaseInsteadOfOnUp{
        get{ return useOnReleaseInsteadOfOnUp;}
    }
    private Color tweenTargetScale =  Color.white;
    private Color tweenStartingScale = Color.white;
    private bool internalTweenInProgress = false;
    private float tweenTimeElapsed = 0;
    private void Awake() {
        // The resting colour is captured once, from whatever colour the sprite has at Awake.
        onUpScale = this.GetTransformColor;
    }
    
   
   /// <summary>
   /// OnEnable and OnDisable function clear the color back to orginal color when the item become active or inactive
   /// </summary>
    void OnEnable() {
        // Without a uiItem no handlers are attached, but the reset below still runs.
        if (uiItem)
        {
            uiItem.OnDown += this.ButtonDown;
            // When the button cannot be held down, no up handler is attached. ScaleTween tweens
            // back to rest by itself after the down tween.
            if (canButtonBeHeldDown) {
                if(useOnReleaseInsteadOfOnUp)
                    uiItem.OnRelease += this.ButtonUp;
                else
                    uiItem.OnUp += this.ButtonUp;
            }
        }
        // reset everything
        internalTweenInProgress = false;
        tweenTimeElapsed = 0;
        // Restores the resting colour so a tint left by disabling mid-press does not persist.
        GetTransformColor = onUpScale;
    }
    void OnDisable() {
        if (uiItem) {
            uiItem.OnDown -= this.ButtonDown;
            // Unsubscription mirrors OnEnable. Change useOnReleaseInsteadOfOnUp only while
            // disabled, or the handler is removed from the wrong event.
            if (canButtonBeHeldDown) {
                if(useOnReleaseInsteadOfOnUp)
                    uiItem.OnRelease -= this.ButtonUp;
                else
                    uiItem.OnUp -= this.ButtonUp;
            }
        }
    }
    
    /// <summary>
    /// change the color when button is down and up 
    /// </summary>
    void ButtonDown() {
        // Optimization
        if (tweenDuration <= 0) {
            GetTransformColor = onDownScale;
            return;
        }
        // A press always tweens from the resting colour, not from the current tint.
        GetTransformColor = onUpScale;
        tweenTargetScale = onDownScale;
        tweenStartingScale = GetTransformColor;
        // Only one coroutine runs at a time. A running tween reads the new start and target each
        // frame but keeps its elapsed time. Example: releasing halfway through a 0.1 s tween
        // continues at 0.5 between the new colours.
        if (!internalTweenInProgress)
        {
            StartCoroutine(ScaleTween());
            internalTweenInProgress = true;
        }
    }
    
   void ButtonUp()
   {
       //optmize
       if (tweenDuration <= 0) {
            GetTransformColor = onUpScale;
            return;
       }
        tweenTargetScale = onUpScale;
        tweenStartingScale = GetTransformColor;
        if (!internalTweenInProgress)
        {
            StartCoroutine(ScaleTween());
            internalTweenInProgress = true;
        }
   }
    
    IEnumerator ScaleTween() {
        tweenTimeElapsed = 0;
        
        while (tweenTimeElapsed < tweenDuration) {
            
            // The fraction goes from 0 up to just under 1. The assignment after the loop snaps to
            // the exact target.
            GetTransformColor = Color.Lerp(tweenStartingScale, tweenTargetScale, tweenTimeElapsed / tweenDuration);
            yield return null;
            tweenTimeElapsed += tk2dUITime.deltaTime;
        }
        GetTransformColor = tweenTargetScale;
        internalTweenInProgress = false;
        
        // if we are holding down the button, then return the tween
        // This tween needs only happen once after it has scaled down
        // if not, continue holding it down
        if (!canButtonBeHeldDown) {
            // Rechecked here because tweenDuration is public and may have changed during the
            // tween.
            if (tweenDuration <= 0) {
                GetTransformColor = onUpScale;
                yield break;
            }
            tweenTargetScale = onUpScale;
            tweenStartingScale = GetTransformColor;
            // The flag was cleared above, so it is set again for the return tween.
            StartCoroutine(ScaleTween());
            internalTweenInProgress = true;
        }
    }
    
    
    public void InternalSetUseOnReleaseInsteadOfOnUp(bool state)
    {
        useOnReleaseInsteadOfOnUp = state;   
    }

    /// <summary>
    /// Every read and write looks up a tk2dSprite on this transform, so one must be present.
    /// </summary>
    Color GetTransformColor
    {
        get {
            return transform.GetComponent<tk2dSprite>().color;
        }
        set {
            transform.GetComponent<tk2dSprite>().color = value;
        }
    }
}
