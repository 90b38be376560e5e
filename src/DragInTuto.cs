/*
 * Runs a scripted four-step tutorial for a block-placing grid puzzle. Awake starts an animated
 * hand hint, and Update calls DragPrefab every frame. DragPrefab picks up the piece tagged
 * MovingItem1 near the bottom of the screen and drags it. On release it either commits the piece
 * onto the slots that HightlightOnboard lists or snaps it back. A commit paints those slots and
 * runs CheckFullfill on each one, which updates the per-line counters in LoadDataClassic.checkX
 * and checkY and clears full lines. The scripted step then empties a block of slots, spawns the
 * next piece and restarts the hint; after the fourth commit a congratulation panel shows and the
 * LoadingClassic scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// Expects the scene to hold slot objects named "X" plus a number from 0 to 99, written without a
/// leading zero (for example "X7" or "X47"), each with an Image component. Every method looks slots
/// up by name with GameObject.Find, so a missing slot gives null and the next member access throws.
/// </summary>
public class DragInTuto : MonoBehaviour
{
    /// <summary>
    /// Piece being dragged. It is set only when a press lands on the MovingItem1 piece. It is
    /// destroyed on a commit and set to null after a snap-back.
    /// </summary>
    private GameObject currentObj;
    /// <summary>
    /// First holds the template chosen from listObj for the next step, then the spawned copy of it.
    /// It is null from the fourth step on, so nothing is spawned then.
    /// </summary>
    private GameObject objAddnew;
    /// <summary>
    /// Where a rejected piece returns to. It is always the spawn point (half of
    /// LoadDataClassic.scrW, 135), the same spot where new pieces are placed.
    /// </summary>
    private Vector3 originPos;
    private float posX;
    private float posY;
    //save score
    private int scoreItem;
    /// <summary>
    /// Number of lines cleared: +1 for a single-line clear and +2 for a crossing clear.
    /// </summary>
    private int times;
    /// <summary>
    /// Counts CheckGameOver calls that greyed the piece out. Nothing in this class resets it.
    /// </summary>
    private int blurItems;
    /// <summary>
    /// Result of the last CheckBlur call. CheckGameOver reads this field rather than the return
    /// value, and a piece name CheckBlur does not list leaves it unchanged.
    /// </summary>
    private bool checkBlur;
    /// <summary>
    /// Per-release offset that CheckFullfill subtracts from LoadDataClassic.checkX values. It
    /// counts clears made during this release that raised every crossing checkX counter by one. It
    /// is reset to 0 at the start of each release.
    /// </summary>
    private int remind4ClearY;
    /// <summary>
    /// Per-release offset that CheckFullfill subtracts from LoadDataClassic.checkY values. It
    /// counts clears made during this release that raised crossing checkY counters. It is reset
    /// with remind4ClearY on each release.
    /// </summary>
    private int remind4ClearX;
    /// <summary>
    /// One-shot guard so the ending runs once, even though Update keeps seeing timesMoving equal to
    /// 4 on later frames.
    /// </summary>
    private bool flagUpdate = true;
    /// <summary>
    /// True only while CheckGameOver runs. DragPrefab ignores a new press while it is set.
    /// </summary>
    private bool waiting;
    private bool IsOver;
    /// <summary>
    /// Keeps Awake from creating the first hint sequence more than once.
    /// </summary>
    private bool flagAwake = true;
    /// <summary>
    /// Played on a committed drop, and only when the PlayerPrefs key IsPlaySoundSfx is 1.
    /// </summary>
    public AudioClip successMove;
    /// <summary>
    /// Played when a held piece is sent back, under the same IsPlaySoundSfx check.
    /// </summary>
    public AudioClip failMove;
    private int beginScore;
    /// <summary>
    /// Number of cleared slots whose sprite was gems_sprite at the moment of clearing.
    /// </summary>
    private int eatGems;
    /// <summary>
    /// Releases that reached the commit branch. Values 1 to 3 choose the scripted step and 4 ends
    /// the tutorial. It counts every such release, whether or not a piece was held.
    /// </summary>
    private int timesMoving;
    private GameObject[] listFullPlaceholder;
    /// <summary>
    /// Makes the next Wait1Second call hide the hint at once instead of after its timer;
    /// Wait1Second clears it again.
    /// </summary>
    private bool isKillSequence = false;

    /// <summary>
    /// Compared by reference with slot sprites to count gems during clears.
    /// </summary>
    public Sprite gems_sprite;
    /// <summary>
    /// First frame of the clear effect, shown for 0.1 s by Wait.
    /// </summary>
    public Sprite effect_sprite1;
    /// <summary>
    /// Second frame of the clear effect, shown for 0.1 s before the slot gets
    /// LoadDataClassic.element_default.
    /// </summary>
    public Sprite effect_sprite2;
    /// <summary>
    /// Sprite the scripted steps put back on the slots they empty. Cleared lines instead end on
    /// LoadDataClassic.element_default.
    /// </summary>
    public Sprite defaultSprite;

    public AudioClip clearobject;
    public AudioClip gameoverMusic;
    public AudioClip countdownSound;

    /// <summary>
    /// Template for the floating "+n" score text. Its Text is rewritten just before each
    /// Instantiate, so each copy shows that drop's score.
    /// </summary>
    public GameObject TextBlock;
    /// <summary>
    /// Panel scaled up to full size when the tutorial ends.
    /// </summary>
    public Transform Congratulation;
    /// <summary>
    /// The hint hand. Scale 90 shows it, scale 0 hides it, and its local Y is tweened by the hint
    /// sequence.
    /// </summary>
    public Transform handTransform;
    /// <summary>
    /// Parent for the spawned score popups.
    /// </summary>
    public Transform parentTransform;


    /// <summary>
    /// Current hint animation, shared by all instances because it is static. Wait1Second compares
    /// its reference to tell whether a newer hint has replaced it, and SkipTuto kills it before
    /// leaving the scene.
    /// </summary>
    public static Sequence mysequence;

    private static Dictionary<string, int> ha;

    private static Dictionary<string, int> hb;

    //create objs
    public GameObject[] listObj;

    /// <summary>
    /// Sets up the tutorial screen: analytics screen name, music resume, canvas scaling and the
    /// first hint.
    /// </summary>
    private void Awake()
    {
        //set analysis scene
        PlayerPrefs.SetString("ScreenName", "Tutorial");
        // Background music resumes only when an earlier screen set StopMusic and background music
        // is enabled. Clearing StopMusic keeps it from being started again on the next load.
        if (PlayerPrefs.GetInt("StopMusic") == 1 && PlayerPrefs.GetInt("IsPlayBgMusic") == 1)
        {
            SoundManager.instance.musicLoop.Play();
            PlayerPrefs.SetInt("StopMusic", 0);
        }

        // Needs an object named Canvas with a CanvasScaler. newScale sets the reference resolution
        // from the current screen size.
        newScale(GameObject.Find("Canvas").gameObject, Screen.width, Screen.height);

        // flagAwake starts true, so the first Awake builds the hint and turns the guard off.
        if(flagAwake)
        {
            flagAwake = false;
            // First hint: the hand's local Y moves to -255 over 2 s, without snapping to whole
            // units.
            mysequence = DOTween.Sequence();
            mysequence.Insert(0, handTransform.DOLocalMoveY(-255, 2, false));
            // DOTween's default loop type is Restart, so on each of the three loops the hand jumps
            // back to its start and moves again.
            mysequence.SetLoops(3);
            // isKillSequence is still false here, so this call takes the timed path.
            StartCoroutine(Wait1Second());
        }
    }

    /// <summary>
    /// Hides the hand hint. In the normal path it waits 6 s, the length of three 2 s loops, and
    /// leaves a hint that a later step started meanwhile to its own timer. When isKillSequence is
    /// set, it hides at once and resets the flag.
    /// </summary>
    IEnumerator Wait1Second()
    {
        // The flag chooses the path. Timed: the hint hides after its run unless replaced.
        // Immediate: the hint hides now, as on a committed drop.
        if(isKillSequence == false)
        {
            // Keeps the sequence this call belongs to, so after the wait it can tell whether
            // mysequence was replaced.
            Sequence shown = mysequence;
            yield return new WaitForSeconds(6);
            // Example: a hint starts at 0 s and the player commits at 4 s, which starts a new
            // hint. At 6 s this call sees a different sequence and quits, and the new hint hides
            // on its own timer at about 10 s.
            if (shown != mysequence)
            {
                yield break;
            }
            // Shrinks the hand in 0.01 s, then stops the looping move without completing it.
            handTransform.DOScale(new Vector3(0, 0, 0), 0.01f);
            mysequence.Kill(false);
            // Later hints move only the Y from wherever the hand sits, so this reset gives each of
            // them the same start at x 50, y -560.
            handTransform.localPosition = new Vector3(50, -560, 0);
        }
        else
        {
            // This branch has no yield, so StartCoroutine runs it to the end before returning. The
            // flag is therefore cleared before DragPrefab starts the next hint in the same
            // release.
            handTransform.DOScale(new Vector3(0, 0, 0), 0f);
            mysequence.Kill(false);
            handTransform.localPosition = new Vector3(50, -560, 0);
            // Clearing the flag here is what lets the following Wait1Second call in DragPrefab
            // take the timed path.
            isKillSequence = false;
        }     
    }

    void Update()
    {
        // Input is polled every frame: press, hold and release are all handled inside DragPrefab.
        DragPrefab();

        // Equality with 4 fires on the release that completes the fourth step. flagUpdate stops
        // the ending from running again on later frames.
        if (timesMoving == 4 && flagUpdate == true)
        {
            if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
            {
                SoundManager.instance.PlaySingle(gameoverMusic);
            }
            flagUpdate = false;
            // GameObject.Find only returns active objects, so after this line a second lookup
            // would return null and throw. The flagUpdate guard prevents that.
            GameObject.Find("ButtonClose").SetActive(false);
            // Shows the panel, which then loads the next scene after a delay.
            ShowCongratulation();
        }
    }


    // drag prefab function
    void DragPrefab()
    {
        //check when begin touch
        if (Input.GetMouseButtonDown(0) && waiting == false)
        {
            // Converts screen pixels to the canvas units used by localPosition, using the ratios
            // kept in LoadDataClassic. These locals are used only for the hit test below.
            float posX = Input.mousePosition.x * LoadDataClassic.ratioDeviceW;
            float posY = Input.mousePosition.y * LoadDataClassic.ratioDeviceH;
            // FindGameObjectWithTag returns a single object, so only the first piece carrying
            // MovingItem1 can be picked.
            if (GameObject.FindGameObjectWithTag("MovingItem1") != null)
            {
                // Only the piece's x is compared. The y test below uses a fixed band near the
                // bottom instead.
                float posObj = GameObject.FindGameObjectWithTag("MovingItem1").gameObject.transform.localPosition.x;
                // The hit test needs a press below y 200 and within 50 units of the piece's x on
                // either side. Example: piece at x 360, press at x 400 gives a difference of 40,
                // so the piece is picked; a press at 420 gives 60 and is ignored.
                if (posY < 200 && posX - posObj < 50 && posX - posObj > -50)
                {

                    currentObj = GameObject.FindGameObjectWithTag("MovingItem1").gameObject;
                    // Return point for a rejected drop. It is the fixed spawn point, not the
                    // piece's current position.
                    originPos = new Vector3(LoadDataClassic.scrW / 2f, 135, 0);

                }
            }
            if (currentObj != null)
            {
                // Enlarges the held piece from its resting scale 7 to 13.5.
                currentObj.transform.localScale = new Vector3(13.5f, 13.5f, 1);
            }


        }
        // GetMouseButton is also true on the frame of the press, so the piece jumps under the
        // pointer at once.
        if (Input.GetMouseButton(0))
        {
            // when current obj
            if (currentObj != null)
            {
                // These three pieces are raised further above the pointer than the others, by 200
                // instead of 150 before scaling.
                if (currentObj.name.Equals("I41") || currentObj.name.Equals("I52") || currentObj.name.Equals("Sq9"))
                {
                    // The offset is divided by ratioDeviceH while the pointer is multiplied by it.
                    // With ratioDeviceH = 2, the piece sits 100 canvas units above the pointer's
                    // scaled y.
                    currentObj.transform.localPosition = new Vector3(Input.mousePosition.x * LoadDataClassic.ratioDeviceW, Input.mousePosition.y * LoadDataClassic.ratioDeviceH + 200 / LoadDataClassic.ratioDeviceH, 0);
                }
                else
                {
                    currentObj.transform.localPosition = new Vector3(Input.mousePosition.x * LoadDataClassic.ratioDeviceW, Input.mousePosition.y * LoadDataClassic.ratioDeviceH + 150 / LoadDataClassic.ratioDeviceH, 0);
                }

            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // The clear offsets apply to one release only, so they restart at 0 before any
            // CheckFullfill call.
            remind4ClearX = 0;
            remind4ClearY = 0;
            // HightlightOnboard.IsReplace chooses the outcome. False commits the piece onto the
            // slot names in HightlightOnboard.listNameObjPublic; true sends a held piece back.
            if (!HightlightOnboard.IsReplace)
            {
                // Hides the running hint at once and kills its sequence. The flag is cleared again
                // before this call returns.
                isKillSequence = true;
                StartCoroutine(Wait1Second());
                // Counted before the piece check, so a release with nothing held still advances
                // the step.
                timesMoving++;
                if (currentObj != null)
                {
                    // Name, tag and parent are read before Destroy; the name selects the scoring
                    // case and the parent receives the next piece.
                    string name = currentObj.name;
                    string tagObj = currentObj.transform.tag;
                    Transform parent = currentObj.transform.parent;
                    // Destroy takes effect only at the end of the frame, so the object still
                    // exists for the rest of this release.
                    Destroy(currentObj);
                    // Because the destroyed piece is still present this frame, an object tagged
                    // MovingItem1 is found here and untagged. The replacement spawned below then
                    // becomes the object that later lookups by that tag find.
                    GameObject.FindGameObjectWithTag("MovingItem1").gameObject.transform.tag = "Untagged";
                    // Each case paints every listed slot with one sprite from
                    // LoadDataClassic.listSpritePublic and scores the piece's cell count. Indices
                    // and scores: I1 6/1, I2x 4/2, I3x 3/3, I4x 7/4, I5x 4/5, Ag2x 1/3, Ag3x 2/5,
                    // Sq4 7/4, Sq9 2/9, Tx 6/4, Zx 5/4.
                    switch (name)
                    {
                        case "I1":
                            // Each slot is tagged FullSlot before CheckFullfill runs. A clear
                            // inside CheckFullfill can then re-tag the same slot EmptySlot; with
                            // the order reversed, a cleared slot would end up marked full.
                            foreach (string nameSlot in HightlightOnboard.listNameObjPublic)
                            {
                                GameObject.Find(nameSlot).gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                                GameObject.Find(nameSlot).gameObject.transform.tag = "FullSlot";
                                CheckFullfill(nameSlot);
                            }

                            // The score equals the number of cells the piece covers, here one.
                            scoreItem = 1;
                            // The text is set on the template itself, so the instance created next
                            // shows "+ 1" at creation.
                            TextBlock.GetComponent<Text>().text = "+ " + scoreItem;
                            Instantiate(TextBlock, parentTransform);
                            break;

                        // I21 and I22 share sprite index 4 and a score of 2. They differ only in
                        // the direction CheckBlur scans for them.
                        case "I21":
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
                        // Three-cell straight pieces share sprite index 3.
                        case "I31":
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
                        // Four-cell straight pieces use sprite index 7, the same index as Sq4.
                        case "I41":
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
                        // Five-cell straight pieces reuse index 4, shared with the two-cell
                        // pieces, but score 5.
                        case "I51":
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
                        // The Ag2 group covers three cells in an L shape, so each of its four
                        // names scores 3 with sprite index 1.
                        case "Ag21":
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
                        case "Ag22":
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
                        case "Ag23":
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
                        // The Ag3 group covers five cells in a larger corner shape, so each scores
                        // 5 with sprite index 2.
                        case "Ag31":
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
                        case "Ag32":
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
                        case "Ag33":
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
                        // The 2 by 2 square covers four cells.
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
                        // The 3 by 3 square scores 9, one point per cell, and shares sprite index
                        // 2 with the Ag3 group.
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
                        // The four T orientations share sprite index 6 and score 4.
                        case "T1":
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
                        case "T2":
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
                        case "T3":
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
                        // The four Z orientations share sprite index 5 and score 4.
                        case "Z1":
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
                        case "Z2":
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
                        case "Z3":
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

                        // An unlisted name paints nothing and shows no popup, but the step below
                        // still advances.
                        default:
                            break;
                    }
                    // timesMoving has already been incremented, so 1 here is the state after the
                    // first committed drop.
                    switch (timesMoving)
                    {
                        // Step 1 empties the 3 by 3 block of slots with tens digit 3–5 and units
                        // digit 3–5, in both sprite and tag. The tag is what CheckBlur reads.
                        // LoadDataClassic.checkX and checkY are not changed here.
                        case 1:
                            objAddnew = listObj[0];
                            GameObject.Find("X33").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X34").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X35").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X43").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X44").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X45").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X53").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X54").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X55").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X33").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X34").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X35").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X43").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X44").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X45").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X53").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X54").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X55").gameObject.transform.tag = "EmptySlot";
                            // Shows the hand again, growing it to scale 90 over 0.2 s.
                            handTransform.DOScale(new Vector3(90, 90, 1), 0.2f);
                            // Replacing mysequence makes any earlier timed Wait1Second see a
                            // different reference and quit without hiding this hint.
                            mysequence = DOTween.Sequence();
                            mysequence.Insert(0, handTransform.DOLocalMoveY(-80, 2, false));
                            mysequence.SetLoops(3);
                            // isKillSequence was cleared by the immediate call above, so this hint
                            // hides after its three loops.
                            StartCoroutine(Wait1Second());
                            break;

                        // Step 2 empties the block with tens digit 6–8 and units digit 3–5, and
                        // the hint's end point moves up to local Y 130.
                        case 2:
                            objAddnew = listObj[0];
                            GameObject.Find("X63").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X64").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X65").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X73").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X74").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X75").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X83").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X84").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X85").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X63").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X64").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X65").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X73").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X74").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X75").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X83").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X84").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X85").gameObject.transform.tag = "EmptySlot";
                            handTransform.DOScale(new Vector3(90, 90, 1), 0.2f);
                            mysequence = DOTween.Sequence();
                            mysequence.Insert(0, handTransform.DOLocalMoveY(130, 2, false));
                            mysequence.SetLoops(3);
                            StartCoroutine(Wait1Second());
                            break;

                        // Step 3 offers the second template and empties the five slots with tens
                        // digit 9 and units digit 2–6. The hint ends at local Y 250.
                        case 3:
                            objAddnew = listObj[1];
                            GameObject.Find("X92").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X93").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X94").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X95").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X96").gameObject.GetComponent<Image>().sprite = defaultSprite;
                            GameObject.Find("X92").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X93").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X94").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X95").gameObject.transform.tag = "EmptySlot";
                            GameObject.Find("X96").gameObject.transform.tag = "EmptySlot";
                            handTransform.DOScale(new Vector3(90, 90, 1), 0.2f);
                            mysequence = DOTween.Sequence();
                            mysequence.Insert(0, handTransform.DOLocalMoveY(250, 2, false));
                            mysequence.SetLoops(3);
                            StartCoroutine(Wait1Second());
                            break;

                        // From the fourth drop on, no piece is spawned and Update runs the ending.
                        default:
                            objAddnew = null;
                            break;

                    }
                    if (objAddnew != null)
                    {
                        //create new prefab with next postion and next color
                        string objName = objAddnew.transform.name;
                        objAddnew = Instantiate(objAddnew);
                        objAddnew.transform.SetParent(parent);
                        objAddnew.transform.name = objName;
                        // Tagging makes the new piece the one the next press can pick up.
                        objAddnew.transform.tag = "MovingItem1";

                        // Resting scale 7 at the spawn point, matching originPos, so a later
                        // rejected drop returns it to the same spot and size.
                        objAddnew.transform.localScale = new Vector3(7f, 7f, 1);
                        objAddnew.transform.localPosition = new Vector3(LoadDataClassic.scrW / 2f, 135, 0);
                    }
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.PlaySingle(successMove);
                    }
                }
            }
            else
            {
                // The snap-back runs only when a piece is held. A release with no piece on this
                // path does nothing.
                if (currentObj != null)
                {
                    if (PlayerPrefs.GetInt("IsPlaySoundSfx") == 1)
                    {
                        SoundManager.instance.PlaySingle(failMove);
                    }
                    // Restores the spawn position and the resting scale, then drops the reference
                    // so holding the button no longer moves it.
                    currentObj.transform.localPosition = originPos;
                    currentObj.transform.localScale = new Vector3(7f, 7f, 1);
                    currentObj = null;
                }
            }
        }
    }

    /// <summary>
    /// Clears the ten slots whose number ends in digit j (j, j+10, … j+90). row is the tens digit
    /// of the slot that triggered the clear. Example: j = 3, row = 2 clears X3, X13, …, X93.
    /// </summary>
    void SetDefaultSlotY(int j, int row)
    {
        // Plays the clear sound through Play1Song, which is not gated by IsPlaySoundSfx the way
        // the move sounds are.
        SoundManager.instance.Play1Song(clearobject);
        for (int i = j; i < 100; i = i + 10)
        {
            string nameSlot = "X" + i.ToString();
            // The gem test runs before Wait replaces the sprite, so it still sees the slot's own
            // sprite.
            if (GameObject.Find(nameSlot).GetComponent<Image>().sprite == gems_sprite)
            {
                eatGems++;
            }
            // StartCoroutine runs Wait up to its first yield, so the slot shows effect_sprite1
            // right away and the rest of the effect follows over 0.2 s.
            StartCoroutine(Wait(nameSlot));
            // The tag changes at once, so fit checks treat the slot as empty while the effect is
            // still playing.
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }
        // 10 marks the whole line as empty again. CheckFullfill decrements these counters once for
        // each filled cell.
        LoadDataClassic.checkY[j] = 10;
        // Every crossing line regains one empty cell from this clear, except line row. That line's
        // counter was not decremented for the triggering cell, so it already matches. Counters at
        // 10 are left alone.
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
    /// Clears both lines through the triggering cell: the ten slots ending in digit y and the ten
    /// slots whose tens digit is x. Example: y = 4, x = 6 clears X4…X94 and X60…X69, with X64 in
    /// both.
    /// </summary>
    void SetDefaultSlotYX(int y, int x)
    {
        SoundManager.instance.Play1Song(clearobject);

        for (int i = y; i < 100; i = i + 10)
        {
            string nameSlot = "X" + i.ToString();
            // The shared slot 10x+y is visited in both loops. By the second visit Wait has already
            // set it to effect_sprite1, so its gem is counted only once.
            if (GameObject.Find(nameSlot).GetComponent<Image>().sprite == gems_sprite)
            {
                eatGems++;
            }
            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }

        // Set before the crossing loops, so those loops skip this line through the below-10 test.
        LoadDataClassic.checkY[y] = 10;
        for (int i = x * 10; i < (x + 1) * 10; i++)
        {
            string nameSlot = "X" + i.ToString();
            if (GameObject.Find(nameSlot).GetComponent<Image>().sprite == gems_sprite)
            {
                eatGems++;
            }
            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }
        // Set before the crossing loops, so checkY[y] and checkX[x] are both already 10 and
        // skipped there.
        LoadDataClassic.checkX[x] = 10;

        // Each checkY counter below 10 gains one cell from the row cleared at tens digit x.
        for (int k = 0; k < 10; k++)
        {
            if (LoadDataClassic.checkY[k] < 10 && k != y)
            {
                LoadDataClassic.checkY[k]++;
            }
        }
        // Each checkX counter below 10 gains one cell from the column of slots ending in digit y.
        for (int l = 0; l < 10; l++)
        {
            if (LoadDataClassic.checkX[l] < 10 && l != x)
            {
                LoadDataClassic.checkX[l]++;
            }
        }
        // A crossing clear counts as two lines.
        times = times + 2;
    }

    /// <summary>
    /// Clears the ten slots whose tens digit is j (j*10 to j*10+9). col is the units digit of the
    /// triggering slot. Example: j = 5 clears X50 to X59.
    /// </summary>
    void SetDefaultSlotX(int j, int col)
    {
        SoundManager.instance.Play1Song(clearobject);

        for (int i = j * 10; i < (j + 1) * 10; i++)
        {
            string nameSlot = "X" + i.ToString();
            if (GameObject.Find(nameSlot).GetComponent<Image>().sprite == gems_sprite)
            {
                eatGems++;
            }
            StartCoroutine(Wait(nameSlot));
            GameObject.Find(nameSlot).gameObject.transform.tag = "EmptySlot";
        }
        // The cleared line's counter returns to 10, meaning fully empty.
        LoadDataClassic.checkX[j] = 10;
        // The crossing checkY counters gain one cell each, except col, whose counter was not
        // decremented for the triggering cell.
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
    /// Called once per newly filled slot during a commit. It either records the fill on the slot's
    /// two line counters or, when the slot was the last empty one in a line, clears that line. The
    /// fill is not recorded on the cleared line's own counter.
    /// </summary>
    void CheckFullfill(string nameSlot)
    {
        // The slot number's units digit indexes checkY and its tens digit indexes checkX. Example:
        // "X47" gives posCheckY = 7 and posCheckX = 4; "X7" gives 7 and 0.
        int posCheckY = (int.Parse(nameSlot.Substring(1)) % 10);
        int posCheckX = (int.Parse(nameSlot.Substring(1)) / 10);
        // A counter value of 1, after subtracting this release's offset, means this slot was the
        // line's last empty cell. Clears made earlier in the same release raised crossing
        // counters, and the offset subtracts those raises.
        if (LoadDataClassic.checkY[posCheckY] - remind4ClearX == 1)
        {
            // If both lines through the slot are completed at once, a single crossing clear
            // handles both.
            if (LoadDataClassic.checkX[posCheckX] - remind4ClearY == 1)
            {
                SetDefaultSlotYX(posCheckY, posCheckX);
                // A crossing clear raises counters on both axes, so both offsets grow.
                remind4ClearX++;
                remind4ClearY++;
            }
            else
            {
                // SetDefaultSlotY raises checkX counters, so only the offset applied to checkX
                // grows.
                SetDefaultSlotY(posCheckY, posCheckX); remind4ClearY++;
            }
        }
        else if (LoadDataClassic.checkX[posCheckX] - remind4ClearY == 1)
        {
            // SetDefaultSlotX raises checkY counters, so only the offset applied to checkY grows.
            SetDefaultSlotX(posCheckX, posCheckY);
            remind4ClearX++;
        }
        else
        {
            // No line is completed, so both lines through the slot lose one empty cell. Example:
            // checkX[4] = 6 and checkY[7] = 3 become 5 and 2 after "X47" is filled.
            LoadDataClassic.checkX[posCheckX]--;
            LoadDataClassic.checkY[posCheckY]--;
        }
    }

    /// <summary>
    /// Decides whether piece still fits anywhere. It returns true, meaning
    /// "greyed out", only when no placement with all of its cells tagged "EmptySlot" was found. The
    /// result is also kept in the checkBlur field, and a name not listed returns whatever value the
    /// field held from the previous call.
    /// </summary>
    bool CheckBlur(GameObject piece)
    {
        // Each case reads slot tags into lists by name. A list built as 10*l+k holds the slots
        // with units digit k in tens order; a list built as 10*k+l holds the slots with tens digit
        // k in units order.
        switch (piece.name)
        {
            // A single cell is treated as always fitting, without reading any tag.
            case "I1":
                checkBlur = false;

                break;

            //obj 2 box
            case "I21":
                // Scans each group of slots with units digit k for two empties next to each other
                // in tens order. Example: for k = 3 the list is X3, X13, …, X93.
                for (int k = 0; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        // Set after every failed start. If a later start matches, the break leaves
                        // the field false, so it stays true only when the whole group fails.
                        checkBlur = true;
                    }
                    // Stops at the first group with room, so later groups are not read.
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Same test as I21, but along the slots that share tens digit k.
            case "I22":
                for (int k = 0; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * k + l)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            //obj 3 box
            case "I31":
                // Needs three consecutive empties in a units-digit group; start positions run 0 to
                // 7 so i+2 stays inside the list.
                for (int k = 0; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Three consecutive empties along a tens-digit group.
            case "I32":
                for (int k = 0; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * k + l)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            //obj 4 box
            case "I41":
                // Four consecutive empties in a units-digit group, with starts 0 to 6.
                for (int k = 0; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 7; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot") && Check1[i + 3].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Four consecutive empties along a tens-digit group.
            case "I42":
                for (int k = 0; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * k + l)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 7; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot") && Check1[i + 3].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            //obj 5 box
            case "I51":
                // I51 scans tens-digit groups, the way I22, I32 and I42 do, for five consecutive
                // empties.
                for (int k = 0; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * k + l)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot") && Check1[i + 3].Equals("EmptySlot") && Check1[i + 4].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // I52 scans units-digit groups for five consecutive empties.
            case "I52":
                for (int k = 0; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot") && Check1[i + 3].Equals("EmptySlot") && Check1[i + 4].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            //obj ag
            case "Ag21":
                // Writing slot 10*t+u as (t,u), this needs (i,k), (i+1,k) and (i,k+1) empty.
                // Example: k = 3 and i = 5 test X53, X63 and X54. k stops at 8 so k+1 is a valid
                // digit.
                for (int k = 0; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    List<string> Check2 = new List<string>();
                    for (int l = 0; l < 9; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Mirror of Ag21: (i,k), (i+1,k) and (i,k-1). k starts at 1 so k-1 is a valid digit.
            case "Ag22":
                for (int k = 1; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    List<string> Check2 = new List<string>();
                    for (int l = 0; l < 9; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Check2 starts at tens digit 1, so Check2[i] is (i+1,k+1). The test is (i,k), (i+1,k)
            // and (i+1,k+1).
            case "Ag23":
                for (int k = 0; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    List<string> Check2 = new List<string>();
                    for (int l = 1; l < 10; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Check2[i] is (i+1,k-1), giving (i,k), (i+1,k) and (i+1,k-1).
            case "Ag24":
                for (int k = 1; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    List<string> Check2 = new List<string>();
                    for (int l = 1; l < 10; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            //  obj ag 3
            case "Ag31":
                // Five-cell corner: (i,k), (i+1,k), (i+2,k), (i,k+1) and (i,k+2). Both k and i
                // stop at 7 so every index stays in range.
                for (int k = 0; k < 8; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 0; l < 8; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                        Check3.Add(GameObject.Find("X" + (10 * l + k + 2)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check3[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Mirror of Ag31 toward lower units digits, with k from 2: (i,k), (i+1,k), (i+2,k),
            // (i,k-1) and (i,k-2).
            case "Ag32":
                for (int k = 2; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 0; l < 8; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                        Check3.Add(GameObject.Find("X" + (10 * l + k - 2)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check3[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Check2 and Check3 start at tens digit 2, so the corner's arm is at the far end:
            // (i,k), (i+1,k), (i+2,k), (i+2,k+1) and (i+2,k+2).
            case "Ag33":
                for (int k = 0; k < 8; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }

                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 2; l < 10; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                        Check3.Add(GameObject.Find("X" + (10 * l + k + 2)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check3[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Like Ag33 but toward lower units digits: (i,k), (i+1,k), (i+2,k), (i+2,k-1) and
            // (i+2,k-2).
            case "Ag34":
                for (int k = 2; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 2; l < 10; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                        Check3.Add(GameObject.Find("X" + (10 * l + k - 2)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check3[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            //  Square and T shape
            case "Sq4":
                // 2 by 2 block (i,k), (i+1,k), (i,k+1) and (i+1,k+1). Example: k = 0 and i = 0
                // test X0, X10, X1 and X11.
                for (int k = 0; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check2[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // 3 by 3 block starting at (i,k), with i and k each from 0 to 7.
            case "Sq9":
                for (int k = 0; k < 8; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                        Check3.Add(GameObject.Find("X" + (10 * l + k + 2)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i + 2].Equals("EmptySlot")
                            && Check2[i].Equals("EmptySlot") && Check2[i + 1].Equals("EmptySlot") && Check2[i + 2].Equals("EmptySlot")
                            && Check3[i].Equals("EmptySlot") && Check3[i + 1].Equals("EmptySlot") && Check3[i + 2].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // T shape (i,k), (i+1,k), (i,k-1) and (i,k+1). k runs 1 to 8 so both side neighbours
            // exist.
            case "T1":
                for (int k = 1; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                        Check3.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check3[i].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Check2 and Check3 start at tens digit 1, so the side cells sit one step further:
            // (i,k), (i+1,k), (i+1,k-1) and (i+1,k+1).
            case "T2":
                for (int k = 1; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int l = 1; l < 10; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                        Check3.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check3[i].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // i starts at 1 so i-1 is valid. Check2 starts at tens digit 1, so Check2[i-1] is
            // (i,k+1). The test is (i-1,k), (i,k), (i+1,k) and (i,k+1).
            case "T3":
                for (int k = 0; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int l = 1; l < 9; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                    }
                    for (int i = 1; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i - 1].Equals("EmptySlot") && Check2[i - 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Mirror of T3 with the side cell at (i,k-1), so k starts at 1.
            case "T4":
                for (int k = 1; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int l = 1; l < 9; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                    }
                    for (int i = 1; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check1[i - 1].Equals("EmptySlot") && Check2[i - 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            //z shape
            case "Z1":
                // Check2[i] is (i+1,k-1) and Check3[i] is (i,k+1). The test is (i,k), (i+1,k),
                // (i+1,k-1) and (i,k+1).
                for (int k = 1; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int l = 1; l < 10; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                    }
                    for (int l = 0; l < 9; l++)
                    {
                        Check3.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check3[i].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Check2[i] is (i,k-1) and Check3[i] is (i+1,k+1). The test is (i,k), (i+1,k), (i,k-1)
            // and (i+1,k+1).
            case "Z2":
                for (int k = 1; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    List<string> Check3 = new List<string>();
                    for (int l = 0; l < 10; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int l = 0; l < 9; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                    }
                    for (int l = 1; l < 10; l++)
                    {
                        Check3.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 9; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check3[i].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;
            // Check1 stops at tens digit 8 and Check2[i] is (i+1,k+1). The test is (i,k), (i+1,k),
            // (i+1,k+1) and (i+2,k+1), so i stops at 7.
            case "Z3":
                for (int k = 0; k < 9; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    for (int l = 0; l < 9; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int l = 1; l < 10; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k + 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check2[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
                    }
                    if (checkBlur == false)
                    {
                        break;
                    }
                }
                break;

            // Like Z3 toward lower units digits: (i,k), (i+1,k), (i+1,k-1) and (i+2,k-1), with k
            // from 1.
            case "Z4":
                for (int k = 1; k < 10; k++)
                {
                    List<string> Check1 = new List<string>();
                    List<string> Check2 = new List<string>();
                    for (int l = 0; l < 9; l++)
                    {
                        Check1.Add(GameObject.Find("X" + (10 * l + k)).gameObject.transform.tag);
                    }
                    for (int l = 1; l < 10; l++)
                    {
                        Check2.Add(GameObject.Find("X" + (10 * l + k - 1)).gameObject.transform.tag);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        if (Check1[i].Equals("EmptySlot") && Check1[i + 1].Equals("EmptySlot") && Check2[i].Equals("EmptySlot") && Check2[i + 1].Equals("EmptySlot"))
                        {
                            checkBlur = false;
                            break;
                        }
                        checkBlur = true;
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
        return checkBlur;
    }

    /// <summary>
    /// Greys out the current MovingItem1 piece when CheckBlur finds no place for it, otherwise
    /// restores its full colour. It returns the running count of greyed results.
    /// </summary>
    int CheckGameOver()
    {
        // The flag blocks DragPrefab's pick-up. It is set and cleared within this one synchronous
        // call.
        waiting = true;
        // The return value is ignored; the result is read from the checkBlur field just below.
        CheckBlur(GameObject.FindGameObjectWithTag("MovingItem1").gameObject);
        if (checkBlur)
        {
            foreach (SpriteRenderer child in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
            {
                // Renderer.material gives each renderer its own material instance, so only this
                // piece's sprites change colour.
                child.material.color = new Color(0.5f, 0.5f, 0.5f);
            }
            // Counts greyed results across calls; nothing here resets the count.
            blurItems++;
        }
        else
        {
            foreach (SpriteRenderer child in GameObject.FindGameObjectWithTag("MovingItem1").GetComponentsInChildren<SpriteRenderer>())
            {
                child.material.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        waiting = false;
        return blurItems;
    }

    // wait for effect appeals
    IEnumerator Wait(string nameObj)
    {
        // Each step looks the slot up by name again. The effect shows two frames of 0.1 s each,
        // while the callers have already tagged the slot EmptySlot.
        GameObject.Find(nameObj).GetComponent<Image>().sprite = this.effect_sprite1;
        yield return new WaitForSeconds(0.1f);
        GameObject.Find(nameObj).GetComponent<Image>().sprite = this.effect_sprite2;
        yield return new WaitForSeconds(0.1f);
        // Ends on LoadDataClassic.element_default, which is not the defaultSprite that the
        // scripted steps use.
        GameObject.Find(nameObj).GetComponent<Image>().sprite = LoadDataClassic.element_default;

    }

    void ShowCongratulation()
    {
        // The panel grows to full size in 0.15 s, and the scene change is scheduled only once that
        // tween completes.
        Congratulation.DOScale(new Vector3(1, 1, 1), 0.15f).OnComplete(delegate ()
        {
            StartCoroutine(wait3s());
        });
    }

    /// <summary>
    /// Keeps the canvas reference width at 720 and scales the reference height to the screen's
    /// aspect ratio.
    /// </summary>
    void newScale(GameObject theGameObject, float newSizeX, float newSizeY)
    {

        // Example: a 1080 by 1920 screen gives a ratio of 1.5 and a reference height of 1280, so
        // the reference becomes 720 by 1280.
        float scaleRatio = newSizeX / 720f;
        float newSizeYScaled = newSizeY / scaleRatio;
        theGameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720f, newSizeYScaled);
    }

    /// <summary>
    /// Leaves the tutorial at once from a button, taking the same path the ending takes after its
    /// delay.
    /// </summary>
    public void SkipTuto()
    {
        //Kill Sequence because of SkipTuto
        mysequence.Kill(false);
        // Copies the game mode saved under GameMode1 into GameMode, so the loading scene picks up
        // that mode.
        PlayerPrefs.SetString("GameMode", PlayerPrefs.GetString("GameMode1"));
        SceneManager.LoadScene("LoadingClassic");
    }
    IEnumerator wait3s()
    {
        // Leaves the congratulation panel on screen for 3 s before switching scenes.
        yield return new WaitForSeconds(3f);
        // Same mode hand-off and scene load as SkipTuto. The hint sequence is not killed on this
        // path.
        PlayerPrefs.SetString("GameMode", PlayerPrefs.GetString("GameMode1"));
        SceneManager.LoadScene("LoadingClassic");
    }
}
