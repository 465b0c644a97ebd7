using UnityEngine;

/// <summary>
/// Reports this star's object name to a TouchedOnStar receiver.
/// </summary>
public class StarTouch : MonoBehaviour {


    private void OnMouseDown()
    {
        gameObject.SendMessageUpwards("TouchedOnStar", gameObject.name, SendMessageOptions.DontRequireReceiver);
    }
}
