// Stand-in for the Unity engine (UnityEngine): the members that the game calls, doing plain work
// in memory; UnityPlayer runs the frames. The engine itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Objects here change at once and nothing is drawn; unlike Unity, Destroy acts immediately and
    /// SetActive sends no enable or disable messages.
    /// </summary>
    public class Object
    {
        internal bool m_Destroyed;
        public string name { get; set; }

        public static GameObject Instantiate(GameObject Original)
        {
            // Builds through m_Build or makes an empty object of the same name, while Unity copies
            // the original with its components and adds a (Clone) suffix to the name.
            return Original.m_Build != null ? Original.m_Build() : new GameObject(Original.name);
        }

        /// <summary>
        /// Takes effect at once and, given a component, removes its whole GameObject and children;
        /// Unity defers destruction to the end of the frame and removes only that component.
        /// </summary>
        public static void Destroy(Object Obj)
        {
            GameObject go = Obj as GameObject ?? (Obj as Component)?.gameObject;
            if (go == null)
                return;
            go.transform.SetParent(null);
            go.DestroyTree();
        }

        public static bool operator ==(Object A, Object B)
        {
            bool aNull = (object)A == null || A.m_Destroyed, bNull = (object)B == null || B.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(A, B);
        }

        public static bool operator !=(Object A, Object B) => !(A == B);
        public override bool Equals(object Other) => ReferenceEquals(this, Other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal Func<GameObject> m_Build;

        public GameObject(string Name = "New Game Object")
        {
            name = Name;
            // Every object gets a RectTransform here, where Unity gives plain objects a Transform.
            m_Components.Add(new RectTransform { gameObject = this });
        }

        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), true);

        internal Component AddComponent(Type ComponentType, bool Awake)
        {
            Component component = (Component)Activator.CreateInstance(ComponentType);
            component.gameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                UnityPlayer.s_Behaviours.Add(behaviour);
                if (Awake)
                    UnityPlayer.Send(behaviour, "Awake");
            }
            return component;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        public void SetActive(bool Value)
        {
            m_Active = Value;
        }

        internal void DestroyTree()
        {
            m_Destroyed = true;
            foreach (Component component in m_Components)
            {
                component.m_Destroyed = true;
                UnityPlayer.s_Behaviours.Remove(component as MonoBehaviour);
            }
            foreach (Transform child in transform.m_Children.ToArray())
                child.gameObject.DestroyTree();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !m_Destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator Routine)
        {
            Coroutine coroutine = new Coroutine { m_Owner = this, m_Routine = Routine };
            UnityPlayer.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine Routine)
        {
            Routine.m_Done = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_NextFrame;
        internal WaitForSeconds m_Wait;
        internal float m_Until;

        internal bool Ready => Time.frameCount >= m_NextFrame && (m_Wait == null || (m_Wait.m_RealTime ? Time.unscaledTime : Time.time) >= m_Until);

        internal void Step()
        {
            if (m_Done || !m_Routine.MoveNext())
            {
                m_Done = true;
                return;
            }
            m_NextFrame = Time.frameCount + 1;
            // Only WaitForSeconds is understood; yielding another coroutine or enumerator just
            // waits one frame, where Unity waits for it to finish.
            m_Wait = m_Routine.Current as WaitForSeconds;
            if (m_Wait != null)
                m_Until = (m_Wait.m_RealTime ? Time.unscaledTime : Time.time) + m_Wait.m_Seconds;
        }
    }

    public class WaitForSeconds
    {
        internal float m_Seconds;
        internal bool m_RealTime;
        public WaitForSeconds(float Seconds) { m_Seconds = Seconds; }
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float Seconds) : base(Seconds) { m_RealTime = true; }
    }

    public class Transform : Component
    {
        internal List<Transform> m_Children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;

        public void SetParent(Transform Parent, bool WorldPositionStays = true)
        {
            parent?.m_Children.Remove(this);
            parent = Parent;
            parent?.m_Children.Add(this);
        }

        public void SetAsFirstSibling()
        {
            parent?.m_Children.Remove(this);
            parent?.m_Children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            SetParent(parent);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float X, float Y) { x = X; y = Y; }
        public static Vector2 zero => new Vector2(0, 0);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float X, float Y, float Z) { x = X; y = Y; z = Z; }
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float R, float G, float B, float A = 1) { r = R; g = G; b = B; a = A; }
    }

    public class Sprite : Object
    {
        internal Vector2 m_Size = new Vector2(100, 100);
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set; in Unity it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip Clip) { UnityPlayer.s_Effects.Add(Clip.name); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 320;
    }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }
    public enum SystemLanguage { Chinese, English }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public delegate void LogCallback(string Condition, string StackTrace, LogType Type);

    public static class Application
    {
        private static string m_PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static int targetFrameRate;
        public static ThreadPriority backgroundLoadingPriority;
        public static bool runInBackground;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            // Creates the folder on each read and has a setter, unlike Unity's read-only path.
            get { return Directory.CreateDirectory(m_PersistentDataPath).FullName; }
            set { m_PersistentDataPath = value; }
        }

        public static void OpenURL(string Url)
        {
            Debug.Log("OpenURL " + Url);
        }

        internal static void Log(string Message, LogType Type)
        {
            Console.WriteLine("[" + Type + "] " + Message);
            logMessageReceived?.Invoke(Message, string.Empty, Type);
        }
    }

    public static class Debug
    {
        public static void Log(object Message) => Application.Log(Message.ToString(), LogType.Log);
        public static void LogError(object Message) => Application.Log(Message.ToString(), LogType.Error);
    }

    public class SerializeField : Attribute { }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string Json)
        {
            // Newtonsoft rules apply, so public properties are read too and SerializeField is
            // ignored, unlike JsonUtility, which handles only public fields and fields marked
            // SerializeField.
            T obj = JsonConvert.DeserializeObject<T>(Json);
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return obj;
        }

        public static string ToJson(object Obj)
        {
            (Obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            return JsonConvert.SerializeObject(Obj);
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string FileName)
        {
            // Writes an empty file at once, while Unity saves a PNG of the rendered frame.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, FileName), new byte[0]);
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public static class GUILayout
    {
        public static void Label(string Text) => UnityPlayer.s_Gui.Add(Text);
    }

    // The Android device: each call is logged; object results are new objects, getString answers the device id.
    public class AndroidJavaObject
    {
        protected string m_ClassName;

        public AndroidJavaObject(string ClassName, params object[] Args)
        {
            m_ClassName = ClassName;
            if (Args != null)
                Debug.Log("new " + ClassName + "(" + string.Join(", ", Args) + ")");
        }

        public void Call(string Method, params object[] Args) => Call<object>(Method, Args);
        public T Call<T>(string Method, params object[] Args) => Answer<T>(Method, Args);
        public T CallStatic<T>(string Method, params object[] Args) => Answer<T>(Method, Args);
        public T GetStatic<T>(string Field) => Answer<T>(Field, null);
        public override string ToString() => m_ClassName;

        private T Answer<T>(string Member, object[] Args)
        {
            Debug.Log(m_ClassName + "." + Member + (Args == null ? "" : "(" + string.Join(", ", Args) + ")"));
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + Member, null);
            return Member == "getString" ? (T)(object)"a1b2c3d4e5f60718" : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string ClassName) : base(ClassName, null) { }
    }

    public class AssetBundleCreateRequest
    {
        internal int m_Frame = Time.frameCount;
        public AssetBundle assetBundle { get; internal set; }
        public bool isDone => Time.frameCount > m_Frame;
    }

    // A bundle is a folder: a TextAsset is the file of that name, other assets are blanks (see UnityPlayer.Prefab).
    public class AssetBundle : Object
    {
        private string m_Folder;

        public static AssetBundleCreateRequest LoadFromFileAsync(string Folder)
        {
            // Always gives a bundle, whether or not the folder exists, while Unity's request
            // yields null for a file it cannot load.
            return new AssetBundleCreateRequest { assetBundle = new AssetBundle { m_Folder = Folder, name = Path.GetFileName(Folder) } };
        }

        public T LoadAsset<T>(string Name) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return (T)(Object)UnityPlayer.Prefab(Name);
            // Any name gives a blank asset here, where Unity returns null for a name the bundle
            // does not hold.
            if (typeof(T) != typeof(TextAsset))
                return (T)UnityPlayer.Blank(typeof(T), Name, null);
            string file = Directory.Exists(m_Folder) ? Directory.GetFiles(m_Folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Name) : null;
            return file == null ? null : (T)(Object)new TextAsset { name = Name, text = File.ReadAllText(file) };
        }
    }
}
