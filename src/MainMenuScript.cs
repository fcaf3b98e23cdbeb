/*
 * Runs the main menu. It sets up ads, shows a bottom banner, and either asks for a rating or shows
 * an interstitial. It then handles play, more apps and a two-step exit confirmation, and Escape
 * opens the same exit dialog as the exit button.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

    public GameObject[] hideAll;
    public GameObject exitDia;
    bool isExitCalled;

    void Awake()
    {
        
        // Done in Awake so ads are ready before Start shows the banner.
        AdsTest.InitializAds();
    }
	// Use this for initialization
	void Start () {

        AdsTest._ShowAdMobBanner(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Bottom);

        isExitCalled = false;
        // The gameplay HUD sets RateUs to 1, so the rating prompt appears once after returning
        // from a level and the flag is then cleared.
        if (PlayerPrefs.GetInt("RateUs") == 1)
        {
            AdsTest.RateUs();
            PlayerPrefs.SetInt("RateUs", 0);
        }
        else if (PlayerPrefs.GetInt("RateUs") == 0)
        {
            AdsTest._ShowHeyZap();
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonExit();
        }
	}

    public void ButtonPlay()
    {
        Application.LoadLevel(1);
    }

    public void ButtonMore()
    {
        AdsTest.MoreApps();
    }

    public void ButtonYes()
    {
        Application.Quit();
    }
    public void ButtonNo()
    {
        isExitCalled = false;
        exitDia.SetActive(false);
        foreach (GameObject go in hideAll)
        {
            go.SetActive(true);
        }
    }
    public void ButtonExit()
    {
        // The guard keeps repeated Escape presses from reopening the dialog until ButtonNo clears
        // it.
        if (!isExitCalled)
        {
            isExitCalled = true;
            exitDia.SetActive(true);
            foreach (GameObject go in hideAll)
            {
                go.SetActive(false);
            }
        }
    }

   
}
