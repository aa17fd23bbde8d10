// Stand-in for Xamarin's Android.App (Mono.Android), which can't be had here. Launcher plays Android's part:
// it starts the activity marked [Activity(MainLauncher = true)], and its TouchScreen plays the device's touch
// screen, passing the mouse's left button to TouchPanel as one finger.
using System;
using System.Linq;
using System.Reflection;
using Android.OS;
using Android.Views;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal void Create(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The view argument is ignored, unlike Android, which shows it as the activity's content;
        /// instead this adds a TouchScreen to the game and calls Launcher's callback.
        /// </summary>
        public void SetContentView(View view)
        {
            var game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            game.Components.Add(new TouchScreen(game));
            Launcher.OnRun?.Invoke(this);
        }

        /// <summary>
        /// Runs the action at once on the calling thread, unlike Android, which queues it when
        /// called off the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            action();
        }
    }

    public static class Launcher
    {
        internal static Action<Activity> OnRun { get; private set; }

        public static void Main()
        {
            Start(typeof(Launcher).Assembly);
        }

        public static Activity Start(Assembly app, Action<Activity> onRun = null)
        {
            var type = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(type);
            OnRun = onRun;
            activity.Create(null);
            return activity;
        }
    }

    public class TouchScreen : GameComponent
    {
        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });
        private bool pressed;

        public TouchScreen(Game game) : base(game)
        {
        }

        public static void Touch(TouchLocationState state, Vector2 position)
        {
            addEvent.Invoke(null, new object[] { 1, state, position });
        }

        public override void Update(GameTime gameTime)
        {
            var mouse = Mouse.GetState();
            var down = mouse.LeftButton == ButtonState.Pressed;
            if (down || pressed)
            {
                Touch(!down ? TouchLocationState.Released : pressed ? TouchLocationState.Moved : TouchLocationState.Pressed, mouse.Position.ToVector2());
            }
            pressed = down;
        }
    }
}
