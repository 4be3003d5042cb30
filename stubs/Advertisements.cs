// Stand-in for Unity Ads (UnityEngine.Advertisements), written from this project's calls; it is not Unity
// Ads. Every placement is ready and every ad finishes, unless a test sets ready or result.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => ready;

        /// <summary>
        /// Prints the placement it shows, then answers through resultCallback.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            System.Console.WriteLine("Ad shown: " + placementId);
            options.resultCallback(result);
        }
    }
}
