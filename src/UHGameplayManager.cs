/*
 * Runs a level. Awake returns to scene 0 when no level manager exists; otherwise it reports a
 * progression start. Start reads the selected level, hides the controls, starts the camera
 * animation, sets lives and time, and begins a timer tick once per second. Each tick redraws the
 * mm:ss text and the life icons and, unless paused, ends the level when lives or time run out.
 * levelComplete, pause, unpause and revive set timerPaused and Time.timeScale together, and revive
 * respawns the car at the last checkpoint.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameplayLevelData
{
    /// <summary>
    /// Spawn point for the level at the same index in levelData.
    /// </summary>
    public Transform playerSpawn;
}

public class UHGameplayManager : MonoBehaviour {

    GameObject instantiatedPlayer;
    /// <summary>
    /// The first read spawns the selected car at the selected level's spawn point and updates
    /// currentLevelIndex; later reads return the cached car.
    /// </summary>
    public GameObject player
    {
        get
        {
            if (instantiatedPlayer == null)
            {
                currentLevelIndex = FindObjectOfType<UHLevelManager>().selectedLevelIndex;
                instantiatedPlayer = Instantiate(playerCars[UHInGameItemsManager.instance.selectedItem], levelData[currentLevelIndex].playerSpawn.position, levelData[currentLevelIndex].playerSpawn.rotation);
            }
            return instantiatedPlayer;
        }
    }

    public GameObject[] playerCars;

    public GameplayLevelData[] levelData;

    public int remainingSeconds;
    public int remainingLives;
    public int currentLevelIndex;
    Level currentLevel;

    [Header("UISprites")]
    public Sprite tick;
    public Sprite cross;

    [Header("UIElements")]
    public Text timerText;
    public Image[] damageIcons;

    /// <summary>
    /// This starts true, and in this class only unpause and revive set it false, so until then
    /// ticks only redraw the display.
    /// </summary>
    public bool timerPaused = true;

    private void Awake()
    {
        // Without the level manager the scene cannot set up, so the first scene is loaded instead
        // and Start is skipped.
        if(UHLevelManager.instance == null)
        {
            enabled = false;
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            return;
        }

         GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Level", UHLevelManager.instance.selectedLevelIndex.ToString(), 0);
    }

    public void ChangeCameraView()
    {
        // This reads the field directly, so the car must already exist; the fixed view uses the
        // car's first grandchild.
        Camera.main.GetComponent<EVP.VehicleCameraController>().targetFixedPosition = instantiatedPlayer.transform.GetChild(0).GetChild(0);
        Camera.main.GetComponent<EVP.VehicleCameraController>().mode = EVP.VehicleCameraController.Mode.Fixed;
    }

    void Start ()
    {
        currentLevel = FindObjectOfType<UHLevelManager>().selectedLevel;
        currentLevelIndex = FindObjectOfType<UHLevelManager>().selectedLevelIndex;
        
        if (Camera.main.GetComponent<SNVehicleControl>() != null)
        {
            Camera.main.GetComponent<SNVehicleControl>().hideControls();
        }

        if (Camera.main.GetComponent<UHCameraAnimator>() != null)
        {
            Camera.main.GetComponent<UHCameraAnimator>().startAnimationAtIndex(currentLevelIndex);
        }

        startLevel();

        UHAudioManager.instance.playBGM(2);
    }

    void updateLevelTimer()
    {
        // For example, 125 seconds gives 2 and 5, padded to 02:05.
        string min = string.Empty + remainingSeconds / 60;

        if (int.Parse(min) < 10)
        {
            min = "0" + min;
        }

        string sec = string.Empty + remainingSeconds % 60;

        if (int.Parse(sec) < 10)
        {
            sec = "0" + sec;
        }
        
        if (timerText != null)
        {
            timerText.text = min + ":" + sec;
        }

        for (int i = 0; i < damageIcons.Length; i++)
        {
            // Only icons left visible by startLevel change. With 3 lives and 1 remaining, icon 0
            // gets a tick and icons 1 and 2 get crosses.
            if (damageIcons[i].color.a > 0)
            {
                if(i >= remainingLives)
                {
                    damageIcons[i].sprite = cross;
                }
                else
                {
                    damageIcons[i].sprite = tick;
                }
            }
        }

        if (timerPaused) return;

        // levelComplete cancels further ticks, but the decrement below still runs for this tick.
        if (remainingLives <= 0 || remainingSeconds <= 0)
        {
            levelComplete(false);
        }

        remainingSeconds--;
    }

    void startLevel()
    {
        Time.timeScale = 1;

        remainingLives = currentLevel.totalLives;

        int i = 0;

        foreach (Image image in damageIcons)
        {
            if(i >= currentLevel.totalLives)
            {
                // Icons beyond the level's life count are made transparent, which also excludes
                // them from tick and cross updates.
                image.color = new Color(1, 1, 1, 0);
            }
            i++;
        }

        remainingSeconds = currentLevel.totalTime;

        // The first tick comes after one second; ticks run on scaled time, so they halt when
        // timeScale is 0.
        InvokeRepeating("updateLevelTimer", 1, 1);
    }

    public void levelComplete(bool success)
    {
        timerPaused = true;
        CancelInvoke("updateLevelTimer");
        // Stopping time freezes play behind the result popup.
        Time.timeScale = 0;

        if (success)
        {
            // Each success adds 250 coins.
            UserStatsManger.coins += 250;

            // Keeps the shortest elapsed time (totalTime - remainingSeconds); 0 means none stored yet.
            if(UHLevelManager.instance.selectedLevel.bestTime == 0 || UHLevelManager.instance.selectedLevel.bestTime > UHLevelManager.instance.selectedLevel.totalTime - remainingSeconds)
            {
                // For example, with totalTime 180 and 45 seconds left, 135 is stored if the stored
                // value was 0 or above 135.
                UHLevelManager.instance.selectedLevel.bestTime = UHLevelManager.instance.selectedLevel.totalTime - remainingSeconds;
            }

            UHLevelManager.instance.unlockNextLevel();

            // The popup depends on the level index: 2, 4 or 7 shows popup 7, 9 shows popup 0 with
            // time running again, and others show popup 4.
            if (UHLevelManager.instance.selectedLevelIndex == 2 || UHLevelManager.instance.selectedLevelIndex == 4 || UHLevelManager.instance.selectedLevelIndex == 7)
            {
                UHGlobalCanvasManager.instance.showPopup(7);
            }
            else if(UHLevelManager.instance.selectedLevelIndex == 9)
            {
                Time.timeScale = 1;
                UHGlobalCanvasManager.instance.showPopup(0);
            }
            else
            {
                UHGlobalCanvasManager.instance.showPopup(4);
            }

            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Level", UHLevelManager.instance.selectedLevelIndex.ToString(), 0);
        }
        else
        {
            // On failure, popup 5 is shown and a fail event is reported.
            UHGlobalCanvasManager.instance.showPopup(5);
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "Level", UHLevelManager.instance.selectedLevelIndex.ToString(), 0);
        }
    }

    public void pause()
    {
        // Popup 6 is the one that unpause later hides.
        UHGlobalCanvasManager.instance.showPopup(6);
        timerPaused = true;
        Time.timeScale = 0;
        Debug.Log("t: " + Time.timeScale);
    }

    public void unpause()
    {
        UHGlobalCanvasManager.instance.hidePopup(6);
        UHGlobalCanvasManager.instance.hidePopupParent();
        timerPaused = false;
        Time.timeScale = 1;
    }

    public void revive()
    {
        UHGlobalCanvasManager.instance.hideAllPopups();
        timerPaused = false;
        Time.timeScale = 1;
        // Revive restores full lives and time and restarts the ticks with no delay, since
        // levelComplete cancelled them.
        remainingLives = currentLevel.totalLives;
        remainingSeconds = currentLevel.totalTime;
        InvokeRepeating("updateLevelTimer", 0, 1);

        Destroy(instantiatedPlayer);
        instantiatedPlayer = null;
        // The new car spawns at the last checkpoint rather than the level spawn, and the camera is
        // then reset and pointed at it.
        instantiatedPlayer = Instantiate(playerCars[UHInGameItemsManager.instance.selectedItem], CheckpointHandler.lastCheckpoint.position, CheckpointHandler.lastCheckpoint.rotation);
        // The artificial force is enabled only when the checkpoint asks for it.
        if (instantiatedPlayer.GetComponent<TEMP_ArtificialForce>() != null && CheckpointHandler.shouldActivateArtificialGravity)
        {
            instantiatedPlayer.GetComponent<TEMP_ArtificialForce>().enabled = true;
        }
        Camera.main.GetComponent<EVP.VehicleCameraController>().reset = true;
        Camera.main.GetComponent<EVP.VehicleCameraController>().target = instantiatedPlayer.transform;
    }
}
