/*
 * Runs a vehicle picker that shows one model from GOList at a time. Arrow keys or buttons step
 * through the models with wraparound, and each step saves the index as SelectedTruck for the
 * gameplay scene. While no lock dialog is open, UiManager refreshes the stat sliders and price
 * every frame. Locked vehicles can be bought with the saved totalScore, which sets a VehicleN flag
 * that setLocks reads to show the lock overlay and block Play. Opening the locked dialog sets
 * isBusLocked, which freezes navigation until ButtonOK clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class VehicleSelection : MonoBehaviour
{

    public GameObject[] GOList;
    private Int32 _currentID;
    public GameObject handle, topspeed, accelration;
    Slider hand, top, accel;
    public Transform GOLocationSpot;
    public Text totalCash;
    public Text handling, suspension, topSpeed,price;
    int totalEarning;
    public GameObject lockedInfo;
    public GameObject[] lockedBuses;
    public int bus1Price, bus2Price, bus3Price, bus4Price;
    public GameObject car1spec, car2spec, car3spec, diaBusLocked;
    /// <summary>
    /// True while the locked dialog is open. It blocks Update input and both navigation methods.
    /// </summary>
    public bool isBusLocked;
    bool isPlayTrue;
    /// <summary>
    /// Set by setLocks for the current vehicle. Play refuses to load while it is true.
    /// </summary>
    bool isVehicleLocked;

    public void BackButton()
    {
        Application.LoadLevel(Application.loadedLevel - 1);
    }
    void Start()
    {
        hand = handle.GetComponent<Slider>();
        accel = accelration.GetComponent<Slider>();
        top = topspeed.GetComponent<Slider>();



        // VehSelectionAds flips between 0 and 1 on each visit, so AdMob and Unity Ads
        // interstitials alternate.
        if (PlayerPrefs.GetInt("VehSelectionAds") == 0)
        {
            AdsTest._ShowAdmobIntertitial();
            PlayerPrefs.SetInt("VehSelectionAds", 1);
        }
        else
        {
            if (!Advertisement.isInitialized)
            {
                // initialize Unity Ads. 
                Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
            }
            // Wait for the Ad to be ready before displaying 
            StartCoroutine(ShowUnityAdWhenReady());
            PlayerPrefs.SetInt("VehSelectionAds", 0);
        }

        isVehicleLocked = false;
        totalEarning = PlayerPrefs.GetInt("totalScore");
        // Each visit starts on the first, free vehicle, so the saved choice is reset to 0.
        PlayerPrefs.SetInt("SelectedTruck", 0);

        
        _currentID = 0;
        if (GOLocationSpot == null)
        {
            GOLocationSpot = transform;
        }

        // All models are hidden first so that ShowID(0) leaves only the first one visible.
        foreach (GameObject go in GOList)
        {

            go.SetActive(false);
        }
        ShowID(0);
    }

    IEnumerator ShowUnityAdWhenReady()
    {
        // Polls once per frame until an ad is ready, then shows it. If none becomes ready, the
        // coroutine keeps waiting until this object is destroyed.
        while (!Advertisement.IsReady())
            yield return null;

        Advertisement.Show();
    }

    public void Play()
    {
        if (!isVehicleLocked)
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else
        {
           
            diaBusLocked.SetActive(true);
                isBusLocked = true;
           
        }
    }

    public void UnlockButton()
    {
        
        unlockFunction();
    }

    /// <summary>
    /// Sets the three stat sliders and the price text for indices 0 to 2. Any other index leaves
    /// whatever the previous index set.
    /// </summary>
    public void UiManager(int n)
    {
        switch (n)
        {
            case 0:

                top.value = 30;
                hand.value = 30;
                accel.value = 40;
                price.text = "Free";

                break;

            case 1:

                top.value = 40;
                hand.value = 60;
                accel.value = 70;
                price.text = bus2Price.ToString();
                break;

            case 2:

                top.value = 70;
                hand.value = 80;
                accel.value = 50;
                price.text = bus3Price.ToString();
                break;

            

            default:
                break;

        }
    }


    public void Show_Next()
    {
        ShowNext();
    }

    public void Show_Previous()
    {
        ShowPrevious();

    }
    
    void Update()
    {
        // UiManager is called every frame rather than on a selection change, so the sliders always
        // match _currentID.
        if (!isBusLocked)
        {
            UiManager(_currentID);
            totalCash.text = totalEarning.ToString();
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                ShowNext();
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                ShowPrevious();
            }
        }
    }

    private void ShowNext()
    {
        if (!isBusLocked)
        {
            ShowID(_currentID + 1);
            setLocks();
            PlayerPrefs.SetInt("SelectedTruck", _currentID);
        }
    }
    private void ShowPrevious()
    {
        if (!isBusLocked)
        {
            // This setLocks acts on the old index. The call after ShowID decides the lock state
            // for the new vehicle.
            setLocks();
            ShowID(_currentID - 1);
            setLocks();
            PlayerPrefs.SetInt("SelectedTruck", _currentID);
        }
    }
    /// <summary>
    /// Wraps one step past either end: with three models, 3 becomes 0 and -1 becomes 2.
    /// </summary>
    void ShowID(Int32 ID)
    {
        if (ID == GOList.Length)
        {
            ID = 0;
        }
        else if (ID <= -1)
        {
            ID = GOList.Length - 1;
        }
        // Hides the old model before the index changes, so one model stays active.
        GOList[_currentID].SetActive(false);
        _currentID = ID;
        GOList[_currentID].SetActive(true);
        Debug.Log(_currentID);
    }

    /// <summary>
    /// Buys the current vehicle only when the balance is strictly greater than its price. With
    /// bus2Price 500, a score of 500 fails and opens the locked dialog, while 501 leaves 1. Index 0
    /// matches no branch and does nothing.
    /// </summary>
    void unlockFunction()
    {
        if (_currentID == 1 && PlayerPrefs.GetInt("totalScore") > bus2Price)
        {
            Debug.Log("Unlocked");
            // Deducts from the stored score and mirrors it into totalEarning, which Update shows
            // as cash.
            PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") - bus2Price);
            totalEarning = PlayerPrefs.GetInt("totalScore");
            PlayerPrefs.SetInt("Vehicle2", 1);
            // All vehicles share the one overlay in lockedBuses[0].
            lockedBuses[0].SetActive(false);
            isBusLocked = false;
            isVehicleLocked = false;
        }
        else if (_currentID == 1)
        {
            Debug.Log("locked");
            diaBusLocked.SetActive(true);
            isBusLocked = true;
        }
        if (_currentID == 2 && PlayerPrefs.GetInt("totalScore") > bus3Price)
        {
            Debug.Log("Unlocked2");
            PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") - bus3Price);
            totalEarning = PlayerPrefs.GetInt("totalScore");
            PlayerPrefs.SetInt("Vehicle3", 1);
            lockedBuses[0].SetActive(false);
            isBusLocked = false;
            isVehicleLocked = false;
        }
        else if (_currentID == 2)
        {
            Debug.Log("locked1");
            diaBusLocked.SetActive(true);
            isBusLocked = true;
        }
        if (_currentID == 3 && PlayerPrefs.GetInt("totalScore") > bus4Price)
        {
            Debug.Log("Unlocked2");
            PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") - bus4Price);
            totalEarning = PlayerPrefs.GetInt("totalScore");
            PlayerPrefs.SetInt("Vehicle4", 1);
            lockedBuses[0].SetActive(false);
            isBusLocked = false;
            isVehicleLocked = false;
        }
        else if (_currentID == 3)
        {
            Debug.Log("locked1");
            diaBusLocked.SetActive(true);
            isBusLocked = true;
        }

    }
    /// <summary>
    /// Closes the locked dialog and re-enables navigation and the per-frame UI refresh.
    /// </summary>
    public void ButtonOK()
    {
        diaBusLocked.SetActive(false);
        isBusLocked = false;
    }


    /// <summary>
    /// Sets the lock overlay and isVehicleLocked from the saved VehicleN flag, which reads 0 until
    /// that vehicle is bought. Index 0 is always unlocked, and indices above 3 are left unchanged.
    /// </summary>
    void setLocks()
    {
        Debug.Log("currnt id = " + _currentID);
        if (_currentID == 0)
        {
            lockedBuses[0].SetActive(false);
            isVehicleLocked = false;
        }
        if (_currentID ==1 && PlayerPrefs.GetInt("Vehicle2") == 0)
        {
            lockedBuses[0].SetActive(true);
            isVehicleLocked = true;

        }
        else if(_currentID == 1 && PlayerPrefs.GetInt("Vehicle2") == 1)
        {
            lockedBuses[0].SetActive(false);
            isVehicleLocked = false;
        }

        if (_currentID == 2 && PlayerPrefs.GetInt("Vehicle3") == 0)
        {
            lockedBuses[0].SetActive(true);
            isVehicleLocked = true;
        }
        else if (_currentID == 2 && PlayerPrefs.GetInt("Vehicle3") == 1)
        {
            lockedBuses[0].SetActive(false);
            isVehicleLocked = false;
        }
        if (_currentID == 3 && PlayerPrefs.GetInt("Vehicle4") == 0)
        {
            lockedBuses[0].SetActive(true);
            isVehicleLocked = true;
        }
        else if (_currentID == 3 && PlayerPrefs.GetInt("Vehicle4") == 1)
        {
            lockedBuses[0].SetActive(false);
            isVehicleLocked = false;
        }

    }
}
