// Stand-in for the Unity editor's scene and prefab files: the small builders the scenes are made of, and the
// blank placeholder sprites and clips their inspector fields hold.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Builders for scene and prefab objects. Positions are local, in canvas units: the screen is 720x1280, one
    /// screen pixel is one canvas unit, y up from the bottom-left corner. The Canvas is laid out as a camera's
    /// canvas: 100 units to a world unit, the screen's centre at the world origin.
    /// </summary>
    internal static class Ui
    {
        public static GameObject Obj(Transform parent, string name, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// The scene's "Canvas" (the scripts find it by name and fit its CanvasScaler to the screen).
        /// </summary>
        public static Transform Canvas()
        {
            GameObject canvas = Obj(null, "Canvas", -3.6f, -6.4f);
            canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
            return canvas.transform;
        }

        public static Text Text(Transform parent, string name, string text, float x = 0, float y = 0)
        {
            Text t = Obj(parent, name, x, y).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(Transform parent, string name, Sprite sprite, float x = 0, float y = 0)
        {
            Image image = Obj(parent, name, x, y).AddComponent<Image>();
            image.sprite = sprite;
            return image;
        }

        /// <summary>
        /// A panel with a background image, at the given scale (0 = hidden until something tweens it up).
        /// </summary>
        public static Transform Panel(Transform parent, string name, float scale, float x = 0, float y = 0)
        {
            Transform panel = Image(parent, name, Art.Sprite("panel"), x, y).transform;
            panel.localScale = new Vector3(scale, scale, 1);
            return panel;
        }

        /// <summary>
        /// A plain button. Handlers are method groups on the scripts, so Instantiate points the copy's button
        /// at the copy's script.
        /// </summary>
        public static Button Button(Transform parent, string name, UnityAction onClick, float x = 0, float y = 0)
        {
            GameObject go = Image(parent, name, Art.Sprite("button"), x, y).gameObject;
            Button button = go.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// An in-game button that shrinks when pressed and clicks when the release tween ends (scaled time), so
        /// only for buttons pressed while time runs.
        /// </summary>
        public static ButtonExtension ExtButton(Transform parent, string name, UnityAction onClick, float x = 0, float y = 0)
        {
            GameObject go = Image(parent, name, Art.Sprite("button"), x, y).gameObject;
            ButtonExtension button = go.AddComponent<ButtonExtension>();
            button.onClick.AddListener(onClick);
            return button;
        }

        // Handlers for plain "open panel" / "close panel" buttons that no script handles.
        public static UnityAction Show(Transform panel)
        {
            return () => panel.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
        }

        public static UnityAction Hide(Transform panel)
        {
            return () => panel.DOScale(new Vector3(0f, 0f, 0f), 0.2f);
        }

        /// <summary>
        /// Sets inspector fields, public or [SerializeField] private: Set(script, "field", value, ...).
        /// </summary>
        public static void Set(object target, params object[] fieldsAndValues)
        {
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
            {
                Host.SetField(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            }
        }
    }

    /// <summary>
    /// Blank placeholder art and sound, one object per name for the whole process, so sprites compare equal
    /// across scenes (the scripts test a cell's sprite against their gem, bomb and diamond sprites).
    /// </summary>
    internal static class Art
    {
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        public static Sprite Sprite(string name)
        {
            lock (sprites)
            {
                Sprite sprite;
                if (!sprites.TryGetValue(name, out sprite))
                {
                    sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
                    sprite.name = name;
                    sprites[name] = sprite;
                }
                return sprite;
            }
        }

        public static AudioClip Clip(string name)
        {
            lock (clips)
            {
                AudioClip clip;
                if (!clips.TryGetValue(name, out clip))
                {
                    clip = AudioClip.Create(name, 1, 1, 44100, false);
                    clips[name] = clip;
                }
                return clip;
            }
        }

        // The empty cell, and the seven block colours LoadDataClassic.listSpritePublic[1..7] holds.
        public static Sprite Cell { get { return Sprite("cell"); } }

        public static Sprite Block(int colour)
        {
            return Sprite("block" + colour);
        }

        public static Sprite[] Blocks()
        {
            Sprite[] blocks = new Sprite[7];
            for (int i = 0; i < 7; i++)
            {
                blocks[i] = Block(i + 1);
            }
            return blocks;
        }
    }
}
