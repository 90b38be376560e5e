// The example: the host's part (stands in for the device, the player's finger and the Unity player
// loop). Builds the scenes, loads MainMenu and runs frames on commands read one per line from stdin:
// click NAME | drag SLOT CELL | wait SECONDS | back | net off|wifi|carrier | show | quit
// (click and drag are refused while a full-screen ad plays).
// Settings from the environment: PLAYERPREFS_FILE (default playerprefs.txt), FB_USER_ID, FB_USER_NAME,
// FB_FRIENDS (comma list), GAME_SERVER_URL and GAME_SERVER_HASH (read by the scenes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Frame step in seconds used for every frame this driver runs; Frames(25) in Drag, for
        /// example, is 25 steps of 0.02 s, half a second.
        /// </summary>
        private const float Dt = 0.02f;
        /// <summary>
        /// Cursors into the host's growing records: each holds how many entries of that record are
        /// already printed, so a report prints only what came after it; they are static and last
        /// for the whole run, so a second show repeats nothing.
        /// </summary>
        private static int logSeen, urlSeen, exceptionSeen, soundSeen, adSeen, requestSeen, shareSeen;

        public static int Main(string[] args)
        {
            // Picked first, before Scenes.Game.Start and any frame runs, so everything later reads
            // and saves prefs through this file.
            Host.UsePrefsFile(Env("PLAYERPREFS_FILE") ?? "playerprefs.txt");
            FBHost.UserId = Env("FB_USER_ID");
            // Without FB_USER_NAME the id stands in as the name; with neither set, both stay null.
            FBHost.UserName = Env("FB_USER_NAME") ?? FBHost.UserId;
            FBHost.FriendIds.Clear();
            // FriendIds is static, so it is cleared before filling; an unset FB_FRIENDS splits to
            // nothing, and "a, ,b" gives a and b because entries are trimmed and empty ones
            // dropped.
            FBHost.FriendIds.AddRange((Env("FB_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
            string[] prices = { "$0.99", "$1.99", "$4.99", "$9.99" };
            for (int i = 0; i < Scenes.Game.ProductIds.Length; i++)
            {
                // Prices repeat round-robin by index: with six product ids the fifth gets $0.99
                // and the sixth $1.99.
                StoreHost.Catalog[Scenes.Game.ProductIds[i]] = prices[i % prices.Length];
            }
            Scenes.Game.Start();
            // Half a second of frames lets the start-up scene load take effect before its name is
            // printed.
            Host.Run(0.5f, Dt);
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + " (commands: click NAME, drag SLOT CELL, wait SECONDS, back, net off|wifi|carrier, show, quit)");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without echo, so a command
                // file can carry its own comments.
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                // Echoing each command keeps the transcript readable, with its output right below
                // it.
                Console.WriteLine("> " + line);
                if (line == "quit")
                {
                    break;
                }
                Execute(line);
                // Checked after every command, because the game itself can call Application.Quit
                // during the frames that command ran.
                if (Host.QuitCalled)
                {
                    Console.WriteLine("the game quit (Application.Quit)");
                    break;
                }
            }
            // Reached on quit, on the game quitting and at the end of input alike, so prefs are
            // saved in all three cases.
            PlayerPrefs.Save();
            return 0;
        }

        /// <summary>
        /// Maps the word after net to a reachability; any other word throws KeyNotFoundException,
        /// which is reported as a missing or bad argument.
        /// </summary>
        private static readonly Dictionary<string, NetworkReachability> NetModes = new Dictionary<string, NetworkReachability>
        {
            { "off", NetworkReachability.NotReachable },
            { "wifi", NetworkReachability.ReachableViaLocalAreaNetwork },
            { "carrier", NetworkReachability.ReachableViaCarrierDataNetwork },
        };

        private static string Env(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            // An empty variable counts as unset, so the ?? defaults in Main apply to it too.
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>Runs one command line, as typed; the tests play through this too.</summary>
        public static void Execute(string line)
        {
            try
            {
                // Empty entries are dropped, so repeated spaces never make empty arguments; an
                // empty line gives no words, and cmd[0] then throws IndexOutOfRangeException.
                Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Missing words (wait with no number) and unknown keys (net lan) share one
                // message; any other exception, such as FormatException from wait abc, prints its
                // own message.
                Console.WriteLine("error: " + (e is IndexOutOfRangeException || e is KeyNotFoundException ? "missing or bad argument" : e.Message));
            }
            // Runs whether the command succeeded or threw, and prints each exception Host recorded
            // since the last command exactly once.
            for (; exceptionSeen < Host.Exceptions.Count; exceptionSeen++)
            {
                Console.WriteLine("exception: " + Host.Exceptions[exceptionSeen].GetType().Name + ": " + Host.Exceptions[exceptionSeen].Message);
            }
        }

        private static void Execute(string[] cmd)
        {
            // A full-screen ad covers the game: no tap reaches it until the ad ends.
            if (AdsHost.Playing && (cmd[0] == "click" || cmd[0] == "drag"))
            {
                Console.WriteLine("an ad is playing: no tap reaches the game (wait lets it end)");
                return;
            }
            // The first word picks the command; wait, back and net run their frames here, while
            // click and drag run theirs inside Click and Drag.
            switch (cmd[0])
            {
                case "click":
                    // The remaining words are rejoined with single spaces, so click Play Again
                    // names the button Play Again; runs of spaces collapse to one.
                    Click(string.Join(" ", cmd.Skip(1)));
                    break;
                case "drag":
                    // drag needs exactly a slot and a cell; the ArgumentException message reaches
                    // the console through the catch in the public Execute.
                    if (cmd.Length != 3)
                    {
                        throw new ArgumentException("usage: drag SLOT CELL, e.g. drag 1 X45");
                    }
                    Drag(cmd[1], cmd[2]);
                    break;
                case "wait":
                    // Parsed with the invariant culture so 0.5 works under any locale.
                    float seconds = float.Parse(cmd[1], CultureInfo.InvariantCulture);
                    Host.Run(seconds, Dt);
                    Console.WriteLine("waited " + seconds.ToString(CultureInfo.InvariantCulture) + " s");
                    break;
                case "back":
                    Host.PressEscape();
                    // Half a second of frames after the key press lets the game react before the
                    // next command.
                    Host.Run(0.5f, Dt);
                    Console.WriteLine("pressed back");
                    break;
                case "net":
                    Application.internetReachability = NetModes[cmd[1]];
                    // One frame runs with the new reachability so the game can notice it before
                    // the next command.
                    Host.Frame(Dt);
                    Console.WriteLine("network: " + Application.internetReachability);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new ArgumentException("unknown command " + cmd[0]);
            }
        }

        // Every active component of type T in the scene, in creation order.
        private static IEnumerable<T> All<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>();
        }

        private static bool Visible(Transform t)
        {
            // Only the world x scale is tested: a popup tweened to scale 0 counts as hidden though
            // it is still active, while an object squashed only on y still counts as visible.
            return t.gameObject.activeInHierarchy && t.lossyScale.x != 0f;
        }

        private static void Click(string name)
        {
            // The active button of that name; a visible one (not inside a panel scaled to 0) first.
            Button button = All<Button>()
                .Where(b => b.gameObject.name == name && b.gameObject.activeInHierarchy)
                .OrderBy(b => Visible(b.transform) ? 0 : 1).FirstOrDefault();
            // Null when no active button has that name; inactive buttons are never clicked, but an
            // active one inside a panel scaled to 0 is, as a last resort.
            if (button == null)
            {
                Console.WriteLine("error: no active button named " + name);
                return;
            }
            // Read before the click, since the click and the frames after it may show or hide the
            // button.
            bool visible = Visible(button.transform);
            Host.Click(button.gameObject);
            Host.Run(0.5f, Dt);
            Console.WriteLine("clicked " + name + (visible ? "" : " (it was not visible)"));
        }

        private static Vector2 Centre(GameObject go)
        {
            BoxCollider2D box = go.GetComponentInChildren<BoxCollider2D>();
            // The first BoxCollider2D in the object or its children, with its offset turned into
            // world space, gives the centre; without one, the object's own position is used, and z
            // is dropped.
            Vector3 c = box != null ? box.transform.TransformPoint(box.offset) : go.transform.position;
            return new Vector2(c.x, c.y);
        }

        private static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Host.Frame(Dt);
            }
        }

        private static void Drag(string slot, string cellName)
        {
            GameObject piece = GameObject.FindGameObjectWithTag("MovingItem" + slot);
            string pieceName = piece == null ? "" : piece.name;
            if (!Hold(slot, cellName))
            {
                return;
            }
            // The finger lifts here; 25 frames of 0.02 s give the game half a second to drop or
            // return the piece before the message.
            Host.MouseUp();
            Frames(25);
            Console.WriteLine(piece == null ? "placed " + pieceName + " on " + cellName
                                            : pieceName + " does not fit at " + cellName + ": back to the tray");
        }

        /// <summary>Presses the tray piece and holds it with its anchor over the cell, finger still down.</summary>
        public static bool Hold(string slot, string cellName)
        {
            // The piece is found by tag, so slot 1 gives MovingItem1; the cell is found by its
            // exact object name, such as X45.
            GameObject piece = GameObject.FindGameObjectWithTag("MovingItem" + slot);
            GameObject cell = GameObject.Find(cellName);
            if (piece == null || cell == null)
            {
                Console.WriteLine("error: " + (piece == null ? "no piece in tray slot " + slot : "no cell named " + cellName));
                return false;
            }
            // The finger goes down on the piece: screen pixels = canvas units / ratioDeviceW.
            float r = LoadDataClassic.ratioDeviceW;
            // For example, with r = 0.5 a piece at local (180, -600) is pressed at (360, -1200).
            Vector2 press = new Vector2(piece.transform.localPosition.x / r, piece.transform.localPosition.y / r);
            Host.MouseDown(press);
            // Three frames with the finger held still let the press register before the finger
            // moves.
            Frames(3);
            // Probe two finger positions, read where the piece's collider went, solve per axis.
            Vector2 p1 = press + new Vector2(0f, 300f), p2 = p1 + new Vector2(100f, 200f);
            Host.MouseMove(p1);
            Frames(2);
            Vector2 c1 = Centre(piece);
            Host.MouseMove(p2);
            Frames(2);
            Vector2 c2 = Centre(piece);
            // Collider movement per finger pixel on each axis, assuming a linear mapping: if
            // moving the finger by (100, 200) moves the centre by (50, 100), then ax = ay = 0.5.
            float ax = (c2.x - c1.x) / (p2.x - p1.x), ay = (c2.y - c1.y) / (p2.y - p1.y);
            // A near-zero slope means the piece did not move with the finger, and dividing by it
            // below would blow up, so the finger is lifted and the game gets ten frames before
            // Hold gives up.
            if (Mathf.Abs(ax) < 1e-6f || Mathf.Abs(ay) < 1e-6f)
            {
                Host.MouseUp();
                Frames(10);
                Console.WriteLine("error: the piece in slot " + slot + " did not follow the finger");
                return false;
            }
            Vector2 target = Centre(cell);
            // Solves p = p1 + (target - c1) / a per axis so the collider centre lands on the cell
            // centre: with c1.x = 10, target.x = 60 and ax = 0.5, the finger goes 100 pixels right
            // of p1.x.
            Host.MouseMove(new Vector2(p1.x + (target.x - c1.x) / ax, p1.y + (target.y - c1.y) / ay));
            Frames(10);
            // Returns with the finger still down: Drag lifts it afterwards, and any other caller
            // has to call Host.MouseUp itself.
            return true;
        }

        private static void Show()
        {
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            bool board = GameObject.Find("X0") != null;
            if (board)
            {
                // Cells are named X0 to X99 row by row, so row 4, column 5 is X45; its count label
                // is TextX45, whose text follows the cell's tag letter.
                for (int row = 0; row < 10; row++)
                {
                    List<string> cells = new List<string>();
                    for (int col = 0; col < 10; col++)
                    {
                        GameObject cell = GameObject.Find("X" + (row * 10 + col));
                        GameObject label = GameObject.Find("TextX" + (row * 10 + col));
                        string count = label != null && label.GetComponent<Text>() != null ? label.GetComponent<Text>().text : "";
                        // A missing cell prints ?; PadRight(2) keeps single-letter cells two wide
                        // so the columns line up.
                        cells.Add(((cell == null ? "?" : Abbreviate(cell.tag)) + count).PadRight(2));
                    }
                    Console.WriteLine("  " + row + "  " + string.Join(" ", cells).TrimEnd());
                }
            }
            List<string> tray = new List<string>();
            // Only slots 1 to 3 are looked up, by the same MovingItem tags that Hold and Drag use.
            for (int slot = 1; slot <= 3; slot++)
            {
                GameObject piece = GameObject.FindGameObjectWithTag("MovingItem" + slot);
                if (piece != null)
                {
                    SpriteRenderer block = piece.GetComponentInChildren<SpriteRenderer>();
                    // A piece counts as greyed when its first child SpriteRenderer's material has
                    // a red channel below 1.
                    tray.Add(slot + " " + piece.name + (block != null && block.material.color.r < 1f ? " (greyed)" : ""));
                }
            }
            if (tray.Count > 0)
            {
                Console.WriteLine("tray: " + string.Join(", ", tray));
            }
            foreach (Text t in All<Text>())
            {
                // With a board on screen the TextX count labels are left out, since the grid above
                // already shows them; newlines become / so each text stays on one line.
                if (!string.IsNullOrEmpty(t.text) && Visible(t.transform) && !(board && t.gameObject.name.StartsWith("TextX")))
                {
                    Console.WriteLine("  " + t.gameObject.name + ": " + t.text.Replace("\n", " / "));
                }
            }
            // Visible objects whose names end in Panel, Popup or (Clone), the suffix Unity gives
            // instantiated copies.
            List<string> panels = All<Transform>()
                .Where(t => Visible(t) && (t.name.EndsWith("Panel") || t.name.EndsWith("Popup") || t.name.EndsWith("(Clone)")))
                .Select(t => t.name).ToList();
            Console.WriteLine("panels: " + (panels.Count == 0 ? "-" : string.Join(", ", panels)));
            List<string> buttons = All<Button>().Where(b => Visible(b.transform)).Select(b => b.gameObject.name).ToList();
            Console.WriteLine("buttons: " + (buttons.Count == 0 ? "-" : string.Join(", ", buttons)));
            for (; urlSeen < Host.OpenedUrls.Count; urlSeen++)
            {
                Console.WriteLine("opened url: " + Host.OpenedUrls[urlSeen]);
            }
            // Music counts as stopped when no SoundManager instance exists.
            bool music = SoundManager.instance != null && SoundManager.instance.musicLoop.isPlaying;
            Console.WriteLine("sounds: " + Since(Host.Sounds, ref soundSeen) + "; music " + (music ? "playing" : "stopped"));
            Console.WriteLine("ads shown: " + Since(AdsHost.Shown, ref adSeen));
            Console.WriteLine("facebook app requests: " + Since(FBHost.AppRequests, ref requestSeen) + "; shared links: " + Since(FBHost.Shares, ref shareSeen));
            for (; logSeen < Host.Log.Count; logSeen++)
            {
                Console.WriteLine("log: " + Host.Log[logSeen]);
            }
            // PlayerPrefs.GetInt gives 0 for a key never set, so a fresh prefs file shows all
            // zeros.
            Console.WriteLine("gems: " + PlayerPrefs.GetInt("TotalGems") + ", high scores: classic " + PlayerPrefs.GetInt("HighScoreClassic")
                + ", survival " + PlayerPrefs.GetInt("HighScoreSurvival") + ", time attack " + PlayerPrefs.GetInt("HighScoreTimeAttack"));
        }

        // The entries added to a record since the last show, or "-".
        private static string Since(List<string> record, ref int seen)
        {
            // For example, with five entries and seen = 3 it returns the fourth and fifth entries
            // and sets seen to 5; the next call with nothing new gives -.
            string added = string.Join(", ", record.Skip(seen));
            seen = record.Count;
            return added.Length == 0 ? "-" : added;
        }

        // E empty, F full, B bomb, D diamond; any other tag by its first letter.
        private static string Abbreviate(string tag)
        {
            return tag == "EmptySlot" ? "E" : string.IsNullOrEmpty(tag) ? "?" : tag.Substring(0, 1);
        }
    }
}
