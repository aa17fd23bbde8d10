// Stand-in for MonoGame's Android activity, which DesktopGL doesn't have: a plain Activity.
using Android.App;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Activity
    {
    }
}
