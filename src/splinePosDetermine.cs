using UnityEngine;
using UnityEngine.Splines;

//this was developed to be used for differising the positin but is not used 
public class splinePosDetermine : MonoBehaviour
{

    public GameObject spline;
    SplineContainer splineContainer;

    private void Start()
    {

     
    }

    // Update is called once per frame
    void Update()
    {

    splineContainer   = spline.GetComponent<SplineContainer>();

    }
}
