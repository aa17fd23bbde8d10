// Stand-in for Xamarin's Java.Lang (Mono.Android), which can't be had here.
using System;

namespace Java.Lang
{
    /// <summary>
    /// Releases nothing; Xamarin's Object frees its Java peer.
    /// </summary>
    public class Object : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }

    public static class Math
    {
        public static int Round(float value)
        {
            return (int)System.Math.Floor(value + 0.5f);
        }
    }
}
