// Test support: starts the game as the example does and plays it through the example's own commands.
using System;
using Example;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Play
    {
        static GameServer.Server server;

        /// <summary>A fresh install: empty PlayerPrefs, nobody signed in, then MainMenu.
        /// `prefs` runs before the menu loads (e.g. a finished tutorial, gems).</summary>
        public static void Start(Action prefs = null, int seed = 1)
        {
            Host.Reset();
            UnityEngine.Random.InitState(seed);
            for (int i = 0; i < Scenes.Game.ProductIds.Length; i++)
            {
                StoreHost.Catalog[Scenes.Game.ProductIds[i]] = "$" + (i + 1) + ".99";
            }
            prefs?.Invoke();
            Scenes.Game.Start();
            Host.Run(0.5f);
        }

        /// <summary>Past the first game's tutorial, so a mode button opens the mode's board.</summary>
        public static void Played()
        {
            PlayerPrefs.SetInt("AlreadyPlayGame1", 1);
            PlayerPrefs.SetInt("TutorialShown", 1);
        }

        /// <summary>Starts a game of the mode from the menu and waits for the tray to be dealt.</summary>
        public static void Mode(string mode, Action prefs = null, int seed = 1)
        {
            Start(() => { Played(); prefs?.Invoke(); }, seed);
            Do("click Button" + mode, "wait 2");
        }

        /// <summary>The game's server stand-in on a free loopback port; GAME_SERVER_URL points the scene at it.</summary>
        public static GameServer.Server Server()
        {
            if (server == null)
            {
                server = new GameServer.Server(0);
                server.Start();
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            }
            return server;
        }

        public static void SignInAs(string id, string name, params string[] friends)
        {
            FBHost.UserId = id;
            FBHost.UserName = name;
            FBHost.FriendIds.Clear();
            FBHost.FriendIds.AddRange(friends);
        }

        public static void Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                Program.Execute(c);
            }
        }

        /// <summary>Lays out the board as a saved game would: the named cells full, the rest empty, and the
        /// row/column counters recounted from the tags as LoadDataClassic counts them.</summary>
        public static void Board(params string[] full)
        {
            for (int i = 0; i < 100; i++)
            {
                GameObject cell = GameObject.Find("X" + i);
                bool filled = Array.IndexOf(full, "X" + i) >= 0;
                cell.tag = filled ? "FullSlot" : "EmptySlot";
                cell.GetComponent<UnityEngine.UI.Image>().sprite = filled ? LoadDataClassic.listSpritePublic[1] : LoadDataClassic.element_default;
            }
            for (int i = 0; i < 10; i++)
            {
                LoadDataClassic.checkX[i] = 0;
                LoadDataClassic.checkY[i] = 0;
            }
            for (int i = 0; i < 100; i++)
            {
                if (GameObject.Find("X" + i).tag == "EmptySlot")
                {
                    LoadDataClassic.checkX[i / 10]++;
                    LoadDataClassic.checkY[i % 10]++;
                }
            }
        }

        /// <summary>Deals `shape` into tray slot 1-3 in place of the piece there, as AddRandomItem deals.</summary>
        public static void Piece(int slot, string shape)
        {
            GameObject old = GameObject.FindGameObjectWithTag("MovingItem" + slot);
            Transform tray = old.transform.parent;
            old.tag = "Untagged";
            UnityEngine.Object.Destroy(old);
            GameObject prefab = UnityEngine.Object.FindObjectOfType<AddRandomItem>().listObj.Find(p => p.name == shape);
            GameObject piece = UnityEngine.Object.Instantiate(prefab, tray);
            piece.name = shape;
            piece.tag = "MovingItem" + slot;
            piece.transform.localScale = new Vector3(7f, 7f, 1f);
            piece.transform.localPosition = new Vector3(LoadDataClassic.scrW / 6f * (2 * slot - 1), 135f, 0);
            Host.Frame();
        }

        public static string Tag(string cell) { return GameObject.Find(cell).tag; }
        public static string Text(string name) { return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text; }
        public static bool Shown(string name)
        {
            GameObject go = GameObject.Find(name);
            return go != null && go.transform.lossyScale.x > 0;
        }

        public static void NoExceptions()
        {
            Assert.True(Host.Exceptions.Count == 0, string.Join("\n", Host.Exceptions));
        }
    }
}
