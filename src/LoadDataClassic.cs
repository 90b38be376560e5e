using UnityEngine;

/// <summary>
/// Per-game data of a board scene (Classic, Survival, TimeAttack, Tutorial). It must run before the
/// scene's other scripts: they read these statics from their own Awake and Start.
/// </summary>
public class LoadDataClassic : MonoBehaviour
{
    /// <summary>
    /// Canvas width that newScale fixes; the tray slots sit at 1/6, 1/2 and 5/6 of it.
    /// </summary>
    public static float scrW;

    /// <summary>
    /// Canvas units per screen pixel. The canvas keeps the screen's aspect, so both axes share the
    /// factor.
    /// </summary>
    public static float ratioDeviceW;
    public static float ratioDeviceH;

    // Running score of every mode and the number of revives bought this game.
    public static int ClassicScore;
    public static int riviveTimes;

    /// <summary>
    /// Empty cells left in each row (checkX) and each column (checkY); 10 is an empty line.
    /// </summary>
    public static int[] checkX = new int[10];
    public static int[] checkY = new int[10];

    // Block sprites by colour, index 1..7 (0 unused), and the empty cell's sprite.
    public static Sprite[] listSpritePublic = new Sprite[8];
    public static Sprite element_default;

    // The seven block sprites in colour order 1..7.
    public Sprite[] listSprite;
    public Sprite elementDefault;

    void Awake()
    {
        scrW = 720f;
        ratioDeviceW = 720f / Screen.width;
        ratioDeviceH = ratioDeviceW;

        ClassicScore = 0;
        riviveTimes = 0;

        // Counted from the board as the scene starts, so the tutorial's lesson board counts as it is.
        checkX = new int[10];
        checkY = new int[10];
        for (int i = 0; i < 100; i++)
        {
            if (GameObject.Find("X" + i).tag.Equals("EmptySlot"))
            {
                checkX[i / 10]++;
                checkY[i % 10]++;
            }
        }

        listSpritePublic = new Sprite[8];
        for (int i = 1; i <= 7; i++)
        {
            listSpritePublic[i] = listSprite[i - 1];
        }
        element_default = elementDefault;

        // The ad revive is offered once a game.
        PlayerPrefs.SetInt("ViewedAds", 0);
    }
}
