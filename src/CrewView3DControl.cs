/*
 * Draws a fixed office interior whose occupants depend on four crew levels. The room geometry is
 * generated once, on the first DrawScene, into a single mesh authored in metres and drawn scaled
 * by K. Props and people are then placed every frame at positions converted by P into the same
 * scaled space. SetData only stores the levels, and DrawScene reads them each frame to decide how
 * many figures to draw. Interaction, atmosphere, the large ground and the fullscreen button are
 * turned off, leaving a static camera view.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    /// <summary>
    /// Buero-Ansicht der Crew: fester Raum mit Tischen, Technik und Pinnwand;
    /// Agenten, Technik, PR und Freiwillige erscheinen je nach Stufe.
    /// </summary>
    public class CrewView3DControl : MonoGameViewportControl
    {
        /// <summary>
        /// Read every frame; only the first three agents, tech and PR figures are drawn, and zero
        /// or negative values draw none.
        /// </summary>
        public int AgentLevel;
        public int TechLevel;
        public int PRLevel;
        /// <summary>
        /// At most ten volunteers are drawn, in two rows of five.
        /// </summary>
        public int Volunteers;

        private GpuMesh _room;
        /// <summary>
        /// Set only after _room is created, so an exception during Build leaves it false and the
        /// build is attempted again on the next frame.
        /// </summary>
        private bool _built;
        /// <summary>
        /// Room coordinates are authored in metres, and K scales them into the world; it is the
        /// pack scale CityPack.MetreScale.
        /// </summary>
        private const float K = CityPack.MetreScale;

        public CrewView3DControl()
        {
            CameraPosition = new Vector3(0f, 2.6f, 3.5f);
            CameraTarget = new Vector3(0f, 0.35f, -0.35f);
            FieldOfViewDegrees = 42f;
        }

        protected override bool UseAtmosphere { get { return false; } }
        protected override bool AllowInteraction { get { return false; } }
        protected override bool ShowFullscreenButton { get { return false; } }
        protected override bool UseBigGround { get { return false; } }
        protected override bool AutoSweep { get { return true; } }
        protected override Color SceneClearColor { get { return new Color(24, 20, 18); } }

        /// <summary>
        /// Warm ambient and key light with two weak fill lights, matching the dark warm clear
        /// colour.
        /// </summary>
        protected override void ConfigureLighting(BasicEffect effect)
        {
            effect.AmbientLightColor = new Vector3(0.52f, 0.46f, 0.4f);
            effect.DirectionalLight0.DiffuseColor = new Vector3(0.8f, 0.68f, 0.52f);
            effect.DirectionalLight1.DiffuseColor = new Vector3(0.14f, 0.12f, 0.1f);
            effect.DirectionalLight2.DiffuseColor = new Vector3(0.1f, 0.09f, 0.09f);
        }

        /// <summary>
        /// Values are stored unclamped; limiting happens in DrawScene.
        /// </summary>
        public void SetData(int agent, int tech, int pr, int volunteers)
        {
            AgentLevel = agent;
            TechLevel = tech;
            PRLevel = pr;
            Volunteers = volunteers;
        }

        /// <summary>
        /// The Material and TileScale assignments come before the AddBox and AddLimb calls they
        /// precede, so moving a call across an assignment changes how that part is shaded.
        /// </summary>
        private void Build(GraphicsDevice device)
        {
            if (_built) return;
            var mb = new MeshBuilder();

            // Boden und Waende
            mb.Material = Mat.Wood;
            mb.TileScale = 1.4f;
            mb.AddBox(new Vector3(0f, -0.05f, 0f), new Vector3(14f, 0.1f, 9.5f), new Color(128, 96, 68));
            mb.Material = Mat.Plaster;
            mb.TileScale = 1f;
            mb.AddBox(new Vector3(0f, 1.6f, -4.7f), new Vector3(14f, 3.2f, 0.2f), new Color(206, 196, 176));
            mb.AddBox(new Vector3(-7.1f, 1.6f, 0f), new Vector3(0.2f, 3.2f, 9.5f), new Color(196, 186, 166));
            mb.AddBox(new Vector3(7.1f, 1.6f, 0f), new Vector3(0.2f, 3.2f, 9.5f), new Color(196, 186, 166));

            // Deckenbalken
            mb.Material = Mat.Wood;
            // Five beams at x = -6, -3, 0, 3 and 6.
            for (int i = 0; i < 5; i++)
                mb.AddBox(new Vector3(-6f + i * 3f, 3.15f, -2f), new Vector3(0.25f, 0.25f, 5f), new Color(84, 60, 42));

            var wood = new Color(120, 84, 56);
            var darkWood = new Color(80, 56, 40);

            // Agenten-Tisch
            mb.AddBox(new Vector3(-4.6f, 0.75f, -3f), new Vector3(2f, 0.07f, 0.95f), wood);
            // Four legs at the corner combinations of the two x and two z values; the PR and
            // volunteer desks use the same pattern.
            foreach (float x in new[] { -5.5f, -3.7f })
                foreach (float z in new[] { -3.35f, -2.65f })
                    mb.AddBox(new Vector3(x, 0.36f, z), new Vector3(0.08f, 0.72f, 0.08f), darkWood);
            mb.Material = Mat.Iron;
            mb.AddBox(new Vector3(-4.9f, 0.84f, -3.05f), new Vector3(0.5f, 0.02f, 0.34f), new Color(60, 62, 70));
            mb.AddBox(new Vector3(-4.9f, 1f, -3.22f), new Vector3(0.5f, 0.3f, 0.02f), new Color(40, 44, 54));
            mb.AddBox(new Vector3(-4.1f, 0.82f, -2.9f), new Vector3(0.22f, 0.07f, 0.16f), new Color(20, 20, 24));
            mb.Material = 0;
            for (int i = 0; i < 4; i++)
                mb.AddBox(new Vector3(-4.35f + i * 0.04f, 0.8f + i * 0.02f, -3.12f), new Vector3(0.3f, 0.02f, 0.4f), new Color(236, 230, 214));

            // Regal
            mb.Material = Mat.Wood;
            mb.AddBox(new Vector3(-6.5f, 1.2f, -4.4f), new Vector3(1f, 2.4f, 0.4f), darkWood);
            for (int i = 0; i < 4; i++)
                mb.AddBox(new Vector3(-6.5f, 0.35f + i * 0.55f, -4.18f), new Vector3(0.9f, 0.04f, 0.05f), wood);

            // Technik-Pult mit Reglern und Boxen
            mb.Material = Mat.Iron;
            mb.AddBox(new Vector3(-1.5f, 0.78f, -3f), new Vector3(2f, 0.12f, 0.9f), new Color(34, 36, 42));
            // Sixteen knobs spaced 0.11 apart, from x -2.35 to -0.7; the next loop places a
            // matching row of faders.
            for (int i = 0; i < 16; i++)
                mb.AddBox(new Vector3(-2.35f + i * 0.11f, 0.86f, -3.1f), new Vector3(0.04f, 0.05f, 0.04f), new Color(210, 210, 214));
            for (int i = 0; i < 16; i++)
                mb.AddBox(new Vector3(-2.35f + i * 0.11f, 0.85f, -2.88f), new Vector3(0.05f, 0.03f, 0.2f), new Color(80, 82, 90));
            mb.AddBox(new Vector3(-1.5f, 0.38f, -3f), new Vector3(1.9f, 0.76f, 0.8f), new Color(30, 30, 34));
            mb.AddBox(new Vector3(-2.9f, 0.5f, -4f), new Vector3(0.9f, 1f, 0.6f), new Color(26, 26, 30));
            mb.AddBox(new Vector3(-0.1f, 0.5f, -4f), new Vector3(0.9f, 1f, 0.6f), new Color(26, 26, 30));
            mb.AddBox(new Vector3(-0.1f, 1.45f, -4f), new Vector3(0.8f, 0.9f, 0.5f), new Color(34, 34, 38));
            mb.AddLimb(new Vector3(-0.1f, 1.45f, -3.74f), new Vector3(-0.1f, 1.45f, -3.7f), 0.28f, 0.28f, 12, new Color(18, 18, 20), true);

            // Pinnwand mit Plakaten
            mb.Material = 2;
            mb.AddBox(new Vector3(1.9f, 1.6f, -4.55f), new Vector3(2.8f, 1.7f, 0.08f), new Color(184, 140, 92));
            mb.Material = 0;
            var posters = new[]
            {
                new Color(214, 70, 60), new Color(240, 226, 196), new Color(70, 110, 170),
                new Color(236, 196, 70), new Color(240, 226, 196), new Color(90, 150, 100)
            };
            // Two rows of three: i % 3 picks the column and i / 3 the row, with the lower row
            // shifted right by 0.1. Example: i = 4 gives x 1.9 and y 1.15, and odd i are 0.1
            // taller.
            for (int i = 0; i < 6; i++)
                mb.AddBox(new Vector3(0.85f + i % 3 * 0.95f + i / 3 * 0.1f, 1.95f - i / 3 * 0.8f, -4.48f),
                    new Vector3(0.7f, 0.55f + i % 2 * 0.1f, 0.03f), posters[i]);

            // PR-Tisch mit Megafon
            mb.Material = Mat.Wood;
            mb.AddBox(new Vector3(1.9f, 0.75f, -3f), new Vector3(1.8f, 0.07f, 0.9f), wood);
            foreach (float x in new[] { 1.1f, 2.7f })
                foreach (float z in new[] { -3.35f, -2.65f })
                    mb.AddBox(new Vector3(x, 0.36f, z), new Vector3(0.08f, 0.72f, 0.08f), darkWood);
            mb.Material = 13;
            mb.AddLimb(new Vector3(2.2f, 0.82f, -2.9f), new Vector3(2.55f, 0.95f, -2.9f), 0.04f, 0.14f, 10, new Color(220, 60, 50), true);

            // Tisch und Kisten der Freiwilligen
            mb.Material = Mat.Wood;
            mb.AddBox(new Vector3(5.2f, 0.75f, -3.2f), new Vector3(2f, 0.07f, 0.9f), wood);
            foreach (float x in new[] { 4.3f, 6.1f })
                foreach (float z in new[] { -3.55f, -2.85f })
                    mb.AddBox(new Vector3(x, 0.36f, z), new Vector3(0.08f, 0.72f, 0.08f), darkWood);
            // Crates stack in two layers of three: x 6.2, 5.58 and 4.96, at heights 0.25 and 0.75.
            for (int i = 0; i < 6; i++)
                mb.AddBox(new Vector3(6.2f - i % 3 * 0.62f, 0.25f + i / 3 * 0.5f, -4.1f), new Vector3(0.6f, 0.5f, 0.6f), new Color(150, 110, 70));

            // Built once from the device passed on the first call.
            _room = new GpuMesh(device, mb.Build()).Caster();
            _built = true;
        }

        /// <summary>
        /// Maps room metres on the floor to world space. Example: P(-4.6, -2.2) gives (-1.035, 0,
        /// -0.495).
        /// </summary>
        private static Vector3 P(float x, float z)
        {
            return new Vector3(x * K, 0f, z * K);
        }

        protected override void DrawScene(GraphicsDevice device, BasicEffect effect, float totalSeconds, float deltaSeconds)
        {
            Build(device);
            float t = totalSeconds;
            // Scaling the whole room by K keeps it aligned with props and people placed through P.
            _room.Draw(effect, Matrix.CreateScale(K));

            DrawCity(City("stool"), P(-4.6f, -2.2f), 3.14f, 1.3f);
            DrawCity(City("stool"), P(-1.5f, -2.2f), 3.14f, 1.3f);
            DrawCity(City("stool"), P(1.9f, -2.2f), 3.14f, 1.3f);
            DrawCity(City("crate"), P(3.2f, -3.9f), 0.2f, 1f);
            DrawCity(City("barrel"), P(3.8f, -3.7f), 0f, 1f);
            DrawCity(City("trashcan"), P(-6.2f, -1.2f), 0f, 1f);
            DrawCity(City("flowerpot"), P(6.4f, -0.8f), 0f, 1f);
            DrawCity(City("bag"), P(-3.2f, -2.4f), 0.5f, 1f);

            // Agents sit at x -5.5, -4.55 and -3.6. The middle one is moved 0.2 further back, and
            // the angles add -0.15, 0 and +0.15.
            for (int i = 0; i < Math.Min(3, AgentLevel); i++)
                DrawTintedPerson(70 + i, P(-5.5f + i * 0.95f, -2.25f - (i == 1 ? 0.2f : 0f)), 3.14f + (i - 1) * 0.15f, t, 2,
                    new Vector3(0.85f, 0.9f, 1.05f), 1f);
            for (int i = 0; i < Math.Min(3, TechLevel); i++)
                DrawTintedPerson(74 + i, P(-2.4f + i * 0.9f, -2.2f), 3.14f, t, i == 1 ? 1 : 2,
                    new Vector3(0.7f, 0.7f, 0.78f), 1f);
            for (int i = 0; i < Math.Min(3, PRLevel); i++)
                DrawTintedPerson(78 + i, P(0.9f + i * 1f, -2.25f), 3.14f + (i == 2 ? 0.4f : 0f), t, i == 0 ? 2 : 1,
                    new Vector3(1f, 0.88f, 0.9f), 1f);

            int count = Math.Min(10, Volunteers);
            // Example: i = 7 gives column 2 and row 1, so x = 5.1 and z = -0.2. The heading varies
            // by (Hash(i * 3.1) - 0.5) * 1.2 around 3.14, and the first argument runs 90 to 99.
            for (int i = 0; i < count; i++)
            {
                float x = 3.2f + i % 5 * 0.95f;
                float z = -1.2f + i / 5 * 1f;
                DrawTintedPerson(90 + i, P(x, z), 3.14f + (MonoGameViewportControl.Hash(i * 3.1f) - 0.5f) * 1.2f, t, i % 3 == 0 ? 2 : 1,
                    new Vector3(1f, 0.92f, 0.35f), 1f);
            }

            // The vertical offset is added after P, so it is in world units and not scaled by K;
            // the three glows sit over the agent, tech and PR desks.
            AddGlow(P(-4.6f, -2.8f) + new Vector3(0f, 0.4f, 0f), 1.2f, new Color(255, 200, 120, 60));
            AddGlow(P(-1.5f, -3f) + new Vector3(0f, 0.35f, 0f), 1.2f, new Color(120, 180, 255, 60));
            AddGlow(P(1.9f, -3f) + new Vector3(0f, 0.45f, 0f), 1.2f, new Color(255, 190, 120, 60));
        }
    }
}
