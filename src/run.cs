using UnityEngine;

public class run : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Moves forward along its own Z axis at 2 units per second.
        gameObject.transform.Translate(0, 0, 2 * Time.deltaTime);
	}
}
