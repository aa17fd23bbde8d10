using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using AnimalAbc.AbcClasses.AbcMainMenu;
using Controls.FenleRia.Controls.FrameManagers;
using Controls.FenleRia.Controls.Frames;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AnimalAbc.Tests
{
    internal static class GameRunner
    {
        private static readonly FieldInfo mainThreadId = typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading")
            .GetField("_mainThreadId", BindingFlags.NonPublic | BindingFlags.Static);

        // MonoGame keeps the first thread that touched it as its game thread: each run here makes its own thread that one.
        // A game is not disposed, as SDL's quit makes Mesa crash the next one.
        private static void OnThisThread()
        {
            mainThreadId.SetValue(null, Environment.CurrentManagedThreadId);
        }

        public static ActivityAbc Start(Func<GameAbc, IEnumerable<Func<bool>>> steps, bool winter = false)
        {
            OnThisThread();
            Program.Winter = winter;
            return (ActivityAbc)Launcher.Start(typeof(ActivityAbc).Assembly,
                game => game.Components.Add(new Steps(game, steps((GameAbc)game))));
        }

        public static void Run(Func<Game, IEnumerable<Func<bool>>> steps)
        {
            OnThisThread();
            var game = new Game();
            new GraphicsDeviceManager(game);
            game.Content.RootDirectory = "Content";
            game.Components.Add(new Steps(game, steps(game)));
            game.Run();
        }

        public static AbcMainMenuFrameManager Menu(this GameAbc game)
        {
            return game.Private<AbcMainMenuFrameManager>("frameManager");
        }

        public static Func<bool> NewFrame(FrameManager frameManager, IControlFrame old)
        {
            return () => frameManager.CurrentFrame != old && frameManager.CurrentFrame?.FrameManager != null;
        }

        public static T Private<T>(this object obj, string name)
        {
            var type = obj.GetType();
            while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        private class Steps : GameComponent
        {
            private readonly IEnumerator<Func<bool>> steps;
            private Func<bool> wait;
            private int updates;

            public Steps(Game game, IEnumerable<Func<bool>> steps) : base(game)
            {
                this.steps = steps.GetEnumerator();
            }

            public override void Update(GameTime gameTime)
            {
                if (++updates > 3000)
                {
                    throw new TimeoutException($"Step {wait?.Method.Name} waited too long");
                }
                if (wait != null && !wait())
                {
                    return;
                }
                if (steps.MoveNext())
                {
                    wait = steps.Current;
                }
                else
                {
                    Game.Exit();
                }
            }
        }
    }
}
