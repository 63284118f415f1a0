// A stand-in for the engine (UnityEngine): its settings, input, log and level loading, and a local
// stand-in for the sign-in and leaderboard service.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static string loaded_level;

        // Destroys what DontDestroyOnLoad did not keep; the host builds the level it records.
        public static void LoadLevel(string name)
        {
            GameObject.all.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            loaded_level = name;
        }

        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Social
    {
        public static bool refuse_sign_in;
        public static Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();
        public static LocalUser localUser = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.ContainsKey(board))
            {
                boards[board] = new List<long>();
            }
            boards[board].Add(score);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, List<long>> board in boards)
            {
                Console.WriteLine("leaderboard " + board.Key + ": " + string.Join(", ", board.Value.OrderByDescending(s => s)));
            }
        }
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback) => callback(!Social.refuse_sign_in);
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // Set by the host for one frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool mouse_down, mouse_up;

        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only button 0 answers here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse_down;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouse_up;

        internal static void Clear()
        {
            touches = new Touch[0];
            mouse_down = mouse_up = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
