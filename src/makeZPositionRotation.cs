using UnityEngine;

public class makeZPositionRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Quaternion currRotation = gameObject.transform.rotation;

        // Writes straight into the quaternion's raw z component, not an Euler angle, so the angle
        // that results is not the z value in radians.
        currRotation.z = (float)(gameObject.transform.position.z / System.Math.PI*1.2);

        gameObject.transform.rotation = currRotation;
    }
}
