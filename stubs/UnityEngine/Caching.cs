// Stand-in for Unity's UnityEngine.Caching (engine not available here): the cache of
// LoadFromCacheOrDownload bundles. Nothing is ever cached here (the game downloads with plain WWW),
// so it is always ready and cleaning it has nothing to remove.
namespace UnityEngine
{
    public sealed class Caching
    {
        public static bool ready { get { return true; } }

        public static bool CleanCache() { return true; }
    }
}
