// Stand-in for Xamarin's Android.Views (Mono.Android), which can't be had here. A layout keeps its child views.
using System;
using System.Collections.Generic;
using Android.App;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Left = 0x03,
        Right = 0x05,
        Top = 0x30,
        Bottom = 0x50
    }

    public class View : Java.Lang.Object
    {
        public View(Activity context)
        {
        }

        public ViewGroup Parent { get; internal set; }
    }

    public class ViewGroup : View
    {
        private readonly List<View> views = new List<View>();

        public ViewGroup(Activity context) : base(context)
        {
        }

        /// <summary>
        /// A null or already-parented view is accepted here, unlike Android, which throws for
        /// either.
        /// </summary>
        public void AddView(View view)
        {
            views.Add(view);
            if (view != null)
            {
                view.Parent = this;
            }
        }

        public void RemoveView(View view)
        {
            if (views.Remove(view) && view != null)
            {
                view.Parent = null;
            }
        }
    }
}
