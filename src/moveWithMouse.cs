using UnityEngine;

//this is the script that controlls the objects going towards the mouse and rotating them.

public class moveWithMouse : MonoBehaviour
{
    //this is the on hover that basically checks if the mouse is over the circle collider. helps to not have it accidentally move whilst not intened
    public GameObject onHover()
    {
        // Returns whatever collider is under the cursor, so the checks below compare it with this
        // object.
        RaycastHit2D hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition));
        if (hit.collider)
        {
            return hit.collider.gameObject;
        }
        else
        {
            return null;
        }
    }



    void Start()
    {


      

    }

    // Update is called once per frame
    void Update()
    {


        if (onHover() != null && onHover().Equals(this.gameObject) && Input.GetMouseButton(0))
        {
                    // The collider grows while the object is held so fast mouse moves stay over it
                    // and keep the drag; 100 for rotating.
                    gameObject.GetComponent<CircleCollider2D>().radius = 70;
                    Vector2 mPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                    Vector3 worldPos = Camera.main.ScreenToWorldPoint(mPos);

                    worldPos.z = 0f;
                    gameObject.transform.position = worldPos;

        }

        else if (onHover() != null && onHover().Equals(this.gameObject) && Input.GetMouseButton(1))
        {
                    gameObject.GetComponent<CircleCollider2D>().radius = 100;
                    Vector2 mPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                    Vector3 worldPos = Camera.main.ScreenToWorldPoint(mPos);

                

                    // Right-drag turns the object so its up axis points at the cursor.
                    Vector2 lookAtMeDir = new Vector2(
          worldPos.x - this.transform.position.x,
          worldPos.y - this.transform.position.y
      );

                

                    this.transform.up = lookAtMeDir;
        }
        else if (onHover() != null && !onHover().Equals(this.gameObject))
        {
            // When the cursor is over another object this collider shrinks to zero so it cannot
            // take the drag from that object.
            gameObject.GetComponent<CircleCollider2D>().radius = 0;

        }
        else {
            gameObject.GetComponent<CircleCollider2D>().radius = 1;

        }
    }


}
