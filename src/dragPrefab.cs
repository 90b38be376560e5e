/*
 * Runs a 10x10 block-placement board. Each frame DragPrefab lets the player pick one of three tray
 * pieces, drag it, and on release either send it back or stamp it onto the cells HightlightOnboard
 * has listed. Each stamped cell goes through CheckFullfill, which keeps the row and column counts
 * in LoadDataClassic and calls the SetDefaultSlot methods to empty full lines, collect gems and
 * build the combo count. CheckGameOver then asks CheckBlur whether each remaining tray piece still
 * fits; when none do, ShowRevive and CountDown offer a revive before loading GameOver. Pieces are
 * found by tags MovingItem1 to MovingItem3, cells by names X0 to X99 and tags EmptySlot or
 * FullSlot.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene objects such as cells, labels and tray pieces are looked up by name or tag each time they
/// are needed, not cached. This component's own transform is the parent for combo banners and
/// flying gem clones.
/// </summary>
public class dragPrefab : MonoBehaviour
{
    /// <summary>
    /// The tray piece being dragged. It is chosen at mouse-down and kept until release, where it is
    /// either destroyed on a committed drop or set back to null after being returned to its tray
    /// slot.
    /// </summary>
    GameObject currentObj;
    /// <summary>
    /// Scratch reference used only while spawning a fresh set of three tray pieces.
    /// </summary>
    GameObject objAddnew;

    /// <summary>
    /// Tray position of the held piece, taken from the slot it was picked from, so a rejected drop
    /// can snap it back: scrW/6, scrW/2 or 5*scrW/6, always at y 135.
    /// </summary>
    Vector3 originPos;
    private float posX;
    private float posY;
    /// <summary>
    /// Cell count of the last piece placed, which is also its base score: I1 gives 1, Sq9 gives 9.
    /// </summary>
    private int scoreItem;
    /// <summary>
    /// Lines cleared by the current drop. SetDefaultSlotY and SetDefaultSlotX add 1 each and
    /// SetDefaultSlotYX adds 2; the total sets the combo bonus and banner, and is zeroed after
    /// every release.
    /// </summary>
    private int times; //check for clear
    /// <summary>
    /// Number of tray pieces CheckGameOver found with no free spot. It is zeroed at each release,
    /// before the check runs.
    /// </summary>
    private int blurItems;
    /// <summary>
    /// Result slot written by CheckBlur: false when the piece fits somewhere on the board, true
    /// when no placement is free. CheckGameOver reads this field after each call.
    /// </summary>
    private bool checkBlur;
    /// <summary>
    /// Rows cleared so far in the current drop. A row clear raises every other open column's count
    /// by one, so CheckFullfill subtracts this before testing a column for completion.
    /// </summary>
    private int remind4ClearX;
    /// <summary>
    /// Columns cleared so far in the current drop. It is subtracted from row counts in
    /// CheckFullfill for the same reason.
    /// </summary>
    private int remind4ClearY;

    /// <summary>
    /// While true, a mouse press does not pick a piece.
    /// </summary>
    private bool waiting;
    /// <summary>
    /// Set only when CountDown reaches zero without interruption; the game-over branch needs it
    /// true.
    /// </summary>
    private bool IsOver = false;

    /// <summary>
    /// Clips for a committed drop, a rejected drop, and picking up the piece in slot 1, 2 or 3.
    /// </summary>
    public AudioClip successMove;
    public AudioClip failMove;
    public AudioClip block1Select;
    public AudioClip block2Select;
    public AudioClip block3Select;
    /// <summary>
    /// Effect spawned over each cleared cell by Wait and destroyed one second later.
    /// </summary>
    [SerializeField]   GameObject destroyBlockFx;
    /// <summary>
    /// Score before the current drop. Wait4Second counts the score label up from this value.
    /// </summary>
    int beginScore;
    /// <summary>
    /// Gems collected by line clears during the current drop. After scoring they are added to the
    /// TotalGems preference.
    /// </summary>
    int eatGems;
    /// <summary>
    /// Committed placements since the scene loaded. Every tenth one turns a filled cell into a gem
    /// cell.
    /// </summary>
    int timesMoving;

    /// <summary>
    /// Snapshot of the cells tagged FullSlot, taken only when a gem is about to be placed.
    /// </summary>
    GameObject[] listFullPlaceholder;
    /// <summary>
    /// Marks gem cells. The clear methods compare each cell's sprite with this one by reference, so
    /// a cell counts as a gem only while it shows exactly this sprite.
    /// </summary>
    public Sprite gems_sprite;
    public Sprite effect_sprite1;
    public Sprite effect_sprite2;
    public AudioClip clearobject;
    public AudioClip gameoverMusic;
    public AudioClip countdownSound;

    /// <summary>
    /// Banners shown after a drop that clears one line (on a random chance), two lines, or three or
    /// more.
    /// </summary>
    [SerializeField]
    GameObject goodPrefab;
    [SerializeField]
    GameObject greatPrefab;
    [SerializeField]
    GameObject awesomePrefab;

    /// <summary>
    /// Panel instantiated by ShowRevive once no tray piece fits.
    /// </summary>
    public GameObject Rivivepanel;
    /// <summary>
    /// Template whose text is set to "+ n" before a copy is instantiated, so each copy carries the
    /// score of its own drop.
    /// </summary>
    public GameObject TextBlock;
    /// <summary>
    /// Anchored position the flying gem clones tween to over half a second.
    /// </summary>
    [SerializeField] Vector2 targetJewel;
    /// <summary>
    /// Template cloned once per gem collected. Each clone is activated, flown to targetJewel and
    /// destroyed when its tween completes.
    /// </summary>
    [SerializeField] GameObject jewelClone;
    /// <summary>
    /// Shaken by the combo effects. More lines cleared gives a higher vibrato and more loops.
    /// </summary>
    [SerializeField] RectTransform panel;

    /// <summary>
    /// Pool of piece prefabs. Each refill draws three at random, and the same prefab may be drawn
    /// more than once.
    /// </summary>
    public List<GameObject> listObj;
    [SerializeField] Transform parrentBlock;
    /// <summary>
    /// Parent for the score popups and the revive panel.
    /// </summary>
    public Transform parentTransform;

    /// <summary>
    /// Sprite of the held piece's first child, captured at pick-up. Wait briefly shows it on every
    /// cleared cell.
    /// </summary>
    private Sprite currentSprite;
    /// <summary>
    /// Pieces placed from the current tray. The third placement triggers a refill of all three
    /// slots.
    /// </summary>
    private int countBlockSpawn;
    /// <summary>
    /// Pieces still in the tray. It is lowered on each placement and reset to 3 in Awake and on
    /// refill, and CheckGameOver compares the blocked count with it.
    /// </summary>
    private int totalBlock;
    // Use this for initialization
    void Awake()
    {
        // Counters start clean on every scene load: no cleared lines, an empty refill count, a
        // full tray of three and no pending score.
        times = 0;
        countBlockSpawn = 0;
        totalBlock = 3;
        scoreItem = 0;

        // ShowRevive stops the music and sets StopMusic to 1. On the next load of this scene the
        // loop is restarted here, but only if background music is enabled, and the flag is cleared
        // so the restart happens once.
        if (PlayerPrefs.GetInt("StopMusic") == 1 && PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
        {
            SoundManager.instance.musicLoop.Play();
            PlayerPrefs.SetInt("StopMusic", 0);
        }

        // Fits the canvas to the current screen. newScale keeps the reference width at 720 and
        // derives the height from the aspect ratio.
        newScale(GameObject.Find("Canvas").gameObject, Screen.width, Screen.height);
    }

    void Start()
    {
        // Asks APIHelper to show its banner once this component has started.
        APIHelper.Instance.ShowBanner();
    }

    // Update is called once per frame
    void Update()
    {
        // All input handling happens in this one call each frame: pick on press, follow while
        // held, then commit or return on release.
        DragPrefab();
    }

    /// <summary>
    /// Handles the three phases of a drag in separate blocks. The release block does most of the
    /// work: it commits the piece, runs line clears through CheckFullfill, scores, refills the tray
    /// and checks for game over.
    /// </summary>
    void DragPrefab()
    {
        if (Input.GetMouseButtonDown(0) && !waiting)
        {
            // Scales the mouse position into canvas units so it can be compared with the pieces'
            // localPosition. Both ratios come from LoadDataClassic.
            float mX = Input.mousePosition.x * LoadDataClassic.ratioDeviceW;
            float mY = Input.mousePosition.y * LoadDataClassic.ratioDeviceH;
            // Each slot is tested in turn, and a later match overwrites an earlier one. If a tap
            // is within reach of two pieces, the higher-numbered slot wins.
            if (GameObject.FindGameObjectWithTag("MovingItem1") != null)
            {
                float x = GameObject.FindGameObjectWithTag("MovingItem1").gameObject.transform.localPosition.x;

                // Hit test: the tap must be in the tray band (canvas y below 200) and within 50
                // units either side of the piece's x. Example: piece at x 360, tap at x 390, y 150
                // gives a difference of 30, so the piece is picked.
                if (mY < 200 && mX - x < 50 && mX - x > -50)
                {
                    SoundManager.instance.Play1Song(block1Select);
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem1").gameObject;
                    currentSprite = currentObj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;

                    // Home of slot 1. With scrW 720 this is x 120, y 135.
                    originPos =
                        new Vector3(LoadDataClassic.scrW / 6f, 135f,
                            0F);
                }
            }

            if (GameObject.FindGameObjectWithTag("MovingItem2") != null)
            {
                float x2 =
                    GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.localPosition.x;
                if (mY < 200 && mX - x2 < 50 && mX - x2 > -50)
                {
                    SoundManager.instance.Play1Song(block2Select);
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem2").gameObject;

                    currentSprite = currentObj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
                    // Home of slot 2. With scrW 720 this is x 360.
                    originPos =
                        new Vector3(LoadDataClassic.scrW / 2f, 135f,
                            0F);
                }
            }

            if (GameObject.FindGameObjectWithTag("MovingItem3") != null)
            {
                float x3 =
                    GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.localPosition.x;
                if (mY < 200 && mX - x3 < 50 && mX - x3 > -50)
                {
                    SoundManager.instance.Play1Song(block3Select);
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem3").gameObject;
                    currentSprite = currentObj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
                    // Home of slot 3. With scrW 720 this is x 600.
                    originPos =
                        new Vector3(LoadDataClassic.scrW * 5f / 6f, 135f,
                            0F);
                }
            }

            // Enlarges the picked piece from its tray scale of 7 to 13.5 while it is dragged. A
            // rejected drop restores scale 7.
            if (currentObj != null)
            {
                currentObj.transform.localScale = new Vector3(13.5f, 13.5f, 1f);
            }
        }

        // While the button is held, the piece follows the pointer every frame.
        if (Input.GetMouseButton(0) && currentObj != null)
        {
            // These three names get a larger lift above the pointer: 120 instead of 70, divided by
            // ratioDeviceH.
            if (currentObj.name.Equals("I41") || currentObj.name.Equals("I52") || currentObj.name.Equals(("Sq9")))
            {
                // The x factor is ratioDeviceW plus 0.1, so the piece sits further right of the
                // pointer the further right it goes. With a ratio of 1 and pointer x 500 it sits
                // at 550.
                currentObj.transform.localPosition = new Vector3(
                    Input.mousePosition.x * (LoadDataClassic.ratioDeviceW + 0.1f),
                    Input.mousePosition.y * LoadDataClassic.ratioDeviceH + 120f / (LoadDataClassic.ratioDeviceH),
                    0F);
            }
            else
            {
                currentObj.transform.localPosition = new Vector3(
                    Input.mousePosition.x * (LoadDataClassic.ratioDeviceW + 0.1f),
                    Input.mousePosition.y * LoadDataClassic.ratioDeviceH + 70f / (LoadDataClassic.ratioDeviceH),
                    0F);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Per-drop counters are zeroed on every release, including a release with no piece
            // held.
            remind4ClearX = 0;
            remind4ClearY = 0;
            eatGems = 0;
            blurItems = 0;

            // A held piece is committed only when HightlightOnboard.IsReplace is false; otherwise
            // the else branch sends it back to its slot. The cells to fill come from
            // HightlightOnboard.listNameObjPublic.
            if (!HightlightOnboard.IsReplace)
            {
                if (currentObj != null)
                {
                    timesMoving++;
                    // Name, tag and parent are read before Destroy, because the switch, the tray
                    // shift and the refill all need them.
                    string objName = currentObj.name;
                    string tagObj = currentObj.transform.tag;
                    Transform parentBlock = currentObj.transform.parent;
                    // Unity destroys the object only after the current frame's updates, so it can
                    // still be found by its tag in the lines below.
                    Destroy(currentObj);
                    totalBlock--;
                    // Closes the gap in the tray. The dropped piece's tag is cleared first so
                    // later lookups cannot find it; then slot 2 moves to 1 and slot 3 to 2.
                    // MoveItem2 must start before MoveItem3: each retags synchronously before its
                    // first yield, and the reverse order would leave two pieces tagged
                    // MovingItem2.
                    if (tagObj.Equals("MovingItem1"))
                    {
                        GameObject.FindGameObjectWithTag("MovingItem1").gameObject.transform.tag =
                            "Untagged";
                        StartCoroutine(MoveItem2());
                        StartCoroutine(MoveItem3());
                    }
                    else if (tagObj.Equals("MovingItem2"))
                    {
                        // Removing slot 2 only needs slot 3 to slide into its place.
                        GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.tag =
                            "Untagged";
                        StartCoroutine(MoveItem3());
                    }
                    else
                    {
                        // Removing slot 3 leaves nothing to shift.
                        GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.tag =
                            "Untagged";
                    }

                    // Every case below does the same three things with different values. It paints
                    // each target cell with one sprite from LoadDataClassic.listSpritePublic, tags
                    // it FullSlot and passes it to CheckFullfill, then shows a "+ n" popup where n
                    // is the piece's cell count. Because CheckFullfill runs per cell in list
                    // order, line clears, gem counts and times are all settled before the scoring
                    // below.
                    switch (objName)
                    {
                        // I1 covers one cell, scores 1 and uses sprite index 6.
                        case "I1":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[6];
                                // The tag must be written before CheckFullfill. A line clear it
                                // triggers retags the cell EmptySlot, and writing FullSlot
                                // afterwards would leave a cleared cell marked as full.
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 1;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;

                        // I21 and I22 both score 2 with sprite index 4. In CheckBlur, I21 is two
                        // cells down a column and I22 is two cells along a row.
                        case "I21":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 2;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I22":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 2;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // I31 and I32 score 3 with sprite index 3. In CheckBlur they are three
                        // cells down a column and three along a row.
                        case "I31":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[3];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I32":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[3];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // I41 and I42 score 4 with sprite index 7. In CheckBlur they are four
                        // cells down a column and four along a row.
                        case "I41":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[7];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I42":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[7];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // I51 and I52 score 5 with sprite index 4. CheckBlur tests I51 along a row
                        // and I52 down a column.
                        case "I51":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I52":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // The four Ag2 shapes are three-cell corners. Each scores 3 and uses
                        // sprite index 1.
                        case "Ag21":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag22":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag23":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag24":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // The four Ag3 shapes are five-cell corners with arms of three. Each
                        // scores 5 and uses sprite index 2.
                        case "Ag31":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag32":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag33":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag34":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // Sq4 is a 2x2 block worth 4, sharing sprite index 7 with the four-cell
                        // lines.
                        case "Sq4":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[7];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // Sq9 is a 3x3 block worth 9, the largest score per piece, with sprite
                        // index 2.
                        case "Sq9":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 9;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // The four T shapes each cover four cells, score 4 and use sprite index 6.
                        case "T1":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "T2":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "T3":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "T4":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // The four Z shapes each cover four cells, score 4 and use sprite index 5.
                        case "Z1":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Z2":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Z3":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Z4":
                            foreach (var objFilled in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(objFilled).gameObject.GetComponent<Image>().sprite =
                                    LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(objFilled).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(objFilled);
                            }

                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                    }

                    // Counts pieces used from this tray. The third use triggers a refill of all
                    // three slots.
                    countBlockSpawn++;
                    if (countBlockSpawn == 3)
                    {
                        // Slot width is a third of the screen, so slot i sits at width/2 +
                        // (i-1)*width. With scrW 720 that is x 120, 360 and 600, the same points
                        // used for originPos and by MoveItem2 and MoveItem3.
                        float width = LoadDataClassic.scrW / 3f;
                        for (int i = 1; i < 4; i++)
                        {
                            // Random.Range with int arguments excludes the upper bound, so every
                            // index of listObj can be drawn.
                            objAddnew = listObj[Random.Range(0, listObj.Count)];
                            // The prefab name is copied back after Instantiate because Unity
                            // appends "(Clone)" to the copy's name. Both the placement switch and
                            // CheckBlur choose their case by exact name.
                            string prefabName = objAddnew.transform.name;
                            // New pieces go under the parent of the piece just destroyed; that
                            // parent was read before Destroy.
                            objAddnew = Instantiate(objAddnew, parentBlock);
                            objAddnew.transform.name = prefabName;
                            objAddnew.transform.tag = "MovingItem" + i;
                            objAddnew.transform.localScale = new Vector3(7f, 7f, 1f);
                            // Each new piece starts at y 0 and tweens up to the tray line at y 135
                            // over 0.2 seconds.
                            objAddnew.transform.localPosition = new Vector3(width / 2 + (i - 1) * width, 0, 0);
                            objAddnew.transform.DOLocalMoveY(135f, 0.2f).SetEase(Ease.Linear);
                        }

                        countBlockSpawn = 0;
                        // The tray is full again, so the game-over test compares the blocked count
                        // against three pieces.
                        totalBlock = 3;
                    }

                    // The success sound plays only when the sound-effects preference is 1.
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.PlaySingle(successMove);
                    }

                    // Captured before the score changes so Wait4Second can count up from the old
                    // value.
                    beginScore = LoadDataClassic.ClassicScore;

                    // Combo scoring: one line adds 15 (1 x 1.5 x 10), two add 30 and three add 45;
                    // a drop with no clear scores only its cell count. Example: an Sq9 that clears
                    // two lines adds 9 + 30 = 39.
                    if (times > 0)
                    {
                        LoadDataClassic.ClassicScore = LoadDataClassic.ClassicScore + scoreItem + (int) (times * 1.5 * 10);

                        if (times == 1)
                        {
                            // One line gives a short shake of 5 loops. The good banner appears
                            // only when rand is 6 to 9, a 4 in 10 chance, since Random.Range(0,
                            // 10) yields 0 to 9.
                            panel.DOShakeAnchorPos(.05f, 5, 70, 90, false, true).SetLoops(5);
                            int rand = Random.Range(0, 10);
                            if (rand > 5)
                            {
                                GameObject go =
                                    Instantiate(goodPrefab);
                                // Banners are parented to this component's transform, at unit
                                // scale and centred on it.
                                go.transform.SetParent(transform);
                                go.transform.localScale = Vector3.one;
                                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                            }
                        }

                        if (times == 2)
                        {
                            // Two lines, including one cell that finishes its row and column
                            // together: vibrato 90, 7 loops, and always the great banner.
                            panel.DOShakeAnchorPos(.05f, 5, 90, 90, false, true).SetLoops(7);
                            GameObject go = Instantiate(greatPrefab);
                            go.transform.SetParent(transform);
                            go.transform.localScale = Vector3.one;
                            go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        }

                        if (times >= 3)
                        {
                            // Three or more lines: vibrato 120, 10 loops and the awesome banner.
                            panel.DOShakeAnchorPos(.05f, 5, 120, 90, false, true).SetLoops(10);
                            GameObject go = Instantiate(awesomePrefab);
                            go.transform.SetParent(transform);
                            go.transform.localScale = Vector3.one;
                            go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        }
                    }
                    else
                    {
                        LoadDataClassic.ClassicScore += scoreItem;
                    }

                    // Animates the score label. The stored total was already updated above.
                    StartCoroutine(Wait4Second(LoadDataClassic.ClassicScore));

                    // eatGems was filled during the CheckFullfill calls inside the switch above.
                    if (eatGems > 0)
                    {
                        // Gems are saved at once to the TotalGems preference, the label is
                        // refreshed, and SaveToPost is set to 1.
                        PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + eatGems);
                        GameObject.Find("TotalGems").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("TotalGems");
                        PlayerPrefs.SetInt("SaveToPost", 1);
                    }

                    // Runs after the refill, so the new tray of three is judged rather than the
                    // emptied one.
                    CheckGameOver();
                }

                // Reset after scoring so the next drop's combo starts from zero.
                times = 0;

                // Every 10th placement turns one random filled cell into a gem cell, once: a
                // release with no block held adds none. The gem is only a sprite, found again when
                // the cell's line is cleared.
                if (timesMoving % 10 == 0 && currentObj != null)
                {
                    // Any cell tagged FullSlot can be drawn, including one that already shows a
                    // gem.
                    listFullPlaceholder = GameObject.FindGameObjectsWithTag("FullSlot");
                    if (listFullPlaceholder.Length > 0)
                    {
                        listFullPlaceholder[Random.Range(0, listFullPlaceholder.Length)].GetComponent<Image>()
                            .sprite = gems_sprite;
                    }
                }
            }
            else
            {
                // Rejected drop: plays failMove when sound effects are on, returns the piece to
                // the slot it came from at tray scale, and releases it.
                if (currentObj != null)
                {
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.PlaySingle(failMove);
                    }

                    currentObj.transform.localPosition = originPos;
                    currentObj.transform.localScale = new Vector3(7f, 7f, 1f);
                    currentObj = null;
                }
            }
        }
    }

    /// <summary>
    /// Started when no tray piece fits. It resets the two flags CountDown watches, stops the music
    /// and sets StopMusic so Awake restarts it on the next load, and greys the tray. Two seconds
    /// later it opens the revive panel and starts CountDown.
    /// </summary>
    IEnumerator ShowRevive()
    {
        PlayerPrefs.SetInt("IsPressRivive", 0);
        PlayerPrefs.SetInt("SkipCountDown", 0);

        SoundManager.instance.StopMusic();
        PlayerPrefs.SetInt("StopMusic", 1);

        if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
        {
            SoundManager.instance.PlaySingle(gameoverMusic);
        }

        // Each tray piece still present is tinted half grey and half transparent through its
        // renderers' materials.
        if (GameObject.FindWithTag("MovingItem1") != null)
        {
            SpriteRenderer[] allSr =
                GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>();
            foreach (var sr in allSr)
            {
                sr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        if (GameObject.FindWithTag("MovingItem2") != null)
        {
            SpriteRenderer[] allSr =
                GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>();
            foreach (var sr in allSr)
            {
                sr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        if (GameObject.FindWithTag("MovingItem3") != null)
        {
            SpriteRenderer[] allSr =
                GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>();
            foreach (var sr in allSr)
            {
                sr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }

        yield return new WaitForSeconds(2);
        GameObject revive = Instantiate(Rivivepanel, parentTransform);
        // The panel is tweened to full scale over 0.2 seconds, starting from whatever scale the
        // prefab holds.
        revive.transform.DOScale(new Vector3(1f, 1f, 1f), .2f);

        PlayerPrefs.SetString("ScreenName", "Revival");
        // The revive count rises by one per offer, and the label shows five times it: the first
        // offer reads 5, the second 10.
        LoadDataClassic.riviveTimes += 1;
        // RiviveDiamond is looked up only after the panel has been instantiated.
        GameObject.Find("RiviveDiamond").GetComponent<Text>().text = "" + 5 * LoadDataClassic.riviveTimes;
        StartCoroutine(CountDown());
    }

    /// <summary>
    /// Empties column j, which is cells j, j+10, ... j+90, after CheckFullfill found it complete.
    /// row is the row of the cell just placed. Example: j 4 clears X4, X14, ... X94.
    /// </summary>
    void SetDefaultSlotY(int j, int row)
    {
        SoundManager.instance.Play1Song(clearobject);
        for (int i = j; i < 100; i = i + 10)
        {
            string nameSlot = "X" + i;
            Image imageSlot = GameObject.Find(nameSlot).GetComponent<Image>();
            // The gem test must come before Wait, whose first step replaces the cell's sprite with
            // currentSprite.
            if (imageSlot.sprite == gems_sprite)
            {
                // A gem clone starts at the cell's anchored position, flies to targetJewel in half
                // a second, and destroys itself when the tween completes.
                GameObject jewelFlyClone = Instantiate(jewelClone);
                jewelFlyClone.SetActive(true);
                jewelFlyClone.transform.SetParent(transform);
                jewelFlyClone.GetComponent<RectTransform>().anchoredPosition =
                    imageSlot.GetComponent<RectTransform>().anchoredPosition;
                jewelFlyClone.GetComponent<RectTransform>().localScale = Vector3.one;
                jewelFlyClone.GetComponent<RectTransform>()
                    .DOAnchorPos(targetJewel, .5f).OnComplete(() =>
                    {
                        Destroy(jewelFlyClone);
                    });
                eatGems++;
            }

            // Wait runs up to its first yield at once, so the cell shows the piece sprite and the
            // effect before being retagged EmptySlot. From here on CheckBlur sees the cell as
            // empty.
            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }

        // The column is back to ten empty cells.
        LoadDataClassic.checkY[j] = 10;

        // Emptying the column frees one cell in every row, so each row count below 10 rises by
        // one. The placed cell's row is skipped because its count was never lowered for that cell;
        // rows already back at 10 stay capped.
        for (int i = 0; i < 10; i++)
        {
            if (LoadDataClassic.checkX[i] < 10 && i != row)
            {
                LoadDataClassic.checkX[i]++;
            }
        }

        // Adds one line toward the combo.
        times++;
    }

    /// <summary>
    /// Used when one placed cell finishes both column y and row x. It empties the column, then the
    /// row, and counts two lines. The shared cell X(10x+y) is visited twice, but the column pass
    /// already swapped its sprite, so a gem there is counted once.
    /// </summary>
    void SetDefaultSlotYX(int y, int x)
    {
        SoundManager.instance.Play1Song(clearobject);

        // The column pass mirrors SetDefaultSlotY: cells y, y+10, ... y+90.
        for (int i = y; i < 100; i = i + 10)
        {
            string nameSlot = "X" + i;
            Image imageSlot = GameObject.Find(nameSlot).GetComponent<Image>();
            if (imageSlot.sprite == gems_sprite)
            {
                GameObject jewelFlyClone = Instantiate(jewelClone);
                jewelFlyClone.SetActive(true);
                jewelFlyClone.transform.SetParent(transform);
                jewelFlyClone.GetComponent<RectTransform>().anchoredPosition =
                    imageSlot.GetComponent<RectTransform>().anchoredPosition;
                jewelFlyClone.GetComponent<RectTransform>().localScale = Vector3.one;
                jewelFlyClone.GetComponent<RectTransform>()
                    .DOAnchorPos(targetJewel, .5f).OnComplete(() =>
                    {
                        Destroy(jewelFlyClone);
                    });
                eatGems++;
            }

            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }

        // Column y is back to ten empty cells.
        LoadDataClassic.checkY[y] = 10;


        // Row x spans X(10x) to X(10x+9); for x 3 that is X30 to X39.
        for (int i = x * 10; i < (x + 1) * 10; i++)
        {
            string nameSlot = "X" + i;
            Image imageSlot = GameObject.Find(nameSlot).GetComponent<Image>();
            if (imageSlot.sprite == gems_sprite)
            {
                GameObject jewelFlyClone = Instantiate(jewelClone);
                jewelFlyClone.SetActive(true);
                jewelFlyClone.transform.SetParent(transform);
                jewelFlyClone.GetComponent<RectTransform>().anchoredPosition =
                    imageSlot.GetComponent<RectTransform>().anchoredPosition;
                jewelFlyClone.GetComponent<RectTransform>().localScale = Vector3.one;
                jewelFlyClone.GetComponent<RectTransform>()
                    .DOAnchorPos(targetJewel, .5f).OnComplete(() =>
                    {
                        Destroy(jewelFlyClone);
                    });
                eatGems++;
            }

            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }

        // Row x is back to ten empty cells.
        LoadDataClassic.checkX[x] = 10;


        // Clearing row x frees one cell in every other column, so each column count below 10 rises
        // by one.
        for (int i = 0; i < 10; i++)
        {
            if (LoadDataClassic.checkY[i] < 10 && i != y)
            {
                LoadDataClassic.checkY[i]++;
            }
        }

        // Clearing column y frees one cell in every other row.
        for (int i = 0; i < 10; i++)
        {
            if (LoadDataClassic.checkX[i] < 10 && i != x)
            {
                LoadDataClassic.checkX[i]++;
            }
        }

        // Two lines count toward the combo, worth 30 bonus points on their own.
        times = times + 2;
    }

    /// <summary>
    /// Row counterpart of SetDefaultSlotY. It empties row j, cells X(10j) to X(10j+9), and raises
    /// every other column's count. col is the column of the cell just placed; it is skipped because
    /// its count was never lowered for that cell.
    /// </summary>
    void SetDefaultSlotX(int j, int col)
    {
        SoundManager.instance.Play1Song(clearobject);
        for (int i = j * 10; i < (j + 1) * 10; i++)
        {
            string nameSlot = "X" + i;
            Image imageSlot = GameObject.Find(nameSlot).GetComponent<Image>();
            if (imageSlot.sprite == gems_sprite)
            {
                GameObject jewelFlyClone = Instantiate(jewelClone);
                jewelFlyClone.SetActive(true);
                jewelFlyClone.transform.SetParent(transform);
                jewelFlyClone.GetComponent<RectTransform>().anchoredPosition =
                    imageSlot.GetComponent<RectTransform>().anchoredPosition;
                jewelFlyClone.GetComponent<RectTransform>().localScale = Vector3.one;
                jewelFlyClone.GetComponent<RectTransform>()
                    .DOAnchorPos(targetJewel, .5f).OnComplete(() => { Destroy(jewelFlyClone); });
                eatGems++;
            }

            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }

        // Row j is back to ten empty cells.
        LoadDataClassic.checkX[j] = 10;

        // Emptying the row frees one cell in every other column that is below 10.
        for (int i = 0; i < 10; i++)
        {
            if (LoadDataClassic.checkY[i] < 10 && i != col)
            {
                LoadDataClassic.checkY[i]++;
            }
        }

        times++;
    }

    /// <summary>
    /// Called once per newly filled cell, in listNameObjPublic order. checkX[row] and
    /// checkY[column] act as counts of empty cells in that row and column. When a count would fall
    /// from 1 to 0, this cell completes the line, and the line is cleared instead of decremented.
    /// The remind counters correct for clears earlier in the same drop, which raised the counts.
    /// </summary>
    void CheckFullfill(string nameSlot)
    {
        // The slot name minus its leading letter is the cell index: "X47" gives 47, which is
        // column 7 and row 4.
        int column = (int.Parse(nameSlot.Substring(1)) % 10);
        int row = (int.Parse(nameSlot.Substring(1)) / 10);

        // Example: column 7 at count 1 with no row cleared yet this drop means X47 is its last
        // empty cell.
        if (LoadDataClassic.checkY[column] - remind4ClearX == 1)
        {
            // Both tests pass, so the cell finishes its row and its column together.
            if (LoadDataClassic.checkX[row] - remind4ClearY == 1)
            {
                SetDefaultSlotYX(column, row);
                // The row clear is tallied in remind4ClearX and the column clear in remind4ClearY,
                // matching the counts each clear inflated.
                remind4ClearX += 1;
                remind4ClearY += 1;
            }
            else
            {
                SetDefaultSlotY(column, row);
                // A column clear raised the other rows' counts, so later row tests in this drop
                // subtract it.
                remind4ClearY += 1;
            }
        }
        else if (LoadDataClassic.checkX[row] - remind4ClearY == 1)
        {
            SetDefaultSlotX(row, column);
            // A row clear raised the other columns' counts, so later column tests subtract it.
            remind4ClearX += 1;
        }
        else
        {
            // No line completes; the cell just removes one empty slot from its row and from its
            // column.
            LoadDataClassic.checkX[row] = LoadDataClassic.checkX[row] - 1;
            LoadDataClassic.checkY[column] = LoadDataClassic.checkY[column] - 1;
        }
    }

    /// <summary>
    /// Decides whether a tray piece fits anywhere. Below, (r, c) means cell X(10r + c), split as
    /// CheckFullfill splits it. Each case builds lists of tags for a column (index 10*j + i) or a
    /// row (10*i + j), then slides the piece's cell pattern over them. It stops at the first window
    /// where every covered cell is tagged EmptySlot.
    /// </summary>
    bool CheckBlur(GameObject piece)
    {
        switch (piece.name)
        {
            // A single cell is reported as fitting without looking at the board.
            case "I1":
                checkBlur = false;
                break;

            // I21 covers (j, i) and (j+1, i), two cells in one column, giving nine windows per
            // column.
            case "I21":
                for (int i = 0; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    // A failing window sets checkBlur to true, and the first fitting one sets it
                    // to false and breaks. After the loop the field is false only if some window
                    // fit, and the outer test then stops scanning at once. Every case below
                    // follows this pattern.
                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot")  && type[j + 1].Equals("EmptySlot") )
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;

            // I22 covers (i, j) and (i, j+1), two cells side by side in row i.
            case "I22":
                for (int i = 0; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * i + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;

            // I31 covers three cells down column i, rows j to j+2, with starting rows 0 to 7.
            case "I31":
                for (int i = 0; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;

            // I32 covers three cells along row i.
            case "I32":
                for (int i = 0; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * i + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // I41 covers four cells down column i, with starting rows 0 to 6.
            case "I41":
                for (int i = 0; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 7; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot")
                            && type[j + 3].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // I42 covers four cells along row i.
            case "I42":
                for (int i = 0; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * i + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 7; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot")
                            && type[j + 3].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // I51 covers five cells along row i, using index 10*i + j, with starting columns 0 to
            // 5.
            case "I51":
                for (int i = 0; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * i + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 6; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot")
                            && type[j + 3].Equals("EmptySlot") && type[j + 4].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // I52 covers five cells down column i, using index 10*j + i.
            case "I52":
                for (int i = 0; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 6; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot")
                            && type[j + 3].Equals("EmptySlot") && type[j + 4].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Ag21 covers (j, i), (j+1, i) and (j, i+1). type2 holds column i+1 for rows 0 to 8,
            // so type2[j] is the same row as type[j]. i stops at 8 so column i+1 stays on the
            // board.
            case "Ag21":
                for (int i = 0; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> type2 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type2[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Ag22 covers (j, i), (j+1, i) and (j, i-1). i starts at 1 so column i-1 exists.
            case "Ag22":
                for (int i = 1; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> type2 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type2[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Ag23: type2 starts at row 1, so type2[j] is row j+1, giving cells (j, i), (j+1, i)
            // and (j+1, i+1).
            case "Ag23":
                for (int i = 0; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> type2 = new List<string>();
                    for (int j = 1; j < 10; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type2[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Ag24 covers (j, i), (j+1, i) and (j+1, i-1), again with type2 shifted down one row.
            case "Ag24":
                for (int i = 1; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> type2 = new List<string>();
                    for (int j = 1; j < 10; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type2[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Ag31 is an L of five cells with its corner at (j, i): rows j to j+2 of column i, and
            // columns i to i+2 of row j. Columns stop at 7 so column i+2 fits.
            case "Ag31":
                for (int i = 0; i < 8; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 8; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        type3.Add(GameObject.Find("X" + (10 * j + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type2[j].Equals("EmptySlot") && type3[j].Equals("EmptySlot")
                            && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Ag32 has its corner at (j, i), with the arm running to columns i-1 and i-2 of row j.
            // Columns start at 2.
            case "Ag32":
                for (int i = 2; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 8; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                        type3.Add(GameObject.Find("X" + (10 * j + i - 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type2[j].Equals("EmptySlot") && type3[j].Equals("EmptySlot")
                            && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Ag33: type2 and type3 start at row 2, so index j means row j+2. It covers column i
            // rows j to j+2, plus columns i+1 and i+2 of row j+2.
            case "Ag33":
                for (int i = 0; i < 8; i++)
                {
                    List<string> type = new List<string>();

                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 2; j < 10; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        type3.Add(GameObject.Find("X" + (10 * j + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type2[j].Equals("EmptySlot") && type3[j].Equals("EmptySlot")
                            && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Ag34 is Ag33 with the arm going to columns i-1 and i-2 of row j+2.
            case "Ag34":
                for (int i = 2; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 2; j < 10; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                        type3.Add(GameObject.Find("X" + (10 * j + i - 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type2[j].Equals("EmptySlot") && type3[j].Equals("EmptySlot")
                            && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Sq4 is a 2x2 block over rows j, j+1 and columns i, i+1. Example: i 3, j 5 tests X53,
            // X63, X54 and X64.
            case "Sq4":
                for (int i = 0; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type2[j].Equals("EmptySlot")
                            && type2[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Sq9 is a 3x3 block over rows j to j+2 and columns i to i+2, with 8 by 8 starting
            // points.
            case "Sq9":
                for (int i = 0; i < 8; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        type3.Add(GameObject.Find("X" + (10 * j + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j + 2].Equals("EmptySlot")
                            && type2[j].Equals("EmptySlot") && type2[j + 1].Equals("EmptySlot") && type2[j + 2].Equals("EmptySlot")
                            && type3[j].Equals("EmptySlot") && type3[j + 1].Equals("EmptySlot") && type3[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // T1 covers three cells across row j at columns i-1, i and i+1, plus (j+1, i). i runs
            // from 1 to 8 so both neighbour columns exist.
            case "T1":
                for (int i = 1; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);

                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        type3.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type2[j].Equals("EmptySlot")
                            && type3[j].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // T2: type2 and type3 start at row 1, so the bar is row j+1 at columns i-1 to i+1, and
            // the extra cell is (j, i).
            case "T2":
                for (int i = 1; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 10; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        type3.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type2[j].Equals("EmptySlot")
                            && type3[j].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // T3 covers three cells down column i, rows j-1 to j+1, plus (j, i+1). type2 starts at
            // row 1, so type2[j-1] is row j.
            case "T3":
                for (int i = 0; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 9; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j - 1].Equals("EmptySlot")
                            && type2[j - 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // T4 mirrors T3, with the side cell at (j, i-1).
            case "T4":
                for (int i = 1; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 9; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type[j - 1].Equals("EmptySlot")
                            && type2[j - 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Z1: type2 (column i-1) starts at row 1 and type3 (column i+1) at row 0, giving cells
            // (j, i), (j+1, i), (j+1, i-1) and (j, i+1).
            case "Z1":
                for (int i = 1; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 10; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        type3.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type2[j].Equals("EmptySlot") 
                                                        && type3[j].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Z2 swaps those offsets, covering (j, i), (j+1, i), (j, i-1) and (j+1, i+1).
            case "Z2":
                for (int i = 1; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type2 = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        type2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 10; j++)
                    {
                        type3.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type2[j].Equals("EmptySlot")
                                                        && type3[j].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Z3 spans three rows: (j, i), (j+1, i), (j+1, i+1) and (j+2, i+1). type3 starts at
            // row 1, so type3[j+1] is row j+2.
            case "Z3":
                for (int i = 0; i < 9; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 10; j++)
                    {
                        type3.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }
                    
                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type3[j].Equals("EmptySlot") &&
                            type3[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
            // Z4 mirrors Z3, stepping to column i-1.
            case "Z4":
                for (int i = 1; i < 10; i++)
                {
                    List<string> type = new List<string>();
                    List<string> type3 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        type.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 10; j++)
                    {
                        type3.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (type[j].Equals("EmptySlot") && type[j + 1].Equals("EmptySlot") && type3[j].Equals("EmptySlot") &&
                            type3[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }

                    if (!checkBlur)
                    {
                        break;
                    }
                }

                break;
        }

        // The same value stays in the field, which is what CheckGameOver reads.
        return checkBlur;
    }

    /// <summary>
    /// Runs after every committed drop. It tests each tray piece still present, greys those with no
    /// fit and restores full colour on those that fit, then starts ShowRevive when the remaining
    /// pieces are all blocked.
    /// </summary>
    int CheckGameOver()
    {
          // Blocks new picks while the scan runs; it is cleared again before the revive check.
          waiting = true;
          
        if (GameObject.FindWithTag("MovingItem1") != null)
        {
            CheckBlur(GameObject.FindGameObjectWithTag("MovingItem1").gameObject);

            if (checkBlur)
            {
                SpriteRenderer[] allSr =
                    GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>();
                foreach (var sr in allSr)
                {
                    // Blocked pieces get a mid-grey tint. The else branch resets them to white
                    // once a board change lets them fit again.
                    sr.material.color = new Color(.5f, .5f, .5f);
                }

                blurItems++;
            }
            else
            {
                SpriteRenderer[] allSr =
                    GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>();
                foreach (var sr in allSr)
                {
                    sr.material.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }

        if (GameObject.FindWithTag("MovingItem2") != null)
        {
            CheckBlur(GameObject.FindGameObjectWithTag("MovingItem2").gameObject);

            if (checkBlur)
            {
                SpriteRenderer[] allSr =
                    GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>();
                foreach (var sr in allSr)
                {
                    sr.material.color = new Color(.5f, .5f, .5f);
                }

                blurItems++;
            }
            else
            {
                SpriteRenderer[] allSr =
                    GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>();
                foreach (var sr in allSr)
                {
                    sr.material.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }

        if (GameObject.FindWithTag("MovingItem3") != null)
        {
            CheckBlur(GameObject.FindGameObjectWithTag("MovingItem3").gameObject);

            if (checkBlur)
            {
                SpriteRenderer[] allSr =
                    GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>();
                foreach (var sr in allSr)
                {
                    sr.material.color = new Color(.5f, .5f, .5f);
                }

                blurItems++;
            }
            else
            {
                SpriteRenderer[] allSr =
                    GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>();
                foreach (var sr in allSr)
                {
                    sr.material.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }

        waiting = false;

        // Game over when every piece left in the tray is blocked. Example: after two placements
        // totalBlock is 1, so one blocked piece is enough. The second clause ends the game with
        // three blocked pieces regardless of totalBlock.
        if ((blurItems >= totalBlock && totalBlock != 0) || (blurItems == 3))
        {
            StartCoroutine(ShowRevive());
        }

        return blurItems;
    }

    /// <summary>
    /// Clear effect for one cell. It spawns destroyBlockFx at the cell, shows the placed piece's
    /// sprite for 0.2 seconds, resets the cell to LoadDataClassic.element_default, then removes the
    /// effect after another 0.8 seconds. The caller retags the cell EmptySlot right after starting
    /// this.
    /// </summary>
    IEnumerator Wait(string nameObj)
    {
        GameObject go = Instantiate(destroyBlockFx);
        go.transform.localScale = Vector3.one;
        go.transform.position = GameObject.Find(nameObj).transform.position;

        // This swap runs before the first yield, so it happens within the caller's loop; a gem
        // sprite is therefore gone before a second pass over the same cell.
        GameObject.Find(nameObj).GetComponent<Image>().sprite = currentSprite;

        yield return new WaitForSeconds(.2f);
        GameObject.Find(nameObj).GetComponent<Image>().sprite = LoadDataClassic.element_default;

        yield return new WaitForSeconds(.8f);
        Destroy(go);
    }

    /// <summary>
    /// Counts the score label up by one every 0.05 seconds from beginScore to score, shown against
    /// the stored high score. Example: going from 100 to 145 takes 46 steps, about 2.3 seconds.
    /// </summary>
    IEnumerator Wait4Second(int score)
    {
        for (int i = beginScore; i <= score; i++)
        {
            GameObject.Find("CurrentScore").GetComponent<Text>().text = "" + i + "/" +
                                                                        PlayerPrefs.GetInt("HighScoreClassic");
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Revive countdown. After one second it shows 5 down to 0, a second apart, unless PressAds is
    /// set. If IsPressRivive or SkipCountDown turns non-zero mid-count, the remaining steps do
    /// nothing and IsOver stays false, so the scene is not left.
    /// </summary>
    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(1f);
        IsOver = false;
        if (PlayerPrefs.GetInt("PressAds") == 0)
        {
            for (int i = 5; i >= 0; i--)
            {
                // Checked at every step, so a flag set during a wait stops the count at the next
                // step.
                if (PlayerPrefs.GetInt("IsPressRivive") == 0 && PlayerPrefs.GetInt("SkipCountDown") == 0)
                {
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.Play1Song(countdownSound);
                    }

                    GameObject.Find("Countdown").GetComponent<Text>().text = "" + i;

                    if (i > 0)
                    {
                        yield return new WaitForSeconds(1);
                    }
                    else
                    {
                        // Reaching zero is the only place IsOver becomes true.
                        IsOver = true;

                        yield return new WaitForSeconds(0);
                    }
                }
            }
        }

        // Only an uninterrupted run to zero, with all three flags still 0, ends the game.
        if (PlayerPrefs.GetInt("IsPressRivive") == 0 && PlayerPrefs.GetInt("SkipCountDown") == 0 && IsOver &&
            PlayerPrefs.GetInt("PressAds") == 0)
        {
            // A new best score is saved, and the IsPostFB and SaveToPost flags are set.
            if (LoadDataClassic.ClassicScore > PlayerPrefs.GetInt("HighScoreClassic"))
            {
                PlayerPrefs.SetInt("HighScoreClassic", LoadDataClassic.ClassicScore);
                PlayerPrefs.SetInt("IsPostFB", 1);
                PlayerPrefs.SetInt("SaveToPost", 1);
            }


            // The run counter names the analytics event: the third finished game logs
            // "classic_end_3" with the high score as a parameter.
            PlayerPrefs.SetInt("classic_end", PlayerPrefs.GetInt("classic_end") + 1);

            var d = new Dictionary<string, object> {
                    { "highscore", PlayerPrefs.GetInt("HighScoreClassic") }
                };
            Facebook.Unity.FB.LogAppEvent("classic_end_" + PlayerPrefs.GetInt("classic_end"), parameters: d);

            PlayerPrefs.SetString("ScreenName", "GameOver");
            
            SceneManager.LoadScene("GameOver");
        }
    }

    /// <summary>
    /// Slides the piece in slot 3 to slot 2. It is retagged MovingItem2 before the first yield,
    /// then moved 50 units left every 0.05 seconds and snapped onto scrW/2 once less than 50
    /// remains. With scrW 720 it goes 600, 550, 500, 450, 400, then snaps to 360.
    /// </summary>
    IEnumerator MoveItem3()
    {

        // An empty slot 3 leaves nothing to shift.
        if (GameObject.FindWithTag("MovingItem3") == null)
            yield break;

        // Each later step finds the piece again by this new tag, so the retag must come first.
        GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.tag = "MovingItem2";

        for (float i = LoadDataClassic.scrW * 5f / 6f; i > LoadDataClassic.scrW / 2f; i -= 50)
        {
            GameObject.FindGameObjectWithTag("MovingItem2").transform.localPosition = new Vector3(i, 135f, 0F);
            yield return new WaitForSeconds(0.05f);

            if (i - LoadDataClassic.scrW / 2f < 50)
            {
                GameObject.FindGameObjectWithTag("MovingItem2").transform.localPosition =
                    new Vector3(LoadDataClassic.scrW / 2f, 135f,
                        0F);
            }
        }
    }

    /// <summary>
    /// The same slide from slot 2 to slot 1, from scrW/2 to scrW/6. With scrW 720 it goes 360, 310,
    /// 260, 210, 160, then snaps to 120.
    /// </summary>
    IEnumerator MoveItem2()
    {

        if (GameObject.FindWithTag("MovingItem2") == null)
            yield break;
        GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.tag = "MovingItem1";
        for (float i = LoadDataClassic.scrW / 2f; i > LoadDataClassic.scrW / 6f; i -= 50)
        {
            GameObject.FindGameObjectWithTag("MovingItem1").transform.localPosition = new Vector3(i, 135f, 0F);
            yield return new WaitForSeconds(0.05f);

            if (i - LoadDataClassic.scrW / 6f < 50)
            {
                GameObject.FindGameObjectWithTag("MovingItem1").transform.localPosition =
                    new Vector3(LoadDataClassic.scrW / 6f, 135f,
                        0F);
            }
        }
    }

    /// <summary>
    /// Keeps the canvas reference width at 720 and scales the reference height so the reference has
    /// the screen's aspect ratio.
    /// </summary>
    private void newScale(GameObject theGameObject, float newSizeX, float newSizeY)
    {
        // Example: a 1080x1920 screen gives a ratio of 1.5 and a reference of 720x1280.
        float scaleRatio = newSizeX / 720;
        float newSizeYScaled = newSizeY / scaleRatio;
        theGameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720, newSizeYScaled);
    }
}
