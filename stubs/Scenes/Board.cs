// Stand-in for the Unity editor's scene files Classic, Survival and TimeAttack: the board, the tray, the mode's
// drag script with its inspector fields, the score and gem labels, the pause and shop buttons with their prefabs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    internal static class Board
    {
        /// <summary>
        /// LoadDataClassic, first of all so that its Awake runs before the scene's other scripts.
        /// </summary>
        public static void LoadData()
        {
            LoadDataClassic data = Ui.Obj(null, "LoadDataClassic").AddComponent<LoadDataClassic>();
            data.listSprite = Art.Blocks();
            data.elementDefault = Art.Cell;
        }

        /// <summary>
        /// The cells X0..X99 ("X" + row*10 + column), 60 units square, centre (90 + 60c, 1000 - 60r), each an
        /// Image with a trigger box and HightlightOnboard. `full` gives the cells that start filled (the
        /// tutorial's lesson board); Survival adds each cell's bomb countdown label TextX0..TextX99.
        /// </summary>
        public static void Cells(Transform canvas, bool bombTexts, System.Func<int, bool> full)
        {
            Transform board = Ui.Obj(canvas, "Board").transform;
            for (int i = 0; i < 100; i++)
            {
                GameObject cell = Ui.Obj(board, "X" + i, 90 + 60 * (i % 10), 1000 - 60 * (i / 10));
                ((RectTransform)cell.transform).sizeDelta = new Vector2(60, 60);
                bool filled = full != null && full(i);
                cell.tag = filled ? "FullSlot" : "EmptySlot";
                cell.AddComponent<Image>().sprite = filled ? Art.Block(7) : Art.Cell;
                BoxCollider2D box = cell.AddComponent<BoxCollider2D>();
                box.isTrigger = true;
                box.size = new Vector2(60, 60);
                cell.AddComponent<HightlightOnboard>();
                if (bombTexts)
                {
                    Ui.Text(cell.transform, "TextX" + i, "").gameObject.tag = "TextSurvival";
                }
            }
        }

        /// <summary>
        /// Builds the scene of the mode "Classic", "Survival" or "TimeAttack".
        /// </summary>
        public static void Build(string mode)
        {
            LoadData();
            Transform canvas = Ui.Canvas();
            Ui.Text(canvas, "CurrentScore", "0", 360, 1180);
            Text gems = Ui.Text(canvas, "TotalGems", "0", 620, 1180);
            // The board's frame, which the drag scripts shake on a combo (the cells are not its children).
            RectTransform frame = (RectTransform)Ui.Image(canvas, "BoardFrame", Art.Sprite("board"), 360, 730).transform;
            Cells(canvas, mode == "Survival", null);

            // The tray: at the canvas origin, scale 1, so a piece's local position is in canvas units.
            GameObject tray = Ui.Obj(canvas, "Tray");
            List<GameObject> pieces = Prefabs.AllPieces();
            AddRandomItem dealer = tray.AddComponent<AddRandomItem>();
            dealer.parentPanel = tray.transform;
            dealer.listObj = pieces;

            GameObject play = Ui.Obj(canvas, "GamePlay");
            MonoBehaviour drag = mode == "Classic" ? play.AddComponent<dragPrefab>()
                : mode == "Survival" ? play.AddComponent<DragPrefabsSurvival>()
                : (MonoBehaviour)play.AddComponent<DragPrefabsTime>();
            Ui.Set(drag, "listObj", pieces, "successMove", Art.Clip("successMove"), "failMove", Art.Clip("failMove"),
                "clearobject", Art.Clip("clearLine"), "gameoverMusic", Art.Clip("gameOver"),
                "countdownSound", Art.Clip("countdown"), "effect_sprite1", Art.Sprite("effect1"),
                "effect_sprite2", Art.Sprite("effect2"), "destroyBlockFx", Prefabs.Effect("DestroyBlockFx"),
                "goodPrefab", Prefabs.Effect("Good", 1f), "greatPrefab", Prefabs.Effect("Great", 1f),
                "awesomePrefab", Prefabs.Effect("Awesome", 1f), "panel", frame, "Rivivepanel", Prefabs.Revive(),
                "TextBlock", Prefabs.TextBlock(), "parentTransform", canvas);
            if (mode == "Classic")
            {
                Ui.Set(drag, "block1Select", Art.Clip("blockSelect1"), "block2Select", Art.Clip("blockSelect2"),
                    "block3Select", Art.Clip("blockSelect3"), "gems_sprite", Art.Sprite("gem"),
                    "parrentBlock", tray.transform);
            }
            else
            {
                Ui.Set(drag, "diamond_sprite", Art.Sprite("diamond"));
            }
            if (mode == "Survival")
            {
                Ui.Set(drag, "bomb_sprite", Art.Sprite("bomb"));
            }
            else
            {
                // Collected gems fly from their cell to the gem label.
                Ui.Set(drag, "jewelClone", Prefabs.Effect("JewelFly"),
                    "targetJewel", new Vector2(gems.transform.localPosition.x, gems.transform.localPosition.y));
            }

            ControlGP gp = Ui.Obj(canvas, "ControlGP").AddComponent<ControlGP>();
            gp.musicOn = Art.Sprite("musicOn");
            gp.musicOff = Art.Sprite("musicOff");
            gp.soundOn = Art.Sprite("soundOn");
            gp.soundOff = Art.Sprite("soundOff");
            gp.sfxFeedback = Art.Clip("sfxFeedback");
            gp.parentTransform = canvas;
            gp.IGMpanel = PauseMenu(gp);
            gp.Shoppanel = Prefabs.Shop(false);
            gp.InitialHWPanel = Prefabs.QuitDialog();
            Ui.ExtButton(canvas, "ButtonPause", gp.OpenIGM, 60, 1220);
            Ui.ExtButton(canvas, "ButtonShop", gp.OpenShop, 660, 1220);

            if (mode == "TimeAttack")
            {
                Ui.Text(canvas, "TextCountDown", "30", 360, 1100);
                ControllTimeAttackCountDown timer = Ui.Obj(canvas, "ControllTimeAttackCountDown").AddComponent<ControllTimeAttackCountDown>();
                timer.countDown = Art.Clip("countdown");
                timer.gameoverMusic = Art.Clip("gameOver");
                timer.Rivivepanel = Prefabs.Revive();
                timer.parentTransform = canvas;
            }
        }

        /// <summary>
        /// The pause menu prefab. Its music and sound toggles call this scene's ControlGP (a scene object, so
        /// the copy keeps calling it), hence one prefab per scene load. Time is stopped while it shows: plain
        /// buttons.
        /// </summary>
        static GameObject PauseMenu(ControlGP gp)
        {
            GameObject root = Host.Prefab("IGMPanel");
            root.AddComponent<Image>().sprite = Art.Sprite("panel");
            root.transform.localPosition = new Vector3(360, 640, 0);
            IGMControl igm = root.AddComponent<IGMControl>();
            igm.IGMTransform = root.transform;
            Ui.Text(root.transform, "TextPause", "Paused", 0, 200);
            Ui.Button(root.transform, "ButtonResume", igm.ResumeGame, 0, 50);
            Ui.Button(root.transform, "BtnMusic", gp.ControlBgMusic, -100, -100);
            Ui.Button(root.transform, "BtnSound", gp.ControlSoundSfx, 100, -100);
            return root;
        }
    }
}
