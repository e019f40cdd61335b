// Replacement for the third-party WanzyeeStudio JsonNetUtility (no registry serves it): only the
// settings the game reads.
using Newtonsoft.Json;

namespace WanzyeeStudio
{
    public static class JsonNetUtility
    {
        public static JsonSerializerSettings defaultSettings = new JsonSerializerSettings();
    }
}
