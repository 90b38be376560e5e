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
