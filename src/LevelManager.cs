/*
 * Keeps level-unlock progress in the LevelCompleted PlayerPrefs key and shows it on the level
 * buttons in Levels, each of which needs Lock and Text children and a BoxCollider. OnEnable
 * unlocks buttons 1 up to the saved value. OnNewLevelComplete, called by a master box with its
 * parent's name, unlocks the finished level and the one before it and raises the saved value. It
 * also runs its own interstitial ad cycle.
 */
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using System;
using UnityEngine;
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public GameObject[] Levels;
    public int LevelCompleted;

    InterstitialAd reklamObjesi;

    // Use this for initialization
    void Start()
    {
        YeniReklamAl(null, null);
        instance = this;
        StartCoroutine(ReklamiGoster());


    }
    IEnumerator ReklamiGoster()
    {
        // The null check matters because OnEnable runs before Start on first activation, so this
        // can start before YeniReklamAl has made an ad.
        while (reklamObjesi == null || !reklamObjesi.IsLoaded())
        {
            yield return null;
        }
        reklamObjesi.Show();
    }
    public void YeniReklamAl(System.Object sender, System.EventArgs args)
    {
        if (reklamObjesi != null)
        {
            reklamObjesi.Destroy();
        }
         reklamObjesi = new InterstitialAd("YOUR_AD_UNIT_ID");
        reklamObjesi.OnAdClosed += YeniReklamAl;
        AdRequest newRequest = new AdRequest.Builder().Build();
        reklamObjesi.LoadAd(newRequest);
    }
    void OnEnable()
    {
        int value = PlayerPrefs.GetInt("LevelCompleted");
        Debug.Log(string.Empty + value);
        StartCoroutine(ReklamiGoster());
        // Index 0 is left as placed; the saved value must be below Levels.Length.
        for (int i = 1; i <= value; i++)
        {
            Levels[i].SetActive(true);
            Levels[i].transform.FindChild("Lock").gameObject.SetActive(false);
            Levels[i].transform.FindChild("Text").gameObject.SetActive(true);
            Levels[i].GetComponent<BoxCollider>().enabled = true;
        }
    }
    public void OnNewLevelComplete(string LevelCompletedName)
    {
        // A missing sound key reads as 0 here, so no sound plays until sound has been switched on.
        if (PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX") == 1)
        {
            GetComponent<AudioSource>().Play();
        }
        // Everything after the first five characters must be an integer: a parent named with five
        // characters then 12 gives 12.
        LevelCompleted = int.Parse(LevelCompletedName.Substring(5));
        Debug.Log("Successful");
        StartCoroutine(ReklamiGoster());
        if (LevelCompleted < Levels.Length)
        {
            if (LevelCompleted >= PlayerPrefs.GetInt("LevelCompleted"))
            {
                // Runs for i = 1 then 0, unlocking Levels[LevelCompleted - 1] and
                // Levels[LevelCompleted], and only when the level is at or beyond saved progress.
                for (int i = 1; i >= 0; i--)
                {
                    Debug.Log("Successful Full" + Levels[LevelCompleted - i].name);
                    Levels[LevelCompleted - i].transform.FindChild("Lock").gameObject.SetActive(false);
                    Levels[LevelCompleted - i].transform.FindChild("Text").gameObject.SetActive(true);
                    Levels[LevelCompleted - i].GetComponent<BoxCollider>().enabled = true;
                }
                Debug.Log("Successful Full");
                PlayerPrefs.SetInt("LevelCompleted", LevelCompleted);
                // Integer division gives 0 only for 0 to 6, so those completions also activate the
                // next six buttons, which must exist.
                if (LevelCompleted / 7 == 0)
                {
                    for (int j = 0; j <= 5; j++)
                    {
                        Levels[LevelCompleted + j].SetActive(true);
                    }
                }

            }
        }

    }
}
