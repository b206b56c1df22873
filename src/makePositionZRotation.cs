using UnityEngine;

public class makePositionZRotation : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 currVector = gameObject.transform.position;

        // Stores the z rotation as radians in position z, wrapped into (-PI, PI]; for example 270
        // degrees becomes -PI/2.
        currVector.z = (float)((gameObject.transform.rotation.eulerAngles.z/180d) * System.Math.PI);

        if(currVector.z > System.Math.PI)
        {
            currVector.z =(float) (currVector.z - 2*System.Math.PI);
        }

        gameObject.transform.position = currVector;
    }
}
