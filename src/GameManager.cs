/*
 * Runs the menus, level loading, move counting with undo, star scoring, the saved sound setting
 * and interstitial ads. Levels are objects in levels, indexed from 0 by currentLoadedLevel:
 * LoadLevel activates one and clears moveHistory, while UnloadLevel first raises resetLevel so
 * each enabled DragableObject returns to its start, then hides it. Dragged blocks report each
 * counted move through ObjectMotionCapture and announce completion through
 * DragableObject.levelComplete, which runs OnLevelComplete to grade the move count against
 * bestMove and store the best star count in PlayerPrefs. Screen swaps go through MenuChange, which
 * fades blackMask in, swaps the two objects at full opacity, then fades it out.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour
{

    //MainMenu
    public static GameManager instance;
    /// <summary>
    /// One object per level, index 0 first; OnLevelSelect maps a button named n to index n - 1.
    /// </summary>
    public Transform[] levels;
    public GameObject startScreenRef;
    public GameObject selectLevelScreenRef;
    public GameObject gamePlayScreen;
    public GameObject levelCompleteScreen;
    public GameObject instructionAnimScreen;
    public GameObject gameCompleteParticles;
    public AudioSource audioSource;
    public AudioClip gameSceneClip;
    public AudioClip gameCompleteClip;
    public AudioClip levelSelectionClip;
    public AudioClip menuBgClip;

    /// <summary>
    /// Static sound switch: Start sets it from PlayerPrefs and OnToggleSound flips and saves it.
    /// The engine sound on level changes plays only while it is true.
    /// </summary>
    public static bool soundFx = true;

    public tk2dUILayout startScreenLayout;

    public tk2dTextMesh levelTextMesh;
    public tk2dTextMesh levelMovesTextMesh;
    public tk2dSprite[] stars; public tk2dSprite soundFxSprite;
    public tk2dSprite instructionAnimSprite;
    public tk2dSprite completeSpriteLable;
    public tk2dSpriteCollectionData anim1;
    public tk2dSpriteCollectionData anim2;

    public SpriteRenderer transitionSprite;
    public SpriteRenderer blackMask;
    Color maskColor;
    /// <summary>
    /// Index into levels and bestMove, and the suffix of the per-level PlayerPrefs key.
    /// </summary>
    int currentLoadedLevel;

    public GameObject nextButton;
    public GameObject prevButton;

    public AudioClip EngineStart;

    public GameObject RateLevel;
    public GameObject RateStart;
    public GameObject[] SoundObjects;

    public Transform SoundButton;

    int[] levelMovesStars = new int[24];

    public delegate void ResetGameLevel();

    /// <summary>
    /// The pending interstitial; YeniReklamAl replaces it and ReklamiGoster shows it once loaded.
    /// </summary>
    InterstitialAd reklamObjesi;


    /// <summary>
    /// Raised before a level is unloaded or restarted; DragableObject subscribes while enabled.
    /// </summary>
    public static event ResetGameLevel resetLevel;

    /// <summary>
    /// Static stack of ObjectHandler entries, one per counted move, each holding the block and its
    /// position before the move; its Count is the displayed move number.
    /// </summary>
    public static System.Collections.IList moveHistory = new System.Collections.ArrayList();

    /// <summary>
    /// Par move count per level, indexed by currentLoadedLevel, so it needs an entry for each
    /// element of levels.
    /// </summary>
    public static int[] bestMove = new int[]
    {   3,  5,  14,  12,  5, 11, 14, 15, 15, 17, 17, 17,
        17, 15, 19, 14, 16, 17, 16, 16, 25, 25, 25, 25
    };

    private bool isPlayAnim = true;


    void Awake()
    {
        // Set in Awake, so instance is available to other objects' Start and later calls.
        instance = this;

    }

    IEnumerator ReklamiGoster()
    {
        // Polls once per frame until the ad reports loaded; relies on Start having created
        // reklamObjesi through YeniReklamAl.
        while (!reklamObjesi.IsLoaded())
        {
            yield return null;
        }
        reklamObjesi.Show();
    }
    public void YeniReklamAl(System.Object sender, System.EventArgs args)
    {
        // Destroys any previous ad, then builds and loads a new one. Subscribing this method to
        // OnAdClosed means each closed ad starts loading the next, and the (sender, args)
        // signature is what that event requires.
        if (reklamObjesi != null)
        {
            reklamObjesi.Destroy();
        }
        reklamObjesi = new InterstitialAd("YOUR_AD_UNIT_ID");
        reklamObjesi.OnAdClosed += YeniReklamAl;
        AdRequest newRequest = new AdRequest.Builder().Build();
        reklamObjesi.LoadAd(newRequest);
    }
    void Start()
    {
        // Requests the first ad before anything can call ReklamiGoster.
        YeniReklamAl(null, null);
        instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        currentLoadedLevel = 0;
        DisplayStartScreen();
        // With no saved key, sound stays on but the sound objects, icon and music are left as
        // placed; a value of 1 turns everything on, any other value turns it off.
        if (PlayerPrefs.HasKey("TAG_UNBLOCK_SOUNDFX"))
        {
            if (PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX") == 1)
            {

                foreach (GameObject obj in SoundObjects)
                {
                    obj.GetComponent<AudioSource>().playOnAwake = true;
                }
                soundFxSprite.SetSprite("sound_on-ipad");
                soundFx = true;
                audioSource.mute = false;
                audioSource.Play();



            }
            else
            {
                foreach (GameObject obj in SoundObjects)
                {
                    obj.GetComponent<AudioSource>().playOnAwake = false;
                }
                soundFxSprite.SetSprite("sound_off-ipad");
                soundFx = false;
                audioSource.mute = true;
                audioSource.Stop();


            }
        }
        else
        {
            soundFx = true;
        }
        Debug.Log("Sound " + PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX"));
    }

    void OnEnable()
    {
        // Subscribed while enabled; DragableObject.DestinationCheck invokes it.
        DragableObject.levelComplete += OnLevelComplete;
    }

    void OnDisable()
    {
        DragableObject.levelComplete -= OnLevelComplete;

    }
    public void OnPlayButtonClick(Transform objTransform)
    {
        MenuChange(startScreenRef, selectLevelScreenRef);

        audioSource.Stop();
        audioSource.clip = levelSelectionClip;
        audioSource.Play();
    }
    public void OnRateLevelCompleteScreen()
    {
        RateLevel.SetActive(true);
    }
    public void OnRateStartScreen()
    {
        RateStart.SetActive(true);
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
    }

    public void LevelCompleteBack()
    {
        selectLevelScreenRef.SetActive(true);

        levelCompleteScreen.SetActive(false);
    }

    public void OnHelpButtonClick(Transform objTransform)
    {
        isPlayAnim = false;
        // Stopping coroutines before MenuChange keeps the new fade running; it also ends any
        // running instructionAnim or screen fade.
        StopAllCoroutines();
        MenuChange(startScreenRef, instructionAnimScreen);
        StartCoroutine(instructionAnim(5));
    }

    public void OnToggleSound(Transform objTransform)
    {

        // Expects the clicked button to have a child named ButtonGraphic with a tk2dSprite; the
        // saved 0 or 1 is what Start reads on the next launch.
        tk2dSprite sprite = objTransform.FindChild("ButtonGraphic").GetComponent<tk2dSprite>();
        if (soundFx)
        {
            sprite.SetSprite("sound_off-ipad");
            foreach (GameObject obj in SoundObjects)
            {
                obj.GetComponent<AudioSource>().playOnAwake = false;
            }
            soundFx = false;
            audioSource.mute = true;
            audioSource.Stop();
            PlayerPrefs.SetInt("TAG_UNBLOCK_SOUNDFX", 0);
        }
        else
        {

            sprite.SetSprite("sound_on-ipad");
            foreach (GameObject obj in SoundObjects)
            {
                obj.GetComponent<AudioSource>().playOnAwake = true;
            }
            PlayerPrefs.SetInt("TAG_UNBLOCK_SOUNDFX", 1);
            audioSource.mute = false;

            soundFx = true;


            audioSource.Play();
        }
        Debug.Log("Sound " + PlayerPrefs.GetInt("TAG_UNBLOCK_SOUNDFX"));
    }

    public bool OnLevelComplete()
    {
        // The next button is hidden on the last level and the previous button on the first; with a
        // single level both are hidden.
        if (levels.Length - 1 <= currentLoadedLevel)
        {
            nextButton.SetActive(false);
            Debug.Log("false");
        }
        else
        {

            nextButton.SetActive(true);
        }
        if (currentLoadedLevel <= 0)
        {

            prevButton.SetActive(false);
        }
        else
        {
            prevButton.SetActive(true);
        }
        audioSource.Stop();
        audioSource.PlayOneShot(gameCompleteClip);
        MenuChange(gamePlayScreen, levelCompleteScreen);

        int starCount = 0;
        // Example: with a bestMove entry of 10, up to 11 moves gives three stars, 12 or 13 gives
        // two, 14 or more gives one.
        if (moveHistory.Count <= bestMove[currentLoadedLevel] + 1)
        {
            StartCoroutine(generateStars(0.2f, 3));
            completeSpriteLable.SetSprite("awesome");
            starCount = 3;
        }
        else if (moveHistory.Count <= bestMove[currentLoadedLevel] + 3)
        {
            StartCoroutine(generateStars(0.2f, 2));
            completeSpriteLable.SetSprite("great");
            starCount = 2;
        }
        else
        {
            StartCoroutine(generateStars(0.2f, 1));
            completeSpriteLable.SetSprite("good");
            starCount = 1;

        }
        // The per-level key keeps the best star count ever earned; a lower score never overwrites
        // it.
        if (PlayerPrefs.HasKey("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + currentLoadedLevel))
        {
            int val = PlayerPrefs.GetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + currentLoadedLevel);
            if (starCount > val)
            {

                PlayerPrefs.SetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + currentLoadedLevel, starCount);
            }
        }
        else
        {

            PlayerPrefs.SetInt("TAG_UNBLOCKCAR_LEVELMOVES_FOR" + currentLoadedLevel, starCount);
        }
        // Always true, so the log in DragableObject.DestinationCheck does not run with this
        // handler.
        return true;

    }

    public void ObjectMotionCapture(Transform currTransform, Vector3 pos)
    {
        // pos is the block's position before the move, which UndoMethod restores.
        moveHistory.Add(new ObjectHandler(currTransform, pos));
        levelMovesTextMesh.text = "Move-" + moveHistory.Count;
    }

    public void OnLevelSelect(Transform obj)
    {
        Debug.Log("aud");
        GetComponent<AudioSource>().clip = EngineStart;

        if (soundFx)
        {

            GetComponent<AudioSource>().Play();
        }
        UnloadLevel();
        StartCoroutine(levelSelectionScreenAnimator());
        // The button's name must parse as an integer, or int.Parse throws; button 1 loads index 0.
        // UnloadLevel above runs first, so it acts on the previously loaded index.
        LoadLevel(int.Parse(obj.name) - 1);

    }


    public void HomeButtonClicked(Transform obj)
    {
        this.isPlayAnim = false;
        if (this.instructionAnimScreen.activeSelf)
        {
            // Coroutines are stopped only when the instructions are showing; isPlayAnim being
            // false also ends instructionAnim's loop at its next step.
            this.StopAllCoroutines();
        }
        DisplayStartScreen();
        audioSource.Stop();
        audioSource.clip = menuBgClip;
        audioSource.Play();


    }

    public void UndoMethod(Transform obj)
    {
        if (moveHistory.Count > 0)
        {

            // Pops the newest move and puts its block back where that move started; an empty
            // history does nothing.
            ObjectHandler lastMove = (ObjectHandler)moveHistory[moveHistory.Count - 1];

            lastMove.boxObject.position = lastMove.position;
            moveHistory.RemoveAt(moveHistory.Count - 1);
            levelMovesTextMesh.text = "Move-" + moveHistory.Count;
        }

    }

    public int GetCurrentLevelMoves()
    {
        // One less than the move count, so -1 before any move.
        return moveHistory.Count - 1;
    }

    public void OnBackButtonClick(Transform obj)
    {
        // Waits for and shows the ad alongside the screen fade; levelSelectionScreenReverseAnim
        // unloads the level.
        StartCoroutine(ReklamiGoster());
        MenuChange(gamePlayScreen, selectLevelScreenRef);

        StartCoroutine(levelSelectionScreenReverseAnim());
        audioSource.Stop();
        audioSource.clip = levelSelectionClip;
        audioSource.Play();
    }

    //GamePlayScreen
    public void OnResetButtonClick(Transform obj)
    {
        StartCoroutine(ReklamiGoster());
        // resetLevel is raised here and again inside UnloadLevel; LoadLevel then reloads the same
        // index and clears the history, so the label shows Move-0.
        if (resetLevel != null)
        {
            resetLevel();
        }
        UnloadLevel();
        LoadLevel(currentLoadedLevel);

        levelMovesTextMesh.text = "Move-" + moveHistory.Count;
    }

    bool LoadNextLevel()
    {
        // Does nothing on the last level. OnResetButtonClick reloads the current level before it
        // is hidden, and the pre-increment moves currentLoadedLevel before LoadLevel sets it
        // again.
        if (levels.Length - 1 > currentLoadedLevel)
        {
            GetComponent<AudioSource>().clip = EngineStart;
            if (soundFx)
            {

                GetComponent<AudioSource>().Play();
            }
            OnResetButtonClick(transform);
            levelCompleteScreen.SetActive(false);
            levels[currentLoadedLevel].gameObject.SetActive(false);
            LoadLevel(++currentLoadedLevel);

            return true;
        }
        return false;
    }

    public void OnPlayAgainClick(Transform obj)
    {
        StartCoroutine(ReklamiGoster());
        levelCompleteScreen.SetActive(false);
        OnResetButtonClick(obj);
    }
    void LoadLevel(int levelNumber)
    {
        // Clearing here restarts both the move counter and the undo stack for every loaded level.
        moveHistory.Clear();
        currentLoadedLevel = levelNumber;
        levels[levelNumber].gameObject.SetActive(true);
        gamePlayScreen.SetActive(true);

        levelMovesTextMesh.text = "Move-" + 0;
        levelTextMesh.text = "Level-" + (currentLoadedLevel + 1);

        audioSource.Stop();
        audioSource.clip = gameSceneClip;
        audioSource.Play();

        // Resets the three result stars to the empty sprite; stars needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            stars[i].SetSprite("stars_bg");
        }


    }
    void UnloadLevel()
    {
        if (resetLevel != null)
        {
            resetLevel();
        }
        // Reset first, then hide, so blocks return to their start positions while still enabled
        // and subscribed.
        levels[currentLoadedLevel].gameObject.SetActive(false);
        gamePlayScreen.SetActive(false);
    }
    void DisplayLevelSelectionScreen()
    {
        UnloadAllScreens();
        selectLevelScreenRef.SetActive(true);
    }

    void DisplayStartScreen()
    {
        UnloadAllScreens();
        startScreenRef.SetActive(true);
        // Passing the same object as current and target runs only the fade: the screen is hidden
        // and shown again at full mask opacity.
        MenuChange(startScreenRef, startScreenRef);

    }
    void UnloadAllScreens()
    {
        instructionAnimScreen.SetActive(false);
        startScreenRef.SetActive(false);
        selectLevelScreenRef.SetActive(false);
        levelCompleteScreen.SetActive(false);

    }

    bool LoadLevel()
    {
        // Same as LoadNextLevel without the engine sound.
        if (levels.Length - 1 > currentLoadedLevel)
        {
            OnResetButtonClick(transform);
            levelCompleteScreen.SetActive(false);
            levels[currentLoadedLevel].gameObject.SetActive(false);
            LoadLevel(++currentLoadedLevel);

            return true;
        }
        return false;
    }
    bool LoadPrevLevel()
    {
        // Mirror of LoadNextLevel: refuses at index 0 and pre-decrements before loading.
        if (currentLoadedLevel > 0)
        {
            GetComponent<AudioSource>().clip = EngineStart;

            if (soundFx)
            {

                GetComponent<AudioSource>().Play();
            }
            OnResetButtonClick(transform);
            levelCompleteScreen.SetActive(false);
            levels[currentLoadedLevel].gameObject.SetActive(false);
            LoadLevel(--currentLoadedLevel);

            return true;
        }
        return false;
    }
    IEnumerator startScreenAnimator()
    {
        startScreenRef.SetActive(false);
        yield return 0;


    }

    IEnumerator levelSelectionScreenAnimator()
    {
        selectLevelScreenRef.SetActive(false);

        yield return 0;


    }

    IEnumerator levelSelectionScreenReverseAnim()
    {
        UnloadLevel();
        gamePlayScreen.SetActive(false);
        yield return 0;

    }



    IEnumerator generateStars(float time, int len)
    {
        // Lights len stars one by one, each with particles destroyed after 2 s; three stars at
        // time 0.2 take about 0.63 s. len must not exceed the length of stars.
        int i = 0;
        while (i < len)
        {
            Vector3 pos = stars[i].transform.position;
            pos.z = pos.z - 2;
            stars[i].SetSprite("stars");
            yield return new WaitForSeconds(0.01f);
            Destroy(Instantiate(gameCompleteParticles, stars[i].transform.position, Quaternion.identity), 2f);

            yield return new WaitForSeconds(time);
            i++;

        }

    }

    IEnumerator instructionAnim(float _waitTime)
    {
        // Frame 1 comes from anim1; frames 2 to 10 follow every _waitTime seconds, switching to
        // anim2 from frame 6.
        instructionAnimSprite.Collection = anim1;
        instructionAnimSprite.SetSprite("1");
        yield return new WaitForSeconds(_waitTime);
        // Set true only after the first wait, so a Home press that clears it ends the loop at the
        // next frame.
        isPlayAnim = true;
        for (int i = 2; i < 11; i++)
        {
            if (!isPlayAnim)
            {
                break;
            }
            if (i > 5)
                instructionAnimSprite.Collection = anim2;
            instructionAnimSprite.SetSprite(string.Empty + i);

            yield return new WaitForSeconds(_waitTime);
        }
        yield return 0;

    }

    IEnumerator DoTransitionEffect()
    {
        // Fades in at one alpha unit per second, holds 0.3 s, then fades out; alpha can pass 1 or
        // 0 by one frame's step.
        float opacity = 0;
        while (opacity < 1)
        {
            opacity += Time.deltaTime;
            transitionSprite.color = new Color(0, 0, 0, opacity);
            yield return 0;
        }

        yield return new WaitForSeconds(0.3f);
        while (opacity > 0)
        {
            opacity -= Time.deltaTime;
            transitionSprite.color = new Color(0, 0, 0, opacity);
            yield return 0;
        }


    }

    public void MenuChange(GameObject current, GameObject target)
    {
        StartCoroutine(IncreaseOpacity(current, target));

    }

    IEnumerator IncreaseOpacity(GameObject current, GameObject target)
    {
        // Each step waits a frame, adds 0.05 alpha and starts a fresh copy of itself, so a fade
        // from 0 takes about 20 frames. maskColor is shared with DecreaseOpacity, and overlapping
        // MenuChange calls step the same mask.
        yield return null;
        maskColor = blackMask.color;
        maskColor.a += 0.05f;
        blackMask.color = maskColor;
        if (maskColor.a < 1)
        {
            StartCoroutine(IncreaseOpacity(current, target));
        }
        else
        {
            // The swap happens only once the mask is opaque, which hides the change.
            current.SetActive(false);
            target.SetActive(true);
            StartCoroutine(DecreaseOpacity());
        }
    }
    IEnumerator DecreaseOpacity()
    {
        yield return null;
        maskColor = blackMask.color;
        maskColor.a -= 0.05f;
        blackMask.color = maskColor;
        if (maskColor.a > 0)
        {
            StartCoroutine(DecreaseOpacity());
        }
    }

}


/// <summary>
/// One undo entry: a block and the position it had before a counted move. The second constructor
/// copies both fields, and getboxObject returns this same instance.
/// </summary>
public class ObjectHandler
{
    public Transform boxObject;
    public Vector3 position;

    public ObjectHandler(Transform obj, Vector3 pos)
    {
        boxObject = obj;
        position = pos;
    }
    public ObjectHandler(ObjectHandler obj)
    {
        this.boxObject = obj.boxObject;
        this.position = obj.position;
    }


    public ObjectHandler getboxObject()
    {
        return this;
    }
}
