/*
 * Holds the one object being dragged and moves it along a single axis chosen by its tag, x for
 * "Horizontal" and y otherwise. setCurrentObject must run first: it records the object's depth,
 * the press position and the gap between pointer and object, which moveObject then keeps while
 * following the pointer. When the drag ends, fixPosition snaps the object to a grid of 4.1-unit
 * steps counted from where the drag started. isCollide casts a short ray from the object's centre
 * toward the side the pointer has moved.
 */
using UnityEngine;

public class ObjectHolder : MonoBehaviour
{
    private float depth;
    private GameObject currentObject;
    private float moveStepThresholdHorizontal;
    private float moveStepThresholdVertical;
    private Vector3 initMousePos;
    private Vector3 prevMousePos;
    private float difference;

    public ObjectHolder()
    {
        moveStepThresholdHorizontal = 4.1f;
        moveStepThresholdVertical = 4.1f;
    }

    public void setCurrentObject(GameObject thisObject)
    {
        currentObject = thisObject;
        depth = getPosition().z;

        initMousePos = Input.mousePosition;
        if (currentObject.CompareTag("Horizontal"))
        {
            // Keeping this offset stops the object jumping so its centre sits under the pointer;
            // any tag other than "Horizontal" uses the y offset.
            difference = Camera.main.ScreenToWorldPoint(initMousePos).x - getPosition().x;
        }
        else
        {
            difference = Camera.main.ScreenToWorldPoint(initMousePos).y - getPosition().y;
        }

        // Zero marks a fresh drag, so the next moveObject call only records the pointer and does
        // not move the object.
        prevMousePos = Vector3.zero;
    }


    public GameObject getCurrentObject()
    {
        return currentObject;
    }

    public void fixPosition(Vector3 startPos)
    {
        if (currentObject != null)
        {
            if (currentObject.CompareTag("Horizontal"))
            {
                // C# remainder keeps the sign of the left side, so dragging left gives a negative
                // value; MoveHorizontal handles that.
                MoveHorizontal((getPosition().x - startPos.x) % moveStepThresholdHorizontal);
            }
            else if (currentObject.CompareTag("Vertical"))
            {
                MoveVertical((getPosition().y - startPos.y) % moveStepThresholdVertical);
            }
        }
    }

    public Vector3 getPosition()
    {
        return currentObject.transform.position;
    }

    public void setPosition(Vector3 position)
    {
        currentObject.transform.position = position;
    }

    public bool isCollide(Vector3 pos)
    {
        if (currentObject.CompareTag("Horizontal"))
        {
            if (pos.x < initMousePos.x)
            {
                return isCollideOnSide(-Vector3.right, 0);
            }
            else
            {
                return isCollideOnSide(Vector3.right, 0);
            }
        }
        else if (currentObject.CompareTag("Vertical"))
        {
            if (pos.y < initMousePos.y)
            {
                return isCollideOnSide(-Vector3.up, 1);
            }
            else
            {
                return isCollideOnSide(Vector3.up, 1);
            }
        }
        return false;
    }

    public void moveObject(Vector3 movePos)
    {
        Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(movePos);
        // The object moves only from the second call on; the locked axis keeps the object's own
        // coordinate, and an object with neither tag is placed at the pointer's world point.
        if (!prevMousePos.Equals(Vector3.zero))
        {
            if (currentObject.transform.CompareTag("Horizontal"))
            {
                touchWorldPos.y = getPosition().y;
                touchWorldPos.x = touchWorldPos.x - difference;

            }
            else if (currentObject.transform.CompareTag("Vertical"))
            {
                touchWorldPos.x = getPosition().x;
                touchWorldPos.y = touchWorldPos.y - difference;
            }
            touchWorldPos.z = getPosition().z;
            setPosition(touchWorldPos);
        }

        prevMousePos = touchWorldPos;
    }

    private float getVerticalDiff()
    {
        return (Input.mousePosition.y - initMousePos.y);
    }


    private bool isCollideOnSide(Vector3 side, int type)
    {
        // The ray reaches half the collider's local size along the tested axis plus 0.5, so it
        // reaches just past the object's edge.
        float rayLength;
        if (type == 0)
        {
            rayLength = currentObject.GetComponent<BoxCollider>().size.x / 2;
        }
        else
        {
            rayLength = currentObject.GetComponent<BoxCollider>().size.y / 2;
        }
        Ray ray = new Ray(getPosition(), side);
        Debug.DrawRay(getPosition(), side * (rayLength + 0.5f), Color.red, 1.0f);
        if (Physics.Raycast(ray, rayLength + 0.5f))
        {
            return true;
        }
        return false;
    }

    private void MoveHorizontal(float xDiff)
    {
        // Past half a step rounds up to the next grid point, otherwise it rounds down. A negative
        // remainder is first measured from the grid point below.
        if (xDiff < 0)
        {
            xDiff += moveStepThresholdHorizontal;
        }
        if (xDiff > moveStepThresholdHorizontal / 2)
        {
            currentObject.transform.position = new Vector3(currentObject.transform.position.x + (moveStepThresholdHorizontal - xDiff), currentObject.transform.position.y, depth);
        }
        else
        {
            currentObject.transform.position = new Vector3(currentObject.transform.position.x - xDiff, currentObject.transform.position.y, depth);
        }
    }

    private void MoveVertical(float yDiff)
    {
        if (yDiff < 0)
        {
            yDiff += moveStepThresholdVertical;
        }
        if (yDiff > moveStepThresholdVertical / 2)
        {
            currentObject.transform.position = new Vector3(currentObject.transform.position.x, currentObject.transform.position.y + (moveStepThresholdVertical - yDiff), depth);
        }
        else
        {
            currentObject.transform.position = new Vector3(currentObject.transform.position.x, currentObject.transform.position.y - yDiff, depth);
        }
    }

    /// <summary>
    /// Returns the pointer's world point with y and z locked to the object when nothing lies within
    /// half a step plus 0.5 along its local left, and the raw point otherwise.
    /// </summary>
    private Vector3 moveObjLeft()
    {
        Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Ray ray = new Ray(getPosition(), -currentObject.transform.right);
        if (!Physics.Raycast(ray, (moveStepThresholdHorizontal / 2) + 0.5f))
        {
            touchWorldPos.y = getPosition().y;
            touchWorldPos.z = getPosition().z;
        }
        return touchWorldPos;
    }

    private Vector3 moveObjRight()
    {
        Vector3 touchWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Ray ray = new Ray(getPosition(), currentObject.transform.right);
        if (!Physics.Raycast(ray, (moveStepThresholdHorizontal / 2) + 0.5f))
        {
            touchWorldPos.y = getPosition().y;
            touchWorldPos.z = getPosition().z;
        }
        return touchWorldPos;
    }
}
