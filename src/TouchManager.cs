/*
 * Watches the first touch and tells a DragableObject when it is touched and released. On the frame
 * a touch begins it raycasts up to 16 units through the pointer against layerMask and remembers
 * what it hit. When the touch ends it sends OnTouch(false) and forgets the object.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour 
{
    public LayerMask layerMask;
    private bool isTouched;
    private DragableObject currentDragableObject;

	public TouchManager()
	{
	}

    // Use this for initialization
    void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (!isTouched && GetTouchState())
        {
            if(ProcessTouchedObject())
            {
                currentDragableObject.OnTouch(true);
            }
            // Set even when nothing was hit, so a held touch raycasts only once.
            isTouched = true;
        }
        else if(isTouched && !GetTouchState())
        {
            if(currentDragableObject != null)
            {
                currentDragableObject.OnTouch(false);
                currentDragableObject = null;
            }
            isTouched = false;
        }
    }

    bool ProcessTouchedObject()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction * 16, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 16, layerMask))
        {
            currentDragableObject = hit.collider.GetComponent<DragableObject>();
            return true;
        }
        return false;
    }
    bool GetTouchState()
    {
        // Began, Moved and Stationary count as held; Ended, Canceled and no touch count as
        // released.
        if (Input.touchCount == 0)
        {
            return false;
        }
        Touch touch = Input.GetTouch(0);
        if(touch.phase == TouchPhase.Began)
        {
            return true;
        }
        else if (touch.phase == TouchPhase.Moved)
        {
            return true;
        }
        else if (touch.phase == TouchPhase.Stationary )
        {
            return true;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            return false;
        }
        else if (touch.phase == TouchPhase.Canceled)
        {
            return false;
        }
        return false;
    }

    void CallOnTouchStart(int objectId)
    {

    }
    void CallOnTouchEnd(int objectId)
    {
    }
}
