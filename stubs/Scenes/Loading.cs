// Stand-in for the Unity editor's scene file LoadingClassic: the loading screen whose LoadingControl opens the
// board scene GameMode names (or, once, the tutorial).
using UnityEngine;

namespace Scenes
{
    internal static class Loading
    {
        public static void Build()
        {
            Transform canvas = Ui.Canvas();
            Ui.Text(canvas, "TextLoading", "Loading...", 360, 640);
            Ui.Obj(canvas, "LoadingControl").AddComponent<LoadingControl>();
        }
    }
}
