/*
 * Provides social actions for TouchSocial buttons, which reach this component through the static
 * instance set in Start. Share runs a coroutine that captures a screenshot to persistent storage
 * if none has been taken yet, then sends it through an Android share chooser. isProcessing keeps a
 * second share from starting while one is running.
 */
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
        // Waiting for the end of the frame lets the capture include the fully rendered frame.
        yield return new WaitForEndOfFrame();
        // destination is set here and ShareIntent checks it, so once a capture has run, later
        // shares reuse the same file path without a new capture.
        destination = System.IO.Path.Combine(Application.persistentDataPath, "screenshot.png");
        ScreenCapture.CaptureScreenshot(destination);
    }


    public void ShareScreenShot()
    {
        if (!isProcessing)
        {
            StartCoroutine(ShareIntent());
        }
    }

    /// <summary>
    /// The AndroidJava classes reach the Java runtime, so this path is meant for Android builds.
    /// </summary>
    IEnumerator ShareIntent()
    {
        isProcessing = true;
        if (String.IsNullOrEmpty(destination))
        {
            yield return StartCoroutine(SaveScreenshot());
        }
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        intent.Call<AndroidJavaObject>("setAction", "android.intent.action.SEND");
        intent.Call<AndroidJavaObject>("setType", "image/png");
        AndroidJavaObject uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", "file://" + destination);
        intent.Call<AndroidJavaObject>("putExtra", "android.intent.extra.STREAM", uri);
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, "Share");
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("startActivity", chooser);
        // Cleared after startActivity returns, allowing the next share.
        isProcessing = false;
    }
}
