// Stand-in for the Unity engine (no renderer, physics or sound device), written for this project:
// PlayerPrefs (a file under persistentDataPath), Social (the leaderboard service is not rebuilt) and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Holds PlayerPrefs in a key=value text file under persistentDataPath, fakes a local
    /// best-score leaderboard, and passes scene loads to Engine.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0)
                            {
                                s_Values[line.Substring(0, eq)] = line.Substring(eq + 1);
                            }
                        }
                    }
                }
                return s_Values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            string v;
            int i;
            if (Values.TryGetValue(key, out v) && int.TryParse(v, out i))
            {
                return i;
            }
            return 0;
        }

        /// <summary>
        /// Unity writes PlayerPrefs to disk on quit or on Save. This stub rewrites the whole file
        /// on every SetInt.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in Values)
            {
                sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        internal static void Reset()
        {
            s_Values = null;
        }
    }

    public static class Social
    {
        static Dictionary<string, long> s_Boards = new Dictionary<string, long>();

        // Keeps the best score per board; answers true on the next frame.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!s_Boards.TryGetValue(board, out best) || score > best)
            {
                s_Boards[board] = score;
            }
            if (callback != null)
            {
                Engine.NextFrame(() => callback(true));
            }
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> kv in s_Boards)
            {
                Engine.WriteLine("Leaderboard " + kv.Key + ": " + kv.Value);
            }
        }

        internal static void Reset()
        {
            s_Boards.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
