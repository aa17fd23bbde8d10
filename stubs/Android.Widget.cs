// Stand-in for Xamarin's Android.Widget (Mono.Android), which can't be had here. A layout keeps its gravity.
using Android.App;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal,
        Vertical
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Activity context) : base(context)
        {
        }
    }

    /// <summary>
    /// Stores gravity; lays out nothing, unlike Android.
    /// </summary>
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Activity context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }
    }
}
