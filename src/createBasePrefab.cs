/*
 * Creates a new spline object from splinePrefab when S is pressed and renames it "spline" plus a
 * running index. The index moves on at the next Return press, so the following S gets the next
 * name. The splineUp flag allows one spline between Return presses, and keyDownEnter and keyDownS
 * track held keys so a press is acted on once.
 */
using UnityEngine;
using UnityEngine.Splines;

//does all the spline related stuff like creating the spline and spline mesh(visual / fake bot)

public class createBasePrefab : MonoBehaviour
{

    public GameObject splinePrefab; 
    private bool keyDownEnter = false;
    public void StartSpline()
    {
        MeshFilter currentMesh = splinePrefab.GetComponent<MeshFilter>();
        // Instantiating the MeshFilter component clones its whole object, and that clone is then
        // found below by its "(Clone)" name.
        currentMesh.mesh = Instantiate(currentMesh).mesh;

        if(GameObject.Find("splinePrefab(Clone)")!=null)
        {
            // Renaming frees the clone name, so a later StartSpline finds only its own new clone.
            GameObject.Find("splinePrefab(Clone)").name = "spline"+splineIndex;
        }
      

    }

    bool splineUp = false;
    bool keyDownS = false;
    int splineIndex = 0;

    void Update()
    {
  
            if (Input.GetKey(KeyCode.Return))
            {
                if (!keyDownEnter)
                {

                SplineContainer currentSplineContainer = splinePrefab.GetComponent<SplineContainer>();

                   MeshFilter currentMesh = splinePrefab.GetComponent<MeshFilter>();

                    keyDownEnter = true;
                    // The index advances only if a spline was made since the last Return; for
                    // example, S, Return, S yields spline0 and then spline1.
                    if (splineUp)
                    {
                        splineIndex += 1;
                    }
                    splineUp = false;
                }
            }
            else if (!Input.GetKey(KeyCode.Return))
            {

                keyDownEnter = false;
            }

            if (Input.GetKey(KeyCode.S) && !keyDownS)
            {
                if (!splineUp)
                {
                    StartSpline();

                    splineUp = true;
                }

                keyDownS = true;
            }
            else
            {

                keyDownS = false;
            }

    }


}
