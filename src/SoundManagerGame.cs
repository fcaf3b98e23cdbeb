/*
 * Keeps a static reference to an audio object and adjusts its volume by scene index each frame.
 * When persistent, the first instance survives scene loads and later copies destroy themselves.
 * Otherwise each new instance replaces the reference.
 */
using UnityEngine;

public class SoundManagerGame : MonoBehaviour
{

    public static SoundManagerGame instance;
    public bool isPersistant;


    void Awake()
    {

        if (isPersistant)
        {
            if (!instance)
            {
                instance = this;
            }
            else
            {
                DestroyObject(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            instance = this;
        }


    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Scenes below index 3 play at 0.5 and keep the object at the main camera's position.
        // Later scenes drop the volume to 0.1.
        if (Application.loadedLevel < 3)
        {
            GetComponent<AudioSource>().volume = 0.5f;
            if (GameObject.FindWithTag("MainCamera"))
            {
                transform.position = GameObject.FindWithTag("MainCamera").transform.position;
            }

        }
        else
        {
            GetComponent<AudioSource>().volume = 0.1f;
        }
    }
}
