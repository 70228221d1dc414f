/*
 * Moves the objects tagged "fingers" to the world positions of the first two touches, and moves a
 * finger's object off to a distant point when that touch lifts. EasyTouch start and down events
 * place the object; up events move it away. ignoreTouch stops all three handlers, and
 * debugEditorMode stops placement while running in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPTouchPhysics : MonoBehaviour {

    public bool isFingerPhysicsEnabled = false;
    public List<Transform> transformTouchPhysics = new List<Transform>();
    
    private List<Rigidbody2D> rigidBodies = new List<Rigidbody2D>();

    private Vector2 sizeScreenRes = new Vector2(0, 0);

    public bool debugEditorMode = false;
    public bool invisibleMode = false;

    public bool ignoreTouch = false;
    
    void Start()
    {
        sizeScreenRes = new Vector2(tk2dCamera.Instance.ScreenExtents.width, tk2dCamera.Instance.ScreenExtents.height);

        // Objects are appended in the order FindGameObjectsWithTag returns them, and a touch's
        // fingerIndex picks the entry, so a second finger needs a second tagged object.
        GameObject[] fingerObjs = GameObject.FindGameObjectsWithTag("fingers");
        foreach (GameObject go in fingerObjs) {
            transformTouchPhysics.Add( go.transform );
            
            tk2dSprite s = go.GetComponent<tk2dSprite>();
            // invisibleMode hides the sprites through alpha 0 while the objects stay in place and
            // active.
            if (s != null && invisibleMode) {
                Color c = s.color;
                c.a = 0;
                s.color = c;
            }
        }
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

	void Update () 
    {
	}

    void HandleOn_TouchStart(Gesture gesture)
    {
        if (ignoreTouch) return;

        Vector3 position = new Vector3(gesture.position.x, gesture.position.y, 0);
        position = FPCommonUtil.ScreenPixelToWorldPoint(position);
        SetFingerPhysicsAtPosition(position, gesture.fingerIndex);
    }

    void HandleOn_TouchDown(Gesture gesture)
    {
        if (ignoreTouch) return;

        Vector3 position = new Vector3(gesture.position.x, gesture.position.y, 0);
        position = FPCommonUtil.ScreenPixelToWorldPoint(position);
        SetFingerPhysicsAtPosition(position, gesture.fingerIndex);
    }

    void HandleOn_TouchUp(Gesture gesture)
    {
        if (ignoreTouch) return;

        // This point is not converted from pixels. After the half-extent shift and z forced to 0,
        // extents of 20 × 12 put it at (−1, 3, 0).
        SetFingerPhysicsAtPosition(new Vector3(9, 9, 99), gesture.fingerIndex);
    }

    void SetFingerPhysicsAtPosition(Vector3 worldPos, int index) {
        if (debugEditorMode && Application.isEditor) {
            return;
        }

        // Only fingers 0 and 1 are tracked; later touches are ignored.
        if (index > 1) return;

        Vector3 wp = worldPos;

        wp.z = 0;
        // Applies the same half-extent shift used by FPSpriteButton to the converted point.
        wp.x = wp.x - sizeScreenRes.x / 2.0f;
        wp.y = wp.y - sizeScreenRes.y / 2.0f;

        transformTouchPhysics[index].position = wp;
    }

    void HideAllFingerPhysics()
    {
        for (int i = 0; i < transformTouchPhysics.Count; i++) {
            // Indexes above 1 are rejected by the guard, so only the first two entries actually
            // move.
            SetFingerPhysicsAtPosition(new Vector3(999, 999, 999), i);
        }
    }
}
