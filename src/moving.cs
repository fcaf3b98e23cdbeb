/*
 * Walks a character toward the object tagged Player once that object's Parking component reports
 * chk. It turns slowly to face the player and removes itself when within 4 units.
 */
using UnityEngine;

public class moving : MonoBehaviour
{
    Transform target;
    CharacterController cc;
    public float gravity = 40.0f;
    Vector3 offset;
    // Use this for initialization
    void Start()
    {
        cc = gameObject.GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        target = GameObject.FindGameObjectWithTag("Player")?.transform;
        if (target != null)
        {
            offset = target.transform.position - transform.position;
        }
       
        if(GameObject.FindGameObjectWithTag("Player")?.GetComponent<Parking>().chk == true)
        {
            {
                
                // The fixed 1.5-unit length gives a constant speed of 1.5 units per second,
                // whatever the distance.
                offset = offset.normalized * 1.5f;
                gameObject.GetComponent<Animator>().SetBool("walk", true);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3(offset.x, 0, offset.z)), 0.01f);
                // Gravity is not accumulated, because offset is rebuilt each frame. At 60 fps,
                // about 0.67 is subtracted each frame.
                offset.y -= gravity * Time.deltaTime;
                cc.Move(offset * Time.deltaTime);
                
                if (Vector3.Distance(target.transform.position, gameObject.transform.position) < 4.0f)
                {
                    Destroy(gameObject);
                }
               
                
            }
        }
    }


}
