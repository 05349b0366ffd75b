// Stand-in for the game server (not rebuilt), written for this project: it keeps the last words sent under
// each words id, English and Chinese apart, in the order sent, and answers a Get with the words it holds from
// the given index. Nothing in the game reads the answers: each Get prints one line, the request and its answer.
using System.Collections.Generic;

namespace MyNet
{
    internal static class GameServer
    {
        private static Dictionary<int, List<string>> s_Words = new Dictionary<int, List<string>>();
        private static Dictionary<int, List<string>> s_WordsCHS = new Dictionary<int, List<string>>();

        internal static void Reset()
        {
            s_Words.Clear();
            s_WordsCHS.Clear();
        }

        internal static void Send(int id, bool chs, byte[] utf8)
        {
            Dictionary<int, List<string>> table = chs ? s_WordsCHS : s_Words;
            List<string> list;
            if (!table.TryGetValue(id, out list))
            {
                list = new List<string>();
                table[id] = list;
            }
            list.Add(System.Text.Encoding.UTF8.GetString(utf8));
        }

        internal static void Get(int id, bool chs, int fromIndex)
        {
            List<string> all = WordsOf(id, chs);
            List<string> answer = new List<string>();
            for (int i = fromIndex < 0 ? 0 : fromIndex; i < all.Count; i++)
            {
                answer.Add(all[i]);
            }
            UnityEngine.Engine.WriteLine("Last words " + id + " " + (chs ? "CHS" : "EN") + " from " + fromIndex + ": [" + string.Join(", ", answer.ConvertAll(words => "\"" + words + "\"")) + "]");
        }

        // The words held under an id, in the order sent (a copy; empty when none).
        internal static List<string> WordsOf(int id, bool chs)
        {
            List<string> list;
            if ((chs ? s_WordsCHS : s_Words).TryGetValue(id, out list))
            {
                return new List<string>(list);
            }
            return new List<string>();
        }
    }
}
