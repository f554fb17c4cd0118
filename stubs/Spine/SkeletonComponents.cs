// Stand-in for the Spine runtime for Unity (spine-unity 3.6, namespace Spine.Unity): skeleton components that play on the stand-in engine's frame loop, and skeleton data read from Spine JSON placeholders under Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    // Skeleton data for a Resources path: `<path>.json` in Spine's JSON export format (only the
    // animations with their events, and the skin names, are read); blank when there is none.
    public class SkeletonDataAsset : UnityEngine.Object
    {
        private static readonly Dictionary<string, SkeletonDataAsset> _Loaded = new Dictionary<string, SkeletonDataAsset>();

        private readonly string _path;
        private SkeletonData _data;
        private AnimationStateData _stateData;

        internal SkeletonDataAsset(string path)
        {
            _path = path;
            name = Path.GetFileName(path ?? "");
        }

        // `Resources.Load(path) as SkeletonDataAsset` gives the asset for skeleton paths (named
        // `..._SkeletonData`, as spine-unity names them) and for Load<SkeletonDataAsset>.
        [ModuleInitializer]
        internal static void AddLoader()
        {
            Resources.AddLoader((path, type) =>
            {
                if (type != typeof(SkeletonDataAsset) && !(type == null && path.EndsWith("SkeletonData", StringComparison.Ordinal)))
                {
                    return null;
                }
                SkeletonDataAsset asset;
                if (!_Loaded.TryGetValue(path, out asset))
                {
                    asset = new SkeletonDataAsset(path);
                    _Loaded[path] = asset;
                }
                return asset;
            });
        }

        // Drops the data read, so that the next Initialize reads it again.
        public void Clear()
        {
            _data = null;
            _stateData = null;
        }

        internal SkeletonData GetSkeletonData()
        {
            if (_data == null)
            {
                string file = _path == null ? null : Path.Combine(AppContext.BaseDirectory, "Resources", _path + ".json");
                // Where spine-unity logs an error and gives null for an asset without skeleton
                // JSON, a missing file here gives a blank skeleton that supplies any animation
                // asked for.
                _data = file != null && File.Exists(file) ? Read(File.ReadAllText(file)) : new SkeletonData { Blank = true };
            }
            return _data;
        }

        internal AnimationStateData GetAnimationStateData()
        {
            if (_stateData == null)
            {
                _stateData = new AnimationStateData(GetSkeletonData());
            }
            return _stateData;
        }

        // An animation lasts until its last keyed time, whatever is keyed.
        private static SkeletonData Read(string json)
        {
            SkeletonData data = new SkeletonData();
            Dictionary<string, EventData> events = new Dictionary<string, EventData>();
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                JsonElement root = document.RootElement, skins, animations;
                if (root.TryGetProperty("skins", out skins))
                {
                    if (skins.ValueKind == JsonValueKind.Array)
                    {
                        foreach (JsonElement skin in skins.EnumerateArray())
                        {
                            data.Skins.Add(new Skin(skin.GetProperty("name").GetString()));
                        }
                    }
                    else
                    {
                        foreach (JsonProperty skin in skins.EnumerateObject())
                        {
                            data.Skins.Add(new Skin(skin.Name));
                        }
                    }
                }
                if (root.TryGetProperty("animations", out animations))
                {
                    foreach (JsonProperty entry in animations.EnumerateObject())
                    {
                        Animation animation = new Animation(entry.Name, LastTime(entry.Value));
                        JsonElement keys;
                        if (entry.Value.TryGetProperty("events", out keys))
                        {
                            foreach (JsonElement key in keys.EnumerateArray())
                            {
                                string eventName = key.GetProperty("name").GetString();
                                if (!events.ContainsKey(eventName))
                                {
                                    events[eventName] = new EventData(eventName);
                                }
                                animation.Events.Add(new Event(KeyTime(key), events[eventName]));
                            }
                            animation.Events.Sort((a, b) => a.Time.CompareTo(b.Time));
                        }
                        data.Animations.Add(animation);
                    }
                }
            }
            return data;
        }

        private static float KeyTime(JsonElement key)
        {
            JsonElement time;
            return key.TryGetProperty("time", out time) ? time.GetSingle() : 0f;
        }

        private static float LastTime(JsonElement element)
        {
            float last = 0f;
            if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty p in element.EnumerateObject())
                {
                    last = Math.Max(last, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : LastTime(p.Value));
                }
            }
            else if (element.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement item in element.EnumerateArray())
                {
                    last = Math.Max(last, LastTime(item));
                }
            }
            return last;
        }
    }

    // A component's skeleton and animation state; a component without skeleton data plays a
    // blank skeleton.
    internal sealed class SkeletonPlayer
    {
        private static readonly List<Behaviour> _Live = new List<Behaviour>();

        internal Skeleton Skeleton;
        internal AnimationState State;

        static SkeletonPlayer()
        {
            Engine.LateTick += Tick;
        }

        internal SkeletonPlayer(Behaviour owner, SkeletonDataAsset asset)
        {
            // spine-unity leaves a component without skeleton data uninitialized, with a null
            // skeleton, after logging an error; here it gets a blank one.
            asset = asset ?? new SkeletonDataAsset(null);
            Skeleton = new Skeleton(asset.GetSkeletonData());
            State = new AnimationState(asset.GetAnimationStateData());
            if (!_Live.Contains(owner))
            {
                _Live.Add(owner);
            }
        }

        internal void Update(float deltaTime)
        {
            State.Update(deltaTime);
            State.Apply();
        }

        // Each frame, as the component's own Update: by scaled time, times its timeScale.
        private static void Tick()
        {
            _Live.RemoveAll(owner => owner == null);
            foreach (Behaviour owner in _Live.ToArray())
            {
                if (owner != null && owner.isActiveAndEnabled)
                {
                    try
                    {
                        ((IPlaysSkeleton)owner).Update(UnityEngine.Time.deltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    internal interface IPlaysSkeleton
    {
        void Update(float deltaTime);
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        internal SkeletonPlayer _player;

        public Skeleton Skeleton { get { return skeleton; } }

        public Skeleton skeleton
        {
            get
            {
                Initialize(false);
                return _player.Skeleton;
            }
        }

        // Builds the skeleton (and animation state) from skeletonDataAsset; overwrite rebuilds it.
        public virtual void Initialize(bool overwrite)
        {
            if (_player == null || overwrite)
            {
                _player = new SkeletonPlayer(this, skeletonDataAsset);
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer, IPlaysSkeleton
    {
        public float timeScale = 1f;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _player.State;
            }
        }

        public void Update(float deltaTime)
        {
            Initialize(false);
            _player.Update(deltaTime * timeScale);
        }
    }

    public class SkeletonGraphic : MaskableGraphic, IPlaysSkeleton
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        private SkeletonPlayer _player;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return _player.Skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _player.State;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (_player == null || overwrite)
            {
                _player = new SkeletonPlayer(this, skeletonDataAsset);
            }
        }

        public void Update(float deltaTime)
        {
            Initialize(false);
            _player.Update(deltaTime * timeScale);
        }
    }

    public static class SkeletonExtensions
    {
        public static Color GetColor(this Skeleton s) { return new Color(s.R, s.G, s.B, s.A); }

        public static void SetColor(this Skeleton skeleton, Color color)
        {
            skeleton.R = color.r;
            skeleton.G = color.g;
            skeleton.B = color.b;
            skeleton.A = color.a;
        }
    }
}
