/*
 * Drives a rating panel: enabling it hides ObjectsToDisable and shows the contact button.
 * StarTouch children report their object names to TouchedOnStar, which lights the stars and shows
 * the store button for three to five stars or the contact button below that. "rate" then opens the
 * store page or a mail draft, and "rate" or "Cross" closes the panel and restores the hidden
 * objects.
 */
using UnityEngine;

public class Review : MonoBehaviour {

    public GameObject[] Stars;
    public GameObject Rate;
    string LastName;
    public GameObject[] ObjectsToDisable;
    public string BundleId;
    public GameObject Contact;
    public Sprite RateB;
    string email = "feedback@studio.example";
    public string subject = "bla";
    public string body = "body";

    // Use this for initialization
    void OnEnable () {
        foreach(GameObject gm in ObjectsToDisable)
        {
            gm.SetActive(false);
        }
        Contact.SetActive(true);
        Rate.SetActive(false);
        LastName = null;
    }

    void TouchedOnStar(string name)
    {
        // A repeated name is ignored, except "Cross", so reclicking the same star does nothing.
        if (name != LastName || name == "Cross")
        {
            Debug.Log(": " + name);
            // "rate" never replaces LastName, so RateFunc still sees the chosen star.
            if (name != "rate")
                LastName = name;
            foreach (GameObject star in Stars)
            {
                star.GetComponent<MeshRenderer>().enabled = false;
            }
            // Stars[0] is always lit; "StarN" additionally lights Stars[1] to Stars[N-1], so Star3
            // lights entries 0 to 2, and Star5 needs at least five entries.
            Stars[0].GetComponent<MeshRenderer>().enabled = true;
            if (LastName == "Star5" || LastName == "Star4" || LastName == "Star3")
            {
                Rate.gameObject.SetActive(true);
                Contact.SetActive(false);
            }
            else
            {
                Contact.SetActive(true);
                Rate.SetActive(false);
            }
            Debug.Log("name: " + name);
            switch (name)
            {
                case "Star1":
                    Stars[0].GetComponent<MeshRenderer>().enabled = true;
                    break;
                case "Star2":
                    Stars[1].GetComponent<MeshRenderer>().enabled = true;
                    break;
                case "Star3":
                    Stars[1].GetComponent<MeshRenderer>().enabled = true;
                    Stars[2].GetComponent<MeshRenderer>().enabled = true;
                    break;
                case "Star4":
                    Stars[1].GetComponent<MeshRenderer>().enabled = true;
                    Stars[2].GetComponent<MeshRenderer>().enabled = true;
                    Stars[3].GetComponent<MeshRenderer>().enabled = true;
                    break;
                case "Star5":
                    Stars[1].GetComponent<MeshRenderer>().enabled = true;
                    Stars[2].GetComponent<MeshRenderer>().enabled = true;
                    Stars[3].GetComponent<MeshRenderer>().enabled = true;
                    Stars[4].GetComponent<MeshRenderer>().enabled = true;
                    break;
                case "rate":
                    RateFunc();
                    break;
                case "Cross":
                    Cross();
                    break;
                default:
                    break;
            }
        }

    }

    void RateFunc()
    {
        if (LastName == "Star5" || LastName == "Star4" || LastName == "Star3")
        {
            // The market scheme opens the store listing for BundleId on Android.
            Application.OpenURL("market://details?id=" + BundleId);
        }
        else
        {
            Debug.Log("Rate");
            Application.OpenURL("mailto:"+email+"?subject="+ subject + "&body="+ body);
        }

        // Deactivating the panel means its OnEnable runs again the next time it is shown, clearing
        // LastName.
        this.gameObject.SetActive(false);
        foreach (GameObject gm in ObjectsToDisable)
        {
            gm.SetActive(true);
        }

    }

    void Cross()
    {
        this.gameObject.SetActive(false);
        foreach (GameObject gm in ObjectsToDisable)
        {
            gm.SetActive(true);
        }

    }
}
