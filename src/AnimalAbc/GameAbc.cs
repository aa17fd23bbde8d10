using System;
using AnimalAbc.AbcClasses;
using AnimalAbc.AbcClasses.AbcMainMenu;
using Controls.FenleRia.Snowfall;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace AnimalAbc
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameAbc : Microsoft.Xna.Framework.Game
    {
        readonly Rectangle bounds;
        AbcMainMenuFrameManager frameManager;
        readonly GraphicsDeviceManager graphics;
        readonly Rectangle screenBounds;
        readonly Matrix screenXform;
        SpriteBatch spriteBatch;
        Snowfall snowfall;
        Texture2D Background;
        int CountNext;
        Vector2 screenScale;


        public GameAbc()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.IsFullScreen = true;

            // Scale relative to a 1080-unit design height. A 1920x1080 buffer gives (1.78, 1);
            // 2560x1440 gives (2.37, 1.33).
            screenScale = new Vector2(graphics.PreferredBackBufferWidth / 1080.0f, graphics.PreferredBackBufferHeight / 1080.0f);
            screenXform = Matrix.CreateScale(screenScale.Y, screenScale.Y, 1);
            screenBounds = new Rectangle(0, 0,
                Java.Lang.Math.Round(graphics.PreferredBackBufferWidth / screenScale.X),
                Java.Lang.Math.Round(graphics.PreferredBackBufferHeight / screenScale.Y));

            // Full back buffer in pixels. This, not screenBounds, is what the managers and drawing
            // receive.
            bounds = new Rectangle(0, 0, graphics.PreferredBackBufferWidth,
                                                graphics.PreferredBackBufferHeight);

            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;

            Program.Game = this;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Keeps touch coordinates in the same pixel space as the button bounds.
            TouchPanel.DisplayWidth = bounds.Width;
            TouchPanel.DisplayHeight = bounds.Height;

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // The two asset names differ only in case; "Background" is the winter variant.
            var filename = Program.Winter ? "Background" : "background";
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Content.RootDirectory = "Content";
            frameManager = new AbcMainMenuFrameManager(
                Content, spriteBatch, bounds, screenScale);
            frameManager.StartMenu();

            snowfall = new Snowfall("snowflake", Content, bounds, screenScale);
            snowfall.Enabled = Program.Winter;


            Background = Content.Load<Texture2D>(Folders.ImageFolder + filename);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// game-specific content.
        /// </summary>
        protected override void UnloadContent()
        {
            Content.Unload();
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // On Android the Back key reports as GamePad Back. It closes the app from the menu and
            // returns to the menu from a lesson or quiz.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                if (frameManager.ActiveFrameManager is AbcMainMenuFrameManager)
                {
                    Program.CloseApp();
                }
                else
                {
                    frameManager.GoBack();
                }
            }

            frameManager.Update(gameTime);

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.White);

            // Everything shares one batch, and draw order sets stacking: background, then frames,
            // then snow.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, null);
            
            spriteBatch.Draw(Background, bounds, Background.Bounds, Color.White); 
            
            frameManager.Draw(gameTime, bounds);
            // Snow is drawn last so it falls over the buttons as well.
            snowfall.Draw(gameTime, spriteBatch);

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
