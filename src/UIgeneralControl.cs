/*
 * Drives the menu scenes by switching panels, playing sounds and loading scenes. It writes game
 * settings into GlobalDataContainer for later scenes to read. SplineCreator reads levelSeed,
 * maxObstacleCount and GraphicQuality from there. A levelSeed of 0 tells SplineCreator to pick a
 * fresh random seed and hand it back through storeSeed. replayLastClick reloads that stored seed,
 * and newGameClick and backClick reset it to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIgeneralControl : MonoBehaviour
{
    public GameObject UiControlStart;
    public GameObject UiControlNewGame;
    public GameObject UiControlOptions;
    public GameObject QualityBtnLow;
    public GameObject QualityBtnNormal;
    public GameObject QualityBtnHigh;
    public GameObject VRon;
    public GameObject VRoff;
    public GameObject AudioOn;
    public GameObject AudioOff;
    public AudioSource menuSound;
    public AudioSource BtnSound;
    public int sceneIndexGameScene = 1;
    public int sceneIndexVRmenu = 1;
    public int sceneIndexNormalMenu = 1;

    /// <summary>
    /// PlayerPrefs key holding the seed of the last generated level, which is kept across sessions.
    /// </summary>
    static string keyOfPlayerPref = "tunnelLastSeed";

    public static void storeSeed(int seed)
    {
        //always return the last level that was played
        PlayerPrefs.SetInt(keyOfPlayerPref, seed);
        // Writes preferences to disk straight away, so the seed survives a crash or quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each setting gets its default only when it is missing, so values chosen earlier survive
    /// scene reloads.
    /// </summary>
    void Awake()
    {
        // on startup, force the device into landscape mode.
        Screen.orientation = ScreenOrientation.Landscape;
        Application.targetFrameRate = 60;

        // check GloabDataContainer for the relevant generic parameters
        if (!GlobalDataContainer.Instance.valueExists("levelSeed", 0))
        {
            // Zero here means SplineCreator will pick a new random seed.
            GlobalDataContainer.Instance.storeIntValue(0, "levelSeed");
        }
        if (!GlobalDataContainer.Instance.valueExists("maxObstacleCount", 0))
        {
            // Same values as difficulty 2 in onDifficultClick.
            GlobalDataContainer.Instance.storeIntValue(3, "maxObstacleCount");
        }
        if (!GlobalDataContainer.Instance.valueExists("velocityCap", 0))
        {
            GlobalDataContainer.Instance.storeFloatValue(1.5f, "velocityCap");
        }
        if (!GlobalDataContainer.Instance.valueExists("GraphicQuality", 0))
        {
            // 1 falls into SplineCreator.setQuality's default branch, which is the medium
            // settings.
            GlobalDataContainer.Instance.storeIntValue(1, "GraphicQuality");
        }
        if (!GlobalDataContainer.Instance.valueExists("VRon", 0))
        {
            GlobalDataContainer.Instance.storeIntValue(0, "VRon");
        }
        if (!GlobalDataContainer.Instance.valueExists("playerHitpoints", 0))
        {
            GlobalDataContainer.Instance.storeIntValue(6, "playerHitpoints");
        }
        if (!GlobalDataContainer.Instance.valueExists("AudioOn", 0))
        {
            GlobalDataContainer.Instance.storeIntValue(1, "AudioOn");
        }
        if (!GlobalDataContainer.Instance.valueExists("AudioVolume", 0))
        {
            GlobalDataContainer.Instance.storeFloatValue(1, "AudioVolume");
        }
    }

    public void exitGame()
    {
        Application.Quit();
    }

    public void swapScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }

    /// <summary>
    /// Any stored value other than 1 counts as off, so this call switches audio on.
    /// </summary>
    public void ToggleAudio()
    {
        if (GlobalDataContainer.Instance.getIntValue("AudioOn") == 1)
        {
            menuSound.Pause();
            GlobalDataContainer.Instance.storeIntValue(0, "AudioOn");
            AudioOff.SetActive(true);
            AudioOn.SetActive(false);
        }
        else
        {
            menuSound.Play();
            GlobalDataContainer.Instance.storeIntValue(1, "AudioOn");
            AudioOff.SetActive(false);
            AudioOn.SetActive(true);
        }
    }

    public void optionsClick()
    {
        UiControlStart.SetActive(false);
        UiControlOptions.SetActive(true);

        int quality = GlobalDataContainer.Instance.getIntValue("GraphicQuality");
        // All three quality buttons are hidden first; a stored value outside 0 to 2 leaves none of
        // them showing.
        QualityBtnLow.SetActive(false);
        QualityBtnNormal.SetActive(false);
        QualityBtnHigh.SetActive(false);

        switch (quality)
        {
            case 0:
                QualityBtnLow.SetActive(true);
                break;
            case 1:
                QualityBtnNormal.SetActive(true);
                break;
            case 2:
                QualityBtnHigh.SetActive(true);
                break;
            default:
                break;
        }

        if (GlobalDataContainer.Instance.getIntValue("VRon") == 1)
        {
            VRon.SetActive(true);
            VRoff.SetActive(false);
        }
        else
        {
            VRon.SetActive(false);
            VRoff.SetActive(true);
        }

        Debug.Log(GlobalDataContainer.Instance.getIntValue("AudioOn"));
        if (GlobalDataContainer.Instance.getIntValue("AudioOn") == 1)
        {
            AudioOn.SetActive(true);
            AudioOff.SetActive(false);
        }
        else
        {
            AudioOn.SetActive(false);
            AudioOff.SetActive(true);
        }
    }

    /// <summary>
    /// Cycles the quality 0 → 1 → 2 → 0 and shows the button for the new level. For any other
    /// stored value, all buttons stay hidden and nothing is stored.
    /// </summary>
    public void QualityClick()
    {
        int quality = GlobalDataContainer.Instance.getIntValue("GraphicQuality");
        QualityBtnLow.SetActive(false);
        QualityBtnNormal.SetActive(false);
        QualityBtnHigh.SetActive(false);

        switch (quality)
        {
            case 0:
                QualityBtnNormal.SetActive(true);
                GlobalDataContainer.Instance.storeIntValue(1, "GraphicQuality");
                break;
            case 1:
                QualityBtnHigh.SetActive(true);
                GlobalDataContainer.Instance.storeIntValue(2, "GraphicQuality");
                break;
            case 2:
                QualityBtnLow.SetActive(true);
                GlobalDataContainer.Instance.storeIntValue(0, "GraphicQuality");
                break;
        }
    }

    public void playBtnSound()
    {
        // Tests for nonzero, while the other audio checks test for exactly 1.
        if (GlobalDataContainer.Instance.getIntValue("AudioOn") != 0)
        {
            BtnSound.Play();
        }
    }

    /// <summary>
    /// The flag is stored before the scene load, so the next menu scene reads the new mode.
    /// </summary>
    public void VRClick()
    {
        if (GlobalDataContainer.Instance.getIntValue("VRon") == 0)
        {
            VRon.SetActive(true);
            VRoff.SetActive(false);
            GlobalDataContainer.Instance.storeIntValue(1, "VRon");
            swapScene(sceneIndexVRmenu);
        }
        else
        {
            VRon.SetActive(false);
            VRoff.SetActive(true);
            GlobalDataContainer.Instance.storeIntValue(0, "VRon");
            swapScene(sceneIndexNormalMenu);
        }
    }

    public void backClick()
    {
        // Drops any seed chosen by replayLastClick, so the next game starts with a fresh level.
        GlobalDataContainer.Instance.storeIntValue(0, "levelSeed");
        UiControlStart.SetActive(true);
        UiControlOptions.SetActive(false);
        UiControlNewGame.SetActive(false);
    }

    public void replayLastClick()
    {
        //while loading the last levelSeed ...
        int levelSeed = 0;
        // If no game has stored a seed yet, levelSeed stays 0 and a new random level is generated.
        if (PlayerPrefs.HasKey(keyOfPlayerPref))
        {
            levelSeed = PlayerPrefs.GetInt(keyOfPlayerPref);
        }

        GlobalDataContainer.Instance.storeIntValue(levelSeed, "levelSeed");
        UiControlStart.SetActive(false);
        UiControlNewGame.SetActive(true);
    }

    public void newGameClick()
    {
        GlobalDataContainer.Instance.storeIntValue(0, "levelSeed");
        UiControlStart.SetActive(false);
        UiControlNewGame.SetActive(true);
    }

    public void onDifficultClick(int difficulty)
    {
        // Values other than 2 and 3 get the easiest settings, because default shares case 1.
        switch (difficulty)
        {
            case 1:
            default:
                GlobalDataContainer.Instance.storeIntValue(1, "maxObstacleCount");
                GlobalDataContainer.Instance.storeFloatValue(0.5f, "velocityCap");
                break;
            case 2:
                GlobalDataContainer.Instance.storeIntValue(3, "maxObstacleCount");
                GlobalDataContainer.Instance.storeFloatValue(1.5f, "velocityCap");
                break;
            case 3:
                GlobalDataContainer.Instance.storeIntValue(5, "maxObstacleCount");
                GlobalDataContainer.Instance.storeFloatValue(1.5f, "velocityCap");
                break;
        }
        swapScene(sceneIndexGameScene);
    }
}
