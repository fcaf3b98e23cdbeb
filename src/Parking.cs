using UnityEngine;

/// <summary>
/// On the Player. Entering the trigger tagged parking sets chk, and the one tagged parking1 sets
/// chk1, which moving and moving1 read to send their patient walking to the Player.
/// </summary>
public class Parking : MonoBehaviour
{
    public bool chk, chk1;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "parking")
        {
            chk = true;
        }
        if (other.tag == "parking1")
        {
            chk1 = true;
        }
    }
}
