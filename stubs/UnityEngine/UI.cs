// Stand-in for Unity's UnityEngine.Events, UnityEngine.UI (Button, Image), UnityEngine.EventSystems,
// UnityEngine.Video (VideoPlayer) and TextMeshPro (TMPro): the members the scripts call, doing their plain work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override string Describe() =>
            $"image={(sprite == null ? "-" : sprite.name)}{(color.ToString() == Color.white.ToString() ? "" : " color=" + color)}{(enabled ? "" : " disabled")}";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// In this stub image only returns the Image component found on the same object and has no
        /// setter, whereas Unity's Selectable.image returns the target graphic as an Image and can
        /// be set.
        /// </summary>
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>
    /// This stub defines only four trigger types; Unity's enum also has PointerClick, Drag and
    /// others, and these four keep the same numbers there.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3 }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerEnter;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        internal void Fire(EventTriggerType type, PointerEventData eventData) =>
            triggers.FindAll(e => e.eventID == type).ForEach(e => e.callback.Invoke(eventData));
    }
}

namespace UnityEngine.Video
{
    // Plays a file: its length comes from the mp4/mov `mvhd` header; while playing, time runs at the speed and stops at the end.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private string source;
        private bool preparing;
        public event EventHandler prepareCompleted;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public double time { get; set; }
        public double length { get; private set; }
        public float playbackSpeed { get; set; } = 1f;
        public bool canSetTime => isPrepared;

        public string url
        {
            get => source;
            set
            {
                source = value;
                isPrepared = isPlaying = false;
                time = length = 0;
            }
        }

        public void Prepare() => preparing = !isPrepared;

        public void Play()
        {
            Prepare();
            isPlaying = true;
        }

        public void Pause() => isPlaying = false;

        internal override void Step()
        {
            // Preparation here finishes all at once on the next Step, which reads the length from
            // the file header and raises prepareCompleted, whereas Unity prepares asynchronously
            // and takes the length from its decoder.
            if (preparing)
            {
                preparing = false;
                length = ReadLength(source);
                isPrepared = true;
                prepareCompleted?.Invoke(this);
            }
            if (isPlaying && isPrepared)
            {
                time = Math.Min(length, time + Time.deltaTime * playbackSpeed);
                isPlaying = time < length;
            }
        }

        // Walks the boxes down to moov/mvhd: duration / timescale, in seconds; 0 when there is none.
        internal static double ReadLength(string path)
        {
            if (!File.Exists(path))
                return 0;
            using (FileStream file = File.OpenRead(path))
            {
                long start = 0, end = file.Length;
                while (start + 8 <= end)
                {
                    long size = ReadUInt(file, start, 4), header = 8;
                    string type = Encoding.ASCII.GetString(ReadBytes(file, start + 4, 4));
                    if (size == 1)
                    {
                        size = ReadUInt(file, start + 8, 8);
                        header = 16;
                    }
                    else if (size == 0)
                        size = end - start;
                    if (size < header || start + size > end)
                        return 0;
                    if (type == "moov")
                    {
                        end = start + size;
                        start += header;
                        continue;
                    }
                    if (type == "mvhd")
                    {
                        long body = start + header;
                        bool version1 = ReadUInt(file, body, 1) == 1;
                        long timescale = ReadUInt(file, body + (version1 ? 20 : 12), 4);
                        long duration = ReadUInt(file, body + (version1 ? 24 : 16), version1 ? 8 : 4);
                        return timescale == 0 ? 0 : (double)duration / timescale;
                    }
                    start += size;
                }
            }
            return 0;
        }

        private static byte[] ReadBytes(Stream stream, long offset, int count)
        {
            var bytes = new byte[count];
            stream.Position = offset;
            stream.ReadAtLeast(bytes, count, false);
            return bytes;
        }

        private static long ReadUInt(Stream stream, long offset, int count) => ReadBytes(stream, offset, count).Aggregate(0L, (value, b) => (value << 8) | b);

        internal override string Describe() =>
            $"video url={source} time={time:0.00} length={length:0.00} {(isPlaying ? "playing" : "paused")} speed={playbackSpeed:0.##}";
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text { get; set; } = "";
        internal override string Describe() => $"\"{text}\"";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Behaviour
    {
        public class OnChangeEvent : UnityEvent<string> { }

        private string value = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get => value;
            set
            {
                string changed = value ?? "";
                if (changed == this.value)
                    return;
                this.value = changed;
                onValueChanged.Invoke(changed);
            }
        }

        internal override string Describe() => $"[{value}]";
    }
}
