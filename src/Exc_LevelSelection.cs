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

           // The saved unlock count is clamped to totalLevels.
           if (PlayerPrefs.GetInt("unlockedLevels") <= totalLevels)
           {
               unlockedLevels = PlayerPrefs.GetInt("unlockedLevels");
           }
           else
           {
               unlockedLevels = totalLevels;
           }
           Debug.Log(unlockedLevels);
        for(int i1=0;i1<levels.Length;i1++)
        {
            // Buttons up to and including unlockedLevels are enabled, so button 0 works with
            // nothing saved, and a count of 1 opens buttons 0 and 1.
            if (i1 <= unlockedLevels)
            {
                levels[i1].GetComponent<UnityEngine.UI.Image>().sprite = newImage;
                levels[i1].GetComponent<UnityEngine.UI.Button>().enabled = true;
            }


        }
	}

	void Update ()
	{
	}

	/// <summary>
	/// a is a scene build index, not a level number.
	/// </summary>
	public void OpenLevel(int a)
	{
        loading.SetActive(true);
        Application.LoadLevel(a);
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
