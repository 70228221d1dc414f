/*
 * Turns a sprite with a CircleCollider2D into a touch button driven by EasyTouch events, which are
 * subscribed in OnEnable and removed on disable and destroy. A first-finger touch that starts
 * inside the circle scales the sprite, or childSprites when useAltMethod is set, up by 1.2.
 * Releasing the touch tweens it back. A release inside also plays a click and, once the shrink
 * finishes, sends messageString to messageTarget. buttonTouchedDownInside ties each release to a
 * press that began inside, and timePressStart and timeReleaseStart delay each animation so the
 * press and release tweens do not overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPSpriteButton : MonoBehaviour {

    private CircleCollider2D circleCollider2d;
    /// <summary>
    /// Screen extents in world units. Half of each is subtracted from a touch point after
    /// FPCommonUtil.ScreenPixelToWorldPoint, before the collider test.
    /// </summary>
    private Vector2 sizeScreenRes = new Vector2(0, 0);

    public GameObject messageTarget = null;
    public string messageString = null;
    public string messageParam = null;
    
    public bool useAltMethod = false;
    public Transform childSprites = null;

    private tk2dSprite sprite = null;
    private tk2dSprite spriteChild = null;

    /// <summary>
    /// An x of 999 marks a scale not yet captured. The real scale is stored on the first press, so
    /// later presses grow from the resting size rather than from an enlarged one.
    /// </summary>
    private Vector3 originalScale = new Vector3(999f, -1, -1);
    private Vector3 originalChildScale = new Vector3(999f, 1, 1);
    private float animationDuration = 0.04f;

    /// <summary>
    /// With messageParam set, sends this GameObject instead of the parameter string.
    /// </summary>
    public bool sendSelf = false;
    /// <summary>
    /// When set, Start replaces messageTarget with the object tagged "Scripts".
    /// </summary>
    public bool targetIsScript = false;

    private bool buttonTouchedDownInside;


	void Start () {
        sizeScreenRes = new Vector2(tk2dCamera.Instance.ScreenExtents.width, tk2dCamera.Instance.ScreenExtents.height);
        
        circleCollider2d = GetComponent<CircleCollider2D>();
        sprite = GetComponent<tk2dSprite>();

        // The search includes this object's own sprite at index 0, so index 1 is the first sprite
        // below it.
        if (GetComponentsInChildren<tk2dSprite>().Length > 1) {
            spriteChild = GetComponentsInChildren<tk2dSprite>()[1];
        }

        if (targetIsScript) {
            messageTarget = GameObject.FindGameObjectWithTag("Scripts");
        }
	}

    void Update()
    {
       
    }

    void OnEnable()
    {
        EasyTouch.On_TouchStart += HandleOn_TouchStart;
        EasyTouch.On_TouchDown += HandleOn_TouchDown;
        EasyTouch.On_TouchUp += HandleOn_TouchUp;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }
    
    void OnDestroy()
    {
        UnsubscribeEvent();
    }
    
    void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart -= HandleOn_TouchStart;
        EasyTouch.On_TouchDown -= HandleOn_TouchDown;
        EasyTouch.On_TouchUp -= HandleOn_TouchUp;
    }

    float timePressStart = 0;
    float timeReleaseStart = 0;
    
    void HandleOn_TouchStart(Gesture gesture)
    {
        // Only the first finger operates buttons.
        if (gesture.fingerIndex > 0) {
            return;
        }
        
        Vector3 position = new Vector3(gesture.position.x, gesture.position.y, transform.position.z);
        position = FPCommonUtil.ScreenPixelToWorldPoint(position);

        position.x -= sizeScreenRes.x / 2.0f;
        position.y -= sizeScreenRes.y / 2.0f;
        
        if (circleCollider2d.OverlapPoint(new Vector2(position.x, position.y))) {
            StartCoroutine(OnButtonTouchStart());
            // Set only when a touch starts inside. TouchDown and TouchUp act only while it is set,
            // so a finger sliding in from outside never triggers the button.
            buttonTouchedDownInside = true;
        }
    }

    void HandleOn_TouchDown(Gesture gesture)
    {
        if (gesture.fingerIndex > 0) {
            return;
        }

        Vector3 position = new Vector3(gesture.position.x, gesture.position.y, 0);
        position = FPCommonUtil.ScreenPixelToWorldPoint(position);
        position.x -= sizeScreenRes.x / 2.0f;
        position.y -= sizeScreenRes.y / 2.0f;
        
        if (circleCollider2d.OverlapPoint(new Vector2(position.x, position.y))) {
            if (buttonTouchedDownInside) {
                OnButtonTouchInside();
            }
        }
        else {
            if (buttonTouchedDownInside) {
                OnButtonTouchOutside();
            }
        }
    }

    void HandleOn_TouchUp(Gesture gesture)
    {
        if (gesture.fingerIndex > 0) {
            return;
        }

        Vector3 position = new Vector3(gesture.position.x, gesture.position.y, 0);
        position = FPCommonUtil.ScreenPixelToWorldPoint(position);
        position.x -= sizeScreenRes.x / 2.0f;
        position.y -= sizeScreenRes.y / 2.0f;
        
        if (circleCollider2d.OverlapPoint(new Vector2(position.x, position.y))) {
            if (buttonTouchedDownInside) {
                StartCoroutine(OnButtonTouchUpInside());
            }
        }
        else {
            if (buttonTouchedDownInside) {
                StartCoroutine(OnButtonTouchUpOutside());
            }
        }
        
        // Cleared on every first-finger release, wherever it lands.
        buttonTouchedDownInside = false;
    }
    
    IEnumerator OnButtonTouchStart()
    {
        // A timeReleaseStart of 0 means no release has happened yet. Otherwise the press waits out
        // the last release animation: a press 0.02 s after a release waits 0.04 − 0.02 + 0.05 =
        // 0.07 s.
        if (timeReleaseStart != 0) {
            float deltaTime = Time.realtimeSinceStartup - timeReleaseStart;
            yield return new WaitForSeconds(animationDuration - deltaTime + 0.05f);
       }
        
        timePressStart = Time.realtimeSinceStartup;
        
        if (useAltMethod) {
            if (originalScale.x == 999f) {
                originalScale = new Vector3(childSprites.localScale.x, childSprites.localScale.y, childSprites.localScale.z);
            }

            // Only x and y are enlarged; z keeps its current value.
            Holoville.HOTween.HOTween.To(childSprites, animationDuration, "localScale", new Vector3(originalScale.x * 1.2f, originalScale.y * 1.2f, childSprites.localScale.z));
            yield return null;
        }
        else {
            if (originalScale.x == 999f) {
                originalScale = sprite.scale;
            }
            Vector3 scaleUp = originalScale * 1.2f;

            Holoville.HOTween.HOTween.To(sprite, animationDuration, "scale", scaleUp);

            if (spriteChild != null) {
                if (originalChildScale.x == 999f) {
                    originalChildScale = spriteChild.scale;
                }

                Vector3 scaleChildUp = originalChildScale * 1.2f;

                Holoville.HOTween.HOTween.To(spriteChild, animationDuration, "scale", scaleChildUp);
            }
        }
    }
    
    void OnButtonTouchInside()
    {
        
    }
    
    void OnButtonTouchOutside()
    {
        
    }
    
    IEnumerator OnButtonTouchUpInside()
    {
        // The shrink is delayed until the grow tween has finished: a tap held 0.01 s waits 0.04 −
        // 0.01 + 0.05 = 0.08 s.
        float deltaTime = Time.realtimeSinceStartup - timePressStart;
        
        if (messageTarget != null && messageString != null) {
            // The click plays at release, before the delay, and only when a message will be sent.
            PlayClick();
        }

        yield return new WaitForSeconds(animationDuration - deltaTime + 0.05f);

        timeReleaseStart = Time.realtimeSinceStartup;
        if (useAltMethod) {
            Holoville.HOTween.HOTween.To(childSprites, animationDuration, "localScale", new Vector3(originalScale.x, originalScale.y, childSprites.localScale.z));
        }
        else {
            Holoville.HOTween.HOTween.To(sprite, animationDuration, "scale", originalScale);
            
            if (spriteChild != null)
            {
                Holoville.HOTween.HOTween.To(spriteChild, animationDuration, "scale", originalChildScale);
            }
        }

        // The message is sent only after the shrink tween's duration, so the button is back at
        // rest when the handler runs.
        yield return new WaitForSeconds(animationDuration);

        if (messageTarget != null && messageString != null) {
            // Without a parameter the message carries no argument; otherwise it carries this
            // GameObject or the parameter string, depending on sendSelf.
            if (messageParam == null) {
                messageTarget.SendMessage(messageString);
            }
            else {
                if (sendSelf) {
                    messageTarget.SendMessage(messageString, gameObject);
                }
                else {
                    messageTarget.SendMessage(messageString, messageParam);
                }
            }
        }
    }

    AudioClip clickClip;

    void PlayClick()
    {
        // Loaded on the first click and reused after that.
        if (clickClip == null) {
            clickClip = SoundManager.LoadFromGroup("click");
        }
        SoundManager.PlaySFX(clickClip);
    }

    IEnumerator OnButtonTouchUpOutside()
    {
        // Uses the same delay as a release inside, but plays no sound, sends no message and leaves
        // timeReleaseStart unchanged.
        float deltaTime = Time.realtimeSinceStartup - timePressStart;
        yield return new WaitForSeconds(animationDuration - deltaTime + 0.05f);

        if (useAltMethod) {
            Holoville.HOTween.HOTween.To(childSprites, animationDuration, "localScale", new Vector3(originalScale.x, originalScale.y, childSprites.localScale.z));
            yield return null;
        }
        else {
            Holoville.HOTween.HOTween.To(sprite, animationDuration, "scale", originalScale);
            
            if (spriteChild != null) {
                Holoville.HOTween.HOTween.To(spriteChild, animationDuration, "scale", originalChildScale);
            }
        }
    }
}
