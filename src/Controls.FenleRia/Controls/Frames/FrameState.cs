/*
 * Marks a frame as stopped or playing; Stop, as the first member, is the enum's default value.
 */
namespace Controls.FenleRia.Controls.Frames
{
    public enum FrameState
    {
        Stop,
        Play
    }
}
