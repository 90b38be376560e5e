/*
 * Runs the drag-and-drop loop of a 10x10 block puzzle whose cells are UI Images named X0 to X99,
 * numbered row * 10 + column, with each cell's tag (EmptySlot, FullSlot or Diamond) holding the
 * board state. Each frame DragPrefab lets the player pick one of three tray pieces, found by the
 * tags MovingItem1 to MovingItem3, and makes it follow the pointer. On release the piece either
 * snaps back, or its cells from HightlightOnboard.listNameObjPublic are filled. Committing runs
 * CheckFullfill on each filled cell, which clears finished rows and columns through the shared
 * empty-cell counters LoadDataClassic.checkX and checkY, then shifts the tray left, spawns a new
 * third piece and scores the drop. CheckGameOver then greys out any piece that CheckBlur finds no
 * room for, and when all three are blocked a revive panel and the CountDown coroutine decide
 * whether the GameOver scene loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;

/// <summary>
/// Driven by Update. The held piece and the per-drop counters live in fields here, while the board
/// counters, score and sprite tables are static members of LoadDataClassic, and the placed cell
/// list and replace flag come from HightlightOnboard.
/// </summary>
public class DragPrefabsTime : MonoBehaviour
{

    //Prefabs items
    private GameObject currentObj, objAddnew, randomObj;
    /// <summary>
    /// Tray home of the held piece, chosen from its tag when it is picked: scrW/6, scrW/2 or
    /// scrW*5/6, at height 135. A rejected drop puts the piece back here.
    /// </summary>
    private Vector3 originPos;
    private float posX, posY;
    /// <summary>
    /// Points for the piece just dropped, set in the name switch. It equals the number of cells the
    /// matching CheckBlur pattern tests, e.g. 9 for Sq9, 5 for Ag31 and 3 for Ag21.
    /// </summary>
    private int scoreItem;
    // Effect when a block is destroyed
    [SerializeField]
    GameObject destroyBlockFx;


    //checkBlur
    private bool checkBlur;

    //Remind when destroy item
    private int remind4ClearY = 0;
    /// <summary>
    /// remind4ClearX counts rows cleared so far in this drop and is subtracted from column
    /// counters. remind4ClearY, above, counts columns cleared and is subtracted from row counters.
    /// Both go back to 0 on each release.
    /// </summary>
    private int remind4ClearX = 0;
    /// <summary>
    /// Line clears caused by the current drop: 1 per row or column, 2 when one cell completes a row
    /// and a column together. It sets the combo bonus and the banner, and is set back to 0 after
    /// each release that reaches the commit check.
    /// </summary>
    private int times = 0;

    /// <summary>
    /// True only while CheckGameOver runs; a press is ignored for picking while it is set.
    /// </summary>
    private bool waiting = false;

    //Sound effect
    public AudioClip successMove, failMove;

    //Check score + combo
    private int beginScore = 0;
    /// <summary>
    /// Diamonds collected by the clears of the current drop, reset on each release.
    /// </summary>
    private int eatGems = 0;
    /// <summary>
    /// Committed drops since this component woke; every tenth plants a diamond on the board.
    /// </summary>
    private int timesMoving;

    //Bonus perfect
    private GameObject[] listFullPlaceholder;
    /// <summary>
    /// diamond_sprite marks a filled cell as holding a gem, and the clear methods compare each
    /// cleared cell's sprite against it to count collected gems.
    /// </summary>
    public Sprite effect_sprite1, effect_sprite2, diamond_sprite;
    //Play music destroy element
    public AudioClip clearobject;


    //GameOver
    public AudioClip gameoverMusic;
    //CountDown
    public AudioClip countdownSound;

    //Destroy element when finished pixel line
    public static bool IsClear;
    /// <summary>
    /// Tray pieces that CheckGameOver found no room for, reset to 0 on each release and compared
    /// against 3 to start the revive flow. Being static, its value is shared by every instance.
    /// </summary>
    public static int blurItems = 0;

    /// <summary>
    /// Set by CountDown only after its display has reached 0; the game-over branch requires it to
    /// be true.
    /// </summary>
    private bool IsOver;

    //Panel Revive
    public GameObject Rivivepanel, TextBlock;
    /// <summary>
    /// Parent for the score popups and the revive panel.
    /// </summary>
    public Transform parentTransform;
    /// <summary>
    /// Prefabs that new tray pieces are drawn from. The draw range widens with score, so entries
    /// near the end of the list appear only at higher scores.
    /// </summary>
    public List<GameObject> listObj;

    /// <summary>
    /// Combo banners: good for one line, shown 40% of the time, great for two lines and awesome for
    /// three or more. Each is parented to this object at anchored position zero with unit scale.
    /// </summary>
    [SerializeField]
    GameObject goodPrefab, greatPrefab, awesomePrefab;

    /// <summary>
    /// Anchored position a collected gem clone tweens to before the stored gem total is credited.
    /// </summary>
    [SerializeField]
    Vector2 targetJewel;

    /// <summary>
    /// Template for the gem clone spawned on each cleared diamond cell.
    /// </summary>
    [SerializeField]
    GameObject jewelClone;

    /// <summary>
    /// Latest gem clone made by a clear. When one drop collects several gems, this holds only the
    /// last clone, and that one is the clone the release code tweens.
    /// </summary>
    GameObject jewelFly;

    /// <summary>
    /// Shaken on each combo, with more loops and more vibrato for more lines.
    /// </summary>
    [SerializeField]
    RectTransform panel;

    /// <summary>
    /// Restarts the background loop when the last game over stopped it and music is enabled, then
    /// fits the canvas reference resolution to the screen.
    /// </summary>
    private void Awake()
    {
        times = 0;
        scoreItem = 0;
        // StopMusic is set to 1 by the revive flow in DragPrefab. Clearing it here makes the
        // restart happen once per stop.
        if (PlayerPrefs.GetInt("StopMusic") == 1 && PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
        {
            SoundManager.instance.musicLoop.Play();
            PlayerPrefs.SetInt("StopMusic", 0);
        }
        // GameObject.Find returns null when no active object is named Canvas, and newScale then
        // fails on GetComponent, so the scene must provide a Canvas with a CanvasScaler.
        newScale(GameObject.Find("Canvas").gameObject, Screen.width, Screen.height);
    }
    private void Start()
    {
        APIHelper.Instance.ShowBanner();
    }

    private void Update()
    {
        // All input handling runs from here, once per frame.
        DragPrefab();
    }

    /// <summary>
    /// Handles the pointer in three phases, all of which can run in the same frame: a press picks a
    /// tray piece, holding moves it, and release commits or rejects it. The selection lasts across
    /// frames in currentObj. Unity's Destroy takes effect only at the end of the frame, so after a
    /// commit currentObj still tests non-null for the rest of this call and compares equal to null
    /// in later frames.
    /// </summary>
    private void DragPrefab()
    {
        // Pointer coordinates are scaled by the device ratios into the same space as the pieces'
        // local positions before they are compared.
        if (Input.GetMouseButtonDown(0) && waiting == false)
        {
            float x = Input.mousePosition.x * LoadDataClassic.ratioDeviceW;
            float y = Input.mousePosition.y * LoadDataClassic.ratioDeviceH;

            // Check first element currentObj
            if (GameObject.FindGameObjectWithTag("MovingItem1") != null)
            {
                float posCheck = GameObject.FindGameObjectWithTag("MovingItem1").gameObject.transform.localPosition.x;
                // A piece is picked when the press is below y 200 and within 50 units of its x,
                // both bounds exclusive. With the piece at x 360, a press at 400 (difference 40)
                // picks it, while one at 420 (difference 60) does not. Only x is read from the
                // piece, and the height band is fixed.
                if (y < 200 && x - posCheck < 50 && x - posCheck > -50)
                {
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem1").gameObject;
                    // These homes match where MoveItem2, MoveItem3 and the spawn code put the
                    // pieces, so a rejected drop lands exactly on its slot.
                    originPos = new Vector3(LoadDataClassic.scrW / 6, 135, 0);
                }
            }
            // The slots are tested in order 1, 2, 3, and each match overwrites currentObj and
            // originPos, so if two windows overlap the higher-numbered slot is held.
            if (GameObject.FindGameObjectWithTag("MovingItem2") != null)
            {
                float posCheck = GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.localPosition.x;
                if (y < 200 && x - posCheck < 50 && x - posCheck > -50)
                {
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem2").gameObject;
                    originPos = new Vector3(LoadDataClassic.scrW / 2, 135, 0);
                }
            }
            if (GameObject.FindGameObjectWithTag("MovingItem3") != null)
            {
                float posCheck = GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.localPosition.x;
                if (y < 200 && x - posCheck < 50 && x - posCheck > -50)
                {
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem3").gameObject;
                    originPos = new Vector3(LoadDataClassic.scrW * 5 / 6, 135, 0);
                }
            }


            // Enlarges the held piece from the tray scale of 7 to 13.5. A rejected drop restores
            // 7.
            if (currentObj != null)
            {
                currentObj.transform.localScale = new Vector3(13.5f, 13.5f, 1);
            }
        }

        // While the button is held, the piece tracks the pointer. The horizontal factor gets 0.1
        // extra, so with ratioDeviceW 1 a pointer at x 500 places the piece at x 550, and a
        // vertical offset lifts the piece above the pointer.
        if (Input.GetMouseButton(0))
        {
            if (currentObj != null)
            {
                // CheckBlur tests I41 and I52 as vertical four- and five-cell lines and Sq9 as a
                // 3x3 block. These three are raised by 120 / ratioDeviceH instead of 70 /
                // ratioDeviceH; with ratioDeviceH 0.5 that is 240 against 140.
                if (currentObj.name.Equals("I41") || currentObj.name.Equals("I52") || currentObj.name.Equals("Sq9"))
                {
                    currentObj.transform.localPosition = new Vector3(Input.mousePosition.x * (LoadDataClassic.ratioDeviceW + 0.1f), Input.mousePosition.y * LoadDataClassic.ratioDeviceH + 120 / LoadDataClassic.ratioDeviceH);
                }
                else
                {
                    currentObj.transform.localPosition = new Vector3(Input.mousePosition.x * (LoadDataClassic.ratioDeviceW + 0.1f), Input.mousePosition.y * LoadDataClassic.ratioDeviceH + 70 / LoadDataClassic.ratioDeviceH);
                }
            }

        }
        // The per-drop counters are cleared before any cell is placed, because CheckFullfill and
        // the clear methods add to them while the piece's cells are being filled.
        if (Input.GetMouseButtonUp(0))
        {
            remind4ClearX = 0;
            remind4ClearY = 0;
            eatGems = 0;
            blurItems = 0;
            // The drop is committed only while HightlightOnboard.IsReplace is false. Otherwise the
            // held piece goes back to its tray slot with the fail sound.
            if (HightlightOnboard.IsReplace == false)
            {
                if (currentObj != null)
                {
                    // Counts commits for the diamond bonus further down.
                    timesMoving++;
                    // The name, tag and parent are copied out before Destroy, because the tray
                    // shift, the score switch and the spawn of the new piece all still need them.
                    string nameItem = currentObj.name;
                    string tagPosition = currentObj.transform.tag;
                    Transform parent = currentObj.transform.parent;
                    // The destruction takes effect only at the end of the frame. Until then the
                    // tag lookups below still find this piece, and currentObj stays non-null for
                    // the diamond check later in this call.
                    Destroy(currentObj);

                    // Tray shift. The dropped piece is untagged first so later tag lookups skip
                    // it. MoveItem2 must start before MoveItem3: each coroutine retags
                    // synchronously up to its first yield, so slot 2 becomes slot 1 before slot 3
                    // becomes slot 2, and two pieces never hold MovingItem2 at once. Dropping from
                    // slot 1 shifts both other pieces, dropping from slot 2 shifts only slot 3,
                    // and dropping from slot 3 shifts none.
                    if (tagPosition.Equals("MovingItem1"))
                    {
                        GameObject.FindGameObjectWithTag("MovingItem1").gameObject.transform.tag = "Untagged";
                        StartCoroutine(MoveItem2());
                        StartCoroutine(MoveItem3());
                    }
                    else if (tagPosition.Equals("MovingItem2"))
                    {
                        GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.tag = "Untagged";
                        // Slot 1 stays where it is; only the slot-3 piece moves into slot 2.
                        StartCoroutine(MoveItem3());
                    }
                    else
                    {
                        // Any tag other than the first two takes this branch.
                        GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.tag = "Untagged";
                    }


                    //Change color or placeholder
                    switch (nameItem)
                    {
                        // Every case follows the same pattern. For each placed cell it sets the
                        // piece's colour sprite, tags the cell FullSlot and calls CheckFullfill,
                        // one cell at a time, so cells handled later in the loop already see
                        // counters changed by clears that earlier cells triggered. It then stores
                        // the points and spawns a "+ n" popup. Shapes of the same family share a
                        // listSpritePublic index, e.g. 4 for I21, I22, I51 and I52.
                        case "I1":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                // The FullSlot tag is set before CheckFullfill runs, so a clear
                                // that includes this cell sets it back to EmptySlot afterwards.
                                // The other order would leave a cleared cell tagged FullSlot. The
                                // sprite set here is replaced by the empty image 0.2 s later
                                // through Wait.
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 1;
                            // TextBlock is edited in place and then copied, so the popup under
                            // parentTransform shows "+ 1" and the template keeps the last text.
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I21":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 2;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I22":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 2;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I31":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[3];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I32":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[3];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I41":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[7];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I42":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[7];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I51":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I52":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // The Ag2 shapes are three-cell corners and score 3. The Ag3 shapes
                        // further down are five-cell corners with arms of three and score 5.
                        case "Ag21":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag22":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag23":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag24":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag31":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag32":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag33":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag34":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // Sq4 shares sprite index 7 with the four-cell lines and scores 4 for its
                        // 2x2 cells.
                        case "Sq4":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[7];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Sq9":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            // Sq9 gives 9, the highest score for a single piece.
                            scoreItem = 9;

                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // The T and Z shapes all score 4; the T shapes use sprite index 6 and the
                        // Z shapes index 5.
                        case "T1":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "T2":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "T3":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "T4":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Z1":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Z2":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Z3":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Z4":
                            foreach (string element in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(element).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(element).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(element);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        // A name not listed fills no cells and leaves scoreItem at the value from
                        // the previous drop.
                        default:
                            break;
                    }


                    // Random new Obj.
                    if (LoadDataClassic.ClassicScore < 1000)
                    {
                        // The draw range grows with score. Below 1000 it is indices 0 to Count-10,
                        // below 2000 indices 0 to Count-6, and after that the whole list, because
                        // Random.Range on ints excludes its upper bound. With 25 prefabs that is
                        // the first 16, then the first 20, then all 25.
                        objAddnew = listObj[UnityEngine.Random.Range(0, listObj.Count - 9)];
                    }
                    else if (LoadDataClassic.ClassicScore < 2000)
                    {
                        objAddnew = listObj[UnityEngine.Random.Range(0, listObj.Count - 5)];
                    }
                    else
                    {
                        objAddnew = listObj[UnityEngine.Random.Range(0, listObj.Count)];
                    }


                    // Place the new item in the third slot
                    string name = objAddnew.transform.name;
                    // Instantiate appends "(Clone)" to the name, so the prefab name is written
                    // back. The score switch, CheckBlur and the drag offset all match on exact
                    // names.
                    objAddnew = Instantiate(objAddnew, parent);
                    objAddnew.transform.name = name;

                    // The new piece takes MovingItem3 after the shift coroutines have already
                    // retagged the old slot-3 piece, so the old and new pieces do not share the
                    // tag.
                    objAddnew.transform.tag = "MovingItem3";
                    // Tray pieces sit at scale 7 at the slot-3 home, the same place originPos uses
                    // for that slot.
                    objAddnew.transform.localScale = new Vector3(7, 7, 1f);
                    objAddnew.transform.localPosition = new Vector3(LoadDataClassic.scrW * 5 / 6, 135, 0);

                    // successMove plays on every commit, whether or not any line cleared.
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.PlaySingle(successMove);
                    }
                    // Keeps the score before this drop as the starting point of the count-up in
                    // Wait4Second.
                    beginScore = LoadDataClassic.ClassicScore;

                    // Count index of bonus break element collum and line
                    if (times > 0)
                    {
                        // The combo adds (int)(times * 1.5 * 10), which is 15 per line, on top of
                        // the piece points. A 3-cell piece that clears one line gives 3 + 15 = 18,
                        // and Sq9 completing a row and a column (times 2) gives 9 + 30 = 39.
                        LoadDataClassic.ClassicScore = LoadDataClassic.ClassicScore + scoreItem + (int)(times * 1.5 * 10);
                        if (times == 1)
                        {
                            // One line: a short shake of 5 loops, and the good banner only when
                            // Random.Range(0, 10) returns 6 to 9, a 40% chance.
                            panel.DOShakeAnchorPos(0.05f, 5, 70, 90, false, true).SetLoops(5);
                            int randomnumber = UnityEngine.Random.Range(0, 10);
                            if (randomnumber > 5)
                            {
                                GameObject go = Instantiate(goodPrefab);
                                go.transform.SetParent(transform);
                                go.transform.localScale = Vector3.one;
                                go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                            }
                        }
                        if (times == 2)
                        {
                            // Two lines: a longer shake of 7 loops and the great banner every
                            // time.
                            panel.DOShakeAnchorPos(.05f, 5, 90, 90, false, true).SetLoops(7);
                            GameObject go = Instantiate(greatPrefab);
                            go.transform.SetParent(transform);
                            go.transform.localScale = Vector3.one;
                            go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        }
                        if (times >= 3)
                        {
                            // Three or more lines: the strongest shake, 10 loops, and the awesome
                            // banner.
                            panel.DOShakeAnchorPos(.05f, 5, 120, 90, false, true).SetLoops(10);
                            GameObject go = Instantiate(awesomePrefab);
                            go.transform.SetParent(transform);
                            go.transform.localScale = Vector3.one;
                            go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        }
                    }
                    else
                    {
                        // No clears: only the piece points are added.
                        LoadDataClassic.ClassicScore = LoadDataClassic.ClassicScore + scoreItem;
                    }
                    // Starts the visible count-up from beginScore to the new total.
                    StartCoroutine(Wait4Second(LoadDataClassic.ClassicScore));

                    // Gems are credited only in the tween callback, with the count this drop
                    // collected (the next release resets eatGems). jewelFly is created by the clear
                    // that collected the diamond.
                    if (eatGems > 0)
                    {
                        int gems = eatGems;
                        // The tween takes 0.2 s. Only in its callback is TotalGems read and
                        // written in PlayerPrefs and the label named TotalGems refreshed from it.
                        jewelFly.GetComponent<RectTransform>().DOAnchorPos(targetJewel, .2f).OnComplete(() =>
                  {
                      PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + gems);
                      GameObject.Find("TotalGems").GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt("TotalGems");
                      // SaveToPost is raised whenever the stored gem total changes; the high-score
                      // path in CountDown raises it too.
                      PlayerPrefs.SetInt("SaveToPost", 1);
                  });
                    }

                    // Runs after the new piece exists and the tray tags have shifted, so the three
                    // current tray pieces are tested against a board with this drop's cells and
                    // clears applied. Clears set tags at once, so CheckBlur sees them even though
                    // the cleared sprites change 0.2 s later.
                    CheckGameOver();

                    // All three tray pieces are blocked, so the game-over flow starts. The flags
                    // are reset, the music stops and StopMusic is stored so the next Awake
                    // restarts it, every tray piece is dimmed, and the revive panel is shown with
                    // a 0.2 s scale tween.
                    if (blurItems == 3)
                    {
                        PlayerPrefs.SetInt("IsPressRivive", 0);
                        // CountDown ends the game only while IsPressRivive and SkipCountDown stay
                        // 0, so both are cleared before it starts.
                        PlayerPrefs.SetInt("SkipCountDown", 0);
                        SoundManager.instance.StopMusic();
                        PlayerPrefs.SetInt("StopMusic", 1);
                        if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                        {
                            SoundManager.instance.PlaySingle(gameoverMusic);
                        }
                        // This dim uses alpha 0.5, on top of the grey that CheckGameOver has
                        // already applied.
                        foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
                        {
                            element.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }
                        foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
                        {
                            element.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }
                        foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
                        {
                            element.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }
                        GameObject revive = Instantiate(Rivivepanel, parentTransform);
                        revive.transform.DOScale(new Vector3(1, 1, 1), .2f);
                        // ScreenName records which screen is showing; CountDown writes GameOver
                        // there when it loads that scene.
                        PlayerPrefs.SetString("ScreenName", "Revival");
                        LoadDataClassic.riviveTimes++;
                        // The revive price shown grows by 5 with each offer: 5 on the first, 10 on
                        // the second, and so on.
                        GameObject.Find("RiviveDiamond").GetComponent<Text>().text = string.Empty + 5 * LoadDataClassic.riviveTimes;


                        // Check button press viewAds for CountDown
                        StartCoroutine(CountDown());
                        if (PlayerPrefs.GetInt("IsPressRivive") == 1)
                        {
                            StopCoroutine(CountDown());
                        }
                    }
                }
                // Reset after the score step, so the next drop's combo starts at 0.
                times = 0;
                // Every tenth successful drop, one random filled cell becomes a diamond. Its tag
                // changes to Diamond, and clearing its line later collects it. A release with no
                // piece held, or a board left with no filled cell, plants none.
                if (timesMoving % 10 == 0 && currentObj != null)
                {
                    // Diamond cells no longer carry FullSlot, so a cell that already holds a
                    // diamond is never picked again.
                    listFullPlaceholder = GameObject.FindGameObjectsWithTag("FullSlot");
                    if (listFullPlaceholder.Length > 0)
                    {
                        // Random.Range with ints excludes the upper bound, so indices run from 0 to
                        // Length - 1.
                        int random = UnityEngine.Random.Range(0, listFullPlaceholder.Length);

                        // The clear methods test the sprite when they count gems, and the tag
                        // change keeps the cell out of future picks. CheckBlur treats the cell as
                        // occupied because its tag is not EmptySlot.
                        listFullPlaceholder[random].GetComponent<Image>().sprite = diamond_sprite;
                        listFullPlaceholder[random].tag = "Diamond";
                    }
                }
            }
            else
            {
                // Rejected drop: the piece returns to its home at tray scale with the fail sound.
                // It is then released, so the next press has to pick a piece again.
                if (currentObj != null)
                {
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.PlaySingle(failMove);
                    }
                    currentObj.transform.localPosition = originPos;
                    currentObj.transform.localScale = new Vector3(7, 7, 1f);
                    currentObj = null;
                }
            }
        }
    }

    //Set default list optional
    private void SetDefaultSlotY(int j, int row)
    {
        // Clears column j after CheckFullfill found it complete; row is the row of the cell that
        // completed it. The method walks X j, X j+10 up to X j+90 (for j 3, that is X3 to X93),
        // counts any diamond, starts Wait for the visual reset and sets each cell to EmptySlot at
        // once. It then resets checkY[j] to 10, and every other row below 10 gains one empty cell.
        SoundManager.instance.Play1Song(clearobject);
        for (int i = j; i < 100; i += 10)
        {
            string nameSlot = "X" + i;
            Image imageSlot = GameObject.Find(nameSlot).GetComponent<Image>();
            // The diamond test reads the sprite, which Wait resets only 0.2 s later, so it still
            // sees the board as it was before this clear.
            if (imageSlot.sprite == diamond_sprite)
            {
                jewelFly = Instantiate(jewelClone);
                jewelFly.transform.localScale = Vector3.one;
                jewelFly.GetComponent<RectTransform>().anchoredPosition = imageSlot.GetComponent<RectTransform>().anchoredPosition;
                eatGems++;
            }

            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }

        // 10 marks the column as fully empty in the counter.
        LoadDataClassic.checkY[j] = 10;
        // The row of the completing cell is skipped. Its placement was never subtracted from
        // checkX, because CheckFullfill's decrement branch did not run, so its placement and its
        // removal cancel. Rows already at 10, such as a row cleared earlier in this drop, stay at
        // 10.
        for (int k = 0; k < 10; k++)
        {
            if (LoadDataClassic.checkX[k] < 10 && k != row)
            {
                LoadDataClassic.checkX[k]++;
            }
        }
        // One more line toward the combo bonus. IsClear is a static flag raised on every clear.
        times++;
        IsClear = true;
    }

    /// <summary>
    /// Clears column y and row x together when one cell completes both. The crossing cell X(10x+y)
    /// lies in both and is visited by both loops. Afterwards both counters are 10, every other
    /// column and row below 10 gains one empty cell, and times grows by 2.
    /// </summary>
    private void SetDefaultSlotYX(int y, int x)
    {
        SoundManager.instance.Play1Song(clearobject);
        for (int i = y; i < 100; i += 10)
        {
            string nameSlot = "X" + i;
            if (GameObject.Find(nameSlot).GetComponent<Image>().sprite == diamond_sprite)
            {
                jewelFly = Instantiate(jewelClone);
                jewelFly.transform.localScale = Vector3.one;
                jewelFly.GetComponent<RectTransform>().anchoredPosition = GameObject.Find(nameSlot).GetComponent<RectTransform>().anchoredPosition;
                eatGems++;
            }
            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }
        LoadDataClassic.checkY[y] = 10;

        // Row x runs from X(10x) to X(10x+9); for x 4 that is X40 to X49.
        for (int i = x * 10; i < (x + 1) * 10; i++)
        {
            string nameSlot = "X" + i;
            if (GameObject.Find(nameSlot).GetComponent<Image>().sprite == diamond_sprite)
            {
                jewelFly = Instantiate(jewelClone);
                jewelFly.transform.localScale = Vector3.one;
                jewelFly.GetComponent<RectTransform>().anchoredPosition = GameObject.Find(nameSlot).GetComponent<RectTransform>().anchoredPosition;
                eatGems++;
            }
            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }
        LoadDataClassic.checkX[x] = 10;

        // The indices excluded here are the column and row just reset to 10, which the test for
        // values below 10 would skip anyway.
        for (int k = 0; k < 10; k++)
        {
            if (LoadDataClassic.checkY[k] < 10 && k != y)
            {
                LoadDataClassic.checkY[k]++;
            }
        }

        for (int k = 0; k < 10; k++)
        {
            if (LoadDataClassic.checkX[k] < 10 && k != x)
            {
                LoadDataClassic.checkX[k]++;
            }
        }

        // A double clear counts as two lines, so the combo bonus is 30 and the great banner shows.
        times = times + 2;
        IsClear = true;
    }

    /// <summary>
    /// Mirror of SetDefaultSlotY for row j, completed by the cell in column col. It clears X(10j)
    /// to X(10j+9) and resets checkX[j] to 10. Every other column below 10 gains one empty cell,
    /// except col, because that cell's placement was never subtracted from checkY.
    /// </summary>
    private void SetDefaultSlotX(int j, int col)
    {
        SoundManager.instance.Play1Song(clearobject);
        for (int i = j * 10; i < (j + 1) * 10; i++)
        {
            string nameSlot = "X" + i;
            if (GameObject.Find(nameSlot).GetComponent<Image>().sprite == diamond_sprite)
            {
                jewelFly = Instantiate(jewelClone);
                jewelFly.transform.localScale = Vector3.one;
                jewelFly.GetComponent<RectTransform>().anchoredPosition = GameObject.Find(nameSlot).GetComponent<RectTransform>().anchoredPosition;
                eatGems++;
            }
            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }

        LoadDataClassic.checkX[j] = 10;
        for (int k = 0; k < 10; k++)
        {
            if (LoadDataClassic.checkY[k] < 10 && k != col)
            {
                LoadDataClassic.checkY[k]++;
            }
        }
        times++;
        IsClear = true;
    }

    //Check item fullfill and destroy when finish
    private void CheckFullfill(string nameSlot)
    {
        //Get vertical and horizontal position of item in board
        int col = int.Parse(nameSlot.Substring(1)) % 10;
        // Row and column come from the number after the first character of the slot name: X47
        // gives column 7 and row 4. checkY holds the empty cells per column and checkX the empty
        // cells per row, and a cleared line is set back to 10.
        int row = int.Parse(nameSlot.Substring(1)) / 10;
        // A cell completes a line when the line's counter, less the clears in the other direction
        // already made in this drop, equals 1; otherwise both counters drop by one. Take a pair at
        // row r, columns a and a+1, where row r has exactly those 2 empty cells, column a only the
        // cell at r, and column a+1 has other empty cells. The first cell sees checkY[a] 1 and
        // checkX[r] 2, so only column a clears and remind4ClearY becomes 1. The second sees
        // checkX[r] - 1 = 1 and clears row r.
        if (LoadDataClassic.checkY[col] - remind4ClearX == 1)
        {
            if (LoadDataClassic.checkX[row] - remind4ClearY == 1)
            {
                SetDefaultSlotYX(col, row);
                remind4ClearX++;
                remind4ClearY++;
            }
            else
            {
                SetDefaultSlotY(col, row);
                remind4ClearY++;
            }

        }
        else if (LoadDataClassic.checkX[row] - remind4ClearY == 1)
        {
            SetDefaultSlotX(row, col);
            remind4ClearX++;
        }
        else
        {
            // Ordinary placement: one fewer empty cell in both lines. A cell that triggered a
            // clear skips this step, since the clear has already reset or adjusted the counters.
            LoadDataClassic.checkX[row]--;
            LoadDataClassic.checkY[col]--;
        }


    }

    //Check blurry
    private bool CheckBlur(GameObject piece)
    {
        // Returns true when the piece fits nowhere. For each anchor it checks whether every cell
        // of the shape is EmptySlot, so FullSlot and Diamond cells block, and it stops at the
        // first fit with false. The result is also left in the checkBlur field, which
        // CheckGameOver reads. Each list holds either column i, where X(10j+i) has j as the row,
        // or row i, where X(10i+j) walks across the columns.
        switch (piece.name)
        {
            // A single cell is always treated as placeable, without reading the board.
            case "I1":
                checkBlur = false;
                break;

            case "I21":
                // Vertical pair: tag1 is column i from row 0 to 9, and two rows in a row must be
                // empty.
                for (int i = 0; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            // Every window that does not fit writes true; only a fitting window's
                            // false survives, because both loops break on it.
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "I22":
                // Horizontal pair: tag1 is row i, and two neighbouring columns must be empty.
                for (int i = 0; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * i + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "I31":
                // Vertical line of three in column i; the window starts at rows 0 to 7 so j+2
                // stays on the board.
                for (int i = 0; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "I32":
                // Horizontal line of three in row i, with window starts at columns 0 to 7.
                for (int i = 0; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * i + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "I41":
                // Vertical line of four in column i, with window starts at rows 0 to 6.
                for (int i = 0; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 7; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot") && tag1[j + 3].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "I42":
                // Horizontal line of four in row i, with window starts at columns 0 to 6.
                for (int i = 0; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * i + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 7; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot") && tag1[j + 3].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "I51":
                // Horizontal line of five in row i, with window starts at columns 0 to 5.
                for (int i = 0; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * i + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 6; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot") && tag1[j + 3].Equals("EmptySlot") && tag1[j + 4].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "I52":
                // Vertical line of five in column i, with window starts at rows 0 to 5.
                for (int i = 0; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 6; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot") && tag1[j + 3].Equals("EmptySlot") && tag1[j + 4].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Ag21":
                // Three-cell corner with cells (row j, col i), (j, i+1) and (j+1, i). tag2 is
                // column i+1 for rows 0 to 8, so tag2[j] lines up with tag1[j], and i stops at 8
                // so i+1 stays on the board.
                for (int i = 0; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> tag2 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Ag22":
                // Cells (j, i), (j, i-1) and (j+1, i); i starts at 1 so i-1 stays on the board.
                for (int i = 1; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> tag2 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Ag23":
                // tag2 starts at row 1, so tag2[j] is (j+1, i+1), and the cells are (j, i), (j+1,
                // i) and (j+1, i+1).
                for (int i = 0; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> tag2 = new List<string>();
                    for (int j = 1; j < 10; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Ag24":
                // tag2 starts at row 1 in column i-1, so the cells are (j, i), (j+1, i) and (j+1,
                // i-1).
                for (int i = 1; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> tag2 = new List<string>();
                    for (int j = 1; j < 10; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Ag31":
                // Five-cell corner with arms of three: (j, i), (j, i+1), (j, i+2), (j+1, i) and
                // (j+2, i). i and j stop at 7 so the +2 offsets stay on the board.
                for (int i = 0; i < 8; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 0; j < 8; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        tag3.Add(GameObject.Find("X" + (10 * j + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag3[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Ag32":
                // Mirror to the left: (j, i), (j, i-1), (j, i-2), (j+1, i) and (j+2, i), with i
                // from 2 to 9.
                for (int i = 2; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 0; j < 8; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                        tag3.Add(GameObject.Find("X" + (10 * j + i - 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag3[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Ag33":
                // tag2 and tag3 start at row 2, so their index j means row j+2. The cells are (j,
                // i), (j+1, i), (j+2, i), (j+2, i+1) and (j+2, i+2).
                for (int i = 0; i < 8; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 2; j < 10; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        tag3.Add(GameObject.Find("X" + (10 * j + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag3[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Ag34":
                // Mirror of Ag33 to the left: (j, i), (j+1, i), (j+2, i), (j+2, i-1) and (j+2,
                // i-2).
                for (int i = 2; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }

                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 2; j < 10; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                        tag3.Add(GameObject.Find("X" + (10 * j + i - 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag3[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Sq4":
                // 2x2 block with corner (j, i): columns i and i+1, rows j and j+1.
                for (int i = 0; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag2[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Sq9":
                // 3x3 block with corner (j, i), where both indices run from 0 to 7.
                for (int i = 0; i < 8; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        tag3.Add(GameObject.Find("X" + (10 * j + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j + 2].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag2[j + 1].Equals("EmptySlot") && tag2[j + 2].Equals("EmptySlot") && tag3[j].Equals("EmptySlot") && tag3[j + 1].Equals("EmptySlot") && tag3[j + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "T1":
                // Cells (j, i-1), (j, i), (j, i+1) and (j+1, i): three across, with the middle one
                // extended to row j+1. i runs from 1 to 8 so both side columns exist.
                for (int i = 1; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        tag3.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag3[j].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "T2":
                // tag2 and tag3 start at row 1, so the cells are (j, i) and then (j+1, i-1), (j+1,
                // i) and (j+1, i+1).
                for (int i = 1; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                        tag3.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag3[j].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "T3":
                // The window centre is row j from 1 to 8. tag2 starts at row 1, so tag2[j-1] is
                // (j, i+1), and the cells are (j-1, i), (j, i), (j+1, i) and (j, i+1).
                for (int i = 0; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 9; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j - 1].Equals("EmptySlot") && tag2[j - 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "T4":
                // Mirror of T3 using column i-1: (j-1, i), (j, i), (j+1, i) and (j, i-1).
                for (int i = 1; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 9; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag1[j - 1].Equals("EmptySlot") && tag2[j - 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Z1":
                // tag2 is column i-1 from row 1 and tag3 is column i+1 from row 0, so the cells
                // are (j, i), (j, i+1), (j+1, i-1) and (j+1, i).
                for (int i = 1; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }
                    for (int j = 0; j < 9; j++)
                    {
                        tag3.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag3[j].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Z2":
                // Here tag2 is column i-1 from row 0 and tag3 is column i+1 from row 1: (j, i-1),
                // (j, i), (j+1, i) and (j+1, i+1).
                for (int i = 1; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    List<string> tag3 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }
                    for (int j = 0; j < 9; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        tag3.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag3[j].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Z3":
                // Vertical step: (j, i), (j+1, i), (j+1, i+1) and (j+2, i+1). tag1 covers rows 0
                // to 8 and j stops at 7.
                for (int i = 0; i < 9; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag2[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            case "Z4":
                // Mirror of Z3: (j, i), (j+1, i), (j+1, i-1) and (j+2, i-1).
                for (int i = 1; i < 10; i++)
                {
                    List<string> tag1 = new List<string>();
                    List<string> tag2 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        tag1.Add(GameObject.Find("X" + (10 * j + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        tag2.Add(GameObject.Find("X" + (10 * j + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (tag1[j].Equals("EmptySlot") && tag1[j + 1].Equals("EmptySlot") && tag2[j].Equals("EmptySlot") && tag2[j + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        else
                        {
                            checkBlur = true;
                        }
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            default:
                break;
        }
        // A name not listed in the switch returns whatever the previous call left in checkBlur.
        return checkBlur;
    }

    //Check Gameover when we have three items is blur
    private int CheckGameOver()
    {
        // Tests the tray slots in order 1, 2, 3. A blocked piece is tinted grey and added to
        // blurItems, and a placeable one is tinted white, so a piece greyed on an earlier drop
        // turns white again once room opens. Each tag lookup is used without a null test, so all
        // three tray pieces must exist. The returned count is the same as blurItems, which
        // DragPrefab reads directly.
        waiting = true;

        // CheckBlur's return value is ignored; the checkBlur field it sets is read on the next
        // line.
        CheckBlur(GameObject.FindGameObjectWithTag("MovingItem1").gameObject);
        if (checkBlur == true)
        {
            foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
            {
                // The three-argument Color keeps alpha at 1, unlike the half-alpha dim of the
                // revive flow.
                element.material.color = new Color(0.5f, 0.5f, 0.5f);
            }
            blurItems++;
        }
        else
        {
            foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
            {
                element.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        CheckBlur(GameObject.FindGameObjectWithTag("MovingItem2").gameObject);
        if (checkBlur == true)
        {
            foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
            {
                element.material.color = new Color(0.5f, 0.5f, 0.5f);
            }
            blurItems++;
        }
        else
        {
            foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
            {
                element.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        CheckBlur(GameObject.FindGameObjectWithTag("MovingItem3").gameObject);
        if (checkBlur == true)
        {
            foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
            {
                element.material.color = new Color(0.5f, 0.5f, 0.5f);
            }
            blurItems++;
        }
        else
        {
            foreach (SpriteRenderer element in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
            {
                element.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        waiting = false;

        return blurItems;
    }




    // Wait for destroy frame block when move out of board
    IEnumerator Wait(string nameObj)
    {
        // Effect when a block is destroyed
        GameObject go = Instantiate(destroyBlockFx);
        // Plays the clear effect on one slot. It spawns destroyBlockFx at the slot's world
        // position, resets the slot's sprite to the empty image after 0.2 s, and removes the
        // effect after another 0.8 s, 1 s in all. The caller has already set the tag to EmptySlot,
        // so only the picture lags behind.
        go.transform.localScale = Vector3.one;
        go.transform.position = GameObject.Find(nameObj).transform.position;
        yield return new WaitForSeconds(.2f);

        GameObject.Find(nameObj).GetComponent<Image>().sprite = LoadDataClassic.element_default;
        yield return new WaitForSeconds(.8f);
        Destroy(go);
    }

    /// <summary>
    /// Counts the shown score up by one point every 0.05 s from beginScore to score inclusive. From
    /// 100 to 118 that is 19 updates, about 0.95 s. beginScore is read once, when the loop starts
    /// inside StartCoroutine.
    /// </summary>
    IEnumerator Wait4Second(int score)
    {
        for (int i = beginScore; i <= score; i++)
        {
            // The best shown is the stored HighScoreTimeAttack, which CountDown raises only at
            // game over, so on screen the running score can pass it.
            GameObject.Find("CurrentScore").GetComponent<Text>().text = string.Empty + i + "/" + PlayerPrefs.GetInt("HighScoreTimeAttack");
            yield return new WaitForSeconds(.05f);
        }
    }


    /// <summary>
    /// Revive countdown. It waits 1 s, then shows 5 down to 0 at 1 s per step, which is about 6 s
    /// in total. It ends the game only if 0 was reached and no revive, skip or ad press was
    /// registered by then.
    /// </summary>
    IEnumerator CountDown()
    {
        // While PressAds is not 0 the display loop is skipped and IsOver stays false, so no game
        // over follows from this run.
        yield return new WaitForSeconds(1f);
        IsOver = false;
        if (PlayerPrefs.GetInt("PressAds") == 0)
        {
            for (int i = 5; i >= 0; i--)
            {
                // The flags are read on every step. Once revive or skip is set, the remaining
                // steps neither show a number nor wait, and IsOver is left as it was.
                if ((PlayerPrefs.GetInt("IsPressRivive") == 0) && (PlayerPrefs.GetInt("SkipCountDown") == 0))
                {
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.Play1Song(countdownSound);
                    }
                    GameObject.Find("Countdown").GetComponent<Text>().text = string.Empty + i;
                    if (i > 0)
                    {
                        yield return new WaitForSeconds(1f);
                    }
                    else
                    {
                        IsOver = true;
                        yield return new WaitForSeconds(0f);
                    }
                }
            }
        }
        
        // All flags are checked again after the loop, so a press during the last step still
        // cancels the game over.
        if ((PlayerPrefs.GetInt("IsPressRivive") == 0) && (PlayerPrefs.GetInt("SkipCountDown") == 0) && (PlayerPrefs.GetInt("PressAds") == 0) && IsOver == true)
        {
            // The best score is raised only when it is beaten; IsPostFB and SaveToPost mark it for
            // posting.
            if (LoadDataClassic.ClassicScore > PlayerPrefs.GetInt("HighScoreTimeAttack"))
            {
                PlayerPrefs.SetInt("HighScoreTimeAttack", LoadDataClassic.ClassicScore);
                PlayerPrefs.SetInt("IsPostFB", 1);
                PlayerPrefs.SetInt("SaveToPost", 1);
            }

            // rush_end counts finished games in PlayerPrefs, and the event name carries that
            // count. The third game, for instance, logs rush_end_3 with the best score as the
            // highscore parameter.
            PlayerPrefs.SetInt("rush_end", PlayerPrefs.GetInt("rush_end") + 1);
            var param = new Dictionary<string, object>();
            param["highscore"] = PlayerPrefs.GetInt("HighScoreTimeAttack");
            FB.LogAppEvent("rush_end_" + PlayerPrefs.GetInt("rush_end"), null, param);
            PlayerPrefs.SetString("ScreenName", "GameOver");
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver");
        }
    }

    /// <summary>
    /// Promotes the slot-3 piece to MovingItem2 at once, then glides it from scrW*5/6 toward scrW/2
    /// in steps of 50 every 0.05 s, snapping onto scrW/2 once within 50. With scrW 720 it shows
    /// 600, 550, 500, 450 and 400 and then snaps to 360, about 0.25 s. The piece is looked up by
    /// tag on each step, so the coroutine moves whichever object holds MovingItem2 at that moment.
    /// </summary>
    IEnumerator MoveItem3()
    {
        GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.tag = "MovingItem2";
        for (float i = LoadDataClassic.scrW * 5 / 6; i > LoadDataClassic.scrW / 2; i = i - 50)
        {
            GameObject.FindGameObjectWithTag("MovingItem2").transform.localPosition = new Vector3(i, 135, 0);
            yield return new WaitForSeconds(0.05f);
            if ((i - LoadDataClassic.scrW / 2) < 50)
            {
                GameObject.FindGameObjectWithTag("MovingItem2").transform.localPosition = new Vector3(LoadDataClassic.scrW / 2, 135, 0);
            }
        }
    }

    /// <summary>
    /// The same glide from slot 2 to slot 1: with scrW 720 it steps from 360 down to 160 and then
    /// snaps to 120.
    /// </summary>
    IEnumerator MoveItem2()
    {
        GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.tag = "MovingItem1";
        for (float i = LoadDataClassic.scrW / 2; i > LoadDataClassic.scrW / 6; i = i - 50)
        {
            GameObject.FindGameObjectWithTag("MovingItem1").transform.localPosition = new Vector3(i, 135, 0);
            yield return new WaitForSeconds(0.05f);
            if ((i - LoadDataClassic.scrW / 6) < 50)
            {
                GameObject.FindGameObjectWithTag("MovingItem1").transform.localPosition = new Vector3(LoadDataClassic.scrW / 6, 135, 0);
            }
        }
    }

    // Fit the canvas reference resolution to the screen ratio
    private void newScale(GameObject theGameObject, float newSizeX, float newSizeY)
    {
        // Keeps the reference width at 720 and scales the height by the screen's aspect. A 1080 x
        // 1920 screen gives a ratio of 1.5 and a reference of 720 x 1280.
        float scaleRatio = newSizeX / 720;
        float newSizeYScaled = newSizeY / scaleRatio;
        theGameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720, newSizeYScaled);
    }
}
