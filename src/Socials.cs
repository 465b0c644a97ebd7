using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Socials : MonoBehaviour {
    public int count;
    public GameObject[] ObjectsToDisable;
    bool isProcessing;
    public string destination;
   public static Socials instance;
    // Use this for initialization
    void Start () {
        // TouchSocial buttons call through this field, so it stays null until this Start has run.
        instance = this;
	}
    IEnumerator waitforad(float timer)
    {
        yield return new WaitForSeconds(timer);
    }

    public void FbLike()
    {
        Application.OpenURL(String.Empty);
    }
    public void Share()
    {
        ShareScreenShot();
    }

    void Save()
    {
        TakeSnap();
    }

    void Review()
    {
        GetComponent<Review>().enabled = true;
    }

    void Done()
    {
       
    }


    public void TakeSnap()
    {
        StartCoroutine(SaveScreenshot());
    }
    public IEnumerator SaveScreenshot()
    {
        Debug.Log("Here");
        yield return new WaitForEndOfFrame();
    }


    public void ShareScreenShot()
    {
    }
}
