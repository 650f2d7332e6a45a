/*
 * Moves the shop camera to its target's x and y after each Update, keeping z at -10.
 */
using UnityEngine;

public class CameraFollowShop : MonoBehaviour
{
    public Transform target;


    // Update is called once per frame
    void LateUpdate()
    {
        if (target != null)
        {
            Vector3 newPosition = new Vector3(target.position.x, target.position.y, -10);
            transform.position = newPosition;
        }
    }
}
