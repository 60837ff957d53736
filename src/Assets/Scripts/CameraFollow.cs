/*
 * Makes the camera chase the car upward. following turns on while the car's screen position is
 * above 40% of the screen height. FixedUpdate then smooths toward the offset position, with x
 * fixed at 0.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private Transform car;

    [SerializeField]
    private Vector3 offset;

    private Vector3 velocity;

    public bool following;

    private void Update()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(car.transform.position);
        following = pos.y > Screen.height * 0.4f;
       
    }

    private void FixedUpdate()
    {
        if (!following) return;
        Vector3 auxPos = car.position + offset;
        auxPos.x = 0;

        // The camera never moves down.
        if (auxPos.y < transform.position.y) auxPos.y = transform.position.y;
        Vector3 pos = Vector3.SmoothDamp(transform.position, auxPos, ref velocity, 0.33f, Mathf.Infinity, Time.fixedDeltaTime);

        transform.position = pos;
    }

    public void Follow(bool follow)
    {
        this.following = follow;
    }
}
