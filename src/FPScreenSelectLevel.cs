/*
 * Drives a level-selection screen and shows the bottom ad banner at start. A level button press
 * reads the pressed object's FPLevelDisplay index and fetches that level's data. Unless the level
 * is locked, it then transitions to the scene named by the level and hides the banner.
 */
using Holoville.HOTween;
using UnityEngine;

public class FPScreenSelectLevel : MonoBehaviour
{
    public int groupIndex = -1;
    public bool isReady = false;

    private FPGroupData groupData;

    void Start()
    {
        if (groupIndex != -1) {
            FPSceneManager.GetGroupDataForId(groupIndex);
        }
        SingletonMonoBehaviour<FPProgressManager>.singleton.ShowAdBannerBtm();
    }
    
    void Update() 
    {
        // Becomes true on the first frame and never resets.
        if (isReady == false) {
            isReady = true;
        }
    }

    public void BackBtnPressed()
    {
        FPSceneManager.TransitionToLevel("Main_Packs_Select");
    }

    /// <summary>
    /// A null object, a missing FPLevelDisplay, missing level data or a locked status each end the
    /// press without any transition.
    /// </summary>
    public void LevelBtnPressed(GameObject go)
    {
        if (go == null) {
            return;
        }

        FPLevelDisplay ld = go.GetComponent<FPLevelDisplay>();
        if (ld == null) {
            return;
        }

        int levelIndex = ld.levelIndex;
        FPLevelData levelData = FPSceneManager.GetLevelDataByIndex(levelIndex);

        if (levelData == null) {
            return;
        }

        if (levelData.status == FPLevelData.FPStageStatus.Locked) {
            return;
        }

        FPSceneManager.TransitionToLevel(levelData.name);

        SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
    }
}
