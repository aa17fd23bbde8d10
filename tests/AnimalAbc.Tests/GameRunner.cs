/*
 * Runs test code inside one shared game's update loop. The first read of Activity starts the game
 * on a background thread and adds a Runner component. Run queues a sequence of wait conditions and
 * blocks the test thread until the Runner has worked through them on the game thread and completed
 * or failed the job's task. The remaining helpers read private fields and detect frame switches so
 * that steps can wait for screens.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using AnimalAbc.AbcClasses.AbcMainMenu;
using Controls.FenleRia.Controls.FrameManagers;
using Controls.FenleRia.Controls.Frames;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AnimalAbc.Tests
{
    // The game is started once, as the host starts it, and the tests take turns in its loop: Mesa crashes a second game.
    internal static class GameRunner
    {
        /// <summary>
        /// Test threads enqueue and the game thread dequeues, so the queue must be thread-safe.
        /// </summary>
        private static readonly ConcurrentQueue<(IEnumerator<Func<bool>> Steps, TaskCompletionSource Done)> jobs =
            new ConcurrentQueue<(IEnumerator<Func<bool>>, TaskCompletionSource)>();
        private static readonly Lazy<ActivityAbc> activity = new Lazy<ActivityAbc>(Start);

        public static ActivityAbc Activity => activity.Value;

        private static ActivityAbc Start()
        {
            var started = new TaskCompletionSource<ActivityAbc>();
            Program.Winter = true;
            new Thread(() => Launcher.Start(typeof(ActivityAbc).Assembly, app =>
            {
                // The Runner is registered before the result is set, so any queued job will be
                // picked up.
                Program.Game.Components.Add(new Runner(Program.Game));
                started.SetResult((ActivityAbc)app);
            })) { IsBackground = true }.Start();
            // If the launch callback never fires, this throws TimeoutException, and Lazy caches
            // that exception for every later Activity read.
            return started.Task.WaitAsync(TimeSpan.FromMinutes(1)).GetAwaiter().GetResult();
        }

        public static void Run(Func<GameAbc, IEnumerable<Func<bool>>> steps)
        {
            // Forces the game to start before Program.Game is read below.
            _ = Activity;
            var done = new TaskCompletionSource();
            // For an iterator, only the enumerator is built here; its body runs during MoveNext on
            // the game thread.
            jobs.Enqueue((steps(Program.Game).GetEnumerator(), done));
            done.Task.WaitAsync(TimeSpan.FromMinutes(2)).GetAwaiter().GetResult();
        }

        public static void Run(Action<GameAbc> step)
        {
            // A condition that returns true at once means the job finishes on the next update.
            Run(game => new Func<bool>[] { () => { step(game); return true; } });
        }

        public static AbcMainMenuFrameManager Menu(this GameAbc game)
        {
            return game.Private<AbcMainMenuFrameManager>("frameManager");
        }

        public static Func<bool> NewFrame(FrameManager frameManager, IControlFrame old)
        {
            // True once the current frame has changed and is attached to a manager.
            return () => frameManager.CurrentFrame != old && frameManager.CurrentFrame?.FrameManager != null;
        }

        public static T Private<T>(this object obj, string name)
        {
            var type = obj.GetType();
            // Private fields of base classes are not returned for a derived type, so the loop
            // walks up. If no type declares the field, type becomes null and the call throws.
            while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        private class Runner : GameComponent
        {
            private (IEnumerator<Func<bool>> Steps, TaskCompletionSource Done) job;
            private Func<bool> wait;
            private int updates;

            public Runner(Game game) : base(game)
            {
            }

            public override void Update(GameTime gameTime)
            {
                // A new job is taken only when no job is in progress.
                if (job.Steps == null && !jobs.TryDequeue(out job))
                {
                    return;
                }
                try
                {
                    if (++updates > 3000)
                    {
                        throw new TimeoutException($"The test waited too long at {wait?.Method.Name}");
                    }
                    // The condition from the previous step is polled once per update until it
                    // holds.
                    if (wait != null && !wait())
                    {
                        return;
                    }
                    // With steps yielding A then B: A is stored, then B once A holds, and Done is
                    // set once B holds and the iterator ends.
                    if (job.Steps.MoveNext())
                    {
                        wait = job.Steps.Current;
                        return;
                    }
                    job.Done.SetResult();
                }
                catch (Exception e)
                {
                    job.Done.SetException(e);
                }
                // Resets after success or failure so the next update can dequeue.
                job = default;
                wait = null;
                updates = 0;
            }
        }
    }
}
