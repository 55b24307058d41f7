/*
 * Extension that turns a sound name into its Resources path under Sound/.
 */
namespace PathExtension
{
    public static class PathE
    {
        public static string toSoundPath(this string name)
        {
            return "Sound/" + name;
        }
    }
}
