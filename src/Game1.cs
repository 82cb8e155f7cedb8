/*
 * Draws one of six wireframe shapes, picked at run time, from a fixed 10 by 10 grid of white
 * points spaced 50 pixels apart. Initialize sets up a pixel-space camera and builds the grid plus
 * one index array per shape. Update advances the shape choice once for each new press of the
 * gamepad A button or Space. Draw switches on that choice and renders the shared grid through the
 * matching index array. A shape is therefore just a list of grid positions, where index i lies at
 * x = (i / 10) * 50, y = (i % 10) * 50.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DrawGeometryPrimitives2D
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Matrix worldMatrix;
        Matrix viewMatrix;
        Matrix projectionMatrix;
        BasicEffect basicEffect;

        VertexDeclaration vertexDeclaration;
        VertexPositionColor[] pointList;
        VertexBuffer vertexBuffer;
        /// <summary>
        /// Used as the vertex count and as the length of lineStripIndices and hexagonIndices, while
        /// octagonIndices is six times this; the 10 by 10 loops in InitializePointList assume it is
        /// exactly 100.
        /// </summary>
        int points = 10 * 10;
        short[] lineStripIndices;
        short[] triangleIndices;
        short[] quadIndices;
        short[] pentagonIndices;
        short[] hexagonIndices;
        short[] octagonIndices;
        RasterizerState rasterizerState;
        // Used to determine what type of polygon should be drawn
        enum PrimType { Line, Triangle, Quad, Pentagon, Hexagon, Octagon };
        // This value will keep track of the current primitive type
        PrimType typeToDraw = PrimType.Line;

        /// <summary>
        /// Previous and current input states are kept so a press counts only on the frame a button
        /// or key goes down.
        /// </summary>
        GamePadState currentGamePadState;
        GamePadState lastGamePadState;
        KeyboardState currentKeyboardState;
        KeyboardState prevKeyboardState;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The camera sits one unit in front of z = 0 looking at the origin. The off-center
            // orthographic projection maps x from 0 to the viewport width and y from 0 at the top
            // to the height at the bottom, so vertex coordinates are pixels with y growing
            // downward.
            viewMatrix = Matrix.CreateLookAt(new Vector3(0, 0, 1),
            Vector3.Zero, Vector3.Up);
            projectionMatrix = Matrix.CreateOrthographicOffCenter(0,
            GraphicsDevice.Viewport.Width,GraphicsDevice.Viewport.Height,0, 1, 1000);
            basicEffect = new BasicEffect(GraphicsDevice);
            basicEffect.VertexColorEnabled = true;
            // Shifts the grid, which spans 0 to 450 on both axes, by half the viewport minus 250
            // horizontally and minus 225 vertically; on an 800 by 480 viewport it starts at (150,
            // 15).
            worldMatrix = Matrix.CreateTranslation(
                GraphicsDevice.Viewport.Width / 2f - 250,
                GraphicsDevice.Viewport.Height / 2f - 225, 0);
            basicEffect.World = worldMatrix;
            basicEffect.View = viewMatrix;
            basicEffect.Projection = projectionMatrix;
            // Built before InitializePointList because the VertexBuffer constructor there takes
            // it; the color element starts at byte 12, right after the three 4-byte floats of the
            // position.
            vertexDeclaration = new VertexDeclaration(
            new VertexElement(0, VertexElementFormat.Vector3,
            VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Color,
            VertexElementUsage.Color, 0)
            );
            InitializePointList();
            InitializeLineStrip();
            InitializeTriangle();
            InitializeQuad();
            InitializePentagon();
            InitializeHexagon();
            InitializeOctagon();
            // Wireframe fill shows each triangle as its edges, and turning culling off keeps every
            // triangle visible whatever its winding order.
            rasterizerState = new RasterizerState();
            rasterizerState.FillMode = FillMode.WireFrame;
            rasterizerState.CullMode = CullMode.None;

            base.Initialize();
        }

        private void InitializePointList()
        {
            // Index x * 10 + y holds column x, row y, so consecutive indices run down one column;
            // for example 36 is column 3, row 6, at (150, 300).
            pointList = new VertexPositionColor[points];
            for (int x = 0; x < 10; x++)
                for (int y = 0; y < 10; y++)
                {
                    pointList[x * 10 + y] = new VertexPositionColor(
                    new Vector3(x * 50, y * 50, 0),Color.White);
                }
            // The grid is also uploaded to a GPU vertex buffer described by vertexDeclaration.
            vertexBuffer = new VertexBuffer(graphics.GraphicsDevice,
            vertexDeclaration, points, BufferUsage.None);
            vertexBuffer.SetData(pointList);
        }

        private void InitializeLineStrip()
        {
            // Lists every vertex in order, so the strip runs down each column and then jumps
            // diagonally from its bottom (9 at (0, 450)) to the top of the next column (10 at (50,
            // 0)).
            lineStripIndices = new short[points];
            for (int x = 0; x < points; x++)
            {
                lineStripIndices[x] = (short)(x);
            }
        }
        private void InitializeTriangle()
        {
            // Indices 36, 52 and 76 are (150, 300), (250, 100) and (350, 300): two base corners
            // and an apex.
            triangleIndices = new short[3];
            triangleIndices[0] =  36;
            triangleIndices[1] =  52;
            triangleIndices[2] =  76;
        }

        private void InitializeQuad()
        {
            // Each pair is one edge, closing the square 32 (150, 100), 72 (350, 100), 76 (350,
            // 300), 36 (150, 300); each corner appears twice because a line list shares no
            // vertices between segments.
            quadIndices = new short[8];
            quadIndices[0] =  32;
            quadIndices[1] =  72;
            quadIndices[2] =  72;
            quadIndices[3] =  76;
            quadIndices[4] =  76;
            quadIndices[5] =  36;
            quadIndices[6] =  36;
            quadIndices[7] =  32;
        }

        private void InitializePentagon()
        {
            // Five edges visit 52 (250, 100), 74 (350, 200), 66 (300, 300), 46 (200, 300) and 34
            // (150, 200) and return to 52.
            pentagonIndices = new short[10];
            pentagonIndices[0] =  52;
            pentagonIndices[1] =  74;
            pentagonIndices[2] =  74;
            pentagonIndices[3] =  66;
            pentagonIndices[4] =  66;
            pentagonIndices[5] =  46;
            pentagonIndices[6] =  46;
            pentagonIndices[7] =  34;
            pentagonIndices[8] =  34;
            pentagonIndices[9] =  52;
        }

        private void InitializeHexagon()
        {
            // Only entries 0 to 23 are drawn (8 triangles), and the rest stay zero. Entries 12 to
            // 23 are the four side triangles reaching out to 14 (50, 200) and 74 (350, 200),
            // giving the outline 14, 32, 52, 74, 56, 36.
            hexagonIndices = new short[points];
            hexagonIndices[12] = 14; hexagonIndices[13] = 32;
            hexagonIndices[14] = 34; hexagonIndices[15] = 34;
            hexagonIndices[16] = 36; hexagonIndices[17] = 14;
            hexagonIndices[18] = 54; hexagonIndices[19] = 52;
            hexagonIndices[20] = 74; hexagonIndices[21] = 74;
            hexagonIndices[22] = 56; hexagonIndices[23] = 54;
            // The inner loop runs once, so the base offset is k * 6. With k = 1 the pattern moves
            // two rows down (+2 in index).
            for (int k = 0; k < 2; k++)
            {
                for (int j = 0; j < 1; j++)
                {
                    // With k = 0 this writes 34, 32, 52 and 52, 54, 34, two triangles covering the
                    // square from (150, 100) to (250, 200); k = 1 covers the square below it.
                    hexagonIndices[(k + j) * 6] =
                        (short)(k * 2 + 34);
                    hexagonIndices[(k + j) * 6 + 1] =
                        (short)(k * 2 + 32);
                    hexagonIndices[(k + j) * 6 + 2] =
                        (short)(k * 2 + 52);
                    hexagonIndices[(k + j) * 6 + 3] =
                        (short)(k * 2 + 52);
                    hexagonIndices[(k + j) * 6 + 4] =
                        (short)(k * 2 + 54);
                    hexagonIndices[(k + j) * 6 + 5] =
                        (short)(k * 2 + 34);
                }
            }

        }

        private void InitializeOctagon()
        {
            // 600 entries are allocated but only 0 to 47 are drawn (16 triangles), with the
            // outline 14, 32, 52, 74, 76, 58, 38, 16. Entries 36 to 47 are the four corner
            // triangles that form the slanted edges.
            octagonIndices = new short[points*6];
            octagonIndices[36] = 14; octagonIndices[37] = 32;
            octagonIndices[38] = 34; octagonIndices[39] = 52;
            octagonIndices[40] = 74; octagonIndices[41] = 54;
            octagonIndices[42] = 56; octagonIndices[43] = 76;
            octagonIndices[44] = 58; octagonIndices[45] = 16;
            octagonIndices[46] = 36; octagonIndices[47] = 38;
            // Each k writes two squares of two triangles each. The first six entries step by 20
            // (two columns, 100 pixels right) for a horizontal strip at y 200 to 300. The last six
            // step by 2 (100 pixels down) for a vertical strip at x 150 to 250. At k = 1 both
            // halves give the middle square 34, 36, 56, 54, where the strips cross.
            for (int k = 0; k < 3; k++)
            {
                for (int j = 0; j < 1; j++)
                {
                    octagonIndices[(k + j) * 12] =
                        (short)(k * 20 + 16);
                    octagonIndices[(k + j) * 12 + 1] =
                        (short)(k * 20 + 14);
                    octagonIndices[(k + j) * 12 + 2] =
                        (short)(k * 20 + 36);
                    octagonIndices[(k + j) * 12 + 3] =
                        (short)(k * 20 + 36);
                    octagonIndices[(k + j) * 12 + 4] =
                        (short)(k * 20 + 14);
                    octagonIndices[(k + j) * 12 + 5] =
                        (short)(k * 20 + 34);
                    octagonIndices[(k + j) * 12 + 6] =
                        (short)(k * 2 + 34);
                    octagonIndices[(k + j) * 12 + 7] =
                        (short)(k * 2 + 32);
                    octagonIndices[(k + j) * 12 + 8] =
                        (short)(k * 2 + 54);
                    octagonIndices[(k + j) * 12 + 9] =
                        (short)(k * 2 + 54);
                    octagonIndices[(k + j) * 12 + 10] =
                        (short)(k * 2 + 32);
                    octagonIndices[(k + j) * 12 + 11] =
                        (short)(k * 2 + 52);
                }
            }
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back ==
            ButtonState.Pressed)
                this.Exit();
            CheckGamePadInput();
            CheckKeyboardInput();
            base.Update(gameTime);
        }

        private void CheckGamePadInput()
        {
            // Shifting the state before reading gives the rising-edge test below, so holding A
            // advances only once.
            lastGamePadState = currentGamePadState;
            currentGamePadState = GamePad.GetState(PlayerIndex.One);

            // Check and see if A was first pressed
            if (currentGamePadState.Buttons.A == ButtonState.Pressed &&
            lastGamePadState.Buttons.A == ButtonState.Released)
            {
                // Enum arithmetic steps to the next shape, and passing Octagon wraps back to Line,
                // cycling through all six.
                typeToDraw++;
                if (typeToDraw > PrimType.Octagon)

                    typeToDraw = PrimType.Line;
            }
        }

        private void CheckKeyboardInput()
        {
            prevKeyboardState = currentKeyboardState;
            // Because of the else-if, Escape takes priority over Space in the same frame.
            currentKeyboardState = Keyboard.GetState(PlayerIndex.One);
            if (currentKeyboardState.IsKeyDown(Keys.Escape))
                this.Exit();
            else if (currentKeyboardState.IsKeyDown(Keys.Space) &&
                !prevKeyboardState.IsKeyDown(Keys.Space))
            {
                typeToDraw++;
                if (typeToDraw > PrimType.Octagon)
                    typeToDraw = PrimType.Line;
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            vertexDeclaration = new VertexDeclaration(VertexPositionColor.VertexDeclaration.GetVertexElements());
            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Set after Apply in every pass so the wireframe, no-cull state is in force for
                // the draw call.
                GraphicsDevice.RasterizerState = rasterizerState;
                switch (typeToDraw)
                {
                    case PrimType.Line:
                        DrawLineStrip();
                        break;
                    case PrimType.Triangle:
                        DrawTriangle();
                        break;
                    case PrimType.Quad:
                        DrawQuad();
                        break;
                    case PrimType.Pentagon:
                        DrawPentagon();
                        break;
                    case PrimType.Hexagon:
                        DrawHexagon();
                        break;
                    case PrimType.Octagon:
                        DrawOctagon();
                        break;
                }
            }

            base.Draw(gameTime);
        }
        private void DrawLineStrip()
        {
            // A line strip with 100 indices draws 99 connected segments, one fewer than the
            // vertices.
            GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>(
            PrimitiveType.LineStrip, pointList, 0, points, lineStripIndices, 0, points - 1);
        }
        private void DrawTriangle()

        {
            // One triangle consumes the three indices.
            GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, pointList, 0, points, triangleIndices, 0, 1);
        }

        private void DrawQuad()

        {
            // A line list uses two indices per segment, so 8 indices give 4.
            GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.LineList,pointList, 0, points, quadIndices, 0, 4);
        }

        private void DrawPentagon()

        {
            // The 10 indices give 5 segments.
            GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.LineList, pointList, 0, points, pentagonIndices, 0, 5);
        }

        private void DrawHexagon()

        {
            // 8 triangles read indices 0 to 23, exactly the range InitializeHexagon fills.
            GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, pointList, 0, points, hexagonIndices, 0, 8);
        }

        private void DrawOctagon()
        {
            // 16 triangles read indices 0 to 47, exactly the range InitializeOctagon fills.
            GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, pointList, 0, points, octagonIndices, 0, 16);

        }
    }
}
