// Stand-ins for UnityEngine's Application, Resources, QualitySettings, RenderSettings, SystemInfo, Debug and GUI (Unity 5).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate;

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Prints the URL instead of opening it, as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
        }
    }

    public static class QualitySettings
    {
        private static int level = 2;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = index;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0)
        {
        }
    }

    public static class GUI
    {
        internal static string pressed;

        /// <summary>
        /// This draws nothing and ignores position. It is true for as long as the last Press
        /// matches text, not only for the click's event as in Unity.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            return pressed == text;
        }

        public static void Press(string text)
        {
            pressed = text;
        }
    }
}
