using UnityEngine;

public class followplayer : MonoBehaviour {

	public Transform target;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the Player's position and rotation every frame, and does nothing while no Player
		// exists.
		if (GameObject.FindGameObjectWithTag ("Player")) {
			target = GameObject.FindGameObjectWithTag ("Player").transform;
			gameObject.transform.rotation = target.transform.rotation;
			gameObject.transform.position = target.transform.position;
		}
			
	}
}
