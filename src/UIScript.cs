/*
 * Runs one gameplay level's HUD and flow. It fills the objective texts and time limit from the
 * scene index, counts the timer down, and shows the pause, success or failure dialogs. Play is
 * gated by static flags: Start clears them and mutes audio, and BtnOk sets isGameStart and
 * unmutes. Each dialog method only acts while the game is started, unpaused and not over, so only
 * one ending fires. BtnOk must run before BtnOk2 or BtnOk4, because it is where the pipe and cam
 * references are captured. A success writes unlock progress and score to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class UIScript : MonoBehaviour
{

    public GameObject objective2;
    public GameObject objective3;
    public GameObject objective4;
    public int score;
    /// <summary>
    /// Whole-second copy of gametime used for display, refreshed from it each frame.
    /// </summary>
    private int gameTime;
    /// <summary>
    /// Remaining time in seconds. ObjectiveAssign overwrites this default for scenes 3 to 12.
    /// </summary>
    public float gametime = 150;
    public Text timeText;
    public Text timeText1;
    public Text ScoreText;
    public Text mainTimeText;
    public GameObject objective;
    public Text objectiveText;
    public Text objectiveText2;
    public Text objectiveText3;
    public Text objectiveText4;
    public GameObject dia_pause;
    public GameObject dia_success;
    public GameObject dia_failed;
    public GameObject loading;
    public GameObject timebar;
    public GameObject btn_pause;
    public GameObject[] hideAll;
    /// <summary>
    /// Static so other scripts can read the game state. Start resets all four on each scene load,
    /// because statics survive scene changes.
    /// </summary>
    public static bool isGameStart;
    public static bool isGameOver;
    public static bool isGamePuased;
    public static bool isBulletHit;
    public bool checktotalscore;
    /// <summary>
    /// activeVehicles is indexed by the saved SelectedTruck value, and pedestrians is filled in
    /// Start from the pedest tag.
    /// </summary>
    public GameObject[] activeVehicles, pedestrians;
    public GameObject actioncam, parking, carcont, playerCar, pipe, cam, siren1, siren2;

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Hides the banner for gameplay and sets RateUs so the main menu asks for a rating the
        // next time it opens.
        AdsTest._HideAdMobBanner(true);
        PlayerPrefs.SetInt("RateUs", 1);
        pedestrians = GameObject.FindGameObjectsWithTag("pedest");
        isBulletHit = false;
        ObjectiveAssign(Application.loadedLevel);
        isGamePuased = false;
        isGameOver = false;
        isGameStart = false;
        // Audio stays muted and the timer frozen until the objective dialog is dismissed with
        // BtnOk.
        AudioListener.volume = 0;
        // Resets the time scale, which a dialog in the previous scene may have left at 0.
        Time.timeScale = 1;
        checktotalscore = false;

    }

    /// <summary>
    /// Picks the time limit and four objective lines by scene build index. Scenes 3 to 12 set all
    /// of them, and 13 and 14 only blank the first line. Any other index leaves the inspector
    /// values, including the 150-second default.
    /// </summary>
    void ObjectiveAssign(int levelNum)
    {

        switch (levelNum)
        {

            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:

                gametime = 150;
                objectiveText.text = "The house is on fire drive the fire truck fastly";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                // Empty strings clear the unused objective slots for this single-stage level.
                objectiveText3.text = string.Empty;
                objectiveText4.text = string.Empty;
                break;
            
            case 4:
                gametime = 200;
                objectiveText.text = "The building is on fire drive the fire truck fastly";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "Drive the Ambulance to the Hospital";
                objectiveText4.text = "Drive the Ambulance to the Hospital";
                break;

            case 5:
                gametime = 200;
                objectiveText.text = "The factory is on fire drive the fire truck fastly";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "Drive the Ambulance to the Hospital";
                objectiveText4.text = "Drive the Ambulance to the Hospital";
                break;

            case 6:
                gametime = 200;
                objectiveText.text = "A car is burning after the accident drive the fire truck fastly ";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "Some robbers have burnt the bus after the robbey go and extinguish fire";
                objectiveText4.text = "Swipe on screen to move water pipe and extinguish fire";
                break;
            case 7:
                gametime = 130;
                objectiveText.text = "Hospital is on fire drive the fire truck fastly";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "Take other patients";
                objectiveText4.text = "Drive the Ambulance to the Hospital";
                break;
            case 8:
                gametime = 150;
                objectiveText.text = "Cars are burning after the accident drive the fire truck fastly";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "The house is on fire drive the fire truck fastly";
                objectiveText4.text = "Swipe on screen to move water pipe and extinguish fire";
                break;
            case 9:
                gametime = 200;
                objectiveText.text = "A van is burning in blast drive the fire truck fastly";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "The factory is on fire drive the fire truck fastly";
                objectiveText4.text = "Swipe on screen to move water pipe and extinguish fire";
                break;

            case 10:
                gametime = 200;
                objectiveText.text = "There is a blast go and extinguish fire";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "Hospital is on fire drive the fire truck fastly";
                objectiveText4.text = "Swipe on screen to move water pipe and extinguish fire";
                break;
            case 11:
                gametime = 350;
                objectiveText.text = "Building is on fire drive the fire truck fastly";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "Petrol factory is burning go and extinguish the fire";
                objectiveText4.text = "Swipe on screen to move water pipe and extinguish fire";
                break;
                
            case 12:
                gametime = 250;
                objectiveText.text = "There is a blast go and extinguish fire";
                objectiveText2.text = "Swipe on screen to move water pipe and extinguish fire";
                objectiveText3.text = "The house is on fire drive the fire truck fastly";
                objectiveText4.text = "Swipe on screen to move water pipe and extinguish fire";
                break;
            case 13:
              
                objectiveText.text = string.Empty;
                break;
            case 14:
               
                objectiveText.text = string.Empty;
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                break;
            case 18:
                break;
            case 19:
                break;
            case 20:
                break;
            case 21:
                break;
            case 22:
                break;

            default:
                break;

        }

    }

    // Update is called once per frame
    void Update()
    {

        // The texts are written before gameTime is refreshed, so they show the value truncated on
        // the previous frame.
        ScoreText.text = score.ToString();
        mainTimeText.text = gameTime.ToString();
        timeText.text = gameTime.ToString();
        timeText1.text = gameTime.ToString();
        gameTime = (int)gametime;
        // The timer runs only between BtnOk and an ending or a pause.
        if (!isGamePuased && !isGameOver && isGameStart)
        {
            // With a 150-second limit, the countdown drops below zero after about 150 seconds. The
            // next frame calls Dia_Failed, which sets isGameOver so the failure runs once.
            if (gametime >= 0)
            {
                gametime -= Time.deltaTime;
            }
            else
            {
                Dia_Failed();
            }
        }
    }

    void AdCall()
    {
        AdsTest._ShowAdmobIntertitial();
    }

    public void Dia_Success()
    {
        if (!isGamePuased && !isGameOver && isGameStart)
        {
            // The scene index minus 2 becomes the unlock count: finishing scene 3 stores 1, which
            // enables level buttons 0 and 1 on the selection screen. The stored value is only ever
            // raised.
            if (PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel - 2)
            {
                PlayerPrefs.SetInt("unlockedLevels", Application.loadedLevel - 2);
            }
            AdCall();
            Time.timeScale = 0;
            dia_success.SetActive(true);
            isGameOver = true;
            // Each win adds a flat 200 to totalScore, the balance the vehicle screen spends on
            // unlocks. For example, 300 saved becomes 500.
            score = 200;
            DeactiveActiveAll(false);
            PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + score);
            AudioListener.volume = 0;
        }
    }


    public void Dia_Failed()
    {
        // Same guard as the success path, so a win and a timeout in one session cannot both show.
        if (!isGamePuased && !isGameOver && isGameStart)
        {
            AdCall();
            Time.timeScale = 0;
            AudioListener.volume = 0;
            isGameOver = true;
            dia_failed.SetActive(true);
            DeactiveActiveAll(false);
        }
    }

    public void Dia_Paused()
    {
        if (!isGamePuased && !isGameOver && isGameStart)
        {
            AudioListener.volume = 0;
            isGamePuased = true;
            Time.timeScale = 0;
            dia_pause.SetActive(true);
            DeactiveActiveAll(false);
        }
    }

    /// <summary>
    /// Restores time and audio before loading, because both are static and carry over into the next
    /// scene.
    /// </summary>
    public void Btn_MainMenu()
    {
        AdsTest._HideAdMobBanner(false);
        Time.timeScale = 1;
        AudioListener.volume = 1;
        loading.SetActive(true);
        Application.LoadLevel(1);
    }

    public void Btn_Paused()
    {
        // The interstitial call runs even when the pause guard rejected the request.
        Dia_Paused();
        AdsTest._ShowChartboostIntertitial();
    }

    public void Btn_Restart()
    {
        Time.timeScale = 1;
        loading.SetActive(true);
        AudioListener.volume = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Has no guard: it clears the pause flag and restores time, audio and the HUD objects
    /// unconditionally.
    /// </summary>
    public void Btn_Resume()
    {
        isGamePuased = false;
        Time.timeScale = 1;
        AudioListener.volume = 1;
        dia_pause.SetActive(false);
        DeactiveActiveAll(true);

    }
    public void Btn_Next()
    {
        loading.SetActive(true);
        AudioListener.volume = 1;
        Time.timeScale = 1;
        // Scenes up to 7 advance by one index, and scene 8 and beyond return to scene 1.
        if (Application.loadedLevel < 8)
        {
            Application.LoadLevel(Application.loadedLevel + 1);

        }
        else
        {
            Application.LoadLevel(1);
        }

    }

    /// <summary>
    /// Shows or hides every object in hideAll. The dialogs pass false so HUD controls do not sit
    /// over them.
    /// </summary>
    public void DeactiveActiveAll(bool active)
    {
        foreach (GameObject go in hideAll)
        {
            go.SetActive(active);
        }
    }

    /// <summary>
    /// Dismisses the first objective dialog and starts play. Pedestrians are hidden, the sirens
    /// shown, the action camera swapped for the parking object, and the saved truck enabled.
    /// </summary>
    public void BtnOk()
    {
	foreach (GameObject go in pedestrians)
        {
            go.SetActive(false);
        }
        AudioListener.volume = 1;
        objective.SetActive(false);
        siren1.SetActive(true);
		siren2.SetActive(true);
        isGameStart = true;
        DeactiveActiveAll(true);
        Time.timeScale = 1;
        actioncam.SetActive(false);
        parking.SetActive(true);
        AudioListener.volume = 1;
        if (activeVehicles.Length != 0)
        {
            // Only the entry whose index equals SelectedTruck is activated, and the others keep
            // their scene state.
            for (int i = 0; i <= activeVehicles.Length; i++)
            {
                if (i == PlayerPrefs.GetInt("SelectedTruck"))
                {
                    activeVehicles[i].SetActive(true);
                }
            }
        }
        // These tag lookups find only active objects, so pipe and cam must be active here. They
        // are stored and then hidden so that BtnOk2 and BtnOk4 can reactivate them later.
        pipe = GameObject.FindGameObjectWithTag("pipe");
        cam = GameObject.FindGameObjectWithTag("cam");
        pipe.SetActive(false);
        cam.SetActive(false);
    }

    public void BtnOk3()
    {
        AudioListener.volume = 1;
        objective3.SetActive(false);
        DeactiveActiveAll(true);
        Time.timeScale = 1;
        // Takes the Player rigidbody off kinematic so physics moves it again after the third
        // objective dialog.
        GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>().isKinematic = false;



    }

    /// <summary>
    /// Second stage: shows the pipe and its camera and turns off the vehicle control object. It
    /// relies on BtnOk having filled pipe and cam.
    /// </summary>
    public void BtnOk2()
    {
        pipe.SetActive(true);
        cam.SetActive(true);
        AudioListener.volume = 1;
        objective2.SetActive(false);
        DeactiveActiveAll(true);
        carcont.SetActive(false);
        Time.timeScale = 1;

    }

    /// <summary>
    /// Same as BtnOk2, for the fourth objective dialog.
    /// </summary>
    public void BtnOk4()
    {
        pipe.SetActive(true);
        cam.SetActive(true);
        AudioListener.volume = 1;
        objective4.SetActive(false);
        DeactiveActiveAll(true);
        carcont.SetActive(false);
        Time.timeScale = 1;
    }

    public void BtnLevels()
    {
        AudioListener.volume = 1;
        loading.SetActive(true);
        Application.LoadLevel(2);
    }



}
