/*
 * Plays the splines named spline0, spline1 and onward in order on a follower object through its
 * SplineAnimate, reading each duration from that spline's Text. It also tracks the follower's
 * heading from its motion. Ctrl+W starts a faster recording pass from spline0 that logs an ACTION
 * line per spline and a row per knot passed. When no next spline exists, buildFile turns the log
 * into Java trajectory code inside the text asset's template and writes it to the desktop.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;
using System.IO;
using System.Globalization;


//this is the most important script. It is the main cotroller for moving the followerMesh through the splines if it finds one with child name of "splineN", where N is an integer

public class followerController : MonoBehaviour
{
    List<GameObject> followerList = new List<GameObject>();

    public GameObject followerPrefab;

    private int index;

    SplineAnimate animator;

    GameObject follower;

    private bool saveData = true;
    bool beginSave = false;

    string dataString = string.Empty;

    float timeCounter = 0;
    string outputFolder = "output";

    float firstx;
    float firsty;
    bool getFirstPos = true;

    bool oneRestart = false;

    public float speedUpForSave = 3;

    public TextAsset textFile;

    string text;

    public float lastX = 0.01f;
    public float lastY = 0.01f;

    //gets the tangent of the being in use robot. This was quite a diffucult calculation to find. 
    public double tangent = 0;

    public static bool isColliding = false;

    public BezierKnot[] knots;

    public int currentKnot = 0;

    public float maxCloseness = 0.5f;


    /// <summary>
    /// A knot's local position maps to follower coordinates as (local - offset) / mult on each axis
    /// for the closeness test.
    /// </summary>
    private float knotOffsetX = 0.1190476f;
    private float knotOffsetY = 2.041022f;

    private float knotMultX = 2.380953f;

    private float knotMultY = 1.189267f;
    void Start()
    {

        follower = Instantiate(followerPrefab);

        animator = follower.GetComponent<SplineAnimate>();

        animator.Pause();

        text = textFile.text;

    }
    // Update is called once per frame
    void Update()
    {

        // 0.01 marks "no previous frame", so the heading is skipped until a position has been
        // recorded; it is also kept while the follower stands still.
        if(lastX !=0.01f && lastY!= 0.01f && (follower.transform.position.x != lastX || follower.transform.position.y != lastY))
        {
              // The atan of dy/dx lies only in (-π/2, π/2); the two checks below move leftward
              // motion into the other half-plane.
              tangent = System.Math.Atan((follower.transform.position.y - lastY) / (follower.transform.position.x - lastX));

        


            if (follower.transform.position.y - lastY >= 0 && follower.transform.position.x - lastX < 0)
            {
                tangent += System.Math.PI;
            }


            if (follower.transform.position.y - lastY < 0 && follower.transform.position.x - lastX < 0)
            {
                tangent -= System.Math.PI;
            }

            // Turns this into a heading measured counterclockwise from +y, ending in [-π, π):
            // moving right gives -π/2, left π/2, up 0 (dx of 0 makes an infinite ratio, atan π/2),
            // down -π.
            tangent -= System.Math.PI / 2;


            if (tangent < -System.Math.PI)
            {
                tangent += System.Math.PI * 2;
            }
        }
        // Set by Ctrl+W: rewinding without playing makes the animator read as stopped below, so
        // with index 0 spline0 loads for the recording pass.
        if (oneRestart)
        {
            animator.Restart(false);
            oneRestart = false;
        }


        string currName = "spline" + index;
        // A stopped animator means the current spline finished or none started, so the next name
        // is looked up; a missing one ends the sequence and wraps to spline0.
        if (!animator.IsPlaying)
        {
          
            if (GameObject.Find(currName) == null)
            {
                index = 0;
           
              if (beginSave)
                {
                    beginSave = false;
                    saveData = true;
                    getFirstPos = true;

                    //have a thing to rewrite the data into the uploadData
                    string replacedData = buildFile(dataString, text);

                    // Reached only at the end of a recording pass; each pass overwrites
                    // UploadAutoData.java on the desktop.
                    var desktop = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    File.WriteAllText ( (desktop + "/" + "UploadAutoData" + ".java"),replacedData);

          
                }

            }

            else if (GameObject.Find(currName) != null )
            {
                SplineContainer mySplineContainer =
            GameObject.Find(currName).
            GetComponent<SplineContainer>();

                knots = mySplineContainer.Spline.ToArray();
                currentKnot = 0;

                animator.Container = mySplineContainer;
                animator.Restart(true);

             
                // The Text must hold a colon and a number: "time:4" plays in 4 seconds, or about
                // 1.33 while recording with speedUpForSave 3.
                animator.Duration = float.Parse(GameObject.Find(currName).GetComponent<Text>().text.Split(":")[1]);

                if (beginSave)
                {

                    animator.Duration = animator.Duration / speedUpForSave;
                }

                index += 1;


              if (beginSave)
                {
                    dataString += ("ACTION\n");
           
                }
            }


        }
     
    


        if (beginSave && knots != null && currentKnot < knots.Length)
        {

            Debug.Log(System.Math.Abs((knots[currentKnot].Position.x-knotOffsetX)/ knotMultX-follower.transform.position.x) + System.Math.Abs((knots[currentKnot].Position.y - knotOffsetY) / knotMultY - follower.transform.position.y));
            // Only the current knot is tested, so knots are logged in order once the summed x and
            // y distance to the follower falls under maxCloseness. Rows are relative to the first
            // knot reached, so that row is 0,0.
            if (System.Math.Abs((knots[currentKnot].Position.x - knotOffsetX)/ knotMultX - follower.transform.position.x) + System.Math.Abs((knots[currentKnot].Position.y - knotOffsetY) / knotMultY - follower.transform.position.y) < maxCloseness) {

                if (getFirstPos)
                {
                    getFirstPos = false;
                    firstx = follower.transform.position.x;
                    firsty = follower.transform.position.y;
                }



                timeCounter = 0;
                // Each row is x,y,knot z,heading in invariant culture, so buildFile can parse it
                // back.
                dataString += (follower.transform.position.x - firstx).ToString(CultureInfo.InvariantCulture) + "," + (follower.transform.position.y-firsty).ToString(CultureInfo.InvariantCulture) + "," + knots[currentKnot].Position.z.ToString(CultureInfo.InvariantCulture) + "," +tangent.ToString(CultureInfo.InvariantCulture)+"\n";
                currentKnot += 1;

            }
                
        }

        //save first
        if (Input.GetKey(KeyCode.W)&& Input.GetKey(KeyCode.LeftControl) && saveData)
        {
            index = 0;
            beginSave = true;
            timeCounter = 0;
            oneRestart = true;
            dataString = "";
        }

        lastX = follower.transform.position.x;
        lastY = follower.transform.position.y;

    }

    //this builds the file
    public string buildFile(string inputData, string replaceData)
    {
        string currOutputData = "";

        int actionCounter = 0;

        string lastTrajEnd = "startPose";

      
        currOutputData+= "\r\t\tSampleMecanumDrive drive = new SampleMecanumDrive(hardwareMap);\r\n\r\r\n   // We want to start the bot at x: 10, y: -8, heading: 90 degrees\r\r\n\t\tPose2d startPose = new Pose2d(0, 0, Math.toRadians(0));\r\n\n\r\t\tdrive.setPoseEstimate(startPose);\n\t\twaitForStart();\n\t\tif (isStopRequested()) return;";
        //remove last blank
        for (int b = 0; b < inputData.Split("\n").Length-1; b++)
        {
            // Splitting on newlines leaves an empty last entry after the trailing newline, which
            // the loop bound excludes.
            string currLine = inputData.Split("\n")[b];

          
        
           


                if (currLine.Contains("ACTION"))
                {
                    // Each ACTION closes the previous builder, except the first, and opens trajN
                    // starting where the previous one ended, or at startPose.
                    if (actionCounter != 0)
                    {
                        currOutputData+= ("\n\t\t\t.build();");
                    }
                    
                            
                            
                       
               
                
                actionCounter += 1;
                currOutputData += ("\t\n\t\tTrajectory traj"+ actionCounter+ " = drive.trajectoryBuilder("+ lastTrajEnd +")");
                lastTrajEnd = ("traj" + actionCounter + ".end()");

            }

              

                else if (b!=1)
                {
                    // Entry 1 is skipped; after the opening ACTION it is the first knot row, which
                    // is 0,0.
                    string[] datavalues = currLine.Split(",");

                    // Axes are swapped and scaled: row "0.5,1,0,0" becomes Pose2d(14.4, -7.2, 0)
                    // with heading 0, since 1/5*72 = 14.4 and 0.5/5*-72 = -7.2.
                    currOutputData +=("\n\t\t\t.splineToSplineHeading(new Pose2d("+(float.Parse(datavalues[1], CultureInfo.InvariantCulture) / 5*72).ToString(CultureInfo.InvariantCulture)+", "+(float.Parse(datavalues[0], CultureInfo.InvariantCulture) / 5 * -72).ToString(CultureInfo.InvariantCulture)+","+datavalues[2]+"),"+datavalues[3] +")");
                }

            
        }

        currOutputData += ("\n\t\t\t.build();");

        //the action stuff
        for (int i = 0; i < actionCounter; i++)
        {
            // Trajectory i+1 is preceded by a call to the empty stub action i, which is emitted
            // below.
            currOutputData += ("\n\t\taction"+i+"();");
            currOutputData += ("\n\t\tdrive.followTrajectory(traj"+(i+1)+");");
        }

        //close modules
        currOutputData += ("\n\t}");



        //make the functions
        for (int k = 0; k < actionCounter; k++)
        {
            currOutputData+=("\n\n\t" + "public void action" + k + "(){\n\t\r\n\t}");
        }



        // Every REPLACESTRING in the template receives the generated code.
        return replaceData.Replace("REPLACESTRING", currOutputData);

    }



}
