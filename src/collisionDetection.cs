using UnityEngine;

public class collisionDetection : MonoBehaviour
{
    // Start is called before the first frame update

    public double tangent = 0;

  

    public float lastX =0;
    public float lastY =0;

    void Start()
    {
    


       
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The flag is set true on the first contact and reset to false on every following frame of
    /// contact, so it reads true for roughly one physics step per touch.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        followerController.isColliding = false;
    }
    /// <summary>
    /// Writes the static flag on followerController, so any object carrying this script sets the
    /// shared value.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        followerController.isColliding = true;
    }


}
