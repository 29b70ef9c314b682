// Stand-in for the MasterAudio add-on (DarkTonic.MasterAudio): no sound is played; each sound
// the game asks for is written to standard output as "sound: NAME", unless muted.
using System;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        internal static bool muted;

        public static void PlaySound(string name)
        {
            if (!muted) Console.WriteLine("sound: " + name);
        }

        public static void MuteEverything() => muted = true;
        public static void UnmuteEverything() => muted = false;
    }
}
