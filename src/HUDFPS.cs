using UnityEngine;

public class HUDFPS : MonoBehaviour {
    
    public float updateInterval = 0.5f;
    
    private float accum = 0f;
    private int frames = 0;
    private float timeleft;
   
    // Use this for initialization
    void Start()
    {
        // Needs a GUIText on the same object; its text is cleared at start.
        guiText.text = string.Empty;
    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
