// Stand-in for Unity's assets, rendering, audio and UI components the scripts use (Sprite, Texture2D, AudioClip, Font,
// SpriteRenderer with its own material, AudioSource that records what plays, Text, Image, Button, CanvasScaler),
// UnityEvent, the event-system handler interfaces, and WWW/WWWForm (a real HTTP POST).
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Only the width and height are kept here, while Unity's constructor also allocates the
        /// texture's pixel data.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                throw new ArgumentException("Could not create sprite: the rect is outside the texture");
            }
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// The sample count, channel count, frequency and stream flag are ignored, whereas in Unity
        /// they define the new clip's data and length.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled = true;

        /// <summary>Like Unity, reading material gives this renderer its own instance.</summary>
        public Material material
        {
            get { return own ?? (own = new Material()); }
            set { own = value; }
        }

        internal override void CopyFrom(Component original, Func<object, object> remap)
        {
            Renderer o = (Renderer)original;
            enabled = o.enabled;
            if (o.own != null)
            {
                material.color = o.own.color;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override void CopyFrom(Component original, Func<object, object> remap)
        {
            base.CopyFrom(original, remap);
            sprite = ((SpriteRenderer)original).sprite;
            color = ((SpriteRenderer)original).color;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// No sound is made: each call appends "play:" and the clip name to Host.Sounds. isPlaying
        /// stays true until Stop, whereas Unity clears it when a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Host.Sounds.Add("play:" + (clip == null ? "" : clip.name));
        }

        public void Stop()
        {
            isPlaying = false;
            Host.Sounds.Add("stop:" + name);
        }

        public void PlayOneShot(AudioClip oneShot) { Host.Sounds.Add("oneshot:" + (oneShot == null ? "" : oneShot.name)); }
        /// <summary>
        /// volumeScale is dropped here, unlike Unity, which scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { PlayOneShot(oneShot); }

        internal override void CopyFrom(Component original, Func<object, object> remap)
        {
            AudioSource o = (AudioSource)original;
            clip = o.clip;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>Posts the form over HTTP; the request completes before the constructor returns.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text = string.Empty;
        public string error;
        public readonly string url;

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
                request.Content = new FormUrlEncodedContent(form.fields);
                HttpResponseMessage response = client.Send(request);
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                text = string.Empty;
            }
        }

        /// <summary>
        /// This is always true because the request already finished in the constructor, whereas
        /// Unity's WWW starts unfinished.
        /// </summary>
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray())
            {
                a();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button = InputButton.Left;
    }

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        internal override void CopyFrom(Component original, Func<object, object> remap) { color = ((Graphic)original).color; }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        internal override void CopyFrom(Component original, Func<object, object> remap)
        {
            base.CopyFrom(original, remap);
            sprite = ((Image)original).sprite;
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;

        internal override void CopyFrom(Component original, Func<object, object> remap)
        {
            base.CopyFrom(original, remap);
            text = ((Text)original).text;
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);

        internal override void CopyFrom(Component original, Func<object, object> remap) { referenceResolution = ((CanvasScaler)original).referenceResolution; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
            set { clicked = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button also ignores the click when it is not interactable, but this stub
            // checks only the left button and IsActive.
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }
            onClick.Invoke();
        }

        internal override void CopyFrom(Component original, Func<object, object> remap)
        {
            base.CopyFrom(original, remap);
            clicked = (ButtonClickedEvent)remap(((Button)original).clicked);
        }
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }
}
