/*
 * Lists play, stop and pause states for a media player; Play, listed first, is the enum's default
 * value.
 */
namespace Controls.FenleRia.MediaPlayer
{
    public enum MediaPlayerState
    {
        Play,
        Stop,
        Pause
    }
}
