/*
 * Keeps objTransform at the mouse's world position with z set to 0 each frame until Return is
 * pressed, after which it stays where it was left.
 */
using UnityEngine;

public class moveToMouse : MonoBehaviour
{
    // Start is called before the first frame update
    public Transform objTransform;
    private bool moveTrue = true;
    private Vector3 worldPos;
    void Start()
    {

        Vector2 mPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        worldPos = Camera.main.ScreenToWorldPoint(mPos);

        objTransform.SetPositionAndRotation(worldPos, objTransform.rotation);
    }

    // Update is called once per frame
    void Update()
    {
        if(moveTrue)
        {
        Vector2 mPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Converting at the near clip plane's depth and then zeroing z keeps the object on the 2D
        // plane.
        worldPos = Camera.main.ScreenToWorldPoint(new Vector3(mPos.x,mPos.y, Camera.main.nearClipPlane));

        worldPos.z = 0f;
        objTransform.position = worldPos;


        if (Input.GetKeyDown(KeyCode.Return))
        {
            moveTrue = false;
        }
        }
    }
}
