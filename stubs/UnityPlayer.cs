// Stand-in for the Unity player loop, the prefabs and the rendered screen: runs frames of 1/30 s
// (Update, coroutines, tweens, OnGUI), builds prefabs of blank parts, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static List<Tween> s_Tweens = new List<Tween>();
        internal static List<string> s_Gui = new List<string>();
        internal static List<string> s_Effects = new List<string>();
        internal static Action s_NextFrame;

        public static void Frame()
        {
            // Every frame lasts exactly 1/30 s of unscaled time, unlike Unity, where the frame
            // time follows the real time each frame took; at timeScale 0.5 deltaTime here is
            // always 1/60.
            Time.unscaledDeltaTime = 1f / 30;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Action nextFrame = s_NextFrame;
            s_NextFrame = null;
            nextFrame?.Invoke();
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                if (behaviour.isActiveAndEnabled)
                    Send(behaviour, "Update");
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
                if (coroutine.m_Owner == null)
                    coroutine.m_Done = true;
                else if (coroutine.Ready)
                    coroutine.Step();
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (Tween tween in s_Tweens.ToArray())
                tween.Update();
            s_Gui.Clear();
            // OnGUI is sent once per frame here, while Unity calls it once per GUI event, usually
            // several times a frame; LateUpdate is never sent, unlike Unity, which calls it after
            // Update every frame.
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                if (behaviour.isActiveAndEnabled)
                    Send(behaviour, "OnGUI");
        }

        public static void Run(float Seconds)
        {
            for (int i = 0; i < Seconds * 30; i++)
                Frame();
        }

        // The active component of that type, as a click on the screen reaches it.
        public static MonoBehaviour Find(string TypeName)
        {
            return s_Behaviours.LastOrDefault(b => b.GetType().Name == TypeName && b.isActiveAndEnabled);
        }

        public static T Find<T>() where T : MonoBehaviour => (T)Find(typeof(T).Name);

        // Ends the scene: every object goes, time starts again.
        public static void Reset()
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                Object.Destroy(behaviour.gameObject);
            s_Coroutines.Clear();
            s_Tweens.Clear();
            s_NextFrame = null;
            BannerView.s_Shown.Clear();
            // Time.timeScale and AudioListener.volume go back to 1 here, unlike a scene load in
            // Unity, which keeps both values as they were.
            Time.timeScale = AudioListener.volume = 1;
        }

        public static string Screen()
        {
            StringBuilder screen = new StringBuilder();
            MonoBehaviour root = s_Behaviours.FirstOrDefault(b => b.GetType().Name == "UIRoot");
            if (root != null)
                Draw(root.transform, 0, screen);
            foreach (BannerView banner in BannerView.s_Shown)
                screen.AppendLine("[banner " + banner.m_Position + "]");
            AudioSource music = s_Behaviours.SelectMany(b => b.gameObject.m_Components).OfType<AudioSource>().FirstOrDefault(a => a.loop && a.isPlaying);
            screen.AppendLine("[sound " + (music != null ? music.clip.name : "-") + ", volume " + AudioListener.volume + (s_Effects.Count > 0 ? ", effects " + string.Join(" ", s_Effects) : "") + "]");
            s_Effects.Clear();
            foreach (string line in s_Gui)
                screen.AppendLine("| " + line);
            return screen.ToString();
        }

        private static bool Draw(Transform Trans, int Depth, StringBuilder Screen)
        {
            GameObject go = Trans.gameObject;
            if (!go.m_Active)
                return false;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            string line = new string(' ', Depth * 2) + go.name;
            bool shown = Depth == 1;
            if (text != null && text.enabled && text.text.Length > 0)
            {
                line += " \"" + text.text.Replace("\n", "\\n") + "\"";
                shown = true;
            }
            if (image != null && image.enabled && image.sprite != null)
            {
                line += " <" + image.sprite.name + ">";
                shown = true;
            }
            // A row of one-letter texts is printed as one word, at the height of its last letter.
            List<Transform> letters = Trans.m_Children.Where(c => c.gameObject.m_Active).ToList();
            if (letters.Count > 0 && letters.All(c => c.m_Children.Count == 0 && c.GetComponent<Text>()?.text.Length == 1))
            {
                Screen.AppendLine(line + " \"" + string.Concat(letters.Select(c => c.GetComponent<Text>().text)) + "\" y " + ((RectTransform)letters[^1]).anchoredPosition.y);
                return true;
            }
            int at = Screen.Length;
            foreach (Transform child in Trans.m_Children)
                shown |= Draw(child, Depth + 1, Screen);
            if (shown)
                Screen.Insert(at, line + Environment.NewLine);
            return shown;
        }

        internal static void Send(MonoBehaviour Behaviour, string Message)
        {
            Behaviour.GetType().GetMethod(Message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(Behaviour, null);
        }

        // A prefab is the MonoBehaviour type of that name, each null public engine field filled by a blank part.
        internal static GameObject Prefab(string Name)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(Name)).FirstOrDefault(t => t != null && t.IsSubclassOf(typeof(MonoBehaviour)));
            return new GameObject(Name)
            {
                m_Build = () =>
                {
                    GameObject go = new GameObject(Name);
                    if (type == null)
                        return go;
                    Component component = go.AddComponent(type, false);
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                        if (field.GetValue(component) != null || !element.IsSubclassOf(typeof(Object)))
                            continue;
                        if (!field.FieldType.IsArray)
                        {
                            field.SetValue(component, Blank(element, field.Name, go.transform));
                            continue;
                        }
                        Array parts = Array.CreateInstance(element, 2);
                        for (int i = 0; i < 2; i++)
                            parts.SetValue(Blank(element, field.Name + i, go.transform), i);
                        field.SetValue(component, parts);
                    }
                    Send((MonoBehaviour)component, "Awake");
                    return go;
                }
            };
        }

        // A blank asset, or a blank child under Parent: an Image shows its own name, a GameObject carries a Text.
        internal static Object Blank(Type PartType, string Name, Transform Parent)
        {
            if (PartType != typeof(GameObject) && !PartType.IsSubclassOf(typeof(Component)))
            {
                Object asset = (Object)Activator.CreateInstance(PartType);
                asset.name = Name;
                return asset;
            }
            GameObject go = new GameObject(Name);
            go.transform.SetParent(Parent, false);
            if (PartType == typeof(GameObject))
            {
                go.AddComponent<Text>().text = Name;
                go.m_Build = () => (GameObject)Blank(PartType, Name, null);
                return go;
            }
            if (PartType.IsSubclassOf(typeof(Transform)))
                return go.transform;
            Component part = go.AddComponent(PartType, true);
            if (part is Image image)
                image.sprite = new Sprite { name = Name };
            return part;
        }
    }
}
