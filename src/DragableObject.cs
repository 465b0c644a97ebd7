/*
 * Lets the player drag a block along one axis, clamped between the nearest obstacles found by
 * raycasts, then snaps it to whole steps of 4.1 units on release. OnTouch drives the cycle: a
 * press measures limits and remembers the start, Update follows the pointer each frame while held,
 * and the release snaps, reports a counted move to GameManager and, for the master box, checks for
 * the destination. GameManager's resetLevel event returns the block to where it stood when Start
 * ran. The static levelComplete delegate is how a finished level reaches GameManager.
 */
using System.Collections;
using UnityEngine;

public class DragableObject : MonoBehaviour
{
    /// <summary>
    /// Signature of the levelComplete callback; GameManager subscribes OnLevelComplete, which shows
    /// the completion screen and returns true.
    /// </summary>
    public delegate bool DestinationReached();
    /// <summary>
    /// Only a master box extends its right limit onto a Destination surface and checks for the
    /// destination after each release.
    /// </summary>
    public bool masterBox;
    public ObjectType objectType;
    public LayerMask destinationLayer;
    /// <summary>
    /// Static, so shared by every block; with several subscribers, the value DestinationCheck sees
    /// is the last handler's result.
    /// </summary>
    public static DestinationReached levelComplete;

    BoxCollider thisCollider;
    bool isObjectDragable;
    /// <summary>
    /// Bounds for the block's centre on its moving axis, recomputed on each press; a direction
    /// whose ray hits nothing keeps the previous value.
    /// </summary>
    float lowerLimit;
    float upperLimit;
    /// <summary>
    /// Captured once in Start; OnReset restores it.
    /// </summary>
    Vector3 startingPosition;
    /// <summary>
    /// Position at the moment of the press: snapping measures from it, and it is the undo target
    /// passed to GameManager.
    /// </summary>
    Vector3 initPosition;
    /// <summary>
    /// True between a press and its release, so a release with no press before it does not snap.
    /// </summary>
    bool snappingFlag;

    /// <summary>
    /// Step size for snapping; half of it, 2.05, is the rounding point.
    /// </summary>
    float horizontalMoveThreshold = 4.1f;
    float verticalMoveThreshold = 4.1f;

    // Use this for initialization
    void Start()
    {
        // The collider's size, in local units, supplies the half-width subtracted from each ray
        // hit.
        thisCollider = GetComponent<BoxCollider>();
        startingPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (isObjectDragable)
        {
            if (objectType == ObjectType.Horizontal)
            {
                // Only the moving axis follows the pointer; the clamp keeps the centre between the
                // limits from the last press.
                transform.position = new Vector3(Mathf.Clamp(GetMousePosition().x, lowerLimit, upperLimit), transform.position.y, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, Mathf.Clamp(GetMousePosition().y, lowerLimit, upperLimit), transform.position.z);
            }
        }
    }
    void OnEnable()
    {
        // Paired with the removal in OnDisable, so only enabled blocks answer a reset.
        GameManager.resetLevel += OnReset;
        Debug.Log("name: " + gameObject.name);
        if (this.name == "MainBox")
        {
            Socials.instance.TakeSnap();
        }
    }
    void OnDisable()
    {
        GameManager.resetLevel -= OnReset;
    }

    public Vector3 GetMousePosition()
    {
        Vector3 pos = Input.mousePosition;
        return Camera.main.ScreenToWorldPoint(pos);
    }
    //( OnTouch of sprite controller )
    public void OnTouch(bool state)
    {
        // A press starts a drag only if none is in progress; limits are measured from the position
        // at that moment.
        if (state && !snappingFlag)
        {
            GetLimits();
            initPosition = transform.position;
            snappingFlag = true;
        }
        else if (snappingFlag)
        {
            // Snap before clearing the flag, so the next press measures fresh limits.
            SnapObject();
            snappingFlag = false;
        }
        // Set from state in every branch, so Update stops tracking as soon as state is false.
        isObjectDragable = state;
    }
    //GamaManagers OnREset Method
    public void OnReset()
    {
        transform.position = startingPosition;
    }
    //Limits Calculation for all objects
    void GetLimits()
    {
        RaycastHit hit;
        Vector3 currPos = transform.position;

        if (objectType == ObjectType.Horizontal)
        {
            //For Right Part
            Debug.DrawRay(currPos, Vector3.right * 50, Color.green);
            // Example: a hit at x = 10 with a collider 4 wide gives an upper limit of 8, so the
            // block's right face stops at the obstacle.
            if (Physics.Raycast(currPos, Vector3.right, out hit, 50))
            {
                if (masterBox)
                {

                    // The master box takes its right limit from GetUpperLimitForMaster so it may
                    // travel onto a Destination.
                    upperLimit = GetUpperLimitForMaster(hit.transform);
                }
                else
                    upperLimit = hit.point.x - thisCollider.size.x * 0.5f;
            }
            //For Left Part
            Debug.DrawRay(currPos, Vector3.left * 50, Color.green);
            if (Physics.Raycast(currPos, Vector3.left, out hit, 50))
            {
                // Mirror of the right side: a hit at x = -3 with width 4 gives a lower limit of
                // -1.
                lowerLimit = hit.point.x + thisCollider.size.x * 0.5f;
            }
        }
        else if (objectType == ObjectType.Vertical)
        {
            //For UP Part
            Debug.DrawRay(currPos, Vector3.up * 50, Color.green);
            if (Physics.Raycast(currPos, Vector3.up, out hit, 50))
            {
                // Same half-width rule on y, using the collider's height.
                upperLimit = hit.point.y - thisCollider.size.y * 0.5f;
            }
            //For DOWN Part
            Debug.DrawRay(currPos, Vector3.down * 50, Color.green);
            if (Physics.Raycast(currPos, Vector3.down, out hit, 50))
            {
                lowerLimit = hit.point.y + thisCollider.size.y * 0.5f;
            }
        }
    }
    //Limit Fix for Master box insted for destination range
    float GetUpperLimitForMaster(Transform hitTransform)
    {
        // Casts right again; a Destination tag returns the bare hit point, letting the centre
        // reach that surface so DestinationCheck's 2-unit ray can find it. Any other hit gets the
        // usual half-width offset, and a miss falls back to the first hit object's centre minus
        // the half-width.
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.right, out hit, 50))
        {
            if (hit.transform.CompareTag("Destination"))
            {
                return hit.point.x;
            }
            else
                return hit.point.x - thisCollider.size.x * 0.5f;
        }
        Debug.Log(upperLimit);
        return hitTransform.position.x - thisCollider.size.x * 0.5f;
    }
    //Snap Method
    void SnapObject()
    {
        if (objectType == ObjectType.Horizontal)
        {
            // C# % keeps the sign of the dividend, so xDiff is the signed distance past the last
            // whole step: a drag of +7.0 gives 2.9, a drag of -7.0 gives -2.9.
            float xDiff = (transform.position.x - initPosition.x) % horizontalMoveThreshold;
            SnapHorizontal(xDiff);
            // Checked after snapping, so a release that snaps back to the start is not recorded,
            // while any snap of at least one step (4.1) is.
            if (Mathf.Abs(transform.position.x - initPosition.x) > 4f)
            {
                GameManager.instance.ObjectMotionCapture(transform, initPosition);
            }
        }
        else
        {
            float yDiff = (transform.position.y - initPosition.y) % verticalMoveThreshold;
            SnapVertical(yDiff);
            if (Mathf.Abs(transform.position.y - initPosition.y) > 4f)
            {
                GameManager.instance.ObjectMotionCapture(transform, initPosition);
            }
        }
        if (masterBox)
        {
            DestinationCheck();
        }
    }
    //Horizontal snaping
    void SnapHorizontal(float xDiff)
    {
        // Negative remainders past half a step round outward. The others are subtracted, which
        // pulls the block back toward the start.
        if (xDiff < -2f)
        {
            if (Mathf.Abs(xDiff) > horizontalMoveThreshold / 2)
            {
                // Example: -7.0 leaves -2.9; moving a further 1.2 left lands the block 8.2 from
                // the start.
                transform.position = new Vector3(transform.position.x - (horizontalMoveThreshold - Mathf.Abs(xDiff)), transform.position.y, transform.position.z);
            }
            else
            {
                // Remainders between -2.05 and -2 land here and are removed, returning the block
                // to the nearer step.
                transform.position = new Vector3(transform.position.x - (xDiff), transform.position.y, transform.position.z);
            }
        }
        else
        {
            // Example: +7.0 leaves 2.9, above 2.05, so 1.2 is added and the block lands 8.2 from
            // the start; +6.0 leaves 1.9, which is subtracted, landing at 4.1.
            if (xDiff > (horizontalMoveThreshold / 2))
            {
                transform.position = new Vector3(transform.position.x + (horizontalMoveThreshold - xDiff), transform.position.y, transform.position.z);
            }
            else
            {
                // Negative remainders from -2 up to 0 also reach this line; subtracting a negative
                // moves right, so -6.0 (remainder -1.9) lands at -4.1.
                transform.position = new Vector3(transform.position.x - (xDiff), transform.position.y, transform.position.z);
            }
        }
    }
    //Vertical snaping
    void SnapVertical(float yDiff)
    {
        // Same rounding as SnapHorizontal, applied to y with verticalMoveThreshold.
        if (yDiff < -2f)
        {
            if (Mathf.Abs(yDiff) > verticalMoveThreshold / 2)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - (verticalMoveThreshold - Mathf.Abs(yDiff)), transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - (yDiff), transform.position.z);
            }
        }
        else
        {
            if (yDiff > (verticalMoveThreshold / 2))
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + (verticalMoveThreshold - yDiff), transform.position.z);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - (yDiff), transform.position.z);
            }
        }
    }
    //Destination Reached method
    void DestinationCheck()
    {
        RaycastHit hit;
        Ray destC = new Ray(transform.position, Vector3.right);
        Debug.DrawRay(transform.position, Vector3.right * 5, Color.green, 2);

        // The cast is 2 units long, so the master box's centre must finish within 2 units of a
        // Destination collider.
        if (Physics.Raycast(destC, out hit, 2))
        {


            if (hit.transform.CompareTag("Destination") && masterBox)
            {
                Debug.Log("Now");
                // LevelManager hears of the completion 0.1 s later, through wait.
                StartCoroutine(wait(0.1f));

            }
            // Invoking levelComplete here is what shows GameManager's completion screen;
            // GameManager's handler returns true, so with it the log below is skipped.
            if (hit.transform.CompareTag("Destination") && levelComplete != null && !levelComplete())
            {
                Debug.Log("comp" + name);

            }
        }
    }
    IEnumerator wait(float timer)
    {
        yield return new WaitForSeconds(timer);
        // The parent's name goes to LevelManager, which reads the level number from its sixth
        // character on.
        LevelManager.instance.OnNewLevelComplete(transform.parent.name);

    }
}
