// Stand-in for Master Audio (DarkTonic.MasterAudio): only the MASound layers the game names; SoundManager maps them to its layers.
namespace DarkTonic.MasterAudio
{
    public enum MASound
    {
        Sfx = 3,
        Collision = 4
    }
}
