/*
 * Plays a list of sound effects one after another. Play, Pause and Stop only set State; Update,
 * called every frame, makes the sound instances follow that state. It starts the next song when
 * the current one has finished, pauses or resumes the current one, and on Stop halts it and raises
 * OnStop once. The songs are loaded through a private ContentManager that Dispose unloads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Controls.FenleRia.MediaPlayer
{
    public class MediaPlayer : IDisposable
    {
        private readonly ContentManager contentManager;
        private int currentIndex;

        private SoundEffectInstance currentSong;

        private bool stopped;

        public MediaPlayer(ContentManager contentManager, string[] songNames)
        {
            this.contentManager = new ContentManager(contentManager.ServiceProvider, contentManager.RootDirectory);

            LoadSongs(songNames);

            State = MediaPlayerState.Stop;
            // Set to -1 so that the first Update in the Play state starts index 0.
            currentIndex = -1;
        }

        public float Volume { get; set; } = 1;

        public CallbackOnStop OnStop { get; set; }

        public MediaPlayerState State { get; set; }

        public bool Repeat { get; set; }

        private readonly List<SoundEffectInstance> songs = new List<SoundEffectInstance>();

        public void LoadSong(string songName)
        {
            songs.Add(contentManager.Load<SoundEffect>(songName).CreateInstance());
        }

        public void LoadSongs(string[] songNames)
        {
            foreach (var song in songNames)
            {
                LoadSong(song);
            }
        }

        public void Play()
        {
            State = MediaPlayerState.Play;
        }

        public void Pause()
        {
            State = MediaPlayerState.Pause;
        }

        private void PlaySong(int songIndex)
        {
            // Repeat wraps past the end back to the first song. Without it the player goes to
            // Stop, and Update then raises OnStop.
            if (Repeat && songIndex > songs.Count - 1)
            {
                currentIndex = 0;
                songIndex = 0;
            }

            if (songIndex < 0 || songIndex > songs.Count - 1)
            {
                State = MediaPlayerState.Stop;

                return;
            }

            // Stop(true) halts the previous instance immediately before another one starts.
            currentSong?.Stop(true);

            State = MediaPlayerState.Play;

            currentIndex = songIndex;

            currentSong = songs[songIndex];

            stopped = false;

            // Volume is applied only when a song starts, so a change takes effect with the next
            // song.
            currentSong.Volume = Volume;

            currentSong.Play();
        }

        public void Update(GameTime gameTime)
        {
            if (State == MediaPlayerState.Play)
            {
                // A song that finished and one halted by Stop both report Stopped, so in either
                // case the next index is played here.
                if (currentSong == null || currentSong.State == SoundState.Stopped)
                {
                    PlaySong(currentIndex + 1);
                }
            }

            if (State == MediaPlayerState.Pause)
            {
                if (currentSong != null && currentSong.State != SoundState.Paused)
                {
                    currentSong.Pause();
                }
            }

            if (State == MediaPlayerState.Play && currentSong != null && currentSong.State == SoundState.Paused)
            {
                currentSong.Resume();
            }

            if (State == MediaPlayerState.Stop)
            {
                // The stopped flag limits OnStop to one call per stop, until PlaySong starts a
                // song again.
                if (currentSong != null && stopped == false)
                {
                    currentSong.Stop(true);

                    OnStop?.Invoke();

                    stopped = true;
                }
            }
        }

        public void Stop()
        {
            State = MediaPlayerState.Stop;

            currentSong?.Stop(true);
        }

        public void Dispose()
        {
            Stop();

            contentManager.Unload();
            contentManager.Dispose();
        }

        public delegate void CallbackOnStop();
    }
}
