// Stand-in for the Unity editor's build settings and scene files: the entry point that registers the game's
// seven scenes (built in code by the other files here) and its Resources, and opens MainMenu.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Scenes
{
    public static class Game
    {
        /// <summary>
        /// The store's product ids of the four gem packs (MyIAPManager.idPackage1..4): the host prices them
        /// through UnityEngine.Purchasing.StoreHost.Catalog.
        /// </summary>
        public static readonly string[] ProductIds = { "gems_pack_1", "gems_pack_2", "gems_pack_3", "gems_pack_4" };

        static readonly object gate = new object();
        static bool registered;

        /// <summary>
        /// Registers the scenes MainMenu, LoadingClassic, Classic, Survival, TimeAttack, Tutorial and GameOver
        /// and the achievement cards (once per process; Host.Reset keeps them), drops the prefab assets a run
        /// may have changed, then asks for MainMenu. Like any LoadScene, the switch happens at the end of a
        /// frame: the host must then call Host.Frame() (or Host.Run) for MainMenu to be built and woken.
        /// </summary>
        public static void Start()
        {
            lock (gate)
            {
                if (!registered)
                {
                    SceneManager.Register("MainMenu", MainMenu.Build);
                    SceneManager.Register("LoadingClassic", Loading.Build);
                    SceneManager.Register("Classic", () => Board.Build("Classic"));
                    SceneManager.Register("Survival", () => Board.Build("Survival"));
                    SceneManager.Register("TimeAttack", () => Board.Build("TimeAttack"));
                    SceneManager.Register("Tutorial", Tutorial.Build);
                    SceneManager.Register("GameOver", GameOver.Build);
                    Prefabs.RegisterAchievementCards();
                    registered = true;
                }
            }
            Prefabs.Reload();
            SceneManager.LoadScene("MainMenu");
        }
    }
}
