namespace Ixberex
{
    /// <summary>There is no audio device: the sounds are logged.</summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        public void PlaySound(string sound, bool loop)
        {
            Log.i("[Audio] " + sound);
        }
    }
}
