/*
 * A Button that plays a sound effect on each accepted click, loading the sound through the same
 * ContentManager as its textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Controls.FenleRia.Controls.Buttons
{
    public class MediaButton : Button
    {
        private readonly ContentManager content;
        private SoundEffectInstance player;
        private string sound;

        public MediaButton(ButtonResource buttonTexture, Rectangle rectangle, ContentManager content, SpriteBatch spriteBatch) : base(buttonTexture, rectangle, content, spriteBatch)
        {
            this.content = content;
        }

        public string Sound
        {
            get => sound;
            set
            {
                // The previous instance is stopped and disposed before a new one replaces it, so
                // setting Sound again does not leave an old sound playing.
                player?.Stop();
                player?.Dispose();

                player = content.Load<SoundEffect>(value).CreateInstance();
                player.Volume = 0.3f;

                sound = value;
            }
        }

        public override void Click(GameTime gameTime)
        {
            // Repeats the base check so that a hidden or disabled button stays silent.
            if (Visible == false || Disable)
            {
                return;
            }

            // Calling Stop before Play restarts the sound from the beginning on rapid repeated
            // clicks.
            player?.Stop();
            player?.Play();

            base.Click(gameTime);
        }
    }
}
