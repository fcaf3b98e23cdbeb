/*
 * Lights up the level buttons the player has unlocked, then opens scenes on request, swaps between
 * two level pages, and shows a loading object before each scene load. The unlocked count comes
 * from the saved "unlockedLevels" value, capped at totalLevels.
 */
using UnityEngine;


public class Exc_LevelSelection : MonoBehaviour {

    public GameObject Levelpage1, Levelpage2;
	public int totalLevels;
    int unlockedLevels;
	public GameObject loading;
    public Sprite newImage;
    public UnityEngine.UI.Button[] levels;
	// Use this for initialization
	void Start ()
	{
		    PlayerPrefs.SetInt("Level", 1);

           // A missing key reads as 0, so only the first button is enabled, and a stored value
           // above totalLevels is capped.
           if (PlayerPrefs.GetInt("unlockedLevels") <= totalLevels)
           {
               unlockedLevels = PlayerPrefs.GetInt("unlockedLevels");
           }
           else
           {
               unlockedLevels = totalLevels;
           }
           Debug.Log(unlockedLevels);
        for(int i=0;i<levels.Length;i++)
        {
            // The test is inclusive: unlockedLevels 1 enables buttons 0 and 1. Buttons beyond that
            // keep their inspector state.
            if (i <= unlockedLevels)
            {
                levels[i].GetComponent<UnityEngine.UI.Image>().sprite = newImage;
                levels[i].GetComponent<UnityEngine.UI.Button>().enabled = true;
            }


        }
	}

	void Update ()
	{
	}

	/// <summary>
	/// buildIndex is a scene build index, not a level number.
	/// </summary>
	public void OpenLevel(int buildIndex)
	{
        loading.SetActive(true);
        Application.LoadLevel(buildIndex);
    }
    public void ButtonBack()
    {
        loading.SetActive(true);
        Application.LoadLevel(Application.loadedLevel - 1);
    }
    public void RightButton()
    {
        Levelpage2.SetActive(true);
        Levelpage1.SetActive(false);
    }
    public void LeftButton()
    {
        Levelpage1.SetActive(true);
        Levelpage2.SetActive(false);
    }
}
