/*
 * Contract for a disposable frame driven by XNA's Update and Draw calls, with a settable
 * FrameManager reference and play and stop controls.
 */
using System;
using Controls.FenleRia.Controls.FrameManagers;
using Microsoft.Xna.Framework;

namespace Controls.FenleRia.Controls.Frames
{
    public interface IFrame: IDisposable
    {
        FrameManager FrameManager { get; set; }

        void Update(GameTime gameTime);
        /// <summary>
        /// The caller passes the target rectangle, so the frame draws into whatever area it is
        /// given.
        /// </summary>
        void Draw(GameTime gameTime,Rectangle rectangle);
        void PlayFrame();
        void StopFrame();
    }
}
