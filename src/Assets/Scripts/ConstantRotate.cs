using UnityEngine;

public class ConstantRotate : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Rotates 0.5 degrees per frame around z, so the speed depends on frame rate.
        this.transform.Rotate(Vector3.forward * 0.5f);
    }
}
