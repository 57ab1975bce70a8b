// Stand-in for Unity 4's immediate-mode UnityEngine.GUI and GUILayout: there is no screen, so labels go nowhere.
namespace UnityEngine
{
    public static class GUI
    {
        private static Color tint = Color.white;

        public static Color color
        {
            get { return tint; }
            set { tint = value; }
        }
    }

    public static class GUILayout
    {
        public static void Label(string text)
        {
        }
    }
}
