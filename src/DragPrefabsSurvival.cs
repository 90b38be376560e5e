/*
 * Runs the drag-and-drop loop of a 10 by 10 block board with a three-piece tray. Each frame the
 * pointer can lift a tray piece and carry it; on release the piece either goes back or is
 * committed. Committing paints the cells in HightlightOnboard.listNameObjPublic, while
 * CheckFullfill updates the per-line empty counters in LoadDataClassic and clears completed lines
 * at once. The tray then shifts left and refills, and the score, gems, bombs and diamonds are
 * updated before CheckGameOver tests whether any tray piece still fits. A blocked tray or a bomb
 * reaching 0 opens the revive panel and starts CountDown, which may load GameOver.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Facebook.Unity;
using System;

public class DragPrefabsSurvival : MonoBehaviour
{
    /// <summary>
    /// The tray piece being dragged, or null. After a committed drop it is destroyed rather than
    /// set to null, and Unity's overloaded null test then reports it as null from the next frame
    /// on, which is what stops the hold branch from moving it.
    /// </summary>
    private GameObject currentObj;
    /// <summary>
    /// Holds first the prefab picked at random from listObj, then the new instance that refills
    /// slot 3.
    /// </summary>
    private GameObject objAddnew = null;
    private GameObject randomObj;

    /// <summary>
    /// Resting spot of the dragged piece, recorded on press so that a rejected drop can put it
    /// back: scrW/6, scrW/2 or 5·scrW/6 across, and 135 up.
    /// </summary>
    private Vector3 originPos;
    /// <summary>
    /// Press position scaled into canvas units by LoadDataClassic's device ratios. It is used only
    /// for the tray hit test on the press frame.
    /// </summary>
    private float posX;
    private float posY;

    /// <summary>
    /// Cell count of the last committed piece, which is also its base score, for example 4 for any
    /// T, Z or Sq4 piece and 9 for Sq9.
    /// </summary>
    private int scoreItem;
    /// <summary>
    /// Lines cleared by the current drop. Each single row or column clear adds 1 and a joint
    /// row-and-column clear adds 2. It feeds the combo bonus and goes back to 0 once the release
    /// has been scored.
    /// </summary>
    private int times;
    /// <summary>
    /// How many tray pieces CheckGameOver found no room for on this release. It is reset on every
    /// release, and a value of 3 means nothing fits and starts the revive flow.
    /// </summary>
    private int blurItems;
    /// <summary>
    /// Result slot of CheckBlur: true when the piece tested last has no free footprint anywhere on
    /// the board.
    /// </summary>
    private bool checkBlur;
    /// <summary>
    /// Column clears made so far in this drop. CheckFullfill subtracts it from row counters,
    /// because each column clear raised the empty count of every partly filled row by one.
    /// </summary>
    private int remind4ClearY;
    /// <summary>
    /// Row clears made so far in this drop, subtracted from column counters for the same reason.
    /// </summary>
    private int remind4ClearX;
    /// <summary>
    /// True only while CheckGameOver runs; a press that arrives while it is set is ignored.
    /// </summary>
    private bool waiting;
    /// <summary>
    /// Set by CountDown when its display reaches 0. It must be true for the run to end in the
    /// GameOver scene.
    /// </summary>
    private bool IsOver;

    /// <summary>
    /// Pool of piece prefabs used to refill the tray. A prefab's name selects its cell sprite, its
    /// score and its fit test, and the lower score bands draw only from the leading entries, so the
    /// order of the list matters.
    /// </summary>
    public List<GameObject> listObj;

    public AudioClip successMove;
    public AudioClip failMove;

    /// <summary>
    /// ClassicScore as it stood before the current drop's points were added; Wait4Second counts the
    /// display up from this value.
    /// </summary>
    private int beginScore;
    /// <summary>
    /// Diamonds cleared by the current drop. They are added to the TotalGems pref after scoring.
    /// </summary>
    private int eatGems = 0;

    /// <summary>
    /// Committed drops since this component was created or since a bomb last reached 0. Every fifth
    /// drop plants a bomb and every tenth also plants a diamond.
    /// </summary>
    private int timesMoving;
    private List<GameObject> listBombObj = new List<GameObject>();
    /// <summary>
    /// Snapshot of the FullSlot cells, taken again before each random pick, so a cell that just
    /// became a bomb cannot also become the diamond.
    /// </summary>
    private GameObject[] listFullPlaceholder;

    /// <summary>
    /// bomb_sprite and diamond_sprite mark special cells. The clearing methods recognise those
    /// cells by comparing sprite references, not tags.
    /// </summary>
    public Sprite bomb_sprite;
    public Sprite effect_sprite1;
    public Sprite effect_sprite2;
    public Sprite diamond_sprite;

    /// <summary>
    /// Effect spawned on each cleared cell; Wait removes each copy one second after spawning it.
    /// </summary>
    [SerializeField]
    private GameObject destroyBlockFx;

    /// <summary>
    /// Combo banners for one, two, and three or more lines cleared by a single drop, shown centred
    /// under this object.
    /// </summary>
    [SerializeField] private GameObject goodPrefab;
    [SerializeField] private GameObject greatPrefab;
    [SerializeField] private GameObject awesomePrefab;
    /// <summary>
    /// Shaken with DOTween on every combo, harder and longer as the line count grows.
    /// </summary>
    [SerializeField] private RectTransform panel;

    public AudioClip clearobject;
    public AudioClip gameoverMusic;
    public AudioClip countdownSound;

    /// <summary>
    /// Instantiated under parentTransform when the run ends. Once it exists, an active object named
    /// RiviveDiamond, and later one named Countdown, must be findable by name.
    /// </summary>
    public GameObject Rivivepanel;

    /// <summary>
    /// Floating "+N" score text. Its own Text is overwritten before each copy is made, so the copy
    /// carries the value of that drop.
    /// </summary>
    public GameObject TextBlock;
    public Transform parentTransform;

    // Use this for initialization
    void Awake()
    {
        times = 0;
        scoreItem = 0;
        // Music is restarted only if an end-of-run flow stopped it, since that flow sets StopMusic
        // to 1, and IsPlayBgMusic is 1. In every other case StopMusic is left as it is.
        if(PlayerPrefs.GetInt("StopMusic") == 1 && PlayerPrefs.GetInt("IsPlayBgMusic")==1)
        {
            SoundManager.instance.musicLoop.Play();
            PlayerPrefs.SetInt("StopMusic", 0);
        }
        // Needs an object named Canvas that has a CanvasScaler; newScale sets its reference size.
        newScale(GameObject.Find("Canvas").gameObject, Screen.width, Screen.height);
    }

    // Use this for initialization
    void Start()
    {
        // Shows the banner ad through APIHelper once, when the scene starts.
        APIHelper.Instance.ShowBanner();
    }

    // Update is called once per frame
    void Update()
    {
        // All input is read here once per frame, so press, hold and release are each handled in
        // the frame they happen.
        DragPrefab();
    }

    /// <summary>
    /// Handles one frame of pointer input in three steps that are checked independently: a press
    /// picks a tray piece, holding moves it, and a release either rejects the piece or commits it
    /// and runs every end-of-drop rule.
    /// </summary>
    void DragPrefab()
    {
        // A press that arrives while CheckGameOver is running is ignored.
        if (Input.GetMouseButtonDown(0) && !waiting)
        {
            // The pointer is scaled by the device ratios so that it can be compared with the local
            // x of each tray piece.
            posX = Input.mousePosition.x * LoadDataClassic.ratioDeviceW;
            posY = Input.mousePosition.y * LoadDataClassic.ratioDeviceH;

            // Each slot is tested in turn. A press below 200 units up and within 50 units across
            // of a piece selects it: a piece at x 360 and a press at x 400 differ by 40, so that
            // piece is taken. Slots are tested 1, 2, 3, so when two pieces are both in range the
            // later one wins.
            if (GameObject.FindGameObjectWithTag("MovingItem1") != null)
            {
                float tempX = GameObject.FindGameObjectWithTag("MovingItem1").gameObject.transform.localPosition.x;
                if (posY < 200 && posX - tempX < 50 && posX - tempX > -50)
                {
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem1").gameObject;
                    // The slot's resting spot is saved so that a rejected drop can return the
                    // piece to it.
                    originPos = new Vector3(LoadDataClassic.scrW / 6, 135, 0);
                }
            }

            if (GameObject.FindGameObjectWithTag("MovingItem2") != null)
            {
                float tempX = GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.localPosition.x;
                if (posY < 200 && posX - tempX < 50 && posX - tempX > -50)
                {
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem2").gameObject;
                    originPos = new Vector3(LoadDataClassic.scrW / 2, 135, 0);
                }
            }
            if (GameObject.FindGameObjectWithTag("MovingItem3") != null)
            {
                float tempX = GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.localPosition.x;
                if (posY < 200 && posX - tempX < 50 && posX - tempX > -50)
                {
                    currentObj = GameObject.FindGameObjectWithTag("MovingItem3").gameObject;
                    originPos = new Vector3(5 * LoadDataClassic.scrW / 6, 135, 0);
                }
            }

            // A picked piece grows from the tray scale of 7 to 13.5 while held. A press that hits
            // nothing leaves currentObj as it was, but a piece destroyed by an earlier drop
            // already compares as null.
            if (currentObj != null)
            {
                currentObj.transform.localScale = new Vector3(13.5f, 13.5f, 1.0f);
            }
        }

        // This branch also runs on the press frame, since the button counts as held then, so a
        // picked piece jumps to the pointer at once.
        if (Input.GetMouseButton(0) && currentObj != null)
        {
            // I41, I52 and Sq9 are raised 120 / ratioDeviceH units above the pointer and every
            // other piece 70 / ratioDeviceH. Horizontally the pointer is scaled by ratioDeviceW +
            // 0.1, not by the ratio the press test uses.
            if (currentObj.name.Equals("I41") || currentObj.name.Equals("I52") || currentObj.name.Equals("Sq9"))
            {
                currentObj.transform.localPosition = new Vector3(Input.mousePosition.x * (LoadDataClassic.ratioDeviceW + 0.1f), Input.mousePosition.y * LoadDataClassic.ratioDeviceH + 120 / LoadDataClassic.ratioDeviceH, 0);
            }
            else
            {
                currentObj.transform.localPosition = new Vector3(Input.mousePosition.x * (LoadDataClassic.ratioDeviceW + 0.1f), Input.mousePosition.y * LoadDataClassic.ratioDeviceH + 70 / LoadDataClassic.ratioDeviceH, 0);
            }
        }

        // The per-drop counters are reset first, because CheckFullfill and the clearing methods
        // add to them while the piece is committed.
        if (Input.GetMouseButtonUp(0))
        {
            remind4ClearX = 0;
            remind4ClearY = 0;

            eatGems = 0;
            blurItems = 0;
            // When HightlightOnboard.IsReplace is set the drop is rejected and the piece goes back
            // to its slot (the else branch). Otherwise the held piece, if there is one, is
            // committed.
            if (!HightlightOnboard.IsReplace)
            {
                if (currentObj != null)
                {
                    timesMoving++;

                    // Name, tag and parent are read before Destroy, because the rest of the drop
                    // dispatches on them and the refill is placed under the same parent.
                    string nameObj = currentObj.name;

                    string tag = currentObj.transform.tag;

                    Transform parentObj = currentObj.transform.parent;
                    // Destroy takes effect at the end of the frame. Until then the object can
                    // still be found by its tag just below, and it still reads as non-null for the
                    // bomb step later in this release.
                    Destroy(currentObj);

                    // Retagging the doomed piece to Untagged stops later tag lookups in this frame
                    // from finding it. MoveItem2 must start before MoveItem3: each coroutine
                    // retags its piece synchronously inside StartCoroutine, and the reverse order
                    // would briefly leave two objects tagged MovingItem2.
                    if (tag.Equals("MovingItem1"))
                    {
                        GameObject.FindGameObjectWithTag("MovingItem1").gameObject.transform.tag = "Untagged";
                        StartCoroutine(MoveItem2());
                        StartCoroutine(MoveItem3());
                    }
                    else if (tag.Equals("MovingItem2"))
                    {
                        // Slot 2 emptied, so only slot 3 has to shift.
                        GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.tag = "Untagged";
                        StartCoroutine(MoveItem3());
                    }
                    else
                    {
                        // Slot 3 needs no shift, because the refill below takes its place.
                        GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.tag = "Untagged";
                    }

                    // Each case paints every cell of the drop with the piece's colour sprite, tags
                    // it FullSlot and lets CheckFullfill update the line counters, which may clear
                    // lines on the spot. The cell count becomes scoreItem and is shown as a
                    // floating "+N". A name that matches no case paints nothing and leaves
                    // scoreItem unchanged.
                    switch (nameObj)
                    {
                        case "I1":
                            // Cells are filled and checked one at a time, so a line can be cleared
                            // before the rest of the piece has been painted. The remind4Clear
                            // offsets keep the later checks consistent with such a clear.
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                // The listSpritePublic index only picks a colour, and several
                                // shapes share one: 6 for I1 and T, 4 for I2x and I5x, 7 for I4x
                                // and Sq4, 2 for Ag3x and Sq9, 3 for I3x, 1 for Ag2x, 5 for Z.
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            // The score equals the cells covered: I1 1, I2x 2, I3x 3, I4x 4, I5x
                            // 5, Ag2x 3, Ag3x 5, Sq4 4, Sq9 9, and 4 for each T and Z.
                            scoreItem = 1;
                            // The text is written on TextBlock itself before it is copied, so each
                            // copy shows the value of this drop.
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I21":
                        case "I22":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 2;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I31":
                        case "I32":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[3];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I41":
                        case "I42":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[7];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "I51":
                        case "I52":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag21":
                        case "Ag22":
                        case "Ag23":
                        case "Ag24":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 3;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Ag31":
                        case "Ag32":
                        case "Ag33":
                        case "Ag34":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 5;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Sq4":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[7];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Sq9":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 9;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "T1":
                        case "T2":
                        case "T3":
                        case "T4":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                        case "Z1":
                        case "Z2":
                        case "Z3":
                        case "Z4":
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }
                            scoreItem = 4;
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;
                    }

                    // The lower score bands draw only from the start of listObj: below 1000 the
                    // last 9 prefabs are left out, and below 2000 the last 5. Random.Range with
                    // int arguments excludes its upper bound, so Count itself is never returned.
                    if (LoadDataClassic.ClassicScore < 1000)
                    {
                        // With 20 prefabs, for example, a score under 1000 draws indices 0 to 10
                        // and a score under 2000 draws indices 0 to 14.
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

                    // Instantiate appends "(Clone)" to the name, so the prefab's name is put back.
                    // The placement switch and CheckBlur both dispatch on that name.
                    string tempName = objAddnew.transform.name;
                    objAddnew = Instantiate(objAddnew, parentObj);
                    objAddnew.transform.name = tempName;
                    // The refill always enters slot 3 at tray scale. The shift coroutines have
                    // already retagged the pieces ahead of it, so each slot tag stays on a single
                    // object.
                    objAddnew.transform.tag = "MovingItem3";
                    objAddnew.transform.localScale = new Vector3(7.0f, 7.0f, 1.0f);
                    objAddnew.transform.localPosition = new Vector3(5 * LoadDataClassic.scrW / 6, 135, 0);

                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.PlaySingle(successMove);
                    }

                    // Captured before any points are added, so the count-up starts from the old
                    // score.
                    beginScore = LoadDataClassic.ClassicScore;

                    // The combo bonus is (int)(times × 1.5 × 10), which is 15 per line on top of
                    // the piece's cells. A 4-cell T that clears two lines adds 4 + 30 = 34, and a
                    // joint row-and-column clear counts as two lines.
                    if (times > 0)
                    {
                        LoadDataClassic.ClassicScore = LoadDataClassic.ClassicScore + scoreItem + (int)(times * 1.5 * 10);

                        if (times == 1)
                        {
                            panel.DOShakeAnchorPos(0.05f, 5, 70).SetLoops(5);
                            // Random.Range(0, 10) yields 0 to 9, so the values 6 to 9 show the
                            // single-line banner four times in ten.
                            int random = UnityEngine.Random.Range(0, 10);
                            if (random > 5)
                            {
                                // Banners are parented to this object at unit scale and centred on
                                // its anchor.
                                var effect = Instantiate(goodPrefab);
                                effect.transform.SetParent(transform);
                                effect.transform.localScale = Vector3.one;
                                effect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                            }
                        }
                        // Two lines always show the great banner and three or more the awesome
                        // one; the shake's vibrato and loop count grow with each tier.
                        if (times == 2)
                        {
                            panel.DOShakeAnchorPos(0.05f, 5, 90).SetLoops(7);
                            var effect = Instantiate(greatPrefab);
                            effect.transform.SetParent(transform);
                            effect.transform.localScale = Vector3.one;
                            effect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        }
                        if (times >= 3)
                        {
                            panel.DOShakeAnchorPos(0.05f, 5, 120).SetLoops(10);
                            var effect = Instantiate(awesomePrefab);
                            effect.transform.SetParent(transform);
                            effect.transform.localScale = Vector3.one;
                            effect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        }
                    }
                    else
                    {
                        LoadDataClassic.ClassicScore += scoreItem;
                    }
                    // Starts the display count-up toward the new total; see Wait4Second.
                    StartCoroutine(Wait4Second(LoadDataClassic.ClassicScore));

                    // Gems from diamonds cleared in this drop are banked in PlayerPrefs at once,
                    // and SaveToPost is set to 1 whenever the total changes.
                    if (eatGems > 0)
                    {
                        PlayerPrefs.SetInt("TotalGems", PlayerPrefs.GetInt("TotalGems") + eatGems);
                        GameObject.Find("TotalGems").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("TotalGems");
                        PlayerPrefs.SetInt("SaveToPost", 1);
                    }

                    // Runs after the refill, so the three current tray pieces are tested against
                    // the board as it stands after this drop's clears. It fills blurItems.
                    CheckGameOver();

                    // No tray piece fits anywhere, so play stops and the revive offer opens.
                    if (blurItems == 3)
                    {
                        // Both prefs are cleared so that CountDown starts fresh; if either becomes
                        // nonzero later, CountDown does not end the run.
                        PlayerPrefs.SetInt("IsPressRivive", 0);
                        PlayerPrefs.SetInt("SkipCountDown", 0);
                        // StopMusic set to 1 lets the next Awake restart the background music.
                        SoundManager.instance.StopMusic();
                        PlayerPrefs.SetInt("StopMusic", 1);
                        if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                        {
                            SoundManager.instance.PlaySingle(gameoverMusic);
                        }
                        // All three tray pieces are dimmed to half-transparent grey while the
                        // offer is shown.
                        foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
                        {
                            spr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }

                        foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
                        {
                            spr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }

                        foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
                        {
                            spr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }
                        // The panel tweens to full scale in 0.2 s, starting from whatever scale
                        // its template has.
                        GameObject revive = Instantiate(Rivivepanel, parentTransform);
                        revive.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
                        PlayerPrefs.SetString("ScreenName", "Revival");
                        // Each offer raises riviveTimes, and RiviveDiamond shows 5 × riviveTimes:
                        // 5 on the first offer, 10 on the second, 15 on the third.
                        LoadDataClassic.riviveTimes++;
                        GameObject.Find("RiviveDiamond").GetComponent<Text>().text = "" + (5 * LoadDataClassic.riviveTimes);
                        // CountDown ends the run unless the revive prefs change within roughly six
                        // seconds.
                        StartCoroutine(CountDown());
                    }
                }

                // times is cleared only after scoring, because the combo bonus above reads it.
                times = 0;

                // Bombs and diamonds are planted, and bombs tick, on drops only: a release with no
                // piece held ends here.
                if (currentObj == null)
                {
                    return;
                }

                // Every fifth drop plants a bomb on a filled cell, if the board has one.
                if (timesMoving % 5 == 0 && GameObject.FindGameObjectsWithTag("FullSlot").Length > 0)
                {
                    listFullPlaceholder = GameObject.FindGameObjectsWithTag("FullSlot");

                    // The upper bound is exclusive, so any cell in the found list can be chosen.
                    int randomNum = UnityEngine.Random.Range(0, listFullPlaceholder.Length);
                    // The bomb replaces the cell's sprite and tag, so fit tests still treat the
                    // cell as occupied.
                    listFullPlaceholder[randomNum].GetComponent<Image>().sprite = bomb_sprite;
                    listFullPlaceholder[randomNum].tag = "Bomb";

                    // The counter label is found by the cell's number, so cell X57 uses TextX57. A
                    // new bomb starts at 10, and the tick below lowers it to 9 in this same drop.
                    string txtName = "TextX" + int.Parse(listFullPlaceholder[randomNum].name.Substring(1));
                    GameObject.Find(txtName).GetComponent<Text>().text = "" + 10;

                    // Every tenth drop is also a fifth drop, so this check sits inside the bomb
                    // block. The FullSlot list is taken again so that the new bomb cell, now
                    // tagged Bomb, cannot be picked.
                    if (timesMoving % 10 == 0 && GameObject.FindGameObjectsWithTag("FullSlot").Length > 0)
                    {
                        listFullPlaceholder = GameObject.FindGameObjectsWithTag("FullSlot");
                        randomNum = UnityEngine.Random.Range(0, listFullPlaceholder.Length);
                        listFullPlaceholder[randomNum].GetComponent<Image>().sprite = diamond_sprite;
                        listFullPlaceholder[randomNum].tag = "Diamond";
                    }
                }
                // Every bomb on the board loses one step per drop. When a counter reaches 0,
                // the same revive flow as a blocked tray starts.
                foreach (GameObject bombObj in GameObject.FindGameObjectsWithTag("Bomb"))
                {
                    // The counter lives only in the label's text, so it is parsed, lowered and
                    // written back. A bomb planted on drop 5 reads 9 after that drop and reaches 0
                    // on drop 14, unless its line is cleared first, which blanks the label and
                    // retags the cell EmptySlot.
                    string txtName = "TextX" + int.Parse(bombObj.name.Substring(1));
                    int textNum = int.Parse(GameObject.Find(txtName).GetComponent<Text>().text) - 1;
                    GameObject.Find(txtName).GetComponent<Text>().text = "" + textNum;
                    if (textNum == 0)
                    {
                        PlayerPrefs.SetInt("IsPressRivive", 0);
                        PlayerPrefs.SetInt("SkipCountDown", 0);
                        // timesMoving restarts, so the bomb and diamond schedule counts from zero
                        // again.
                        timesMoving = 0;
                        SoundManager.instance.StopMusic();
                        PlayerPrefs.SetInt("StopMusic", 1);
                        if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                        {
                            SoundManager.instance.PlaySingle(gameoverMusic);
                        }
                        foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
                        {
                            spr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }

                        foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
                        {
                            spr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }

                        foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
                        {
                            spr.material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                        }
                        GameObject revive = Instantiate(Rivivepanel, parentTransform);
                        revive.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
                        PlayerPrefs.SetString("ScreenName", "Revival");
                        LoadDataClassic.riviveTimes++;
                        GameObject.Find("RiviveDiamond").GetComponent<Text>().text = "" + (5 * LoadDataClassic.riviveTimes);
                        StartCoroutine(CountDown());
                        // Bombs later in the loop are not lowered on this drop.
                        break;
                    }
                }
            }
            else
            {
                // On a rejected drop the piece returns, at tray scale 7, to the slot position
                // recorded on press, and currentObj is cleared so the hold branch stops moving it.
                if (currentObj != null)
                {
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.PlaySingle(failMove);
                    }
                    currentObj.transform.localPosition = originPos;
                    currentObj.transform.localScale = new Vector3(7.0f, 7.0f, 1.0f);
                    currentObj = null;
                }
            }
        }
    }

    /// <summary>
    /// Clears column j, completed by the cell just placed in row row. Cells j, j+10, …, j+90 are
    /// retagged EmptySlot at once and repainted 0.2 s later by Wait. The column counter returns to
    /// 10 and every other partly filled row gains one empty cell. Row row is skipped because its
    /// placed cell was never subtracted from it. With j 3, cells X3 to X93 are cleared.
    /// </summary>
    void SetDefaultSlotY(int j, int row)
    {
        SoundManager.instance.Play1Song(clearobject);
        for (int i = j; i < 100; i += 10)
        {
            string nameObj = "X" + i;
            // Sprites are compared before Wait resets them, which happens only after 0.2 s, so a
            // diamond or bomb is still recognisable here.
            if (GameObject.Find(nameObj).GetComponent<Image>().sprite == diamond_sprite)
            {
                eatGems++;
            }
            if (GameObject.Find(nameObj).GetComponent<Image>().sprite == bomb_sprite)
            {
                // Clearing a bomb cell blanks its TextX label. The tick loop then finds the cell
                // tagged EmptySlot and leaves it alone.
                listBombObj.Remove(GameObject.Find(nameObj).gameObject);
                string txtName = "TextX" + int.Parse(GameObject.Find(nameObj).name.Substring(1));
                GameObject.Find(txtName).GetComponent<Text>().text = "";
            }
            StartCoroutine(Wait(nameObj));
            GameObject.Find(nameObj).gameObject.transform.tag = "EmptySlot";
        }
        LoadDataClassic.checkY[j] = 10;

        for (int k = 0; k < 10; k++)
        {
            if (LoadDataClassic.checkX[k] < 10 && k != row)
            {
                LoadDataClassic.checkX[k]++;
            }
        }

        times++;
    }

    /// <summary>
    /// Clears column y and row x together when the placed cell completed both. Both counters return
    /// to 10, every other partly filled column and row gains one empty cell, and times rises by 2.
    /// With y 3 and x 2, cells X3 to X93 and X20 to X29 are cleared.
    /// </summary>
    void SetDefaultSlotYX(int y, int x)
    {
        SoundManager.instance.Play1Song(clearobject);
        for (int i = y; i < 100; i += 10)
        {
            string nameObj = "X" + i;
            if (GameObject.Find(nameObj).GetComponent<Image>().sprite == diamond_sprite)
            {
                eatGems++;
            }
            if (GameObject.Find(nameObj).GetComponent<Image>().sprite == bomb_sprite)
            {
                listBombObj.Remove(GameObject.Find(nameObj).gameObject);
                string txtName = "TextX" + int.Parse(GameObject.Find(nameObj).name.Substring(1));
                GameObject.Find(txtName).GetComponent<Text>().text = "";
            }
            StartCoroutine(Wait(nameObj));
            GameObject.Find(nameObj).gameObject.transform.tag = "EmptySlot";
        }
        LoadDataClassic.checkY[y] = 10;

        // Row x is cells 10·x to 10·x+9. The crossing cell 10·x + y, which is the placed cell, was
        // already visited by the column loop, so it gets a second effect.
        for (int j = x * 10; j < (x + 1) * 10; j++)
        {
            string nameObj = "X" + j;
            if (GameObject.Find(nameObj).GetComponent<Image>().sprite == diamond_sprite)
            {
                eatGems++;
            }
            if (GameObject.Find(nameObj).GetComponent<Image>().sprite == bomb_sprite)
            {
                listBombObj.Remove(GameObject.Find(nameObj).gameObject);
                string txtName = "TextX" + int.Parse(GameObject.Find(nameObj).name.Substring(1));
                GameObject.Find(txtName).GetComponent<Text>().text = "";
            }
            StartCoroutine(Wait(nameObj));
            GameObject.Find(nameObj).gameObject.transform.tag = "EmptySlot";
        }
        LoadDataClassic.checkX[x] = 10;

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

        times += 2;
    }

    /// <summary>
    /// Row counterpart of SetDefaultSlotY: it clears cells 10·j to 10·j+9, resets checkX[j] to 10
    /// and raises every other partly filled column's counter, skipping col, where the placed cell
    /// lies. With j 2, cells X20 to X29 are cleared.
    /// </summary>
    void SetDefaultSlotX(int j, int col)
    {
        SoundManager.instance.Play1Song(clearobject);
        for (int i = j * 10; i < (j + 1) * 10; i++)
        {
            string nameObj = "X" + i;
            if (GameObject.Find(nameObj).GetComponent<Image>().sprite == diamond_sprite)
            {
                eatGems++;
            }
            if (GameObject.Find(nameObj).GetComponent<Image>().sprite == bomb_sprite)
            {
                listBombObj.Remove(GameObject.Find(nameObj).gameObject);
                string txtName = "TextX" + int.Parse(GameObject.Find(nameObj).name.Substring(1));
                GameObject.Find(txtName).GetComponent<Text>().text = "";
            }
            StartCoroutine(Wait(nameObj));
            GameObject.Find(nameObj).gameObject.transform.tag = "EmptySlot";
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
    }

    /// <summary>
    /// Treats LoadDataClassic.checkX (per row) and checkY (per column) as counts of empty cells,
    /// with 10 meaning the line is empty. A counter that reads 1, after this drop's earlier clears
    /// are subtracted, means the cell being placed fills the line's last gap. Placing X23 with
    /// checkY[3] at 1, checkX[2] at 4 and no earlier clears clears column 3 only; if both read 1,
    /// the row and column clear together.
    /// </summary>
    void CheckFullfill(string nameSlot)
    {
        // The number after "X" is 10 × row + column, so 23 gives column 3 and row 2.
        int col = int.Parse(nameSlot.Substring(1)) % 10;
        int row = int.Parse(nameSlot.Substring(1)) / 10;


        // The remind offsets undo the +1 that each earlier clear in this drop gave to the counters
        // of the other direction. A line this piece completes is therefore still detected even
        // when an earlier clear freed one of its cells.
        if (LoadDataClassic.checkY[col] - remind4ClearX == 1)
        {
            if (LoadDataClassic.checkX[row] - remind4ClearY == 1)
            {
                SetDefaultSlotYX(col, row);
                // After a joint clear both directions' counters were raised, so both offsets grow.
                remind4ClearX++;
                remind4ClearY++;
            }
            else
            {
                SetDefaultSlotY(col, row);
                // A column clear raised the row counters, so only the row offset grows.
                remind4ClearY++;
            }
        }
        else if (LoadDataClassic.checkX[row] - remind4ClearY == 1)
        {
            SetDefaultSlotX(row, col);
            // A row clear raised the column counters, so only the column offset grows.
            remind4ClearX++;
        }
        else
        {
            // No line was completed, so the cell just lowers the empty count of both of its lines.
            LoadDataClassic.checkX[row]--;
            LoadDataClassic.checkY[col]--;
        }
    }

    /// <summary>
    /// Decides whether a tray piece has nowhere to go. For each anchor cell n = 10 × row + column
    /// it reads the tags of the cells the piece's name implies and looks for a window where all of
    /// them are EmptySlot. checkBlur ends false at the first window that fits and true if none
    /// does; the field is both set and returned. The loop bounds keep every offset on the board
    /// without wrapping to another row. Every cell X0 to X99 must exist, because Find's result is
    /// used directly.
    /// </summary>
    bool CheckBlur(GameObject piece)
    {
        switch (piece.name)
        {
            // I1 is never reported as blocked, even on a full board.
            case "I1":
                checkBlur = false;
                break;
            // For each column index i, gathers cells n = 10·j + i and looks for n and n+10 both
            // empty.
            case "I21":
                for (int i = 0; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot"))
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
            // The same test along each row: cells n and n+1, with n = 10·i + j.
            case "I22":
                for (int i = 0; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * i) + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot"))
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
            // Three cells n, n+10, n+20; j stops at 7 so that n+20 stays on the board.
            case "I31":
                for (int i = 0; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot"))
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
            // Three cells n, n+1, n+2 along a row.
            case "I32":
                for (int i = 0; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * i) + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot"))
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
            // Four cells from n to n+30 in steps of 10.
            case "I41":
                for (int i = 0; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 7; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot") && emptyslot[j + 3].Equals("EmptySlot"))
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
            // Four cells from n to n+3 along a row.
            case "I42":
                for (int i = 0; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * i) + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 7; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot") && emptyslot[j + 3].Equals("EmptySlot"))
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
            // Five cells from n to n+4 along a row, with j going up to 5.
            case "I51":
                for (int i = 0; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * i) + j)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 6; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot") && emptyslot[j + 3].Equals("EmptySlot") && emptyslot[j + 4].Equals("EmptySlot"))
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
            // Five cells from n to n+40 in steps of 10, with j going up to 5.
            case "I52":
                for (int i = 0; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 6; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot") && emptyslot[j + 3].Equals("EmptySlot") && emptyslot[j + 4].Equals("EmptySlot"))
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
            // Corner of three: n, n+1, n+10. Columns i and i+1 are read side by side, and i stops
            // at 8 so that i+1 never wraps into the next row.
            case "Ag21":
                for (int i = 0; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot"))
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
            // Corner n, n−1, n+10. i starts at 1 so that the left neighbour stays on the same row.
            // emptyslot1 holds rows 0 to 8 only, which the j bound never exceeds.
            case "Ag22":
                for (int i = 1; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    List<string> emptyslot1 = new List<string>();
                    for (int j = 0; j < 9; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot"))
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
            // Corner n, n+10, n+11. emptyslot1 starts at row 1, so its index j is the cell one row
            // on and one column right of n.
            case "Ag23":
                for (int i = 0; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot"))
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
            // Corner n, n+10, n+9. emptyslot1 starts at row 1 of column i−1.
            case "Ag24":
                for (int i = 1; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    List<string> emptyslot1 = new List<string>();
                    for (int j = 1; j < 10; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot"))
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
            // Corner with arms of three: n, n+1, n+2, n+10, n+20. Columns i+1 and i+2 are read for
            // rows 0 to 7 only, matching the j bound.
            case "Ag31":
                for (int i = 0; i < 8; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 0; j < 8; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot"))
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
            // Corner n, n−1, n−2, n+10, n+20. i starts at 2 so that both left cells stay on the
            // row.
            case "Ag32":
                for (int i = 2; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 0; j < 8; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i - 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot"))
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
            // Corner n, n+10, n+20, n+21, n+22. The side lists start at row 2, so their index j is
            // two rows on from n.
            case "Ag33":
                for (int i = 0; i < 8; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 2; j < 10; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot"))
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
            // Corner n, n+10, n+20, n+19, n+18, the mirror of Ag33.
            case "Ag34":
                for (int i = 2; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 2; j < 10; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i - 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot"))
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
            // 2 by 2 block n, n+1, n+10, n+11, anchored at its lowest index.
            case "Sq4":
                for (int i = 0; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot1[j + 1].Equals("EmptySlot"))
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
            // 3 by 3 block from n to n+22; i and j stop at 7 so that the block stays inside the
            // board.
            case "Sq9":
                for (int i = 0; i < 8; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i + 2)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j + 2].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot1[j + 1].Equals("EmptySlot") && emptyslot1[j + 2].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot") && emptyslot2[j + 1].Equals("EmptySlot") && emptyslot2[j + 2].Equals("EmptySlot"))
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
            // Four cells n, n−1, n+1, n+10: a row of three plus one cell 10 past its middle. With
            // n 34 it checks X33, X34, X35 and X44.
            case "T1":
                for (int i = 1; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot"))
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
            // n, n+10, n+9, n+11: the row of three lies on the +10 side of n. The side lists start
            // at row 1, so their index j is one row on from n.
            case "T2":
                for (int i = 1; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot"))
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
            // The anchor m = 10·j + i is the middle of three cells in a column: m−10, m, m+10,
            // plus m+1. emptyslot1 starts at row 1, so emptyslot1[j−1] is row j.
            case "T3":
                for (int i = 0; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 9; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j - 1].Equals("EmptySlot") && emptyslot1[j - 1].Equals("EmptySlot"))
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
            // Mirror of T3, with the side cell at m−1; i starts at 1 so that this cell stays on
            // the row.
            case "T4":
                for (int i = 1; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 9; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                    }

                    for (int j = 1; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot[j - 1].Equals("EmptySlot") && emptyslot1[j - 1].Equals("EmptySlot"))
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
            // n, n+10, n+1, n+9: two cells in column i, one cell to the +1 side in n's row and one
            // to the −1 side a row further on.
            case "Z1":
                for (int i = 1; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                    }
                    for (int j = 0; j < 9; j++)
                    {
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot"))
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
            // n, n+10, n−1, n+11, the mirror of Z1.
            case "Z2":
                for (int i = 1; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();
                    List<string> emptyslot2 = new List<string>();
                    for (int j = 0; j < 10; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 0; j < 9; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        emptyslot2.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                    }

                    for (int j = 0; j < 9; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot2[j].Equals("EmptySlot"))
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
            // n, n+10, n+11, n+21: two cells in column i, then two in column i+1 one row further
            // on. Column i is read for rows 0 to 8 only and j stops at 7, so n+21 stays on the
            // board.
            case "Z3":
                for (int i = 0; i < 9; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();

                    for (int j = 0; j < 9; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i + 1)).gameObject.transform.tag);
                    }
                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot1[j + 1].Equals("EmptySlot"))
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
            // n, n+10, n+9, n+19, the mirror of Z3 toward column i−1.
            case "Z4":
                for (int i = 1; i < 10; i++)
                {
                    List<string> emptyslot = new List<string>();
                    List<string> emptyslot1 = new List<string>();

                    for (int j = 0; j < 9; j++)
                    {
                        emptyslot.Add(GameObject.Find("X" + ((10 * j) + i)).gameObject.transform.tag);
                    }
                    for (int j = 1; j < 10; j++)
                    {
                        emptyslot1.Add(GameObject.Find("X" + ((10 * j) + i - 1)).gameObject.transform.tag);
                    }
                    for (int j = 0; j < 8; j++)
                    {
                        if (emptyslot[j].Equals("EmptySlot") && emptyslot[j + 1].Equals("EmptySlot") && emptyslot1[j].Equals("EmptySlot") && emptyslot1[j + 1].Equals("EmptySlot"))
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
        }

        // A name that matches no case returns whatever the previous call left in checkBlur.
        return checkBlur;
    }

    /// <summary>
    /// Tests the three tray pieces in slot order with CheckBlur. Each blocked piece is dimmed to
    /// grey and each piece that fits is restored to full colour. Blocked pieces are counted into
    /// blurItems, which the caller reset on release, and that count is also returned.
    /// </summary>
    int CheckGameOver()
    {
        waiting = true;
        CheckBlur(GameObject.FindGameObjectWithTag("MovingItem1").gameObject);
        if (checkBlur)
        {
            foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
            {
                // Grey at full opacity marks a blocked piece; the revive flow later switches to
                // half opacity.
                spr.material.color = new Color(0.5f, 0.5f, 0.5f);
            }
            blurItems++;
        }
        else
        {
            foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
            {
                spr.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        CheckBlur(GameObject.FindGameObjectWithTag("MovingItem2").gameObject);
        if (checkBlur)
        {
            foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
            {
                spr.material.color = new Color(0.5f, 0.5f, 0.5f);
            }
            blurItems++;
        }
        else
        {
            foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem2").GetComponentsInChildren<SpriteRenderer>())
            {
                spr.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        CheckBlur(GameObject.FindGameObjectWithTag("MovingItem3").gameObject);
        if (checkBlur)
        {
            foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
            {
                spr.material.color = new Color(0.5f, 0.5f, 0.5f);
            }
            blurItems++;
        }
        else
        {
            foreach (SpriteRenderer spr in GameObject.FindGameObjectWithTag("MovingItem3").GetComponentsInChildren<SpriteRenderer>())
            {
                spr.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        waiting = false;
        return blurItems;
    }

    /// <summary>
    /// Plays the clear effect for one cell. The effect copy is created without a parent and placed
    /// at the cell's world position. The cell's sprite reverts to LoadDataClassic.element_default
    /// after 0.2 s, and the copy is destroyed 0.8 s after that. The caller has already set the tag
    /// to EmptySlot, so fit tests treat the cell as free before it looks empty.
    /// </summary>
    IEnumerator Wait(string nameObj)
    {
        GameObject go = Instantiate(destroyBlockFx);
        go.transform.localScale = Vector3.one;
        go.transform.position = GameObject.Find(nameObj).transform.position;
        yield return new WaitForSeconds(0.2f);
        GameObject.Find(nameObj).GetComponent<Image>().sprite = LoadDataClassic.element_default;
        yield return new WaitForSeconds(0.8f);
        Destroy(go);
    }

    /// <summary>
    /// Counts the CurrentScore label up one point per 0.05 s, from beginScore to score inclusive,
    /// shown next to the stored HighScoreSurvival. beginScore is read only once, when the loop
    /// starts inside StartCoroutine, so later drops do not disturb it. Counting from 100 to 134
    /// gives 35 updates over about 1.7 s.
    /// </summary>
    IEnumerator Wait4Second(int score)
    {
        for (int i = beginScore; i <= score; i++)
        {
            GameObject.Find("CurrentScore").GetComponent<Text>().text = "" + i + "/" + PlayerPrefs.GetInt("HighScoreSurvival");
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Drives the revive offer's timer. The run ends only if IsPressRivive and SkipCountDown are
    /// both still 0, the display reached 0 and PressAds is 0. In that case a beaten high score is
    /// saved, a running bomb_end count is logged as a Facebook app event, and the GameOver scene
    /// loads. Otherwise the coroutine simply stops.
    /// </summary>
    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(1f);
        IsOver = false;

        // When PressAds is not 0 the digits are skipped, and the end condition below also fails,
        // so the scene does not change.
        if (PlayerPrefs.GetInt("PressAds") == 0)
        {
            for (int i = 5; i >= 0; i--)
            {
                if (PlayerPrefs.GetInt("IsPressRivive") == 0 && PlayerPrefs.GetInt("SkipCountDown") == 0)
                {
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.Play1Song(countdownSound);
                    }
                    // The display steps from 5 down to 0 only while both revive prefs stay 0. Once
                    // either is set, the remaining iterations run without waiting or displaying
                    // anything.
                    GameObject.Find("Countdown").GetComponent<Text>().text = "" + i;
                    if (i > 0)
                    {
                        yield return new WaitForSeconds(1f);
                    }
                    else
                    {
                        // Reaching 0 is the only place where IsOver becomes true, about 6 s after
                        // the panel opened: a 1 s pause plus five 1 s steps.
                        IsOver = true;
                        yield return new WaitForSeconds(0f);
                    }
                }
            }
        }

        if (PlayerPrefs.GetInt("IsPressRivive") == 0 && PlayerPrefs.GetInt("SkipCountDown") == 0 && IsOver && PlayerPrefs.GetInt("PressAds")==0)
        {
            // A beaten HighScoreSurvival is stored together with the IsPostFB and SaveToPost
            // flags.
            if (LoadDataClassic.ClassicScore > PlayerPrefs.GetInt("HighScoreSurvival"))
            {
                PlayerPrefs.SetInt("HighScoreSurvival", LoadDataClassic.ClassicScore);
                PlayerPrefs.SetInt("IsPostFB", 1);
                PlayerPrefs.SetInt("SaveToPost", 1);
            }
            // bomb_end counts finished runs across sessions, and the event name carries the count.
            // The third run, for example, logs bomb_end_3 with the high score as its parameter.
            PlayerPrefs.SetInt("bomb_end", PlayerPrefs.GetInt("bomb_end") + 1);
            var param = new Dictionary<string, object>();
            param["highscore"] = PlayerPrefs.GetInt("HighScoreSurvival");
            FB.LogAppEvent("bomb_end_" + PlayerPrefs.GetInt("bomb_end"), null, param);
            PlayerPrefs.SetString("ScreenName", "GameOver");
            SceneManager.LoadScene("GameOver");
        }
    }

    /// <summary>
    /// Shifts the slot 3 piece into slot 2. The retag runs before the first yield, so it takes
    /// effect inside StartCoroutine. The piece then moves 50 units left every 0.05 s and snaps to
    /// scrW/2 once it is within 50. With scrW 720 it passes 600, 550, 500, 450 and 400, then snaps
    /// to 360, taking about 0.25 s.
    /// </summary>
    IEnumerator MoveItem3()
    {
        GameObject.FindGameObjectWithTag("MovingItem3").gameObject.transform.tag = "MovingItem2";
        for (float posX = 5 * LoadDataClassic.scrW / 6; posX > LoadDataClassic.scrW / 2; posX -= 50)
        {
            // The piece is looked up by its new tag on every step, so that tag must stay unique
            // while the piece slides.
            GameObject.FindGameObjectWithTag("MovingItem2").transform.localPosition = new Vector3(posX, 135, 0);
            yield return new WaitForSeconds(0.05f);
            if (posX - LoadDataClassic.scrW / 2 < 50)
            {
                GameObject.FindGameObjectWithTag("MovingItem2").transform.localPosition = new Vector3(LoadDataClassic.scrW / 2, 135, 0);
            }
        }
    }

    /// <summary>
    /// The same shift from slot 2 to slot 1, from scrW/2 down to scrW/6. With scrW 720 it passes
    /// 360, 310, 260, 210 and 160, then snaps to 120.
    /// </summary>
    IEnumerator MoveItem2()
    {
        GameObject.FindGameObjectWithTag("MovingItem2").gameObject.transform.tag = "MovingItem1";

        for (float posX = LoadDataClassic.scrW / 2; posX > LoadDataClassic.scrW / 6; posX -= 50)
        {
            GameObject.FindGameObjectWithTag("MovingItem1").transform.localPosition = new Vector3(posX, 135, 0);
            yield return new WaitForSeconds(0.05f);
            if (posX - LoadDataClassic.scrW / 6 < 50)
            {
                GameObject.FindGameObjectWithTag("MovingItem1").transform.localPosition = new Vector3(LoadDataClassic.scrW / 6, 135, 0);
            }
        }
    }

    /// <summary>
    /// Fixes the canvas reference width at 720 and gives the reference height the screen's aspect
    /// ratio. A 1080 by 1920 screen gives a ratio of 1.5 and a reference size of 720 by 1280.
    /// </summary>
    void newScale(GameObject theGameObject, float newSizeX, float newSizeY)
    {
        float scaleRatio = newSizeX / 720.0f;
        float newSizeYScaled = newSizeY / scaleRatio;
        theGameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720.0f, newSizeYScaled);
    }

}
