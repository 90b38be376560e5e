// Stand-in for the Unity editor's prefab files: the 27 pieces, the popups the scripts instantiate (shop, revive,
// connection notice, quit dialog, score text, effects) and the achievement cards loaded through Resources.
// Prefabs are assets (Host.Prefab): outside every scene, built afresh at each start of the game (Game.Start), so
// a change a script makes to an asset lasts until the next start, as in a Unity player.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    internal static class Prefabs
    {
        /// <summary>
        /// The pieces, named as HightlightOnboard's switch names them: colour (listSpritePublic index) and cells
        /// as (row, column) offsets from the anchor, the cell the piece hovers (+1 row = one row down). Easiest
        /// first: Survival and TimeAttack leave out the last 9 below 1000 points and the last 5 below 2000.
        /// </summary>
        static readonly (string name, int colour, (int r, int c)[] cells)[] Shapes =
        {
            ("I1", 6, new[] { (0, 0) }),
            ("I21", 4, new[] { (0, 0), (1, 0) }),
            ("I22", 4, new[] { (0, 0), (0, 1) }),
            ("I31", 3, new[] { (0, 0), (1, 0), (2, 0) }),
            ("I32", 3, new[] { (0, 0), (0, 1), (0, 2) }),
            ("Ag21", 1, new[] { (0, 0), (1, 0), (0, 1) }),
            ("Ag22", 1, new[] { (0, 0), (1, 0), (0, -1) }),
            ("Ag23", 1, new[] { (0, 0), (-1, 0), (0, 1) }),
            ("Ag24", 1, new[] { (0, 0), (-1, 0), (0, -1) }),
            ("Sq4", 7, new[] { (0, 0), (1, 0), (1, 1), (0, 1) }),
            ("T1", 6, new[] { (0, 0), (1, 0), (0, 1), (0, -1) }),
            ("T2", 6, new[] { (0, 0), (0, 1), (0, -1), (-1, 0) }),
            ("T3", 6, new[] { (0, 0), (1, 0), (0, 1), (-1, 0) }),
            ("T4", 6, new[] { (0, 0), (1, 0), (0, -1), (-1, 0) }),
            ("Z1", 5, new[] { (0, 0), (1, 0), (0, 1), (1, -1) }),
            ("Z2", 5, new[] { (0, 0), (1, 0), (0, -1), (1, 1) }),
            ("Z3", 5, new[] { (0, 0), (1, 0), (1, 1), (2, 1) }),
            ("Z4", 5, new[] { (0, 0), (1, 0), (1, -1), (2, -1) }),
            ("I41", 7, new[] { (0, 0), (1, 0), (2, 0), (3, 0) }),
            ("I42", 7, new[] { (0, 0), (0, 1), (0, 2), (0, 3) }),
            ("I51", 4, new[] { (0, 0), (0, 1), (0, 2), (0, 3), (0, 4) }),
            ("I52", 4, new[] { (0, 0), (1, 0), (2, 0), (3, 0), (4, 0) }),
            ("Ag31", 2, new[] { (0, 0), (1, 0), (2, 0), (0, 1), (0, 2) }),
            ("Ag32", 2, new[] { (0, 0), (1, 0), (2, 0), (0, -1), (0, -2) }),
            ("Ag33", 2, new[] { (0, 0), (-1, 0), (-2, 0), (0, 1), (0, 2) }),
            ("Ag34", 2, new[] { (0, 0), (-1, 0), (-2, 0), (0, -1), (0, -2) }),
            ("Sq9", 2, new[] { (0, 0), (1, 0), (1, -1), (1, 1), (2, 0), (2, -1), (2, 1), (0, 1), (0, -1) }),
        };

        static readonly object gate = new object();
        static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        internal static void Reload()
        {
            lock (gate)
            {
                cache.Clear();
            }
        }

        static GameObject Cached(string key, System.Func<GameObject> make)
        {
            lock (gate)
            {
                GameObject prefab;
                if (!cache.TryGetValue(key, out prefab))
                {
                    prefab = make();
                    cache[key] = prefab;
                }
                return prefab;
            }
        }

        /// <summary>
        /// Fills a piece's root: one child per block with a SpriteRenderer, 60/13.5 apart so that at the held
        /// scale 13.5 the blocks sit 60 apart like the cells, and a small trigger box on the root (its name is
        /// the shape's) over the anchor block.
        /// </summary>
        public static void BuildPiece(GameObject root, string shape)
        {
            foreach (var s in Shapes)
            {
                if (s.name != shape)
                {
                    continue;
                }
                for (int i = 0; i < s.cells.Length; i++)
                {
                    float step = 60f / 13.5f;
                    GameObject block = Ui.Obj(root.transform, "Block" + i, s.cells[i].c * step, -s.cells[i].r * step);
                    block.AddComponent<SpriteRenderer>().sprite = Art.Block(s.colour);
                }
                root.AddComponent<Rigidbody2D>().isKinematic = true;
                BoxCollider2D box = root.AddComponent<BoxCollider2D>();
                box.isTrigger = true;
                box.offset = Vector2.zero;
                box.size = new Vector2(1, 1);
                return;
            }
            throw new System.ArgumentException("no such piece: " + shape);
        }

        public static GameObject Piece(string shape)
        {
            return Cached("piece " + shape, () =>
            {
                GameObject root = Host.Prefab(shape);
                BuildPiece(root, shape);
                return root;
            });
        }

        public static List<GameObject> AllPieces()
        {
            List<GameObject> pieces = new List<GameObject>();
            foreach (var s in Shapes)
            {
                pieces.Add(Piece(s.name));
            }
            return pieces;
        }

        /// <summary>
        /// The no-connection notice, hidden at scale 0; the scripts tween the copy named
        /// "ConnectionNotification(Clone)" up, its close button tweens it down.
        /// </summary>
        public static GameObject ConnectionNotification()
        {
            return Cached("ConnectionNotification", () =>
            {
                GameObject root = Host.Prefab("ConnectionNotification");
                root.AddComponent<Image>().sprite = Art.Sprite("panel");
                root.transform.localPosition = new Vector3(360, 640, 0);
                root.transform.localScale = Vector3.zero;
                ConnectionScript script = root.AddComponent<ConnectionScript>();
                script.ConnPopup = root.transform;
                Ui.Text(root.transform, "TextNoConnection", "No internet connection");
                Ui.Button(root.transform, "ButtonCloseConnection", script.ClosePopup, 0, -100);
                return root;
            });
        }

        /// <summary>
        /// The floating "+ n" score: the drag scripts set the prefab's Text, then instantiate it.
        /// </summary>
        public static GameObject TextBlock()
        {
            return Cached("TextBlock", () =>
            {
                GameObject root = Host.Prefab("TextBlock");
                // ScoreBlock floats it up to world y 0.5 (canvas y 690).
                root.transform.localPosition = new Vector3(360, 450, 0);
                Text text = root.AddComponent<Text>();
                ScoreBlock score = root.AddComponent<ScoreBlock>();
                Ui.Set(score, "text", text, "TextTransform", root.transform);
                return root;
            });
        }

        // Images with no script: the combo banners, the block-break effect and the flying gem. Given
        // `seconds`, the effect ends itself once played (the combo banners, which no script destroys).
        public static GameObject Effect(string name, float seconds = 0f)
        {
            return Cached(name, () =>
            {
                GameObject root = Host.Prefab(name);
                root.AddComponent<Image>().sprite = Art.Sprite(name);
                if (seconds > 0f)
                {
                    root.AddComponent<EffectEnd>().seconds = seconds;
                }
                return root;
            });
        }

        /// <summary>
        /// The shop: prices (ShopInitPrice), gems, a rewarded ad for 5 gems (testAds) and close. Opened over
        /// play it closes back to play (CloseShop); opened from the revive panel, back to it (CloseShop1).
        /// </summary>
        public static GameObject Shop(bool fromRevive)
        {
            return Cached("Shop " + fromRevive, () =>
            {
                GameObject root = Host.Prefab("ShopPanel");
                root.AddComponent<Image>().sprite = Art.Sprite("panel");
                root.transform.localPosition = new Vector3(360, 640, 0);
                root.transform.localScale = Vector3.zero;
                ShopControl shop = root.AddComponent<ShopControl>();
                shop.ShopTransform = root.transform;
                ShopInitPrice prices = root.AddComponent<ShopInitPrice>();
                testAds ads = root.AddComponent<testAds>();
                Ui.Text(root.transform, "GemShop", "0", 0, 300);
                for (int i = 1; i <= 4; i++)
                {
                    Text price = Ui.Text(root.transform, "Pack" + i + "Price", "-", 0, 250 - 80 * i);
                    Host.SetField(prices, "pack" + i + "Txt", price);
                }
                Ui.Button(root.transform, "ButtonWatchAds", ads.ShowRewardedAd, 0, -200);
                Ui.Button(root.transform, "ButtonCloseShop", fromRevive ? shop.CloseShop1 : shop.CloseShop, 250, 400);
                return root;
            });
        }

        /// <summary>
        /// The revive panel, hidden at scale 0 until the script that opens it tweens the copy up: cost,
        /// countdown, revive with gems, skip, continue with an ad.
        /// </summary>
        public static GameObject Revive()
        {
            return Cached("Revive", () =>
            {
                GameObject root = Host.Prefab("RevivePanel");
                root.AddComponent<Image>().sprite = Art.Sprite("panel");
                root.transform.localPosition = new Vector3(360, 640, 0);
                root.transform.localScale = Vector3.zero;
                ReviveControl revive = root.AddComponent<ReviveControl>();
                Ui.Set(revive, "RiviveTransform", root.transform, "effect_sprite1", Art.Sprite("effect1"),
                    "effect_sprite2", Art.Sprite("effect2"), "Shoppanel", Shop(true));
                Ui.Text(root.transform, "RiviveDiamond", "5", 0, 100);
                Ui.Text(root.transform, "Countdown", "5", 0, 250);
                Ui.Button(root.transform, "ButtonRivive", revive.RiviveMethod, 0, 0);
                Ui.Button(root.transform, "ViewAdsBtn", revive.ContinueWithAds, 0, -100);
                Ui.Button(root.transform, "ButtonSkip", revive.SkipCountDown, 0, -250);
                return root;
            });
        }

        /// <summary>
        /// The quit dialog MainMenuControl and ControlGP open on the back key (time stopped, so plain buttons).
        /// </summary>
        public static GameObject QuitDialog()
        {
            return Cached("QuitDialog", () =>
            {
                GameObject root = Host.Prefab("QuitPanel");
                root.AddComponent<Image>().sprite = Art.Sprite("panel");
                root.transform.localPosition = new Vector3(360, 640, 0);
                InitialHWPanel panel = root.AddComponent<InitialHWPanel>();
                panel.ExitTransform = root.transform;
                Ui.Text(root.transform, "TextQuit", "Quit the game?", 0, 100);
                Ui.Button(root.transform, "ButtonCancelQuit", panel.CancelQuit, -120, -100);
                Ui.Button(root.transform, "ButtonQuit", panel.QuitGame, 120, -100);
                return root;
            });
        }

        /// <summary>
        /// A leaderboard row, filled by ControlLeaderboard through transform.Find.
        /// </summary>
        public static GameObject LeaderboardRow()
        {
            return Cached("LeaderboardRow", () =>
            {
                GameObject root = Host.Prefab("LeaderboardItem");
                root.AddComponent<Image>().sprite = Art.Sprite("row");
                Ui.Image(root.transform, "ImagePosition", Art.Sprite("rank"), -250, 0);
                Ui.Text(root.transform, "Position", "", -250, 0);
                Ui.Image(root.transform, "ImageAvatar", Art.Sprite("avatar"), -150, 0);
                Ui.Text(root.transform, "UserName", "", 0, 20);
                Ui.Text(root.transform, "UserScore", "", 0, -20);
                return root;
            });
        }

        /// <summary>
        /// The friends card shown while signed out, with its sign-in button.
        /// </summary>
        public static GameObject FBNotLoginAchie()
        {
            return Cached("FBNotLoginAchie", () =>
            {
                GameObject root = Host.Prefab("FBNotLoginAchie");
                root.AddComponent<Image>().sprite = Art.Sprite("card");
                GetReward reward = root.AddComponent<GetReward>();
                reward.congrateSound = Art.Clip("congrats");
                Ui.Text(root.transform, "Title", "Sign in with Facebook to earn friend rewards");
                Ui.Button(root.transform, "ButtonLoginAchie", reward.loginFB, 150, 0);
                return root;
            });
        }

        // Targets and rewards as AchivementScript's tables give them, for the cards' titles.
        static int ScoreTarget(int level)
        {
            int[] high = { 15000, 20000, 25000, 50000, 100000 };
            return level == 1 ? 200 : level <= 11 ? 1000 * (level - 1) : high[level - 12];
        }

        static int FriendTarget(int level)
        {
            return level == 1 ? 1 : 5 * (level - 1);
        }

        /// <summary>
        /// Registers every achievement card at the Resources path AchivementScript loads it from. A reached card
        /// has a GetReward and a claim button calling that kind's reward method; a score card not reached yet
        /// has the layout SetProcessScoreBar fills: child 1 "Progress" holding the bar (child 1) and its Text
        /// (child 2); a friend card not reached yet has an invite button.
        /// </summary>
        public static void RegisterAchievementCards()
        {
            string[,] kinds =
            {
                { "Bomb", "Bomb", "Survival" },
                { "Classic", "Classic", "Classic" },
                { "Rush", "Rush", "TimeAttack" },
            };
            for (int k = 0; k < 3; k++)
            {
                string kind = kinds[k, 0];
                for (int level = 1; level <= 16; level++)
                {
                    string title = kinds[k, 2] + ": " + ScoreTarget(level) + " points";
                    Resources.Register("Prefabs/List" + kind + "Reached/" + kind + "Reached" + level,
                        ReachedCard(kind + "Reached" + level, kind, title));
                    Resources.Register("Prefabs/List" + kind + "NotReach/" + kind + "NotReach" + level,
                        ScoreCard(kind + "NotReach" + level, title));
                }
            }
            for (int level = 1; level <= 21; level++)
            {
                string title = "Friends: " + FriendTarget(level);
                Resources.Register("Prefabs/ListFriendsReached/FriendReached" + level,
                    ReachedCard("FriendReached" + level, "Friend", title));
                GameObject card = Host.Prefab("FriendNotReach" + level);
                card.AddComponent<Image>().sprite = Art.Sprite("card");
                GetReward reward = card.AddComponent<GetReward>();
                reward.congrateSound = Art.Clip("congrats");
                Ui.Text(card.transform, "Title", title);
                Ui.Button(card.transform, "ButtonInviteAchie", reward.inviteFriend, 150, 0);
                Resources.Register("Prefabs/ListFriendsNotReach/FriendNotReach" + level, card);
            }
        }

        static GameObject ReachedCard(string name, string kind, string title)
        {
            GameObject card = Host.Prefab(name);
            card.AddComponent<Image>().sprite = Art.Sprite("card");
            GetReward reward = card.AddComponent<GetReward>();
            reward.congrateSound = Art.Clip("congrats");
            Ui.Text(card.transform, "Title", title + " reached");
            UnityEngine.Events.UnityAction claim = kind == "Bomb" ? reward.ReceiveBombReward
                : kind == "Classic" ? reward.ReceiveClassicReward
                : kind == "Rush" ? reward.ReceiveRushReward
                : (UnityEngine.Events.UnityAction)reward.ReceiveReward;
            Ui.Button(card.transform, "ButtonClaim" + kind, claim, 150, 0);
            return card;
        }

        static GameObject ScoreCard(string name, string title)
        {
            GameObject card = Host.Prefab(name);
            card.AddComponent<Image>().sprite = Art.Sprite("card");
            Ui.Text(card.transform, "Title", title, 0, 30);
            Transform progress = Ui.Image(card.transform, "Progress", Art.Sprite("barFrame"), 0, -20).transform;
            Ui.Image(progress, "BarBackground", Art.Sprite("barBack"));
            Ui.Image(progress, "Bar", Art.Sprite("bar"));
            Ui.Text(progress, "ProgressText", "");
            return card;
        }
    }

    /// <summary>
    /// The end of a short effect (the prefab's animation): destroys its object once `seconds` of game time
    /// have run.
    /// </summary>
    internal class EffectEnd : MonoBehaviour
    {
        public float seconds;

        void Update()
        {
            seconds -= Time.deltaTime;
            if (seconds <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
