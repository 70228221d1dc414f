/*
 * Plays the scripted tutorial. After a 4 s delay, two coroutines turn on ball spawning and move a
 * finger marker through four positions with HOTween. Spawning is then switched off, and the
 * tutorial is marked done before the end overlay, text and buttons are tweened in. started keeps
 * StartTutorial from launching the coroutines twice. Restart reloads the tutorial scene and exit
 * loads Main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPTutorialRunner : MonoBehaviour {

    public Transform finger = null;
    public FPSpawnBalls fpSpawnBallScript = null;
    public FPFingerAdjustSize fingerAdjustSizeScript = null;
    private Vector2 sizeScreenRes = new Vector2(0, 0);


    public bool started = false;
    /// <summary>
    /// Enabled in TutorialEnded, when the end buttons are tweened in.
    /// </summary>
    public BoxCollider btn1 = null;
    public BoxCollider btn2 = null;

	void Start () {        
        sizeScreenRes = new Vector2(tk2dCamera.Instance.ScreenExtents.width, tk2dCamera.Instance.ScreenExtents.height);
        StartTutorial();
    }

    void Update()
    {

    }

    public void StartTutorial()
    {
        if (started) {
            return;
        }
        started = true;
        StartCoroutine(TutorialFingerController(4f));
        StartCoroutine(TutorialStartSpawn(4f));
    }

    IEnumerator TutorialFingerController(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (finger == null) yield break;

        // −0.785 is about −π/4, so cos gives about 0.707. With unitSize 2, targetx ≈ 2 × 0.707 ×
        // 0.45 ≈ 0.64, and the finger starts 1.5 further right at about 2.14.
        float targetx = fingerAdjustSizeScript.unitSize * Mathf.Cos (-0.785f) * 0.45f;
        float startx = targetx + 1.5f;

        // The targets trace a rectangle: in to the right side, down 1.7, across to the mirrored x,
        // then back up.
        Vector3 targetPos = new Vector3( targetx, 0, 0 );
        Vector3 targetPos2 = new Vector3( targetx, -1.7f, 0 );
        Vector3 targetPos3 = new Vector3( -targetx, -1.7f, 0 );
        Vector3 targetPos4 = new Vector3( -targetx, 0, 0 );

        finger.position = new Vector3(startx, 0, 0);

        // Counting the 4 s delay, the finger first moves at 5.5 s and spawning stops at about
        // 15.88 s (4 + 1.5 + 2.5 + 2.8 + 2.58 + 2.5). The tutorial ends 2 s after that.
        yield return new WaitForSeconds(1.5f);

        Holoville.HOTween.HOTween.To(finger, 1f, "position", targetPos);

        yield return new WaitForSeconds(2.5f);
        
        Holoville.HOTween.HOTween.To(finger, 1f, "position", targetPos2);

        yield return new WaitForSeconds(2.8f);

        Holoville.HOTween.HOTween.To(finger, 1f, "position", targetPos3);

        yield return new WaitForSeconds(2.58f);
        
        Holoville.HOTween.HOTween.To(finger, 1f, "position", targetPos4);

        yield return new WaitForSeconds(2.5f);

        // Stops new balls; the spawner's coroutine keeps waiting at its normal rate.
        fpSpawnBallScript.shouldSpawn = false;

        yield return new WaitForSeconds(2f);

        TutorialEnded();
        yield return null;
    }

    IEnumerator TutorialStartSpawn(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        if (fpSpawnBallScript == null) yield break;

        fpSpawnBallScript.shouldSpawn = true;
        yield return null;
    }

    void TutorialEnded()
    {
        // Marked done first, so FPScreenMain's IsTutorialDone check routes later launches past the
        // tutorial.
        FPProgressManager.SetTutorialDone();

        // The named tween groups start at 0, 1, 1 and 1.3 s, staging the overlay, the completion
        // text, the button background and then the buttons.
        StartCoroutine(FPCommonUtil.RunTweensWithName("EnterTutorialOverlay", 0f));

        StartCoroutine(FPCommonUtil.RunTweensWithName("EnterTutorialTextComplete", 1f));
        
        btn1.enabled = true;
        btn2.enabled = true;
        StartCoroutine(FPCommonUtil.RunTweensWithName("EnterTutorialBtnBg", 1f));

        StartCoroutine(FPCommonUtil.RunTweensWithName("EnterTutorialButton", 1.3f));
    }

    public void RestartTutorial()
    {
        FPSceneManager.TransitionToLevel("LevelTutorialStart");
    }

    public void ExitTutorial()
    {
        FPSceneManager.TransitionToLevel("Main");
    }
}
