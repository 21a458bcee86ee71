// Stand-in for Unity's engine (UnityEngine): PlayerPrefs, Application, Screen, Handheld, Debug, Input/Touch, SceneManager
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SystemLanguage { Chinese = 6, English = 10, Unknown = 42, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static partial class Application
    {
        public static string persistentDataPath => Player.DataDir;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage
        {
            get
            {
                // The language comes from GAME_LANGUAGE or the process culture and is only ever
                // Chinese or English, while Unity reports the device language.
                string l = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                if (!string.IsNullOrEmpty(l)) return l.Equals("Chinese", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Chinese : SystemLanguage.English;
                return CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
            }
        }
    }

    public static partial class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 2340 in this stub, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 2340;
        public static int sleepTimeout { get; set; }
    }

    public static partial class Handheld
    {
        /// <summary>
        /// Does nothing in this stub.
        /// </summary>
        public static void Vibrate() { }
    }

    public static partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static partial class Debug
    {
        /// <summary>
        /// Messages go to standard error here rather than to Unity's console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    // 存档键值: 数据目录下的 PlayerPrefs.txt, 每次 Set/Delete 都写盘
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string FilePath => Path.Combine(Player.DataDir, "PlayerPrefs.txt");

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string v = Unescape(p[2]);
                        data[Unescape(p[0])] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return data;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static void Put(string key, object value) { Data[key] = value; Save(); }

        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in Data)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
                b.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
        }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { object v; return Data.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // 触摸由宿主命令 touch x,y / untouch 驱动: 按下那一帧为 Began, 抬起那一帧为 Ended
    public static partial class Input
    {
        static bool down;
        static Vector2 pos, lastPos;
        static int downFrame = -1, upFrame = -1;

        internal static void Press(Vector2 p)
        {
            if (!down) { down = true; downFrame = Time.frameCount + 1; }
            upFrame = -1;
            pos = p;
        }

        internal static void Lift() { if (down) upFrame = Math.Max(Time.frameCount + 1, downFrame + 1); }

        static Touch current;

        // 每帧开始时调用
        internal static void NewFrame()
        {
            int f = Time.frameCount;
            if (upFrame >= 0 && f > upFrame) { down = false; upFrame = -1; }
            TouchPhase ph = f == downFrame ? TouchPhase.Began : f == upFrame ? TouchPhase.Ended : pos != lastPos ? TouchPhase.Moved : TouchPhase.Stationary;
            current = new Touch { fingerId = 0, position = pos, phase = ph };
            lastPos = pos;
        }

        /// <summary>
        /// At most one touch exists here, always with fingerId 0, while Unity reports every finger
        /// on the screen.
        /// </summary>
        static bool Active => down && Time.frameCount >= downFrame;
        public static int touchCount => Active ? 1 : 0;
        public static Touch[] touches => Active ? new[] { current } : new Touch[0];
        public static Touch GetTouch(int index)
        {
            if (index != 0 || !Active) throw new ArgumentException("Index out of bounds.");
            return current;
        }
        public static Vector3 mousePosition => new Vector3(pos.x, pos.y, 0f);
        public static bool GetMouseButton(int button) => button == 0 && Active && Time.frameCount != upFrame;
        public static bool GetMouseButtonDown(int button) => button == 0 && Active && Time.frameCount == downFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && Active && Time.frameCount == upFrame;
    }
}

namespace UnityEngine.SceneManagement
{
    public partial class SceneManager
    {
        /// <summary>
        /// The build index is ignored: the builder given to Player.SetScene reruns at the end of
        /// the current Player.Frame, whereas Unity loads the scene with that index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Player.sceneLoad = true; }
    }
}
