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

        // Turns the object about z by the position z in radians: the quaternion's z and w are the
        // sine and cosine of half that angle.
        currRotation.z = (float)System.Math.Sin(gameObject.transform.position.z / 2);
        currRotation.w = (float)System.Math.Cos(gameObject.transform.position.z / 2);

        gameObject.transform.rotation = currRotation;
    }
}
