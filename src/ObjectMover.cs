/*
 * Turns mouse input into drags: a press on any collider not tagged "Background" starts a drag
 * through an ObjectHolder, each frame while held moves the object, and release snaps it to the
 * grid relative to its position at press time.
 */
using UnityEngine;

// Object mover
public class ObjectMover : MonoBehaviour 
{
	public Transform leftExtents;
	public Transform rightExtents;
	public Transform topExtents;
	public Transform bottomExtents;
    public float depth;

    private ObjectHolder objectHolder;
    private float moveStepThresholdVertical;
    private float moveStepThresholdHorizontal;
    private Transform transformHit;
    private Vector3 initPos;

    bool mouseDown = false;

    void Start () 
	{
        mouseDown = false;
        objectHolder = new ObjectHolder();

    }
	
	// Update is called once per frame
	void Update () 
	{
        // Press and release are both checked before moving, so a click that ends in the same frame
        // never moves the object.
        if (Input.GetMouseButtonDown(0) )
        {
            OnDragStart();
        }

        if ((Input.GetMouseButtonUp(0)))
        {
            OnDragEnd();
        }

        if (mouseDown)
        {
            moveObject();
        }
	}

    bool isObjectTouched()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            // Stored as a side effect even when the hit is tagged "Background"; OnDragStart reads
            // it only when this returns true.
            transformHit = hit.collider.GetComponent<Transform>();
            if (transformHit && !transformHit.CompareTag("Background"))
            {
                return true;
            }
        }
        return false;
    }

    void OnDragStart()
    {
        if (isObjectTouched())
        {
            mouseDown = true;
            objectHolder.setCurrentObject(transformHit.gameObject);
            initPos = objectHolder.getPosition();
        }
    }
    void OnDragEnd()
    {
        if (mouseDown)
        {
            // Snapping only happens if the press actually grabbed an object.
            objectHolder.fixPosition(initPos);
        }
        mouseDown = false;
    }

    void moveObject()
    {
        objectHolder.moveObject(Input.mousePosition);
    }
}
