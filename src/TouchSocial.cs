/*
 * Lets a collider act as a social button, calling the matching Socials action on click.
 */
using UnityEngine;

public class TouchSocial : MonoBehaviour {


    /// <summary>
    /// None, or any value not listed, makes a click do nothing.
    /// </summary>
    public enum ButtonType
    {
        None = 0,
        FbLike,
        Share
    }

    public ButtonType  buttonType;

	// Use this for initialization
	void Start () {
		
	}
    private void OnMouseDown()
    {
        switch (buttonType)
        {
            case ButtonType.FbLike:
                Socials.instance.FbLike();
                break;
            case ButtonType.Share:
                Socials.instance.Share();
                break;
            default:
                break;
        }
    }
    // Update is called once per frame
    void Update () {
		
	}

}
