// Stand-in for the Unity editor's scene file Tutorial: the lesson board, its first piece, the hand hint, the
// congratulation and the skip button, with DragInTuto's inspector fields.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// The lesson board (r = row from the top, c = column; cell "X" + r*10 + c):
    /// row 0 and row 2 empty; row 1 and rows 3..8 filled except columns 3..5; row 9 filled except columns 2..6.
    /// The four guided moves, each completing rows (the piece's anchor is the cell HightlightOnboard hovers):
    ///   1. I32 (the tray's first piece) anchored on X13: fills X13..X15, clears row 1.
    ///   2. Sq9 (listObj[0]) anchored on X34: fills rows 3..5 x columns 3..5, clears rows 3, 4 and 5.
    ///   3. Sq9 (listObj[0]) anchored on X64: fills rows 6..8 x columns 3..5, clears rows 6, 7 and 8.
    ///   4. I51 (listObj[1]) anchored on X92: fills X92..X96, clears row 9; the board is then empty.
    /// After moves 1..3 DragInTuto re-empties X33..X55, X63..X85 and X92..X96 without touching the row and
    /// column counters; those cells are empty then (never filled yet), so the counters LoadDataClassic took
    /// from the EmptySlot tags stay true. No move clears a line that is not full, even if the
    /// clear bookkeeping (remind4ClearX/Y) is carried from one move to the next.
    /// The hand hint moves (DragInTuto) in the local space of "HandGuide", flipped upside down, so that each hint
    /// ends near the finger position of its move.
    /// </summary>
    internal static class Tutorial
    {
        static bool Full(int i)
        {
            int r = i / 10, c = i % 10;
            if (r == 0 || r == 2)
            {
                return false;
            }
            if (r == 9)
            {
                return c < 2 || c > 6;
            }
            return c < 3 || c > 5;
        }

        public static void Build()
        {
            Board.LoadData();
            Transform canvas = Ui.Canvas();
            Board.Cells(canvas, false, Full);

            // The first piece waits in the tray's middle slot at the tray scale 7.
            Transform tray = Ui.Obj(canvas, "Tray").transform;
            GameObject first = Ui.Obj(tray, "I32", 360, 135);
            Prefabs.BuildPiece(first, "I32");
            first.tag = "MovingItem1";
            first.transform.localScale = new Vector3(7, 7, 1);

            // Local y -560 (start) .. 250 (last hint) maps to world y 1110 .. 300.
            Transform guide = Ui.Obj(canvas, "HandGuide", 250, 550).transform;
            guide.localScale = new Vector3(1, -1, 1);
            Transform hand = Ui.Image(guide, "Hand", Art.Sprite("hand"), 50, -560).transform;
            hand.localScale = new Vector3(90, 90, 1);

            Transform congratulation = Ui.Panel(canvas, "Congratulation", 0, 360, 640);
            Ui.Text(congratulation, "TextCongratulation", "Well done!");

            DragInTuto tuto = Ui.Obj(canvas, "Tutorial").AddComponent<DragInTuto>();
            tuto.successMove = Art.Clip("successMove");
            tuto.failMove = Art.Clip("failMove");
            tuto.clearobject = Art.Clip("clearLine");
            tuto.gameoverMusic = Art.Clip("gameOver");
            tuto.countdownSound = Art.Clip("countdown");
            tuto.gems_sprite = Art.Sprite("gem");
            tuto.effect_sprite1 = Art.Sprite("effect1");
            tuto.effect_sprite2 = Art.Sprite("effect2");
            tuto.defaultSprite = Art.Cell;
            tuto.TextBlock = Prefabs.TextBlock();
            tuto.Congratulation = congratulation;
            tuto.handTransform = hand;
            tuto.parentTransform = canvas;
            tuto.listObj = new[] { Prefabs.Piece("Sq9"), Prefabs.Piece("I51") };

            Ui.Button(canvas, "ButtonClose", tuto.SkipTuto, 660, 1220);
        }
    }
}
