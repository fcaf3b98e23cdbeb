/*
 * Same follow-and-vanish behaviour as the chk-driven walker, but triggered by the Parking
 * component's chk1 flag and removed within 4.5 units.
 */
using UnityEngine;

public class moving1 : MonoBehaviour
{
    Transform target;
    CharacterController cc;
    public float gravity = 40.0f;
    Vector3 offset;

    void Start()
    {
        cc = gameObject.GetComponent<CharacterController>();
    }

    void Update()
    {
        target = GameObject.FindGameObjectWithTag("Player")?.transform;
        // Offset keeps its last value if no Player exists this frame.
        if (target != null)
        {
            offset = target.transform.position - transform.position;
        }

        if (GameObject.FindGameObjectWithTag("Player")?.GetComponent<Parking>().chk1 == true)
        {
            {
      
                offset = offset.normalized * 1.5f;
                gameObject.GetComponent<Animator>().SetBool("walk", true);
                // A lerp factor of 0.01 turns the character only a small fraction toward the
                // player each frame, so its facing lags behind its movement.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new Vector3(offset.x, 0, offset.z)), 0.01f);
                offset.y -= gravity * Time.deltaTime;
                cc.Move(offset * Time.deltaTime);
         
                if (Vector3.Distance(target.transform.position, gameObject.transform.position) < 4.5)
                {
                    Destroy(gameObject);
                }
               
            }
        }
    }

}
