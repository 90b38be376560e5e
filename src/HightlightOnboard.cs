/*
 * Highlights the cells a dragged piece would cover on a grid of UI slots, and records whether the
 * piece may be placed there. Each slot with this component reacts while a 2D collider stays over
 * it. If the slot is tagged EmptySlot, the collider's name picks a shape, and the shape's cell ids
 * are worked out from the slot's own number. Those ids are collected as "X"-prefixed names in a
 * static list, and getIsReplace checks them before they are tinted and given a sprite from
 * LoadDataClassic. The list and the isReplace flag are static, so every slot shares them. When the
 * collider leaves, OnTriggerExit2D restores the listed slots and sets the flag back to true; other
 * code reads both through the two static properties.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HightlightOnboard : MonoBehaviour
{
    /// <summary>
    /// Names of the cells in the current highlight, shared by every slot instance. Whenever a case
    /// adds names, index 0 is the slot that received the trigger and later entries are the other
    /// cells of the shape. getIsReplace relies on this when it starts checking at index 1.
    /// </summary>
    private static List<string> listObjName = new List<string>();
    /// <summary>
    /// Scratch name of the cell being built; it holds a value only between composing a name and
    /// adding it to the list or looking it up.
    /// </summary>
    private string objName = string.Empty;
    /// <summary>
    /// Shared placement flag. It is false after a successful check of the current shape, or at once
    /// for the single-cell I1 piece. It is true when the piece cannot go here or nothing is
    /// hovered. It starts true, and every exit resets it to true.
    /// </summary>
    private static bool isReplace = true;

    /// <summary>
    /// Exposes the shared flag to other code; setting it changes the value every slot instance
    /// sees.
    /// </summary>
    public static bool IsReplace
    {
        get
        {
            return isReplace;
        }

        set
        {
            isReplace = value;
        }
    }

    /// <summary>
    /// Returns the shared list object itself, so a caller that edits or replaces it changes which
    /// cells OnTriggerExit2D will later restore.
    /// </summary>
    public static List<string> listNameObjPublic
    {
        get
        {
            return listObjName;
        }

        set
        {
            listObjName = value;
        }
    }

    /// <summary>
    /// Runs on each physics step while a collider overlaps this slot. Cell ids follow
    /// row*10+column: the name X37 parses to 37, which is row 3, column 7. So +1 and -1 step to the
    /// neighbouring columns, and +10 and -10 step to the next and previous rows. Most shape cases
    /// first refuse anchors too close to an edge for the shape by setting isReplace to true. They
    /// then list the cells, check them, and on success tint them to half alpha with one sprite from
    /// LoadDataClassic.listSpritePublic.
    /// </summary>
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (transform.tag == "EmptySlot")
        {
            // Clearing before the switch means each case starts from an empty list, so this slot's
            // own name lands at index 0 wherever a case adds names.
            listObjName.Clear();
            // The number after the first character of the slot's name. int.Parse throws if the
            // rest is not a whole number, so every EmptySlot must be named like X37. Ids below 10
            // give one-digit names such as X5.
            int cellId = int.Parse(gameObject.name.Substring(1));
            switch (coll.name)
            {

                // Single-cell piece. This slot already passed the EmptySlot tag test, so it is
                // accepted with no further check; only its sprite changes, and its alpha is left
                // as it is.
                case "I1":
                    gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                    isReplace = false;
                    listObjName.Add(gameObject.name);

                    break;

                // Two cells stacked: this slot and the one in the next row, so 37 lists X37 and
                // X47. No edge test is made here; if the next-row cell is not found or not tagged
                // EmptySlot, isReplace is set to true.
                case "I21":
                    listObjName.Add(gameObject.name);
                    cellId += 10;
                    objName = "X" + cellId;

                    if (GameObject.Find(objName) != null && GameObject.Find(objName).gameObject.transform.tag == "EmptySlot")
                    {
                        listObjName.Add(objName);
                        isReplace = false;
                        // Only the second cell gets the half alpha; this slot changes sprite but
                        // keeps its colour.
                        gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                        GameObject.Find(objName).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                        GameObject.Find(objName).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                    }
                    else
                    {
                        isReplace = true;
                    }
                    break;

                // Two cells side by side: this slot and the next column. Column 9 has no right
                // neighbour, so 39 is refused before anything is added, while 38 would list X38
                // and X39.
                case "I22":
                    if (cellId % 10 == 9)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    cellId += 1;

                    objName = "X" + cellId;

                    if (GameObject.Find(objName) != null && GameObject.Find(objName).gameObject.transform.tag == "EmptySlot")
                    {
                        listObjName.Add(objName);
                        isReplace = false;
                        gameObject.GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                        GameObject.Find(objName).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                        GameObject.Find(objName).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                    }
                    else
                    {
                        isReplace = true;
                    }
                    break;

                // Three cells in a column from two +10 steps, so 35 lists X35, X45 and X55. No
                // edge test is made; the result is left to getIsReplace.
                case "I31":
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 3; i++)
                    {
                        cellId += 10;
                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }

                    // getIsReplace sets the shared flag from the cells at index 1 onward, and the
                    // case then reads the field directly.
                    getIsReplace();
                    if (isReplace == false)
                    {
                        // The loop starts at 0, so unlike I21 this slot is tinted too. The Find
                        // results are used without a null test: getIsReplace has just found every
                        // name from index 1, and index 0 is this slot's own name.
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[3];
                        }
                    }

                    break;

                // Three cells in a row. Columns 8 and 9 are refused because two cells to the right
                // are needed; 27 lists X27, X28 and X29.
                case "I32":
                    if (cellId % 10 > 7)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 3; i++)
                    {
                        cellId += 1;
                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[3];
                        }
                    }
                    break;

                // Four cells in a column, since the loop makes three +10 steps. Rows 7 to 9 are
                // refused by cellId / 10 > 6, so 64 lists X64 to X94 and 70 is rejected.
                case "I41":
                    if (cellId / 10 > 6)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 0; i < 3; i++)
                    {
                        cellId += 10;
                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[7];
                        }
                    }
                    break;

                // Four cells in a row from three +1 steps. Columns above 6 are refused, so 16
                // lists X16, X17, X18 and X19.
                case "I42":
                    if (cellId % 10 > 6)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 4; i++)
                    {
                        cellId += 1;
                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[7];
                        }
                    }
                    break;

                // Five cells in a row from four +1 steps. Columns 6 to 9 are refused, so 45 lists
                // X45 to X49.
                case "I51":
                    if (cellId % 10 > 5)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 5; i++)
                    {
                        cellId += 1;
                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                        }
                    }
                    break;

                // Five cells in a column from four +10 steps. Rows 6 to 9 are refused, so 53 lists
                // X53, X63, X73, X83 and X93.
                case "I52":
                    if (cellId / 10 > 5)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 0; i < 4; i++)
                    {
                        cellId += 10;
                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[4];
                        }
                    }
                    break;
                // Three-cell corner: this slot, the cell in the next row and the cell in the next
                // column. Column 9 and row 9 are refused; 44 lists X44, X54 and X45.
                case "Ag21":
                    if (cellId % 10 == 9 || cellId / 10 == 9)
                    {
                        isReplace = true;
                        break;
                    }

                    listObjName.Add(gameObject.name);

                    // The next-row name is built from the unchanged id before cellId is moved
                    // sideways, so these two steps must stay in this order.
                    objName = "X" + (cellId + 10);
                    listObjName.Add(objName);

                    cellId += 1;
                    objName = "X" + cellId;
                    listObjName.Add(objName);

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                        }
                    }
                    break;
                // Mirror of Ag21: this slot, the next row and the previous column, so column 0 and
                // row 9 are refused. 44 lists X44, X54 and X43.
                case "Ag22":
                    if (cellId % 10 == 0 || cellId / 10 == 9)
                    {
                        isReplace = true;
                        break;
                    }

                    listObjName.Add(gameObject.name);

                    objName = "X" + (cellId + 10);
                    listObjName.Add(objName);

                    cellId -= 1;
                    objName = "X" + cellId;
                    listObjName.Add(objName);

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                        }
                    }
                    break;

                // This slot, the previous row and the next column. Ids below 10 (row 0) and column
                // 9 are refused; 44 lists X44, X34 and X45.
                case "Ag23":
                    if (cellId < 10 || cellId % 10 == 9)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);

                    objName = "X" + (cellId - 10);
                    listObjName.Add(objName);

                    cellId += 1;
                    objName = "X" + cellId;
                    listObjName.Add(objName);

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                        }
                    }
                    break;
                // This slot, the previous row and the previous column. Row 0 and column 0 are
                // refused; 44 lists X44, X34 and X43.
                case "Ag24":
                    if (cellId < 10 || cellId % 10 == 0)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);

                    objName = "X" + (cellId - 10);
                    listObjName.Add(objName);
                    cellId -= 1;

                    objName = "X" + cellId;
                    listObjName.Add(objName);

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[1];
                        }
                    }
                    break;

                // Five-cell corner: two cells in the next rows and two in the next columns.
                // Anchors above 79 (rows 8 and 9) and columns 8 and 9 are refused; 35 lists X35,
                // X45, X55, X36 and X37.
                case "Ag31":
                    if (cellId > 79 || cellId % 10 > 7)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 3; i++)
                    {
                        // The vertical arm is built from the unmodified id, and only the second
                        // loop moves cellId.
                        objName = "X" + (cellId + 10 * i);
                        listObjName.Add(objName);
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        cellId += 1;

                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                        }
                    }


                    break;
                // Same rows as Ag31, but the sideways arm goes to lower columns, so columns 0 and
                // 1 are refused. 35 lists X35, X45, X55, X34 and X33.
                case "Ag32":
                    if (cellId > 79 || cellId % 10 < 2)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 3; i++)
                    {
                        objName = "X" + (cellId + 10 * i);
                        listObjName.Add(objName);
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        cellId -= 1;
                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                        }
                    }
                    break;
                // The column arm goes to the two previous rows and the sideways arm to higher
                // columns. Ids below 20 (rows 0 and 1) and columns 8 and 9 are refused; 35 lists
                // X35, X25, X15, X36 and X37.
                case "Ag33":
                    if (cellId < 20 || cellId % 10 > 7)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 3; i++)
                    {
                        objName = "X" + (cellId - 10 * i);
                        listObjName.Add(objName);
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        cellId += 1;

                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                        }
                    }
                    break;
                // Both arms go to lower ids: the two previous rows and the two previous columns.
                // Rows 0 and 1 and columns 0 and 1 are refused; 35 lists X35, X25, X15, X34 and
                // X33.
                case "Ag34":
                    if (cellId < 20 || cellId % 10 < 2)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 3; i++)
                    {
                        objName = "X" + (cellId - 10 * i);
                        listObjName.Add(objName);
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        cellId -= 1;
                        objName = "X" + cellId;
                        listObjName.Add(objName);
                    }
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                        }
                    }
                    break;
                // Two by two block: this slot, the next row, the diagonal at +11 and the next
                // column. Row 9 and column 9 are refused, since cellId % 10 > 8 is true only for
                // column 9. 44 lists X44, X54, X55 and X45.
                case "Sq4":
                    if (cellId > 89 || cellId % 10 > 8)
                    {
                        isReplace = true;
                        break;
                    }

                    listObjName.Add(gameObject.name);
                    // neighbourId is declared here inside the switch and reused by the later
                    // cases, which share the switch's scope.
                    int neighbourId = cellId + 10;
                    int diagonalId = cellId + 11;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    objName = "X" + diagonalId;
                    listObjName.Add(objName);

                    cellId += 1;
                    objName = "X" + cellId;
                    listObjName.Add(objName);

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[7];
                        }
                    }




                    break;
                // Three by three block with this slot in the middle of its top row. Columns 0 and
                // 9 are refused because side cells are needed, and anchors above 79 are refused
                // because two more rows are needed. 35 lists X35, then X45, X44, X46, X55, X54,
                // X56, then X36 and X34: nine names in all.
                case "Sq9":
                    if (cellId > 79 || cellId % 10 == 9 || cellId % 10 == 0)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    for (int i = 1; i < 3; i++)
                    {
                        int midId = cellId + 10 * i;
                        objName = "X" + midId;
                        listObjName.Add(objName);
                        int sideId = midId - 1;
                        objName = "X" + sideId;
                        listObjName.Add(objName);
                        sideId = midId + 1;
                        objName = "X" + sideId;
                        listObjName.Add(objName);
                    }
                    // neighbourId is assigned here before it is read, so its value does not depend
                    // on which case ran last.
                    neighbourId = cellId + 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);

                    neighbourId = cellId - 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);

                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[2];
                        }
                    }
                    break;
                // T shape: this slot, the next row and both side columns. Row 9 and columns 0 and
                // 9 are refused; 44 lists X44, X54, X45 and X43.
                case "T1":
                    if (cellId > 89 || cellId % 10 == 0 || cellId % 10 == 9)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    neighbourId = cellId + 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);

                    neighbourId = cellId + 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId - 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                        }
                    }
                    break;
                // This slot, both side columns and the previous row. Row 0 and columns 0 and 9 are
                // refused; 44 lists X44, X45, X43 and X34.
                case "T2":
                    if (cellId < 10 || cellId % 10 == 0 || cellId % 10 == 9)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    neighbourId = cellId + 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId - 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId - 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                        }
                    }
                    break;
                // This slot, the next and previous rows and the next column. Rows 0 and 9 and
                // column 9 are refused; 44 lists X44, X54, X45 and X34.
                case "T3":
                    if (cellId > 89 || cellId % 10 == 9 || cellId < 10)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    neighbourId = cellId + 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId + 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId - 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                        }
                    }
                    break;

                // This slot, the next and previous rows and the previous column. Rows 0 and 9 and
                // column 0 are refused; 44 lists X44, X54, X43 and X34.
                case "T4":
                    if (cellId > 89 || cellId < 10 || cellId % 10 == 0)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    neighbourId = cellId + 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId - 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId - 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[6];
                        }
                    }
                    break;
                // This slot and the next column, plus the next row's cell and the one left of it
                // at +9. Row 9 and columns 0 and 9 are refused; 44 lists X44, X54, X45 and X53.
                case "Z1":
                    if (cellId > 89 || cellId % 10 == 9 || cellId % 10 == 0)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    neighbourId = cellId + 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId + 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId + 9;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                        }
                    }
                    break;
                // Mirror of Z1: this slot and the previous column, plus the next row's cell and
                // the one right of it at +11. 44 lists X44, X54, X43 and X55.
                case "Z2":
                    if (cellId > 89 || cellId % 10 == 9 || cellId % 10 == 0)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    neighbourId = cellId + 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId - 1;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId + 11;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                        }
                    }
                    break;
                // Four cells over three rows: this slot, the next row, then the next column in the
                // next row and the row after it. 44 lists X44, X54, X55 and X65. Only anchors
                // above 89 and column 9 are refused; a third-row name that is not found makes
                // getIsReplace set true.
                case "Z3":
                    if (cellId > 89 || cellId % 10 == 9)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    neighbourId = cellId + 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId + 11;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    // Builds on the previous neighbourId (id+11), giving id+21.
                    neighbourId += 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                        }
                    }
                    break;
                // Mirror of Z3 toward lower columns: 44 lists X44, X54, X53 and X63. Anchors above
                // 89 and column 0 are refused.
                case "Z4":
                    if (cellId > 89 || cellId % 10 == 0)
                    {
                        isReplace = true;
                        break;
                    }
                    listObjName.Add(gameObject.name);
                    neighbourId = cellId + 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId = cellId + 9;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    neighbourId += 10;
                    objName = "X" + neighbourId;
                    listObjName.Add(objName);
                    getIsReplace();
                    if (isReplace == false)
                    {
                        for (int i = 0; i < listObjName.Count; i++)
                        {
                            GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
                            GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.listSpritePublic[5];
                        }
                    }
                    break;
                // A collider name that matches no shape refuses placement. The list was already
                // cleared above, so nothing is highlighted.
                default:
                    isReplace = true;
                    break;
            }

        }
        else
        {
            // A slot not tagged EmptySlot refuses placement; the list keeps the names from the
            // last stay on an empty slot.
            isReplace = true;
        }
    }

    /// <summary>
    /// Restores the look when a collider leaves this slot. This slot always goes back to full
    /// alpha. Each listed cell that is still found with the EmptySlot tag gets full alpha and
    /// LoadDataClassic.element_default, while cells whose tag has changed keep their sprite.
    /// Because the list is shared, leaving any slot resets the whole current highlight, and the
    /// list is not cleared here.
    /// </summary>
    private void OnTriggerExit2D(Collider2D coll)
    {
        gameObject.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        for (int i = 0; i < listObjName.Count; i++)
        {
            if (GameObject.Find(listObjName[i]) != null && GameObject.Find(listObjName[i]).gameObject.transform.tag == "EmptySlot")
            {
                GameObject.Find(listObjName[i]).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                GameObject.Find(listObjName[i]).GetComponent<Image>().sprite = LoadDataClassic.element_default;
            }
        }
        // Placement stays refused until the next stay on an empty slot passes its shape check.
        isReplace = true;
    }

    /// <summary>
    /// Checks each listed cell from index 1 on, because index 0 is the slot that already passed the
    /// EmptySlot test. The flag ends false only if every such cell is found and tagged EmptySlot;
    /// the first cell that is missing or has another tag sets it to true and stops the loop. With
    /// fewer than two entries the loop does not run, and the flag keeps its previous value.
    /// </summary>
    private bool getIsReplace()
    {
        for (int i = 1; i < listObjName.Count; i++)
        {
            if (GameObject.Find(listObjName[i]) != null && GameObject.Find(listObjName[i]).gameObject.transform.tag == "EmptySlot")
            {
                isReplace = false;
            }
            else
            {
                isReplace = true;
                break;
            }
        }

        return isReplace;
    }
}
