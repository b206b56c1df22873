/*
 * Builds a spline knot by knot from mouse input. Awake starts the new spline at the previous
 * spline's "endpointN" marker, or at a new marker under the mouse for the first spline, and adds a
 * knot that follows KnotTarget. While editing, a left click places a marker and adds a knot, a
 * right click toggles smooth or linear tangents, and Return places the named end marker and stops
 * editing. Afterwards, every frame moves each knot to its marker, so dragging markers reshapes the
 * spline.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Splines;


//only really needed to create the spline and develop it so it does not have to be coded in th sub class like  

public class editSpline : MonoBehaviour
{
    public SplineContainer MySpline;

    public GameObject KnotTarget;

    public GameObject edgePrefab;

    private bool switchMode = true;

    private bool update = true;


    private Vector3 worldpos;

    /// <summary>
    /// Index of the knot that follows KnotTarget; markers 0 to arrIndex-1 pin the knots before it.
    /// </summary>
    private int arrIndex = 1;

    private GameObject prevKnot;

    private List<GameObject> edgePointArr = new List<GameObject>();

    public GameObject followerPrefab;

    private int index = 0;

    void Awake()
    {
    
        BezierKnot currKnot = MySpline.Spline.ToArray()[0];

        // Counts existing end markers: with endpoint0 and endpoint1 present, index becomes 2, so
        // this spline starts at endpoint1 and will end at endpoint2.
        while (GameObject.Find("endpoint" + index) != null)
        {
            index += 1;
        }
        switchMode = true;

        update = true;

        MySpline.Spline.Add(new BezierKnot());


        // The field is replaced by its own clone, so each spline moves a separate target.
        KnotTarget = Instantiate(KnotTarget);

        GameObject currEdge;
        if (index == 0)
        {
            currEdge = Instantiate(edgePrefab);

                worldpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                worldpos.z = 0f;
                currEdge.transform.position = worldpos;

                // Knots live in the container's local space, so world positions and rotations are
                // converted by its inverse transform.
                currKnot.Position
              = MySpline.transform.
              InverseTransformPoint
             (currEdge.transform.position);


            currKnot.Rotation = Quaternion.Inverse(MySpline.transform.rotation) *
           currEdge.transform.rotation;

        }
        else
        {
            currEdge = GameObject.Find("endpoint" + (index-1));
        }

        edgePointArr.Add(currEdge);


        MySpline.Spline.SetKnot(0,
       currKnot, BezierTangent.Out);


    }

    // Update is called once per frame
    void Update()
    {

        if (update)
        {
            //### loop through arr and set up the spline points ###
          
            BezierKnot currKnot = MySpline.Spline.ToArray()[arrIndex];

            currKnot.Position
          = MySpline.transform.
          InverseTransformPoint
         (KnotTarget.transform.position);

            currKnot.Rotation = Quaternion.Inverse(MySpline.transform.rotation) *
           KnotTarget.transform.rotation;

            MySpline.Spline.SetKnot(arrIndex,
           currKnot, BezierTangent.Out);

            if (switchMode)
            {
                MySpline.Spline.SetTangentMode(TangentMode.AutoSmooth);
            }
            else
            {
                MySpline.Spline.SetTangentMode(TangentMode.Linear);
            }



            if (Input.GetMouseButtonDown(0))
            {
                arrIndex += 1;
                MySpline.Spline.Add(new BezierKnot());
                GameObject edgePoint = Instantiate(edgePrefab);
                Vector3 worldpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                worldpos.z = 0f;
                edgePoint.transform.position = worldpos;

                edgePointArr.Add(edgePoint);
            }

            if (Input.GetMouseButtonDown(1))
            {
                switchMode = !switchMode;
            }

            if (Input.GetKeyDown(KeyCode.Return))
            {
                update = false;
                GameObject edgePoint = Instantiate(edgePrefab);
                edgePoint.name = "endpoint" + index;
                Vector3 worldpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                worldpos.z = 0f;
                edgePoint.transform.position = worldpos;
                edgePointArr.Add(edgePoint);
            }
        }

        // Marker i drives knot i; each click adds a marker together with a knot, and the Return
        // marker takes over the last knot from KnotTarget.
        for (int i = 0; i < edgePointArr.ToArray().Length; i++)
        {

            BezierKnot currKnot = MySpline.Spline.ToArray()[i];

            currKnot.Position
          = MySpline.transform.
          InverseTransformPoint
         (edgePointArr[i].transform.position);



            MySpline.Spline.SetKnot(i,
         currKnot, BezierTangent.Out);


        }


    }
}
