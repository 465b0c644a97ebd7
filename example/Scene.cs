/*
 * Builds the whole game scene in code under a root that starts inactive. It creates the camera,
 * the background, the GameManager with its clips and sound holders, five UI pages with their
 * buttons and two rating panels, the level-select grid owned by LevelManager, and 24 levels made
 * from three text layouts. The helpers return what they create, so Build can assign the objects to
 * the manager's public fields. Each page, the prefab holder, both rating panels and every level
 * start inactive. Buttons get a UIButton that forwards taps to the GameManager, and blocks alone
 * sit on the layer that TouchManager's mask selects.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's scene, built in code as the engine would load it, with the components' public fields
/// wired as the scene would wire them. Every object hangs under an inactive root, so nothing runs
/// until the root is activated.
/// </summary>
public static class Scene
{
    const int BlockLayer = 8;
    /// <summary>
    /// Cell size in world units. Block colliders are 0.2 shorter than their cells, so neighbouring
    /// blocks don't overlap.
    /// </summary>
    const float Cell = 4.1f;
    /// <summary>
    /// Depth of UI objects, between the camera at -10 and the board at 0. Rating panels sit at -6
    /// and the masks at -8, nearer the camera.
    /// </summary>
    const float Ui = -5f;

    /// <summary>Six rows of six cells, the top row first; "M" is the main box, its row holds the exit.</summary>
    static readonly string[][] Layouts =
    {
        new[] { "......", "......", "MM.A..", "...A..", "......", "......" },
        new[] { "....C.", "....C.", "MM.AC.", "...A..", "..BB..", "......" },
        new[] { "......", "..A...", "MMA...", "..BBB.", "......", "......" },
    };

    public static GameObject Build()
    {
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        // 10.25 is 2.5 cells of 4.1, the centre of a six-cell row whose first cell is centred at
        // 0, so the camera is centred on the board.
        Child(root, "Main Camera", 10.25f, 10.25f, -10).AddComponent<Camera>().orthographicSize = 24;
        Child(root, "Background", 10.25f, 10.25f, 5).tag = "Background";
        // Found again by name because the line above keeps no reference to the Background object.
        Box(root.transform.FindChild("Background").gameObject, 40, 60, 1);

        GameObject managerObject = Child(root, "GameManager", 0, 0, 0);
        GameManager manager = managerObject.AddComponent<GameManager>();
        managerObject.AddComponent<AudioSource>().playOnAwake = false;
        manager.gameSceneClip = Clip("game");
        manager.gameCompleteClip = Clip("complete");
        manager.levelSelectionClip = Clip("level select");
        manager.menuBgClip = Clip("menu");
        manager.EngineStart = Clip("engine start");
        // Music plays from its own object, starting on the menu clip. Game.Print reads this
        // source's clip, mute and playing state.
        AudioSource music = Child(root, "Music", 0, 0, 0).AddComponent<AudioSource>();
        music.clip = manager.menuBgClip;
        manager.audioSource = music;
        // Three sound holders in this fixed order, each given an AudioSource by the loop below.
        manager.SoundObjects = new[] { "ClickSound", "SlideSound", "WinSound" }.Select(n => Child(root, n, 0, 0, 0)).ToArray();
        foreach (GameObject sound in manager.SoundObjects)
        {
            sound.AddComponent<AudioSource>();
        }
        manager.blackMask = Child(root, "BlackMask", 10.25f, 10.25f, -8).AddComponent<SpriteRenderer>();
        manager.transitionSprite = Child(root, "Transition", 10.25f, 10.25f, -8).AddComponent<SpriteRenderer>();
        GameObject prefabs = Child(root, "Prefabs", 0, 0, 0);
        // Deactivating the holder leaves the Particles object under it inactive in the hierarchy.
        prefabs.SetActive(false);
        manager.gameCompleteParticles = Child(prefabs, "Particles", 0, 0, 0);

        GameObject start = Page(root, "Start");
        manager.startScreenRef = start;
        manager.startScreenLayout = start.AddComponent<tk2dUILayout>();
        // These are passed to RatingPanel and stored in the start panel's Review.ObjectsToDisable.
        GameObject[] startButtons =
        {
            Button(start, "Play", "OnPlayButtonClick", 2, -6),
            Button(start, "Help", "OnHelpButtonClick", 6, -6),
            Button(start, "Sound", "OnToggleSound", 10, -6),
            Button(start, "Rate", "OnRateStartScreen", 14, -6),
            Button(start, "MoreGames", "MoreGames", 18, -6),
            Social(start, "Like", TouchSocial.ButtonType.FbLike, 2, -10),
            Social(start, "Share", TouchSocial.ButtonType.Share, 6, -10),
        };
        manager.SoundButton = start.transform.FindChild("Sound");
        // Positions are given in world coordinates, so this child repeats its button's (10, -6).
        manager.soundFxSprite = Sprite(manager.SoundButton.gameObject, "ButtonGraphic", 10, -6, "sound_on-ipad");
        manager.RateStart = RatingPanel(start, "RateStart", startButtons);

        GameObject select = Page(root, "LevelSelect");
        manager.selectLevelScreenRef = select;
        Button(select, "Home", "HomeButtonClicked", 2, -6);
        LevelManager levelManager = Child(root, "LevelManager", 0, 0, 0).AddComponent<LevelManager>();
        levelManager.gameObject.AddComponent<AudioSource>().playOnAwake = false;
        // 24 buttons laid out six to a row. LevelButton sets their positions and lock state.
        levelManager.Levels = Enumerable.Range(0, 24).Select(i => LevelButton(select, i)).ToArray();

        GameObject help = Page(root, "Instruction");
        manager.instructionAnimScreen = help;
        Button(help, "Home", "HomeButtonClicked", 2, -6);
        manager.anim1 = Child(root, "anim1", 0, 0, 0).AddComponent<tk2dSpriteCollectionData>();
        manager.anim2 = Child(root, "anim2", 0, 0, 0).AddComponent<tk2dSpriteCollectionData>();
        manager.instructionAnimSprite = Sprite(help, "InstructionSprite", 10, 10, "1");
        // Two empty sprite collections are created, and the instruction sprite starts on anim1.
        manager.instructionAnimSprite.Collection = manager.anim1;

        GameObject play = Page(root, "GamePlay");
        manager.gamePlayScreen = play;
        // The gameplay buttons and texts sit at y 28, above the board, whose cell centres run from
        // y 0 to 20.5.
        Button(play, "Undo", "UndoMethod", 2, 28);
        Button(play, "Reset", "OnResetButtonClick", 6, 28);
        Button(play, "Back", "OnBackButtonClick", 10, 28);
        manager.levelTextMesh = Child(play, "LevelText", 14, 28, Ui).AddComponent<tk2dTextMesh>();
        manager.levelMovesTextMesh = Child(play, "MovesText", 18, 28, Ui).AddComponent<tk2dTextMesh>();

        GameObject complete = Page(root, "LevelComplete");
        manager.levelCompleteScreen = complete;
        // nextButton and prevButton are assigned inside the initializer, so the same objects go
        // both to the manager and to the array handed to the rating panel.
        GameObject[] completeButtons =
        {
            manager.nextButton = Button(complete, "Next", "LoadNextLevel", 2, -6),
            manager.prevButton = Button(complete, "Prev", "LoadPrevLevel", 6, -6),
            Button(complete, "PlayAgain", "OnPlayAgainClick", 10, -6),
            Button(complete, "ResultBack", "LevelCompleteBack", 14, -6),
            Button(complete, "Rate", "OnRateLevelCompleteScreen", 18, -6),
        };
        // Score1 to Score3 sit at x 6, 10 and 14 (2 + 4i) and all start on the stars_bg sprite.
        manager.stars = Enumerable.Range(1, 3).Select(i => Sprite(complete, "Score" + i, 2 + 4 * i, 18, "stars_bg")).ToArray();
        manager.completeSpriteLable = Sprite(complete, "CompleteLabel", 10, 22, "good");
        manager.RateLevel = RatingPanel(complete, "RateLevel", completeButtons);

        Child(root, "Socials", 0, 0, 0).AddComponent<Socials>();
        Child(root, "TouchManager", 0, 0, 0).AddComponent<TouchManager>().layerMask = 1 << BlockLayer;
        Child(root, "ObjectMover", 0, 0, 0).AddComponent<ObjectMover>();
        // Level1 to Level24 cycle through the three layouts; see Level.
        manager.levels = Enumerable.Range(0, 24).Select(i => Level(root, i)).ToArray();
        return root;
    }

    static GameObject Child(GameObject parent, string name, float x, float y, float z)
    {
        GameObject child = new GameObject(name);
        // Position is set after parenting and in world terms, so a child's coordinates never
        // depend on its parent's.
        child.transform.parent = parent.transform;
        child.transform.position = new Vector3(x, y, z);
        return child;
    }

    static BoxCollider Box(GameObject owner, float width, float height, float depth)
    {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        return box;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static GameObject Page(GameObject root, string name)
    {
        GameObject screen = Child(root, name, 0, 0, Ui);
        screen.SetActive(false);
        return screen;
    }

    static tk2dSprite Sprite(GameObject parent, string name, float x, float y, string sprite)
    {
        tk2dSprite result = Child(parent, name, x, y, Ui).AddComponent<tk2dSprite>();
        result.SetSprite(sprite);
        return result;
    }

    /// <summary>A tap sends the handler's name to the GameManager, as the 2D toolkit's buttons do.</summary>
    static GameObject Button(GameObject screen, string name, string handler, float x, float y)
    {
        GameObject button = Child(screen, name, x, y, Ui);
        Box(button, 3, 2, 1);
        // The 3 by 2 collider is what the pointer has to hit for UIButton.OnMouseDown to run.
        button.AddComponent<UIButton>().handler = handler;
        return button;
    }

    static GameObject Social(GameObject screen, string name, TouchSocial.ButtonType type, float x, float y)
    {
        GameObject button = Child(screen, name, x, y, Ui);
        Box(button, 3, 2, 1);
        button.AddComponent<TouchSocial>().buttonType = type;
        return button;
    }

    /// <summary>Button "N" loads level N; only the first is unlocked and only the first seven are shown.</summary>
    static GameObject LevelButton(GameObject screen, int index)
    {
        // Named by level number 1 to 24, with six buttons per row from x -4 to 16 and rows 2.5
        // apart going down from y 32. For example, index 7 (button "8") lands at (0, 29.5).
        GameObject button = Button(screen, (index + 1).ToString(), "OnLevelSelect", -4 + 4 * (index % 6), 32 - 2.5f * (index / 6));
        // Lock and Text are opposites: button 1 shows its Text and has a live collider, while
        // every other button shows Lock and its collider is off.
        Child(button, "Lock", 0, 0, Ui).SetActive(index > 0);
        Child(button, "Text", 0, 0, Ui).SetActive(index == 0);
        button.GetComponent<BoxCollider>().enabled = index == 0;
        // Buttons 8 to 24 start hidden, so only seven are on screen.
        button.SetActive(index < 7);
        return button;
    }

    static GameObject RatingPanel(GameObject screen, string name, GameObject[] under)
    {
        // The panel sits at depth -6, nearer the camera than its page's buttons at -5.
        GameObject panel = Child(screen, name, 10, 10, -6);
        Review review = panel.AddComponent<Review>();
        // Five stars at x 2, 6, 10, 14 and 18 (4i - 2). Their MeshRenderers start off, so no star
        // is lit at first.
        review.Stars = Enumerable.Range(1, 5).Select(i => Touchable(panel, "Star" + i, 4 * i - 2, 12)).ToArray();
        foreach (GameObject star in review.Stars)
        {
            star.AddComponent<MeshRenderer>().enabled = false;
        }
        // Rate and Contact share a spot and the name "rate". Game.Print tells them apart by Rate's
        // activeSelf.
        review.Rate = Touchable(panel, "rate", 6, 6);
        review.Contact = Touchable(panel, "rate", 6, 6);
        // The Cross also gets a StarTouch, but no field refers to it.
        Touchable(panel, "Cross", 14, 6);
        review.ObjectsToDisable = under;
        review.BundleId = "com.studio.example";
        panel.SetActive(false);
        return panel;
    }

    static GameObject Touchable(GameObject panel, string name, float x, float y)
    {
        GameObject touchable = Child(panel, name, x, y, -6);
        Box(touchable, 3, 2, 1);
        touchable.AddComponent<StarTouch>();
        return touchable;
    }

    /// <summary>
    /// "LevelN": a board of 4.1-unit cells walled all round but for the exit in the main box's row,
    /// where the destination sits a little past the board's edge.
    /// </summary>
    static Transform Level(GameObject root, int index)
    {
        GameObject level = Child(root, "Level" + (index + 1), 0, 0, 0);
        // edge = 22.55 is half a cell past the last cell centre (5 × 4.1), and mid = 10.25 is the
        // board centre. Each wall sits a further 0.5 out.
        float edge = 5.5f * Cell, mid = 2.5f * Cell;
        Box(Child(level, "WallLeft", -Cell / 2 - 0.5f, mid, 0), 1, 6 * Cell + 2, 2);
        Box(Child(level, "WallBottom", mid, -Cell / 2 - 0.5f, 0), 6 * Cell + 2, 1, 2);
        Box(Child(level, "WallTop", mid, edge + 0.5f, 0), 6 * Cell + 2, 1, 2);
        // The low part spans y -2.05 to 10.25 and the high part spans 14.35 to 22.55. That leaves
        // an opening from 10.25 to 14.35, exactly the third row's cell centred at y 12.3.
        Box(Child(level, "WallRightLow", edge + 0.5f, Cell, 0), 1, 3 * Cell, 2);
        Box(Child(level, "WallRightHigh", edge + 0.5f, 4.5f * Cell, 0), 1, 2 * Cell, 2);
        // The destination sits at x 23.75, past the opening in the exit row at y 12.3.
        GameObject destination = Child(level, "Destination", edge + 1.2f, 3 * Cell, 0);
        destination.tag = "Destination";
        Box(destination, 2, Cell, 2);
        // Level indexes 0, 1 and 2 use layouts 0, 1 and 2; index 3 uses layout 0 again, and so on.
        string[] rows = Layouts[index % Layouts.Length];
        // One block per distinct letter, in order of first appearance when reading the rows from
        // top to bottom.
        foreach (char letter in string.Concat(rows).Distinct().Where(c => c != '.'))
        {
            // Cell i is row i / 6 and column i % 6. x comes from the column, and y = (5 - row) ×
            // Cell counts up from the bottom. In layout 0, the M cells 12 and 13 become (0, 12.3)
            // and (4.1, 12.3).
            var cells = Enumerable.Range(0, 36).Where(i => rows[i / 6][i % 6] == letter).Select(i => new Vector3(i % 6 * Cell, (5 - i / 6) * Cell, 0)).ToArray();
            // The block's centre is the mean of its cells, so M in layout 0 sits at (2.05, 12.3).
            float x = cells.Average(c => c.x), y = cells.Average(c => c.y);
            // A block is horizontal when all its cells share one row, so a one-cell block would
            // also count as horizontal.
            bool horizontal = cells.Select(c => c.y).Distinct().Count() == 1;
            GameObject block = Child(level, letter == 'M' ? "MainBox" : letter.ToString(), x, y, 0);
            block.tag = horizontal ? "Horizontal" : "Vertical";
            block.layer = BlockLayer;
            // The collider is cells × Cell - 0.2 along the block's axis and Cell - 0.2 across it,
            // so M in layout 0 is 8 by 3.9.
            Box(block, horizontal ? cells.Length * Cell - 0.2f : Cell - 0.2f, horizontal ? Cell - 0.2f : cells.Length * Cell - 0.2f, 2);
            DragableObject dragable = block.AddComponent<DragableObject>();
            dragable.objectType = horizontal ? ObjectType.Horizontal : ObjectType.Vertical;
            dragable.masterBox = letter == 'M';
        }
        level.SetActive(false);
        return level.transform;
    }
}

/// <summary>A UI button as the 2D toolkit's: a tap sends its handler's name to the GameManager with the button's Transform.</summary>
public class UIButton : MonoBehaviour
{
    public string handler;

    void OnMouseDown()
    {
        // The button's own Transform goes along as the message argument.
        GameManager.instance.gameObject.SendMessage(handler, transform);
    }
}
