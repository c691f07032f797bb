/*
 * Forwards a message string to Unity's console, either as a normal log entry or as an error entry.
 */
namespace Boomlagoon.JSON
{
    static class JSONLogger
    {
        #region Debug API
        public static void Log(string str)
        {
            UnityEngine.Debug.Log(str);
        }

        public static void Error(string str)
        {
            UnityEngine.Debug.LogError(str);
        }
        #endregion
    }
}
