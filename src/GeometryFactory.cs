/*
 * Builds procedural low-poly meshes for an outdoor event scene: stage rigs, stalls, tents,
 * buildings, vehicles, trees, ground patches, crowds and single characters. Each method makes a
 * fresh MeshBuilder, sets its Material, TileScale and VerticalGrain state, adds boxes, cylinders,
 * cones, ellipsoids, limbs, tapers, quads and triangles in local coordinates with y up and the
 * ground mostly at y = 0, and returns Build(). A few methods build helper meshes and merge them
 * with AppendMesh under a scale-then-translate matrix. BuildStrawBale instead rewrites the built
 * vertices. Randomised layouts use seeded System.Random instances, so the same arguments give the
 * same mesh.
 */
using System;
using Microsoft.Xna.Framework;

namespace ZalveTix;

/// <summary>
/// Each public method creates its own MeshBuilder, so calls share no builder state and can run in
/// any order. The only shared values are the six read-only colors below, which only the two
/// campfire methods use.
/// </summary>
public static class GeometryFactory
{
    /// <summary>
    /// Read-only palette for the campfire. The three flame tones go from deep orange to pale core,
    /// and BuildCampfireFlame stacks them from the lowest cone to the highest.
    /// </summary>
    private static readonly Color LogBrown = new Color(90, 56, 30);
    private static readonly Color LogBrownDark = new Color(60, 36, 18);
    private static readonly Color AshGray = new Color(70, 65, 60);
    private static readonly Color FlameOrange = new Color(255, 130, 30);
    private static readonly Color FlameYellow = new Color(255, 210, 90);
    private static readonly Color FlameCore = new Color(255, 235, 160);

    /// <summary>
    /// Builds the unlit part of a campfire: an ash disc, a teepee of five logs and a ring of nine
    /// stones. BuildCampfireFlame builds the flame as a separate mesh.
    /// </summary>
    public static MeshData BuildCampfireLogs()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 2;
        // Flat ash disc: 0.04 tall with a 0.55 radius, wide enough to reach under the stone ring
        // at radius 0.64 minus the stones' half-size.
        builder.AddCylinder(Vector3.Zero, 0.04f, 0.55f, 16, AshGray, AshGray, true);

        builder.Material = 12;
        const int logCount = 5;
        for (int log = 0; log < logCount; log++)
        {
            // Spreads the logs evenly around the circle: 2π·log/5 gives 0°, 72°, 144°, 216° and
            // 288°, and each foot sits 0.42 from the center.
            float angle = MathHelper.TwoPi * log / logCount;
            Vector3 foot = new Vector3((float)Math.Cos(angle), 0f, (float)Math.Sin(angle)) * 0.42f;
            // Every log ends at the same tip, 0.38 above the center, so the five beams lean
            // together into a cone.
            Vector3 tip = new Vector3(0f, 0.38f, 0f);
            // Even-numbered logs get the lighter brown and odd ones the darker. With five logs,
            // logs 0 and 4 sit next to each other and share the lighter color.
            builder.AddBeamBetween(foot, tip, 0.07f, log % 2 == 0 ? LogBrown : LogBrownDark);
        }

        builder.Material = 9;
        for (int stone = 0; stone < 9; stone++)
        {
            // The extra 0.2 rad turns the whole stone ring so its stones fall between the log feet
            // instead of lining up with them.
            float angle = MathHelper.TwoPi * stone / 9f + 0.2f;
            Vector3 position = new Vector3((float)Math.Cos(angle) * 0.64f, 0.05f, (float)Math.Sin(angle) * 0.64f);
            // Operator precedence makes stone % 3 * 0.12f equal (stone % 3) · 0.12, so the shade
            // factors cycle 0.8, 0.92, 1.04 around the ring.
            builder.AddEllipsoid(position, new Vector3(0.11f, 0.075f, 0.09f), 3, 6,
                MeshBuilder.Shade(new Color(128, 124, 118), 0.8f + stone % 3 * 0.12f));
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds the flame as three nested cones with the same alpha. It is a separate mesh from the
    /// logs, so the flame can be placed or animated on its own.
    /// </summary>
    public static MeshData BuildCampfireFlame()
    {
        MeshBuilder builder = new MeshBuilder { Material = 0 };
        // Every cone uses alpha 210 through the Color(Color, int) constructor, which keeps each
        // flame tone's RGB and replaces only the alpha.
        int alpha = 210;
        // The cones get narrower and shorter as they rise: radius 0.3 at y 0.08, 0.2 at y 0.22,
        // and 0.1 at y 0.4. The lower cones stay visible around the higher ones.
        builder.AddCone(new Vector3(0f, 0.08f, 0f), 0.55f, 0.3f, 10, new Color(FlameOrange, alpha), new Color(FlameOrange, alpha), false);
        builder.AddCone(new Vector3(0f, 0.22f, 0f), 0.42f, 0.2f, 10, new Color(FlameYellow, alpha), new Color(FlameYellow, alpha), false);
        builder.AddCone(new Vector3(0f, 0.4f, 0f), 0.28f, 0.1f, 8, new Color(FlameCore, alpha), new Color(FlameCore, alpha), false);
        return builder.Build();
    }

    /// <summary>
    /// Builds a ridge tent on a ground sheet. widthScale stretches only the X size, while depth and
    /// ridge height stay fixed. The roof has alternating color stripes and is followed by gables, a
    /// door shadow, a ridge pole, guy ropes and pegs.
    /// </summary>
    public static MeshData BuildTent(Color roofColor, Color roofStripeColor, Color baseColor, float widthScale)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 7;
        builder.TileScale = 0.5f;
        // Tent width is 1·widthScale, so a scale of 1.4 gives a 1.4-wide tent whose eaves sit at x
        // = ±0.7.
        float width = 1f * widthScale;
        float depth = 0.95f;
        float ridgeHeight = 0.62f;
        Color rope = new Color(214, 200, 164);
        Color doorShadow = new Color(34, 28, 26);
        Color pole = new Color(84, 62, 44);

        // Ground sheet 0.016 thick, centered at half that height so it rests on y = 0. It reaches
        // 0.17 past the tent on every side. The roof corners below start at y 0.016, right on top
        // of it.
        builder.AddBox(new Vector3(0f, 0.008f, 0f), new Vector3(width + 0.34f, 0.016f, depth + 0.34f), MeshBuilder.Shade(baseColor, 0.9f));

        // Eave corners at the sheet's top and the two ridge ends. All of the roof and gable
        // geometry is built from these six points.
        Vector3 leftBack = new Vector3(-width / 2f, 0.016f, -depth / 2f);
        Vector3 leftFront = new Vector3(-width / 2f, 0.016f, depth / 2f);
        Vector3 rightBack = new Vector3(width / 2f, 0.016f, -depth / 2f);
        Vector3 rightFront = new Vector3(width / 2f, 0.016f, depth / 2f);
        Vector3 ridgeBack = new Vector3(0f, ridgeHeight, -depth / 2f);
        Vector3 ridgeFront = new Vector3(0f, ridgeHeight, depth / 2f);

        const int stripes = 3;
        for (int stripe = 0; stripe < stripes; stripe++)
        {
            // Splits the roof length into three equal bands: t runs 0–⅓, ⅓–⅔ and ⅔–1 from the back
            // to the front. Stripes 0 and 2 use roofColor and stripe 1 uses roofStripeColor.
            float t0 = (float)stripe / (float)stripes;
            float t1 = (float)(stripe + 1) / (float)stripes;
            Color color = stripe % 2 == 0 ? roofColor : roofStripeColor;
            // Left slope quad, eave to ridge. The next line is the right slope quad, ridge to
            // eave. Both use the same t range, so their stripes meet along the ridge.
            builder.AddQuad(Vector3.Lerp(leftBack, leftFront, t0), Vector3.Lerp(ridgeBack, ridgeFront, t0), Vector3.Lerp(ridgeBack, ridgeFront, t1), Vector3.Lerp(leftBack, leftFront, t1), color);
            builder.AddQuad(Vector3.Lerp(ridgeBack, ridgeFront, t0), Vector3.Lerp(rightBack, rightFront, t0), Vector3.Lerp(rightBack, rightFront, t1), Vector3.Lerp(ridgeBack, ridgeFront, t1), color);
        }

        Color gable = MeshBuilder.Shade(roofColor, 0.8f);
        // The back and front gable triangles list their corners in mirrored order, so they wind in
        // opposite directions, one for each end. Both use the roof color darkened to 80%.
        builder.AddTriangle(rightBack, ridgeBack, leftBack, gable);
        builder.AddTriangle(leftFront, ridgeFront, rightFront, gable);

        builder.Material = Mat.Wood;
        builder.TileScale = 1f;
        // Door shadow on the back gable, reaching 74% of the ridge height and ±20% of the width.
        // It is pushed 0.006 outward so it does not lie in the same plane as the gable.
        builder.AddTriangle(
            new Vector3(width * 0.2f, 0.02f, -depth / 2f - 0.006f),
            new Vector3(0f, ridgeHeight * 0.74f, -depth / 2f - 0.006f),
            new Vector3(-width * 0.2f, 0.02f, -depth / 2f - 0.006f),
            doorShadow);
        // Ridge pole 0.16 longer than the tent, so it sticks out 0.08 at each end. The end spheres
        // sit at exactly ±(depth/2 + 0.08).
        builder.AddBox(new Vector3(0f, ridgeHeight + 0.005f, 0f), new Vector3(0.025f, 0.025f, depth + 0.16f), pole);
        builder.AddSphere(new Vector3(0f, ridgeHeight + 0.005f, -depth / 2f - 0.08f), 0.028f, 3, 6, pole);
        builder.AddSphere(new Vector3(0f, ridgeHeight + 0.005f, depth / 2f + 0.08f), 0.028f, 3, 6, pole);
        // Guy ropes run from each ridge end down to a peg 0.5 beyond the tent end. The peg boxes
        // two lines below sit at the same points.
        builder.AddBeamBetween(new Vector3(0f, ridgeHeight, -depth / 2f - 0.08f), new Vector3(0f, 0.03f, -depth / 2f - 0.5f), 0.012f, rope);
        builder.AddBeamBetween(new Vector3(0f, ridgeHeight, depth / 2f + 0.08f), new Vector3(0f, 0.03f, depth / 2f + 0.5f), 0.012f, rope);
        builder.AddBox(new Vector3(0f, 0.03f, -depth / 2f - 0.5f), new Vector3(0.03f, 0.06f, 0.03f), pole);
        builder.AddBox(new Vector3(0f, 0.03f, depth / 2f + 0.5f), new Vector3(0.03f, 0.06f, 0.03f), pole);

        foreach (float sideX in new float[] { -1f, 1f })
        {
            foreach (float sideZ in new float[] { -1f, 1f })
            {
                // Four side ropes start on the roof slope, at x = ±width/4 and half the ridge
                // height. Halfway from ridge to eave the slope is about 0.318 high, so this is
                // close to 0.31. Each rope runs out to a peg 0.38 past the eave.
                builder.AddBeamBetween(
                    new Vector3(sideX * width * 0.25f, ridgeHeight * 0.5f, sideZ * depth * 0.3f),
                    new Vector3(sideX * (width / 2f + 0.38f), 0.03f, sideZ * depth * 0.3f),
                    0.012f, rope);
                builder.AddBox(new Vector3(sideX * (width / 2f + 0.38f), 0.03f, sideZ * depth * 0.3f), new Vector3(0.03f, 0.06f, 0.03f), pole);
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a market stall: a base platform, a back wall, four posts, a striped awning sloping up
    /// to the back, and a counter. isGastro switches the props (jars, a pot and a barrel, or
    /// colored goods and a crate) and also changes the hanging items, the sign insert color and
    /// which side the sacks are on.
    /// </summary>
    public static MeshData BuildMarketStall(Color roofColor, Color stripeColor, Color baseColor, float widthScale, bool isGastro)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Wood;
        // Stall width is 1.15·widthScale. The awning stripe count, bunting count and most prop x
        // positions scale with it, while depth and heights stay fixed.
        float width = 1.15f * widthScale;
        float depth = 0.9f;
        float postHeight = 0.62f;
        float roofRise = 0.34f;
        Color counterWood = new Color(112, 78, 48);
        Color postWood = new Color(84, 58, 38);
        Color lampGlow = new Color(255, 224, 140);

        // Platform 0.05 thick, centered at y 0.025, so its top is at 0.05. The posts and back wall
        // are centered at postHeight/2 + 0.05 so they start on that top.
        builder.AddBox(new Vector3(0f, 0.025f, 0f), new Vector3(width + 0.1f, 0.05f, depth + 0.1f), new Color(120, 104, 84));
        builder.Material = Mat.Plaster;
        // Back wall 0.03 thick, moved in by half its thickness so its outer face lies on the back
        // post line at z = -depth/2.
        builder.AddBox(new Vector3(0f, postHeight * 0.5f + 0.05f, -depth / 2f + 0.015f), new Vector3(width, postHeight, 0.03f), baseColor);
        builder.Material = Mat.Wood;
        foreach (float sideX in new float[] { -1f, 1f })
        {
            foreach (float sideZ in new float[] { -1f, 1f })
            {
                // One post at each corner (±width/2, ±depth/2), each postHeight tall, from 0.05 up
                // to 0.67.
                builder.AddBox(new Vector3(sideX * width / 2f, postHeight * 0.5f + 0.05f, sideZ * depth / 2f), new Vector3(0.05f, postHeight, 0.05f), postWood);
            }
        }

        builder.Material = 7;
        builder.TileScale = 0.5f;
        // Stripe count is about one per 0.16 of width, with at least 4. For width 1.15, 1.15/0.16
        // = 7.19 rounds to 7. Math.Round rounds halves to even by default, so 6.5 would give 6.
        int awningStripes = Math.Max(4, (int)Math.Round(width / 0.16f));
        float awningFrontZ = depth / 2f + 0.12f;
        float awningBackZ = -depth / 2f;
        float awningLow = postHeight + 0.05f;
        float awningHigh = postHeight + 0.05f + roofRise;
        for (int stripe = 0; stripe < awningStripes; stripe++)
        {
            // The stripes cover width + 0.08, starting 0.04 past the left post. Multiplying before
            // dividing by awningStripes keeps neighboring stripes sharing exact edges.
            float x0 = -width / 2f - 0.04f + (width + 0.08f) * stripe / awningStripes;
            float x1 = -width / 2f - 0.04f + (width + 0.08f) * (stripe + 1) / awningStripes;
            Color color = stripe % 2 == 0 ? roofColor : stripeColor;
            // Each stripe is a quad from the low front edge (y 0.67, z = depth/2 + 0.12) up to the
            // high back edge (y 1.01, z = -depth/2). That gives the awning a rise of 0.34 over
            // about 1.02 of depth.
            builder.AddQuad(new Vector3(x0, awningLow, awningFrontZ), new Vector3(x0, awningHigh, awningBackZ), new Vector3(x1, awningHigh, awningBackZ), new Vector3(x1, awningLow, awningFrontZ), color);
            // A flap hangs under each stripe's front edge. At 98% of the stripe width, neighboring
            // flaps show a thin gap between them.
            builder.AddBox(new Vector3((x0 + x1) * 0.5f, awningLow - 0.035f, awningFrontZ), new Vector3((x1 - x0) * 0.98f, 0.07f, 0.02f), color);
        }

        builder.Material = Mat.Wood;
        builder.TileScale = 1f;
        // Counter body 0.42 tall, centered at 0.26, so its top is at 0.47. The 0.03 top slab on
        // the next line is centered at 0.485 and covers it, with a small overhang.
        builder.AddBox(new Vector3(0f, 0.26f, depth / 2f - 0.14f), new Vector3(width * 0.96f, 0.42f, 0.24f), counterWood);
        builder.AddBox(new Vector3(0f, 0.485f, depth / 2f - 0.14f), new Vector3(width * 1f, 0.03f, 0.28f), stripeColor);

        // The gastro branch places three jars, a lidded pot and a banded barrel behind the
        // counter. The else branch places four goods boxes and a crate instead. The code after the
        // branch runs in both cases.
        if (isGastro)
        {
            for (int jar = 0; jar < 3; jar++)
            {
                builder.AddBox(new Vector3(-width * 0.3f + jar * 0.1f, 0.56f, depth / 2f - 0.14f), new Vector3(0.065f, 0.11f, 0.065f), new Color(238, 206, 118));
            }

            builder.AddBox(new Vector3(width * 0.12f, 0.57f, depth / 2f - 0.14f), new Vector3(0.17f, 0.13f, 0.17f), new Color(52, 50, 56));
            builder.AddBox(new Vector3(width * 0.12f, 0.645f, depth / 2f - 0.14f), new Vector3(0.19f, 0.03f, 0.19f), new Color(150, 150, 156));
            builder.AddBox(new Vector3(-width * 0.28f, 0.2f, -depth * 0.25f), new Vector3(0.2f, 0.3f, 0.2f), new Color(138, 92, 52));
            builder.AddBox(new Vector3(-width * 0.28f, 0.2f, -depth * 0.25f), new Vector3(0.215f, 0.04f, 0.215f), new Color(60, 44, 32));
        }
        else
        {
            // Four goods boxes spaced 0.22·width apart, from -0.34·width to +0.32·width. Odd items
            // are 0.06 taller and 0.03 higher (0.545 + 0.03), so their bottoms stay at 0.505, on
            // the counter top.
            Color[] goodsColors = new Color[] { new Color(196, 52, 60), new Color(60, 98, 190), new Color(70, 160, 90), new Color(232, 188, 60) };
            for (int item = 0; item < 4; item++)
            {
                builder.AddBox(
                    new Vector3(-width * 0.34f + item * (width * 0.22f), 0.545f + item % 2 * 0.03f, depth / 2f - 0.14f),
                    new Vector3(0.12f, 0.08f + item % 2 * 0.06f, 0.12f),
                    goodsColors[item]);
            }

            builder.AddBox(new Vector3(width * 0.3f, 0.2f, -depth * 0.25f), new Vector3(0.24f, 0.32f, 0.2f), postWood);
            builder.AddBox(new Vector3(width * 0.3f, 0.38f, -depth * 0.25f), new Vector3(0.26f, 0.04f, 0.22f), counterWood);
        }

        // Two glowing lamp boxes, one at each front post, 0.1 below the post tops.
        builder.AddBox(new Vector3(width / 2f - 0.02f, postHeight - 0.1f, depth / 2f + 0.03f), new Vector3(0.07f, 0.1f, 0.07f), lampGlow);
        builder.AddBox(new Vector3(-width / 2f + 0.02f, postHeight - 0.1f, depth / 2f + 0.03f), new Vector3(0.07f, 0.1f, 0.07f), lampGlow);
        // Sign board above the awning's high back edge. The inset on the next line is 0.02 further
        // forward and colored by isGastro.
        builder.AddBox(new Vector3(0f, awningHigh + 0.1f, awningBackZ + 0.05f), new Vector3(0.5f, 0.16f, 0.03f), counterWood);
        builder.AddBox(new Vector3(0f, awningHigh + 0.1f, awningBackZ + 0.07f), new Vector3(0.36f, 0.09f, 0.02f), isGastro ? new Color(232, 188, 60) : new Color(196, 52, 60));

        builder.Material = 7;
        builder.TileScale = 0.5f;
        Color[] buntingColors = new Color[] { new Color(200, 48, 52), new Color(236, 196, 70), new Color(60, 110, 200), new Color(80, 170, 96) };
        // Bunting flags are about one per 0.17 of width, with at least 5. For width 1.15 the count
        // is round(6.76) = 7.
        int flagCount = Math.Max(5, (int)Math.Round(width / 0.17f));
        float buntingY = awningLow - 0.07f;
        for (int flag = 0; flag < flagCount; flag++)
        {
            float t0 = (float)flag / (float)flagCount;
            float t1 = (float)(flag + 1) / (float)flagCount;
            // Each flag takes its share of the width, inset 0.012 on both sides so neighboring
            // flags do not touch.
            float left = -width / 2f + width * t0 + 0.012f;
            float right = -width / 2f + width * t1 - 0.012f;
            Vector3 topLeft = new Vector3(left, buntingY, awningFrontZ + 0.02f);
            Vector3 topRight = new Vector3(right, buntingY, awningFrontZ + 0.02f);
            Vector3 tip = new Vector3((left + right) * 0.5f, buntingY - 0.075f, awningFrontZ + 0.02f);
            Color color = buntingColors[flag % buntingColors.Length];
            // Each flag is drawn twice with opposite winding. The second copy, the back face, is
            // darkened to 85%.
            builder.AddTriangle(topLeft, topRight, tip, color);
            builder.AddTriangle(topRight, topLeft, tip, MeshBuilder.Shade(color, 0.85f));
        }

        builder.Material = 0;
        builder.TileScale = 1f;
        for (int hook = 0; hook < 5; hook++)
        {
            // Five hooks spaced 0.16·width apart, from -0.32·width to +0.32·width, placed 0.34
            // behind the front post line under the awning.
            float x = -width * 0.32f + hook * (width * 0.16f);
            builder.AddBeamBetween(new Vector3(x, awningLow - 0.02f, depth / 2f - 0.34f), new Vector3(x, awningLow - 0.12f, depth / 2f - 0.34f), 0.008f, new Color(60, 44, 32));
            if (isGastro)
            {
                // Gastro stalls hang tall narrow shapes from the hooks. Other stalls hang rounder
                // ones that alternate between two colors by hook index.
                builder.AddEllipsoid(new Vector3(x, awningLow - 0.17f, depth / 2f - 0.34f), new Vector3(0.028f, 0.06f, 0.028f), 3, 6, new Color(150, 70, 52));
            }
            else
            {
                builder.AddEllipsoid(new Vector3(x, awningLow - 0.16f, depth / 2f - 0.34f), new Vector3(0.045f, 0.05f, 0.045f), 3, 7,
                    hook % 2 == 0 ? new Color(176, 104, 62) : new Color(120, 120, 130));
            }
        }

        builder.Material = Mat.Wood;
        // Dark board leaning at the front right, 0.07 in front of the front edge. The three pale
        // lines drawn on it get 0.03 shorter each time they step 0.07 lower.
        builder.AddBox(new Vector3(width * 0.28f, 0.2f, depth / 2f + 0.07f), new Vector3(0.26f, 0.3f, 0.025f), new Color(40, 46, 44));
        for (int line = 0; line < 3; line++)
        {
            builder.AddBox(new Vector3(width * 0.28f, 0.28f - line * 0.07f, depth / 2f + 0.088f), new Vector3(0.18f - line * 0.03f, 0.014f, 0.006f), new Color(236, 230, 214));
        }

        builder.Material = 7;
        // Sacks sit at the back on the side away from the barrel or crate: right for gastro, left
        // otherwise. The second sack is moved 0.13 toward the center in both cases.
        float sackX = isGastro ? width * 0.36f : -width * 0.34f;
        builder.AddEllipsoid(new Vector3(sackX, 0.11f, -depth * 0.12f), new Vector3(0.11f, 0.13f, 0.1f), 4, 8, new Color(176, 150, 104));
        builder.AddEllipsoid(new Vector3(sackX + (isGastro ? -0.13f : 0.13f), 0.09f, -depth * 0.2f), new Vector3(0.09f, 0.11f, 0.08f), 4, 8, new Color(160, 134, 92));
        return builder.Build();
    }

    /// <summary>
    /// Darker fir tree: a short trunk under four stacked cones. The trunk uses VerticalGrain, which
    /// is switched off again before the cones.
    /// </summary>
    public static MeshData BuildDarkFirTree()
    {
        MeshBuilder builder = new MeshBuilder { Material = 12, VerticalGrain = true };
        Color trunk = new Color(40, 30, 26);
        Color lowNeedles = new Color(14, 44, 34);
        Color midNeedles = new Color(18, 54, 40);
        Color topNeedles = new Color(24, 64, 46);
        builder.AddCylinder(Vector3.Zero, 0.3f, 0.06f, 8, trunk, trunk, true);
        builder.Material = 11;
        builder.VerticalGrain = false;
        builder.AddCone(new Vector3(0f, 0.2f, 0f), 0.55f, 0.4f, 10, lowNeedles, lowNeedles, false);
        builder.AddCone(new Vector3(0f, 0.46f, 0f), 0.5f, 0.32f, 10, midNeedles, midNeedles, false);
        builder.AddCone(new Vector3(0f, 0.7f, 0f), 0.44f, 0.24f, 10, midNeedles, midNeedles, false);
        builder.AddCone(new Vector3(0f, 0.92f, 0f), 0.38f, 0.15f, 8, topNeedles, topNeedles, false);
        return builder.Build();
    }

    /// <summary>
    /// Builds a straight fence centered on the origin along X, with posts, pointed caps, diagonal
    /// braces in a zigzag, and two full-length rails.
    /// </summary>
    public static MeshData BuildFence(float length, Color wood)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Wood;
        Color brace = MeshBuilder.Shade(wood, 0.8f);
        // About one post per 0.7 of length, plus one, and never fewer than 2. Length 2 gives
        // (int)2.857 + 1 = 3 posts. Length 0 still gives 2 posts, so the division below never
        // divides by zero.
        int postCount = Math.Max(2, (int)(length / 0.7f) + 1);
        float previousX = 0f;
        for (int post = 0; post < postCount; post++)
        {
            // Spreads the posts evenly from -length/2 to +length/2. With 3 posts and length 2 they
            // sit at -1, 0 and 1.
            float x = -length / 2f + length * post / (postCount - 1);
            builder.AddBox(new Vector3(x, 0.24f, 0f), new Vector3(0.06f, 0.48f, 0.06f), wood);
            builder.AddCone(new Vector3(x, 0.48f, 0f), 0.07f, 0.045f, 4, wood, wood, false);
            if (post > 0)
            {
                // The brace slope alternates with the post parity: even posts rise from low to
                // high, odd posts fall from high to low, so neighboring bays form a zigzag.
                // previousX holds the last post's x for this purpose.
                if (post % 2 == 0)
                {
                    builder.AddBeamBetween(new Vector3(previousX, 0.12f, 0.025f), new Vector3(x, 0.36f, 0.025f), 0.025f, brace);
                }
                else
                {
                    builder.AddBeamBetween(new Vector3(previousX, 0.36f, 0.025f), new Vector3(x, 0.12f, 0.025f), 0.025f, brace);
                }
            }

            previousX = x;
        }

        // Two rails, at 0.38 and 0.22, each exactly length long, joining the outermost posts at
        // their centers.
        builder.AddBox(new Vector3(0f, 0.38f, 0f), new Vector3(length, 0.05f, 0.04f), wood);
        builder.AddBox(new Vector3(0f, 0.22f, 0f), new Vector3(length, 0.05f, 0.04f), wood);
        return builder.Build();
    }

    /// <summary>
    /// Builds a stage: a backdrop, an optional truss frame, a roof, a light bar, optional speaker
    /// stacks, an optional drum kit, amps, mics, monitors, a keyboard, a front barrier and a star
    /// field with a moon box. Every optional flag defaults to false, so all parts are included.
    /// Everything except the backdrop, truss, roof, lights, speaker x and barrier uses fixed
    /// coordinates that do not scale with width.
    /// </summary>
    public static MeshData BuildStageSet(float width, float depth, bool noFrame = false, bool noKit = false, bool noPa = false)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 13;
        Color truss = new Color(70, 70, 78);
        Color roofDark = new Color(38, 38, 44);
        float halfWidth = width / 2f;
        float halfDepth = depth / 2f;

        // The backdrop has four layers, each a little further forward (+0.05, +0.12, +0.15 from
        // the back edge) and smaller, so the layers in front do not share a plane with the ones
        // behind.
        builder.AddBox(new Vector3(0f, 1.75f, -halfDepth + 0.05f), new Vector3(width - 0.3f, 2.9f, 0.1f), new Color(22, 18, 34));
        builder.AddBox(new Vector3(0f, 1.8f, -halfDepth + 0.12f), new Vector3(width - 0.7f, 2.4f, 0.03f), new Color(70, 32, 104));
        builder.AddBox(new Vector3(0f, 1.95f, -halfDepth + 0.15f), new Vector3(2.8f, 0.55f, 0.03f), new Color(160, 22, 28));
        builder.AddBox(new Vector3(0f, 1.3f, -halfDepth + 0.15f), new Vector3(1.6f, 0.12f, 0.03f), new Color(230, 190, 90));

        // Four corner uprights and two top beams. Skipping them leaves the roof, light bar and
        // lights without supports but does not move them.
        if (!noFrame)
        {
            foreach (float sideX in new float[] { -1f, 1f })
            {
                foreach (float sideZ in new float[] { -1f, 1f })
                {
                    builder.AddBox(new Vector3(sideX * (halfWidth - 0.06f), 1.9f, sideZ * (halfDepth - 0.08f)), new Vector3(0.11f, 3.2f, 0.11f), truss);
                }
            }

            builder.AddBox(new Vector3(0f, 3.45f, halfDepth - 0.08f), new Vector3(width, 0.14f, 0.14f), truss);
            builder.AddBox(new Vector3(0f, 3.45f, -halfDepth + 0.08f), new Vector3(width, 0.14f, 0.14f), truss);
        }

        // Roof plate 0.15 past the stage on every side, at 3.56. That is just above the truss
        // beams at 3.45, which have a half-height of 0.07.
        builder.AddBox(new Vector3(0f, 3.56f, 0f), new Vector3(width + 0.3f, 0.07f, depth + 0.3f), roofDark);
        builder.AddBox(new Vector3(0f, 3.15f, halfDepth - 0.2f), new Vector3(width - 0.2f, 0.08f, 0.08f), truss);

        Color[] lightColors = new Color[] { new Color(255, 70, 70), new Color(255, 190, 70), new Color(90, 160, 255), new Color(190, 90, 255) };
        for (int light = 0; light < 8; light++)
        {
            // Eight lights spread evenly from -halfWidth + 0.55 to halfWidth - 0.55. Width 7 gives
            // a step of 5.9/7 ≈ 0.843. The colors repeat every four lights.
            float x = -halfWidth + 0.55f + light * (width - 1.1f) / 7f;
            builder.AddBox(new Vector3(x, 3.02f, halfDepth - 0.2f), new Vector3(0.2f, 0.2f, 0.24f), lightColors[light % lightColors.Length]);
        }

        Color black = new Color(24, 24, 28);
        Color darkGray = new Color(40, 40, 46);
        Color coneGray = new Color(70, 70, 76);
        Color capGray = new Color(120, 120, 128);
        Color chrome = new Color(190, 192, 198);
        Color drumRed = new Color(150, 22, 28);
        Color drumHead = new Color(232, 228, 220);
        Color cymbal = new Color(226, 188, 92);

        if (!noPa)
        {
            foreach (float side in new float[] { -1f, 1f })
            {
                // Speaker stacks sit 0.55 outside each stage edge. There are three cabinets per
                // side, stepped 0.62 apart in y starting at y = 0. Each cabinet has a grille, a
                // large cone, a center cap and a small upper cap on its front face.
                float x = side * (halfWidth + 0.55f);
                for (int box = 0; box < 3; box++)
                {
                    float y = box * 0.62f;
                    builder.AddBox(new Vector3(x, y, 0.2f), new Vector3(0.85f, 0.6f, 0.75f), black);
                    builder.AddBox(new Vector3(x, y, 0.578f), new Vector3(0.8f, 0.55f, 0.012f), darkGray);
                    builder.AddLimb(new Vector3(x, y - 0.04f, 0.585f), new Vector3(x, y - 0.04f, 0.6f), 0.21f, 0.2f, 14, coneGray, true);
                    builder.AddLimb(new Vector3(x, y - 0.04f, 0.6f), new Vector3(x, y - 0.04f, 0.61f), 0.07f, 0.05f, 10, capGray, true);
                    builder.AddLimb(new Vector3(x, y + 0.2f, 0.585f), new Vector3(x, y + 0.2f, 0.595f), 0.06f, 0.05f, 10, capGray, true);
                }
            }
        }

        if (!noKit)
        {
            // The drum kit is built in its own builder with a local origin. It is then merged so
            // the whole kit can be scaled and moved in one step.
            MeshBuilder kit = new MeshBuilder();
            kit.Material = 13;
            kit.AddLimb(new Vector3(0f, 0.28f, 0.55f), new Vector3(0f, 0.28f, 1f), 0.27f, 0.27f, 16, drumRed, false);
            kit.AddLimb(new Vector3(0f, 0.28f, 1f), new Vector3(0f, 0.28f, 1.012f), 0.265f, 0.265f, 16, drumHead, true);
            kit.AddLimb(new Vector3(0f, 0.28f, 1.012f), new Vector3(0f, 0.28f, 1.02f), 0.05f, 0.05f, 8, black, true);
            kit.AddCylinder(new Vector3(-0.2f, 0.68f, 0.8f), 0.2f, 0.15f, 12, drumRed, drumHead, true);
            kit.AddCylinder(new Vector3(0.2f, 0.68f, 0.8f), 0.2f, 0.15f, 12, drumRed, drumHead, true);
            kit.AddCylinder(new Vector3(-0.65f, 0.2f, 0.55f), 0.4f, 0.2f, 12, drumRed, drumHead, true);
            kit.AddCylinder(new Vector3(0f, 0.57f, 0.55f), 0.12f, 0.17f, 12, chrome, drumHead, true);
            kit.AddLimb(new Vector3(0f, 0f, 0.55f), new Vector3(0f, 0.57f, 0.55f), 0.014f, 0.014f, 5, chrome, false);
            kit.AddLimb(new Vector3(0.6f, 0f, 0.45f), new Vector3(0.6f, 0.92f, 0.45f), 0.014f, 0.014f, 5, chrome, false);
            kit.AddCylinder(new Vector3(0.6f, 0.92f, 0.45f), 0.02f, 0.15f, 12, cymbal, cymbal, true);
            kit.AddLimb(new Vector3(-0.5f, 0f, 0.85f), new Vector3(-0.5f, 1.12f, 0.85f), 0.014f, 0.014f, 5, chrome, false);
            kit.AddCylinder(new Vector3(-0.5f, 1.12f, 0.85f), 0.015f, 0.22f, 14, cymbal, cymbal, true);
            kit.AddLimb(new Vector3(0.58f, 0f, 0.82f), new Vector3(0.58f, 1.04f, 0.82f), 0.014f, 0.014f, 5, chrome, false);
            kit.AddCylinder(new Vector3(0.58f, 1.04f, 0.82f), 0.015f, 0.24f, 14, cymbal, cymbal, true);
            kit.AddLimb(new Vector3(0f, 0f, 0f), new Vector3(0f, 0.45f, 0f), 0.02f, 0.02f, 6, chrome, false);
            kit.AddCylinder(new Vector3(0f, 0.45f, 0f), 0.07f, 0.17f, 12, darkGray, darkGray, true);
            // XNA matrices act on row vectors, so Scale·Translation scales first and then moves. A
            // kit point at (0, 0.28, 1) ends up at (0.05, 0.179, -0.16).
            builder.AppendMesh(kit.Build(), Matrix.CreateScale(0.64f) * Matrix.CreateTranslation(0.05f, 0f, -0.8f));
        }

        foreach (float side in new float[] { -1f, 1f })
        {
            // Two amp stacks at x = ±2: a speaker box with a 2×2 grid of cones, and a head box
            // above it with a panel and knobs.
            float x = side * 2f;
            builder.AddBox(new Vector3(x, 0.65f, -0.95f), new Vector3(0.7f, 0.7f, 0.34f), black);
            for (int column = 0; column < 2; column++)
            {
                for (int row = 0; row < 2; row++)
                {
                    // (column - 0.5) and (row - 0.5) are ±0.5, so the four cones sit ±0.15 from
                    // the box center in x and in y.
                    float offsetX = (column - 0.5f) * 0.3f;
                    float y = 0.65f + (row - 0.5f) * 0.3f;
                    builder.AddLimb(new Vector3(x + offsetX, y, -0.775f), new Vector3(x + offsetX, y, -0.762f), 0.12f, 0.115f, 12, coneGray, true);
                }
            }

            builder.AddBox(new Vector3(x, 1.2f, -0.95f), new Vector3(0.7f, 0.35f, 0.34f), black);
            builder.AddBox(new Vector3(x, 1.2f, -0.775f), new Vector3(0.6f, 0.08f, 0.012f), capGray);
            for (int knob = 0; knob < 5; knob++)
            {
                // Five knobs, 0.125 apart, from x - 0.25 to x + 0.25 across the head panel.
                builder.AddCylinder(new Vector3(x - 0.25f + knob * 0.125f, 1.2f, -0.76f), 0.02f, 0.025f, 6, chrome, chrome, true);
            }
        }

        foreach (float micX in new float[] { -1.6f, 1.6f })
        {
            // Mic stands are also built locally and scaled by 0.64, so the 1.5 tall stand ends
            // about 0.96 high at x = ±1.6.
            MeshBuilder mic = new MeshBuilder();
            mic.Material = 13;
            mic.AddCylinder(new Vector3(0f, 0f, 0f), 0.02f, 0.17f, 10, black, black, true);
            mic.AddLimb(new Vector3(0f, 0.02f, 0f), new Vector3(0f, 1.5f, 0f), 0.014f, 0.011f, 6, darkGray, false);
            mic.AddLimb(new Vector3(0f, 1.5f, 0f), new Vector3(0f, 1.45f, 0.2f), 0.011f, 0.011f, 6, darkGray, false);
            mic.AddSphere(new Vector3(0f, 1.44f, 0.22f), 0.045f, 6, 8, chrome);
            builder.AppendMesh(mic.Build(), Matrix.CreateScale(0.64f) * Matrix.CreateTranslation(micX, 0f, 0.7f));
        }

        // Four floor monitors across the front at fixed x positions: a box, a sloped face and a
        // small cone.
        foreach (float wedgeX in new float[] { -2.3f, -0.8f, 0.8f, 2.3f })
        {
            builder.AddBox(new Vector3(wedgeX, 0.1f, 1f), new Vector3(0.62f, 0.3f, 0.3f), black);
            builder.AddBox(new Vector3(wedgeX, 0.2f, 0.9f), new Vector3(0.58f, 0.02f, 0.18f), darkGray);
            builder.AddLimb(new Vector3(wedgeX, 0.13f, 0.86f), new Vector3(wedgeX, 0.14f, 0.865f), 0.07f, 0.065f, 8, coneGray, true);
        }

        MeshBuilder keyboard = new MeshBuilder();
        keyboard.Material = 13;
        keyboard.AddBox(new Vector3(0f, 0.88f, 0.46f), new Vector3(1.3f, 0.07f, 0.36f), new Color(22, 22, 26));
        keyboard.AddBox(new Vector3(0f, 0.925f, 0.54f), new Vector3(1.22f, 0.02f, 0.2f), new Color(236, 232, 224));
        // Seventeen keys 0.0725 apart, from -0.58 to +0.58, so the first and last keys line up
        // with the edges of the 1.22-wide key bed.
        for (int key = 0; key < 17; key++)
        {
            keyboard.AddBox(new Vector3(-0.58f + key * 0.0725f, 0.94f, 0.58f), new Vector3(0.04f, 0.02f, 0.11f), new Color(18, 18, 20));
        }

        // Two limbs cross from opposite floor corners to opposite top corners and form an X stand.
        // The whole keyboard is then scaled by 0.64 and placed at stage right.
        keyboard.AddLimb(new Vector3(-0.55f, 0f, 0.28f), new Vector3(0.55f, 0.86f, 0.64f), 0.016f, 0.016f, 5, chrome, false);
        keyboard.AddLimb(new Vector3(0.55f, 0f, 0.28f), new Vector3(-0.55f, 0.86f, 0.64f), 0.016f, 0.016f, 5, chrome, false);
        builder.AppendMesh(keyboard.Build(), Matrix.CreateScale(0.64f) * Matrix.CreateTranslation(2.45f, 0f, -0.62f));

        float barrierZ = halfDepth + 0.7f;
        for (int post = 0; post < 12; post++)
        {
            // Twelve barrier posts spaced evenly, 0.2 past each stage edge. (width + 0.4)/11 is
            // the gap between them, so post 11 lands exactly at halfWidth + 0.2.
            float x = -halfWidth - 0.2f + post * (width + 0.4f) / 11f;
            builder.AddBox(new Vector3(x, 0.2f, barrierZ), new Vector3(0.05f, 1f, 0.05f), truss);
        }

        builder.AddBox(new Vector3(0f, 0.65f, barrierZ), new Vector3(width + 0.4f, 0.05f, 0.05f), truss);
        builder.AddBox(new Vector3(0f, 0.25f, barrierZ), new Vector3(width + 0.4f, 0.04f, 0.04f), truss);

        // The fixed seed 77 gives the same star field on every call. Each star takes three draws
        // in a row (x, y, size), so changing that order or the count changes the layout.
        Random random = new Random(77);
        for (int star = 0; star < 46; star++)
        {
            // Stars fill x in [-9, 9), y in [3.8, 7.0) and sizes 0.05–0.11, all on a plane at z =
            // -7.2. The moon box sits just behind that plane, at -7.3.
            float x = (float)(random.NextDouble() - 0.5) * 18f;
            float y = 3.8f + (float)random.NextDouble() * 3.2f;
            float size = 0.05f + (float)random.NextDouble() * 0.06f;
            builder.AddBox(new Vector3(x, y, -7.2f), new Vector3(size, size, size), new Color(235, 235, 255));
        }

        builder.AddBox(new Vector3(5.2f, 5.6f, -7.3f), new Vector3(0.7f, 0.7f, 0.1f), new Color(238, 232, 200));
        return builder.Build();
    }

    /// <summary>
    /// Builds a standing guitarist: legs and shoes, hips, a tapered jacket torso, shoulders, neck,
    /// head and hair, two two-part arms with hands, and a guitar with a body and a neck. The caller
    /// sets the jacket, hair and guitar colors, and the sleeves use the jacket darkened to 92%.
    /// </summary>
    public static MeshData BuildMusician(Color jacket, Color hair, Color guitar)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Color pants = new Color(34, 32, 42);
        Color skin = new Color(176, 140, 116);
        Color shoes = new Color(24, 22, 24);
        Color sleeve = MeshBuilder.Shade(jacket, 0.92f);

        foreach (float side in new float[] { -1f, 1f })
        {
            builder.AddLimb(new Vector3(side * 0.08f, 0.32f, 0f), new Vector3(side * 0.075f, 0.04f, 0f), 0.068f, 0.044f, 8, pants, false);
            builder.AddEllipsoid(new Vector3(side * 0.075f, 0.03f, 0.04f), new Vector3(0.05f, 0.03f, 0.1f), 3, 8, shoes);
        }

        builder.AddEllipsoid(new Vector3(0f, 0.33f, 0f), new Vector3(0.16f, 0.08f, 0.1f), 3, 10, pants);
        builder.AddTaper(new Vector3(0f, 0.3f, 0f), 0.46f, 0.125f, 0.085f, 0.17f, 0.1f, 10, jacket, jacket, false);
        builder.AddEllipsoid(new Vector3(0f, 0.76f, 0f), new Vector3(0.2f, 0.065f, 0.105f), 3, 10, jacket);
        builder.AddLimb(new Vector3(0f, 0.8f, 0f), new Vector3(0f, 0.93f, 0f), 0.05f, 0.04f, 8, skin, false);
        builder.AddEllipsoid(new Vector3(0f, 1.03f, 0.005f), new Vector3(0.095f, 0.115f, 0.1f), 5, 10, skin);
        builder.AddEllipsoid(new Vector3(0f, 1.065f, -0.02f), new Vector3(0.105f, 0.105f, 0.11f), 4, 10, hair);
        builder.AddEllipsoid(new Vector3(0f, 0.97f, -0.075f), new Vector3(0.1f, 0.17f, 0.065f), 4, 8, hair);
        builder.AddLimb(new Vector3(-0.2f, 0.75f, 0f), new Vector3(-0.22f, 0.52f, 0.08f), 0.048f, 0.04f, 8, sleeve, false);
        builder.AddLimb(new Vector3(-0.22f, 0.52f, 0.08f), new Vector3(-0.1f, 0.44f, 0.17f), 0.04f, 0.032f, 8, sleeve, false);
        // The left hand sits at (-0.1, 0.44, 0.17), inside the guitar body, which is centered at
        // (0, 0.46, 0.17) with an x half-size of 0.16.
        builder.AddSphere(new Vector3(-0.1f, 0.44f, 0.17f), 0.035f, 3, 6, skin);
        builder.AddLimb(new Vector3(0.2f, 0.75f, 0f), new Vector3(0.27f, 0.55f, 0.1f), 0.048f, 0.04f, 8, sleeve, false);
        builder.AddLimb(new Vector3(0.27f, 0.55f, 0.1f), new Vector3(0.44f, 0.72f, 0.17f), 0.04f, 0.032f, 8, sleeve, false);
        // The right hand sits at (0.44, 0.72, 0.17). On the neck line from (0.1, 0.52) to (0.58,
        // 0.82), x = 0.44 gives y ≈ 0.73, so the hand rests on the neck.
        builder.AddSphere(new Vector3(0.44f, 0.72f, 0.17f), 0.035f, 3, 6, skin);
        builder.AddEllipsoid(new Vector3(0f, 0.46f, 0.17f), new Vector3(0.16f, 0.19f, 0.035f), 4, 10, guitar);
        builder.AddLimb(new Vector3(0.1f, 0.52f, 0.17f), new Vector3(0.58f, 0.82f, 0.17f), 0.026f, 0.022f, 6, new Color(60, 44, 34), false);
        return builder.Build();
    }

    /// <summary>
    /// Builds a table on two trestles with two benches, topped by two cylinders and a small
    /// ellipsoid.
    /// </summary>
    public static MeshData BuildBenchTable()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Wood;
        Color wood = new Color(120, 82, 46);
        builder.AddBox(new Vector3(0f, 0.38f, 0f), new Vector3(0.9f, 0.05f, 0.45f), wood);
        builder.AddBox(new Vector3(-0.35f, 0.19f, 0f), new Vector3(0.06f, 0.38f, 0.4f), wood);
        builder.AddBox(new Vector3(0.35f, 0.19f, 0f), new Vector3(0.06f, 0.38f, 0.4f), wood);
        foreach (float benchX in new float[] { -0.55f, 0.55f })
        {
            builder.AddBox(new Vector3(benchX, 0.22f, 0f), new Vector3(0.8f, 0.05f, 0.3f), wood);
            builder.AddBox(new Vector3(benchX - 0.3f, 0.11f, 0f), new Vector3(0.05f, 0.22f, 0.26f), wood);
            builder.AddBox(new Vector3(benchX + 0.3f, 0.11f, 0f), new Vector3(0.05f, 0.22f, 0.26f), wood);
        }

        Color beer = new Color(214, 182, 96);
        builder.AddCylinder(new Vector3(-0.2f, 0.405f, 0.05f), 0.08f, 0.032f, 8, beer, beer, true);
        builder.AddCylinder(new Vector3(0.12f, 0.405f, -0.06f), 0.08f, 0.032f, 8, beer, beer, true);
        builder.AddEllipsoid(new Vector3(0.3f, 0.425f, 0.06f), new Vector3(0.07f, 0.04f, 0.05f), 3, 7, new Color(176, 120, 60));
        return builder.Build();
    }

    /// <summary>
    /// Builds a banner pole with a gold finial and crossbar, and a four-segment flag that ripples
    /// in z and shows on both sides.
    /// </summary>
    public static MeshData BuildBannerFlag(Color flagColor)
    {
        MeshBuilder builder = new MeshBuilder();
        Color pole = new Color(80, 60, 40);
        Color gold = new Color(222, 178, 64);
        builder.AddCylinder(Vector3.Zero, 0.06f, 0.09f, 8, pole, pole, true);
        // The pole starts on the 0.06 tall base and rises 1.34, to 1.40. The finial sphere at 1.44
        // sits just above it.
        builder.AddCylinder(new Vector3(0f, 0.06f, 0f), 1.34f, 0.025f, 8, pole, pole, true);
        builder.Material = 0;
        builder.AddSphere(new Vector3(0f, 1.44f, 0f), 0.045f, 4, 8, gold);
        builder.AddBox(new Vector3(0.24f, 1.26f, 0f), new Vector3(0.5f, 0.025f, 0.025f), gold);

        builder.Material = 7;
        builder.TileScale = 0.5f;
        int segments = 4;
        float flagWidth = 0.44f;
        float top = 1.24f;
        float bottom = 0.84f;
        for (int segment = 0; segment < segments; segment++)
        {
            // The flag runs from x 0.03 to 0.47 in four 0.11 columns.
            float x0 = 0.03f + flagWidth * segment / segments;
            float x1 = 0.03f + flagWidth * (segment + 1) / segments;
            // The ripple is sin(segment · 1.2) · 0.02. The z1 of one segment and the z0 of the
            // next come from the same argument, so neighboring segments meet with no gap.
            float z0 = (float)Math.Sin(segment * 1.2f) * 0.02f;
            float z1 = (float)Math.Sin((segment + 1) * 1.2f) * 0.02f;
            Vector3 topLeft = new Vector3(x0, top, z0);
            Vector3 bottomLeft = new Vector3(x0, bottom, z0);
            Vector3 topRight = new Vector3(x1, top, z1);
            Vector3 bottomRight = new Vector3(x1, bottom, z1);
            builder.AddQuad(topLeft, topRight, bottomRight, bottomLeft, flagColor);
            // The same segment again with reversed corner order and 85% shade, so the flag shows
            // from both sides.
            builder.AddQuad(topLeft, bottomLeft, bottomRight, topRight, MeshBuilder.Shade(flagColor, 0.85f));
        }

        builder.Material = 0;
        builder.AddBox(new Vector3(0.03f + flagWidth * 0.5f, top - 0.012f, 0f), new Vector3(flagWidth, 0.025f, 0.05f), gold);
        builder.AddBox(new Vector3(0.03f + flagWidth * 0.5f, bottom + 0.012f, 0f), new Vector3(flagWidth, 0.025f, 0.05f), gold);
        return builder.Build();
    }

    /// <summary>
    /// Builds a lying straw bale by making an upright cylinder and rotating its built vertices onto
    /// their side.
    /// </summary>
    public static MeshData BuildStrawBale()
    {
        MeshBuilder builder = new MeshBuilder { Material = 7 };
        Color straw = new Color(214, 182, 92);
        Color strawDark = new Color(178, 148, 68);
        builder.AddCylinder(Vector3.Zero, 0.6f, 0.32f, 14, straw, strawDark, true);
        // The rotation runs on the built MeshData. It changes Vertices in place, each position and
        // normal, and returns the same mesh object.
        MeshData mesh = builder.Build();
        for (int index = 0; index < mesh.Vertices.Length; index++)
        {
            Vector3 position = mesh.Vertices[index].Position;
            Vector3 normal = mesh.Vertices[index].Normal;
            // (x, y, z) → (y - 0.3, -x + 0.32, z) is a quarter turn about Z plus a shift. The 0.6
            // tall axis becomes x from -0.3 to 0.3, and the 0.32 radius lifts the lowest point to
            // y = 0. The turn preserves handedness, so triangle winding stays valid.
            mesh.Vertices[index].Position = new Vector3(position.Y - 0.3f, -position.X + 0.32f, position.Z);
            // Normals get the same rotation without the shift, because they are directions and not
            // positions.
            mesh.Vertices[index].Normal = new Vector3(normal.Y, -normal.X, normal.Z);
        }

        return mesh;
    }

    /// <summary>
    /// Builds a flower garland hung between two stem posts, x = ±0.6 and 0.9 tall, with eleven
    /// flowers on a sagging line.
    /// </summary>
    public static MeshData BuildFlowerGarland()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Color[] blossoms = new Color[] { new Color(230, 90, 120), new Color(250, 200, 60), new Color(150, 90, 220), new Color(240, 140, 60) };
        Color stem = new Color(70, 120, 60);
        builder.AddCylinder(new Vector3(-0.6f, 0f, 0f), 0.9f, 0.025f, 6, stem, stem, true);
        builder.AddCylinder(new Vector3(0.6f, 0f, 0f), 0.9f, 0.025f, 6, stem, stem, true);
        builder.Material = 0;
        int count = 11;
        // The line starts at the left post top, 0.88. Each loop joins the previous point to the
        // next flower, and the last segment is added after the loop.
        Vector3 previous = new Vector3(-0.6f, 0.88f, 0f);
        for (int flower = 0; flower < count; flower++)
        {
            // Divides by count - 1, so t runs 0, 0.1, …, 1 and the first and last flowers land at
            // x = -0.55 and +0.55.
            float t = (float)flower / (float)(count - 1);
            float x = MathHelper.Lerp(-0.55f, 0.55f, t);
            // The sag is sin(tπ) · 0.18. The ends stay at 0.78 and the middle flower (t = 0.5)
            // drops to 0.60.
            float sag = (float)Math.Sin(t * Math.PI) * 0.18f;
            Vector3 point = new Vector3(x, 0.78f - sag, 0f);
            builder.AddBeamBetween(previous, point, 0.014f, stem);
            builder.AddSphere(point, 0.05f, 3, 6, blossoms[flower % blossoms.Length]);
            builder.AddSphere(point + new Vector3(0f, 0f, 0.035f), 0.018f, 2, 5, new Color(250, 230, 120));
            builder.AddBox(point + new Vector3(0.03f, -0.045f, 0f), new Vector3(0.05f, 0.015f, 0.03f), stem);
            previous = point;
        }

        // Closes the garland by joining the last flower to the right post top.
        builder.AddBeamBetween(previous, new Vector3(0.6f, 0.88f, 0f), 0.014f, stem);
        return builder.Build();
    }

    /// <summary>
    /// Builds a meadow centered on the origin: a grid of shaded ground quads, then random grass
    /// tufts, flowers and stones. exclude(x, z) returning true removes a scattered item at that
    /// spot. A null exclude keeps every item.
    /// </summary>
    public static MeshData BuildMeadow(float width, float depth, Color baseColor, int seed, Func<float, float, bool> exclude)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 1;
        Random random = new Random(seed);
        float cellSize = 0.45f;
        // Cells are about 0.45 wide, with at least one per axis, and then resized so they tile the
        // area exactly. Width 2 gives ceil(4.44) = 5 cells of 0.4.
        int cellsX = Math.Max(1, (int)Math.Ceiling(width / cellSize));
        int cellsZ = Math.Max(1, (int)Math.Ceiling(depth / cellSize));
        float cellWidth = width / cellsX;
        float cellDepth = depth / cellsZ;
        for (int cellX = 0; cellX < cellsX; cellX++)
        {
            for (int cellZ = 0; cellZ < cellsZ; cellZ++)
            {
                float x0 = -width / 2f + cellX * cellWidth;
                float x1 = x0 + cellWidth;
                float z0 = -depth / 2f + cellZ * cellDepth;
                float z1 = z0 + cellDepth;
                // Ground shade is noise in [0.96, 1.04) times a gentle wave of 1 ± 0.06 from sine
                // terms of the cell corner. Each cell takes one random draw, in x-major order,
                // before any scattering starts.
                float noise = 0.96f + (float)random.NextDouble() * 0.08f;
                float wave = 1f + 0.03f * (float)(Math.Sin(x0 * 0.9) + Math.Sin(z0 * 1.3));
                builder.AddQuad(new Vector3(x0, 0f, z1), new Vector3(x0, 0f, z0), new Vector3(x1, 0f, z0), new Vector3(x1, 0f, z1), MeshBuilder.Shade(baseColor, noise * wave));
            }
        }

        builder.Material = 11;
        // The tuft count is 4 per square unit, at most 240. A 6×4 meadow gets 96 tufts and
        // anything of 60 square units or more gets 240.
        int tuftCount = (int)Math.Min(240f, width * depth * 4f);
        for (int tuft = 0; tuft < tuftCount; tuft++)
        {
            // Tufts stay 0.15 inside each edge. The flower and stone loops use 0.2.
            float x = (float)(random.NextDouble() - 0.5) * (width - 0.3f);
            float z = (float)(random.NextDouble() - 0.5) * (depth - 0.3f);
            // Positions are drawn before the exclude test, but the shade and blade heights are
            // drawn only for kept tufts. Changing exclude therefore changes the random sequence,
            // and so the placement of every later tuft, flower and stone.
            if (exclude == null || !exclude(x, z))
            {
                Color grass = MeshBuilder.Shade(new Color(70, 128, 54), 0.85f + (float)random.NextDouble() * 0.4f);
                for (int blade = 0; blade < 3; blade++)
                {
                    // Three blades per tuft. x steps -0.035, 0, +0.035. (blade · 7 % 3) gives 0,
                    // 1, 2, so z steps -0.025, 0, +0.025, putting the blades on a diagonal.
                    builder.AddCone(new Vector3(x + (blade - 1) * 0.035f, 0f, z + (blade * 7 % 3 - 1) * 0.025f), 0.08f + (float)random.NextDouble() * 0.07f, 0.022f, 4, grass, grass, false);
                }
            }
        }

        builder.Material = 0;
        Color[] flowerColors = new Color[] { new Color(244, 244, 236), new Color(250, 210, 70), new Color(232, 110, 150), new Color(160, 120, 230) };
        // A fixed count of 36 flowers. The color repeats every four flowers by loop index, so
        // removing a flower does not shift the colors of the others.
        for (int flower = 0; flower < 36; flower++)
        {
            float x = (float)(random.NextDouble() - 0.5) * (width - 0.4f);
            float z = (float)(random.NextDouble() - 0.5) * (depth - 0.4f);
            if (exclude == null || !exclude(x, z))
            {
                builder.AddBox(new Vector3(x, 0.012f, z), new Vector3(0.01f, 0.024f, 0.01f), new Color(60, 112, 50));
                builder.AddSphere(new Vector3(x, 0.04f, z), 0.025f, 2, 5, flowerColors[flower % flowerColors.Length]);
            }
        }

        builder.Material = 9;
        // Fourteen stones, each with a shade in [0.75, 1.10) and a random x half-size of
        // 0.07–0.12.
        for (int stone = 0; stone < 14; stone++)
        {
            float x = (float)(random.NextDouble() - 0.5) * (width - 0.4f);
            float z = (float)(random.NextDouble() - 0.5) * (depth - 0.4f);
            if (exclude == null || !exclude(x, z))
            {
                float shade = 0.75f + (float)random.NextDouble() * 0.35f;
                builder.AddEllipsoid(new Vector3(x, 0.02f, z), new Vector3(0.07f + (float)random.NextDouble() * 0.05f, 0.04f, 0.06f), 3, 6, MeshBuilder.Shade(new Color(136, 132, 126), shade));
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a soft round shadow from three concentric translucent discs, each a fan of 20
    /// triangles.
    /// </summary>
    public static MeshData BuildBlobShadow()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        int segments = 20;
        float[] radii = new float[] { 1f, 0.78f, 0.56f };
        // Each smaller disc sits 0.0015 higher, so the discs never share a plane. Points inside
        // radius 0.56 are covered by all three discs, the band out to 0.78 by two, and the outer
        // rim by one.
        float[] heights = new float[] { 0.02f, 0.0215f, 0.023f };
        for (int ring = 0; ring < radii.Length; ring++)
        {
            for (int segment = 0; segment < segments; segment++)
            {
                float angle0 = MathHelper.TwoPi * segment / segments;
                float angle1 = MathHelper.TwoPi * (segment + 1) / segments;
                Vector3 center = new Vector3(0f, heights[ring], 0f);
                Vector3 edge0 = new Vector3((float)Math.Cos(angle0) * radii[ring], heights[ring], (float)Math.Sin(angle0) * radii[ring]);
                Vector3 edge1 = new Vector3((float)Math.Cos(angle1) * radii[ring], heights[ring], (float)Math.Sin(angle1) * radii[ring]);
                // Every triangle is black with alpha 26, so only the number of overlapping discs
                // sets the darkness.
                builder.AddTriangle(center, edge0, edge1, new Color(0, 0, 0, 26));
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a barrel: a wooden body 0.3 tall with radius 0.12, and two iron hoops at 0.06 and
    /// 0.21 with radius 0.125, just wider than the body so they sit on its surface.
    /// </summary>
    public static MeshData BuildBarrel()
    {
        MeshBuilder builder = new MeshBuilder { Material = Mat.Wood };
        Color wood = new Color(120, 82, 46);
        Color hoop = new Color(52, 50, 54);
        builder.AddCylinder(Vector3.Zero, 0.3f, 0.12f, 10, wood, MeshBuilder.Shade(wood, 0.85f), true);
        builder.Material = Mat.Iron;
        builder.AddCylinder(new Vector3(0f, 0.06f, 0f), 0.025f, 0.125f, 10, hoop, hoop, false);
        builder.AddCylinder(new Vector3(0f, 0.21f, 0f), 0.025f, 0.125f, 10, hoop, hoop, false);
        return builder.Build();
    }

    /// <summary>
    /// Builds a pile of three crates with straps on two of the faces.
    /// </summary>
    public static MeshData BuildCrates()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Wood;
        Color wood = new Color(150, 110, 64);
        Color strap = new Color(96, 68, 40);
        builder.AddBox(new Vector3(0f, 0.1f, 0f), new Vector3(0.26f, 0.2f, 0.26f), wood);
        builder.AddBox(new Vector3(0.24f, 0.08f, 0.04f), new Vector3(0.22f, 0.16f, 0.22f), MeshBuilder.Shade(wood, 0.92f));
        builder.AddBox(new Vector3(0.03f, 0.27f, 0f), new Vector3(0.22f, 0.14f, 0.22f), MeshBuilder.Shade(wood, 1.05f));
        foreach (float z in new float[] { -0.14f, 0.14f })
        {
            builder.AddBox(new Vector3(0f, 0.1f, z), new Vector3(0.27f, 0.025f, 0.012f), strap);
            builder.AddBox(new Vector3(0f, 0.05f, z), new Vector3(0.27f, 0.025f, 0.012f), strap);
        }

        builder.AddBox(new Vector3(0.03f, 0.27f, -0.12f), new Vector3(0.22f, 0.025f, 0.012f), strap);
        return builder.Build();
    }

    /// <summary>
    /// Builds a parking strip along X: one pale ground quad under slots bays, with slots + 1
    /// dividing lines. Bay centers are startX + i·spacing, and the strip spans z ± 0.78 around z.
    /// </summary>
    public static MeshData BuildParkingLot(float startX, int slots, float spacing, float z)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 3;
        // The surface reaches 0.55·spacing past the first and last bay centers, 0.05·spacing
        // beyond the outer lines.
        float left = startX - spacing * 0.55f;
        float right = startX + (slots - 1) * spacing + spacing * 0.55f;
        float back = z - 0.78f;
        float front = z + 0.78f;
        builder.AddQuad(new Vector3(left, 0.012f, front), new Vector3(left, 0.012f, back), new Vector3(right, 0.012f, back), new Vector3(right, 0.012f, front), new Color(150, 142, 128));
        for (int line = 0; line <= slots; line++)
        {
            // Lines sit halfway between bay centers. startX 0, 3 slots and spacing 0.6 give lines
            // at -0.3, 0.3, 0.9 and 1.5, on a surface from -0.33 to 1.53.
            float x = startX - spacing * 0.5f + line * spacing;
            builder.AddBox(new Vector3(x, 0.016f, z), new Vector3(0.03f, 0.008f, 1.35f), new Color(230, 228, 220));
        }

        return builder.Build();
    }

    public static MeshData BuildGround(float width, float depth, Color color)
    {
        MeshBuilder builder = new MeshBuilder { Material = 1 };
        builder.AddGroundQuad(width, depth, color);
        return builder.Build();
    }

    /// <summary>
    /// Builds a flat ribbon between two points, 0.015 above y = 0. from → to sets its direction and
    /// width its full size across. material defaults to 2.
    /// </summary>
    public static MeshData BuildPathSegment(Vector3 from, Vector3 to, float width, Color color, int material = 2)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = material;
        Vector3 direction = to - from;
        // Squared lengths of 1e-7 or less add nothing, so Build() returns an empty mesh instead of
        // normalizing a zero vector.
        if (direction.LengthSquared() > 1e-07f)
        {
            direction.Normalize();
            // Cross(direction, Up) is horizontal and perpendicular to the path. For from (0,0,0)
            // and to (2,0,0) with width 1 it gives (0,0,1)·0.5, so the corners are at z = ±0.5. If
            // direction climbs, this vector gets shorter and the strip narrows.
            Vector3 side = Vector3.Cross(direction, Vector3.Up) * (width * 0.5f);
            Vector3 lift = new Vector3(0f, 0.015f, 0f);
            builder.AddQuad(from - side + lift, to - side + lift, to + side + lift, from + side + lift, color);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a half-timbered hall: stone plinth, plaster walls, corner posts, a tiled gable roof,
    /// gable infill, a front dormer window, a chimney, a decorated front door, windows, timber
    /// beams, and props around the building (barrel, log pile, stepping stones, flag). The front
    /// faces +z, where halfDepth is added.
    /// </summary>
    public static MeshData BuildHallBuilding(float width, float depth, float height, Color wallColor, Color roofColor)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 9;
        Color stone = new Color(112, 106, 102);
        Color timber = new Color(58, 40, 30);
        Color windowGlow = new Color(255, 214, 130);
        Color trim = new Color(224, 214, 196);
        float plinth = 0.12f;
        // The plinth takes the lowest 0.12, so walls, posts and beams use wallHeight = height -
        // 0.12, starting at y 0.12.
        float wallHeight = height - plinth;

        builder.AddBox(new Vector3(0f, plinth * 0.5f, 0f), new Vector3(width + 0.14f, plinth, depth + 0.14f), stone);
        builder.Material = Mat.Plaster;
        builder.AddBox(new Vector3(0f, plinth + wallHeight * 0.5f, 0f), new Vector3(width, wallHeight, depth), wallColor);
        builder.Material = 0;
        builder.AddBox(new Vector3(0f, height - 0.04f, 0f), new Vector3(width + 0.06f, 0.08f, depth + 0.06f), trim);

        builder.Material = Mat.Wood;
        float halfWidth = width * 0.5f;
        float halfDepth = depth * 0.5f;
        foreach (float sideX in new float[] { -1f, 1f })
        {
            foreach (float sideZ in new float[] { -1f, 1f })
            {
                builder.AddBox(new Vector3(sideX * halfWidth, plinth + wallHeight * 0.5f, sideZ * halfDepth), new Vector3(0.1f, wallHeight, 0.1f), timber);
            }
        }

        float overhang = 0.18f;
        // The roof rises 32% of height above the eaves and overhangs 0.18 on every side. A height
        // of 1.5 gives a ridge at 1.98.
        float roofRise = height * 0.32f;
        Vector3 eaveBackLeft = new Vector3(-width / 2f - overhang, height, -depth / 2f - overhang);
        Vector3 eaveBackRight = new Vector3(width / 2f + overhang, height, -depth / 2f - overhang);
        Vector3 eaveFrontLeft = new Vector3(-width / 2f - overhang, height, depth / 2f + overhang);
        Vector3 eaveFrontRight = new Vector3(width / 2f + overhang, height, depth / 2f + overhang);
        Vector3 ridgeBack = new Vector3(0f, height + roofRise, -depth / 2f - overhang);
        Vector3 ridgeFront = new Vector3(0f, height + roofRise, depth / 2f + overhang);

        builder.Material = 6;
        const int tileRows = 9;
        // Nine rows on each slope. t0 and t1 go from eave to ridge, and each row is darkened to
        // 86% on odd rows, giving banded tiles. The left and right slopes use matching t, so their
        // rows meet at the ridge.
        for (int row = 0; row < tileRows; row++)
        {
            float t0 = (float)row / (float)tileRows;
            float t1 = (float)(row + 1) / (float)tileRows;
            Color tile = MeshBuilder.Shade(roofColor, row % 2 == 0 ? 1f : 0.86f);
            builder.AddQuad(Vector3.Lerp(eaveBackLeft, ridgeBack, t0), Vector3.Lerp(eaveBackLeft, ridgeBack, t1), Vector3.Lerp(eaveFrontLeft, ridgeFront, t1), Vector3.Lerp(eaveFrontLeft, ridgeFront, t0), tile);
            builder.AddQuad(Vector3.Lerp(ridgeBack, eaveBackRight, t0), Vector3.Lerp(ridgeBack, eaveBackRight, t1), Vector3.Lerp(ridgeFront, eaveFrontRight, t1), Vector3.Lerp(ridgeFront, eaveFrontRight, t0), tile);
        }

        // The ridge color is two thirds of the roof color, worked out in integer arithmetic: an R
        // of 200 becomes 400/3 = 133.
        Color ridgeColor = new Color(roofColor.R * 2 / 3, roofColor.G * 2 / 3, roofColor.B * 2 / 3);
        builder.AddBox(new Vector3(0f, height + roofRise + 0.025f, 0f), new Vector3(0.09f, 0.06f, depth + overhang * 2f), ridgeColor);

        builder.Material = Mat.Plaster;
        // The gable infills fill the triangle between the wall top and the ridge on the front and
        // back, 0.005 outside the wall faces. Their corner order is mirrored so they wind
        // oppositely.
        builder.AddTriangle(new Vector3(-width / 2f, height, depth / 2f + 0.005f), new Vector3(0f, height + roofRise, depth / 2f + 0.005f), new Vector3(width / 2f, height, depth / 2f + 0.005f), wallColor);
        builder.AddTriangle(new Vector3(width / 2f, height, -depth / 2f - 0.005f), new Vector3(0f, height + roofRise, -depth / 2f - 0.005f), new Vector3(-width / 2f, height, -depth / 2f - 0.005f), wallColor);

        builder.Material = 0;
        // The dormer window is placed 38% of the way up the front gable, with a vertical and a
        // horizontal trim bar in front of it as glazing bars.
        builder.AddBox(new Vector3(0f, height + roofRise * 0.38f, depth / 2f + 0.012f), new Vector3(0.22f, 0.2f, 0.03f), windowGlow);
        builder.AddBox(new Vector3(0f, height + roofRise * 0.38f, depth / 2f + 0.03f), new Vector3(0.025f, 0.2f, 0.02f), trim);
        builder.AddBox(new Vector3(0f, height + roofRise * 0.38f, depth / 2f + 0.03f), new Vector3(0.22f, 0.025f, 0.02f), trim);

        builder.Material = 9;
        // The chimney stands at x = 0.26·width, behind the ridge (z = -0.12·depth), centered 70%
        // of the way up the roof rise. Its cap is 0.27 higher.
        builder.AddBox(new Vector3(width * 0.26f, height + roofRise * 0.7f, -depth * 0.12f), new Vector3(0.2f, 0.5f, 0.2f), new Color(96, 84, 80));
        builder.AddBox(new Vector3(width * 0.26f, height + roofRise * 0.7f + 0.27f, -depth * 0.12f), new Vector3(0.26f, 0.05f, 0.26f), stone);

        builder.Material = Mat.Wood;
        // The door is 0.72 tall, sitting on the plinth with its center at 0.12 + 0.36. The lintel,
        // step, side lamps, plank lines, handle and sign above it all hang off the same plinth and
        // halfDepth offsets.
        float doorY = plinth + 0.36f;
        builder.AddBox(new Vector3(0f, doorY, halfDepth + 0.02f), new Vector3(0.52f, 0.72f, 0.05f), timber);
        builder.AddBox(new Vector3(0f, plinth + 0.76f, halfDepth + 0.03f), new Vector3(0.66f, 0.07f, 0.07f), trim);
        builder.AddBox(new Vector3(0f, 0.05f, halfDepth + 0.16f), new Vector3(0.8f, 0.1f, 0.24f), stone);
        builder.AddBox(new Vector3(-0.42f, plinth + 0.55f, halfDepth + 0.05f), new Vector3(0.09f, 0.12f, 0.09f), windowGlow);
        builder.AddBox(new Vector3(0.42f, plinth + 0.55f, halfDepth + 0.05f), new Vector3(0.09f, 0.12f, 0.09f), windowGlow);
        for (int plank = -2; plank <= 2; plank++)
        {
            builder.AddBox(new Vector3(plank * 0.1f, doorY, halfDepth + 0.05f), new Vector3(0.012f, 0.7f, 0.012f), new Color(36, 24, 18));
        }

        builder.AddBox(new Vector3(0.18f, doorY - 0.02f, halfDepth + 0.06f), new Vector3(0.04f, 0.04f, 0.03f), new Color(220, 180, 70));
        builder.AddBox(new Vector3(0f, plinth + 0.92f, halfDepth + 0.06f), new Vector3(0.7f, 0.16f, 0.04f), new Color(60, 40, 30));
        builder.AddBox(new Vector3(0f, plinth + 0.92f, halfDepth + 0.085f), new Vector3(0.62f, 0.1f, 0.02f), new Color(206, 30, 40));
        builder.AddBox(new Vector3(0f, plinth + 0.92f, halfDepth + 0.098f), new Vector3(0.44f, 0.03f, 0.01f), new Color(232, 188, 60));

        float windowY = plinth + wallHeight * 0.62f;
        // One window slot per 1.05 of width, at least 1. Slots are centered in equal parts of the
        // wall: width 3 gives x = ±0.75, and width 3.2 gives -1.07, 0 and 1.07.
        int windowCount = Math.Max(1, (int)(width / 1.05f));
        Color[] flowerColors = new Color[] { new Color(230, 90, 120), new Color(250, 200, 60), new Color(240, 240, 240) };
        for (int window = 0; window < windowCount; window++)
        {
            float x = -width * 0.5f + (window + 0.5f) * (width / windowCount);
            // Slots within 0.55 of the center are skipped to keep the door area clear. A middle
            // slot is dropped, and a hall under 2.1 wide, with its single slot at 0, gets no
            // windows on its long walls.
            if (Math.Abs(x) < 0.55f)
            {
                continue;
            }

            // Trim and glass go on both long walls. The cross bars, shutters, sill, flower box and
            // blossoms that follow are added only on the front wall.
            builder.AddBox(new Vector3(x, windowY, halfDepth + 0.015f), new Vector3(0.34f, 0.38f, 0.04f), trim);
            builder.AddBox(new Vector3(x, windowY, halfDepth + 0.03f), new Vector3(0.26f, 0.3f, 0.04f), windowGlow);
            builder.AddBox(new Vector3(x, windowY, -halfDepth - 0.015f), new Vector3(0.34f, 0.38f, 0.04f), trim);
            builder.AddBox(new Vector3(x, windowY, -halfDepth - 0.03f), new Vector3(0.26f, 0.3f, 0.04f), windowGlow);
            builder.AddBox(new Vector3(x, windowY, halfDepth + 0.055f), new Vector3(0.02f, 0.3f, 0.02f), trim);
            builder.AddBox(new Vector3(x, windowY, halfDepth + 0.055f), new Vector3(0.26f, 0.02f, 0.02f), trim);
            Color shutter = new Color(96, 34, 30);
            builder.AddBox(new Vector3(x - 0.22f, windowY, halfDepth + 0.03f), new Vector3(0.1f, 0.38f, 0.03f), shutter);
            builder.AddBox(new Vector3(x + 0.22f, windowY, halfDepth + 0.03f), new Vector3(0.1f, 0.38f, 0.03f), shutter);
            builder.AddBox(new Vector3(x, windowY - 0.22f, halfDepth + 0.07f), new Vector3(0.36f, 0.04f, 0.1f), trim);
            builder.AddBox(new Vector3(x, windowY - 0.28f, halfDepth + 0.08f), new Vector3(0.32f, 0.07f, 0.09f), new Color(86, 56, 36));
            for (int flower = 0; flower < 4; flower++)
            {
                builder.AddSphere(new Vector3(x - 0.12f + flower * 0.08f, windowY - 0.22f, halfDepth + 0.08f), 0.035f, 3, 6, flowerColors[flower % flowerColors.Length]);
            }
        }

        // Two windows on each end wall, at z = ±depth/4.
        for (int window = 0; window < 2; window++)
        {
            float z = -depth * 0.25f + window * depth * 0.5f;
            builder.AddBox(new Vector3(halfWidth + 0.015f, windowY, z), new Vector3(0.04f, 0.38f, 0.34f), trim);
            builder.AddBox(new Vector3(halfWidth + 0.03f, windowY, z), new Vector3(0.04f, 0.3f, 0.26f), windowGlow);
            builder.AddBox(new Vector3(-halfWidth - 0.015f, windowY, z), new Vector3(0.04f, 0.38f, 0.34f), trim);
            builder.AddBox(new Vector3(-halfWidth - 0.03f, windowY, z), new Vector3(0.04f, 0.3f, 0.26f), windowGlow);
        }

        builder.Material = Mat.Wood;
        // At least 3 beam intervals, about one per 0.85 of width. The loop is inclusive, so
        // beamCount + 1 beams run from -width/2 to +width/2. Beams within 0.45 of the center are
        // skipped around the door. Width 3 gives beams at ±0.5 and ±1.5.
        int beamCount = Math.Max(3, (int)(width / 0.85f));
        for (int beam = 0; beam <= beamCount; beam++)
        {
            float x = -width / 2f + width * beam / beamCount;
            if (Math.Abs(x) < 0.45f)
            {
                continue;
            }

            builder.AddBox(new Vector3(x, plinth + wallHeight * 0.5f, halfDepth + 0.005f), new Vector3(0.07f, wallHeight, 0.02f), timber);
            builder.AddBox(new Vector3(x, plinth + wallHeight * 0.5f, -halfDepth - 0.005f), new Vector3(0.07f, wallHeight, 0.02f), timber);
        }

        // A horizontal rail at 32% of the wall height runs across both long walls.
        builder.AddBox(new Vector3(0f, plinth + wallHeight * 0.32f, halfDepth + 0.005f), new Vector3(width, 0.06f, 0.02f), timber);
        builder.AddBox(new Vector3(0f, plinth + wallHeight * 0.32f, -halfDepth - 0.005f), new Vector3(width, 0.06f, 0.02f), timber);

        builder.Material = Mat.Wood;
        Color barrelWood = new Color(120, 82, 46);
        Color hoop = new Color(52, 50, 54);
        builder.AddCylinder(new Vector3(-0.72f, 0f, halfDepth + 0.26f), 0.28f, 0.1f, 10, barrelWood, barrelWood, true);
        builder.AddCylinder(new Vector3(-0.72f, 0.07f, halfDepth + 0.26f), 0.025f, 0.103f, 10, hoop, hoop, false);
        builder.AddCylinder(new Vector3(-0.72f, 0.2f, halfDepth + 0.26f), 0.025f, 0.103f, 10, hoop, hoop, false);
        // Log pile against the right end wall, with 4, 3 and 2 logs per layer (9 in all). Each
        // layer is shifted by half the 0.095 spacing so its logs sit in the gaps below. The colors
        // alternate by (log + layer) parity.
        for (int layer = 0; layer < 3; layer++)
        {
            for (int log = 0; log < 4 - layer; log++)
            {
                float x = halfWidth + 0.14f + log * 0.095f + layer * 0.0475f;
                float y = 0.05f + layer * 0.085f;
                builder.AddBeamBetween(new Vector3(x, y, -0.45f), new Vector3(x, y, 0.45f), 0.09f,
                    (log + layer) % 2 == 0 ? new Color(132, 92, 54) : new Color(108, 74, 44));
            }
        }

        for (int slab = 0; slab < 4; slab++)
        {
            // Four stepping stones lead forward from the door, 0.34 apart, alternating between x
            // -0.08 and +0.1.
            builder.AddBox(new Vector3(slab % 2 == 0 ? -0.08f : 0.1f, 0.012f, halfDepth + 0.45f + slab * 0.34f), new Vector3(0.5f, 0.024f, 0.28f), new Color(138, 132, 124));
        }

        Vector3 flagBase = new Vector3(width * 0.38f, height + roofRise * 0.45f, halfDepth - 0.05f);
        builder.AddBox(flagBase + new Vector3(0f, 0.3f, 0f), new Vector3(0.03f, 0.6f, 0.03f), new Color(200, 196, 190));
        Vector3 flagTop = flagBase + new Vector3(0f, 0.58f, 0f);
        Vector3 flagBottom = flagBase + new Vector3(0f, 0.34f, 0f);
        Vector3 flagTip = flagBase + new Vector3(0.3f, 0.46f, 0f);
        Color flagRed = new Color(206, 30, 40);
        // Pennant on a short pole at the front right of the roof. Two triangles with opposite
        // winding make it visible from both sides.
        builder.AddTriangle(flagTop, flagTip, flagBottom, flagRed);
        builder.AddTriangle(flagBottom, flagTip, flagTop, flagRed);
        return builder.Build();
    }

    /// <summary>
    /// Builds a small car with its front toward -z: headlights and grille at -0.455, tail lights
    /// and plate at +0.455. It has a body, a hood panel, a cabin with glass, pillars, door lines,
    /// mirrors, bumpers, an antenna and four wheels turned on the X axis.
    /// </summary>
    public static MeshData BuildCar(Color bodyColor)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 13;
        Color tire = new Color(26, 25, 28);
        Color rim = new Color(176, 176, 182);
        Color glass = new Color(70, 96, 122);
        Color trimDark = new Color(36, 36, 40);

        builder.AddBox(new Vector3(0f, 0.17f, 0f), new Vector3(0.42f, 0.15f, 0.9f), bodyColor);
        builder.AddBox(new Vector3(0f, 0.255f, -0.2f), new Vector3(0.4f, 0.03f, 0.4f), MeshBuilder.Shade(bodyColor, 1.12f));
        builder.AddBox(new Vector3(0f, 0.33f, 0.07f), new Vector3(0.35f, 0.13f, 0.44f), bodyColor);
        // The glass box is 0.012 wider than the cabin but 0.04 shorter and lower, so it shows
        // through the sides while the cabin's own ends and roof cover its edges.
        builder.AddBox(new Vector3(0f, 0.335f, 0.07f), new Vector3(0.362f, 0.085f, 0.4f), glass);
        builder.AddBox(new Vector3(0f, 0.405f, 0.07f), new Vector3(0.34f, 0.02f, 0.42f), MeshBuilder.Shade(bodyColor, 1.08f));
        foreach (float side in new float[] { -1f, 1f })
        {
            foreach (float pillarZ in new float[] { -0.12f, 0.26f })
            {
                builder.AddBox(new Vector3(side * 0.178f, 0.335f, pillarZ), new Vector3(0.02f, 0.09f, 0.03f), bodyColor);
            }

            builder.AddBox(new Vector3(side * 0.212f, 0.19f, 0.06f), new Vector3(0.006f, 0.12f, 0.01f), trimDark);
            builder.AddBox(new Vector3(side * 0.212f, 0.3f, -0.15f), new Vector3(0.035f, 0.025f, 0.04f), bodyColor);
        }

        builder.AddBox(new Vector3(0f, 0.1f, -0.46f), new Vector3(0.4f, 0.05f, 0.04f), trimDark);
        builder.AddBox(new Vector3(0f, 0.1f, 0.46f), new Vector3(0.4f, 0.05f, 0.04f), trimDark);
        builder.AddBox(new Vector3(0f, 0.185f, -0.455f), new Vector3(0.16f, 0.05f, 0.012f), trimDark);
        builder.AddBox(new Vector3(0f, 0.155f, 0.462f), new Vector3(0.1f, 0.04f, 0.01f), new Color(236, 234, 226));
        builder.AddBox(new Vector3(0.15f, 0.47f, 0.28f), new Vector3(0.008f, 0.14f, 0.008f), trimDark);
        builder.AddBox(new Vector3(-0.14f, 0.2f, -0.455f), new Vector3(0.09f, 0.06f, 0.02f), new Color(255, 236, 170));
        builder.AddBox(new Vector3(0.14f, 0.2f, -0.455f), new Vector3(0.09f, 0.06f, 0.02f), new Color(255, 236, 170));
        builder.AddBox(new Vector3(-0.14f, 0.2f, 0.455f), new Vector3(0.09f, 0.05f, 0.02f), new Color(200, 30, 30));
        builder.AddBox(new Vector3(0.14f, 0.2f, 0.455f), new Vector3(0.09f, 0.05f, 0.02f), new Color(200, 30, 30));
        foreach (float wheelX in new float[] { -0.215f, 0.215f })
        {
            foreach (float wheelZ in new float[] { -0.3f, 0.3f })
            {
                builder.AddCylinderAxisX(new Vector3(wheelX, 0.085f, wheelZ), 0.07f, 0.085f, 10, tire, tire);
                // Each rim is moved 0.004 further out along the wheel's own side (negative x on
                // the left, positive on the right), so the narrower rim disc shows outside the
                // tire. The fire truck and bus repeat the same pattern.
                builder.AddCylinderAxisX(new Vector3(wheelX + (wheelX < 0f ? -0.004f : 0.004f), 0.085f, wheelZ), 0.075f, 0.04f, 8, rim, rim);
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a fir tree: a trunk with a flared base, then six needle tiers that get smaller,
    /// lighter and coarser toward the top. Each tier has a darker skirt under it.
    /// </summary>
    public static MeshData BuildFirTree()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 12;
        builder.VerticalGrain = true;
        Color trunk = new Color(92, 64, 40);
        Color darkNeedles = new Color(22, 82, 44);
        Color lightNeedles = new Color(52, 132, 70);
        builder.AddCylinder(Vector3.Zero, 0.34f, 0.055f, 8, trunk, trunk, true);
        builder.AddCone(Vector3.Zero, 0.12f, 0.11f, 8, trunk, trunk, false);
        builder.Material = 11;
        builder.VerticalGrain = false;
        const int tiers = 6;
        for (int tier = 0; tier < tiers; tier++)
        {
            // t runs 0 to 1 over the six tiers. Tier 0 sits at y 0.16 with radius 0.44 and height
            // 0.34. Tier 5 sits at y 0.835 with radius 0.13 and height 0.28. Tiers 0–2 use 14
            // segments and the upper tiers use 10.
            float t = (float)tier / (float)(tiers - 1);
            float y = 0.16f + tier * 0.135f;
            float radius = 0.44f - t * 0.31f;
            float coneHeight = 0.34f - t * 0.06f;
            int segments = tier < 3 ? 14 : 10;
            Color color = Color.Lerp(darkNeedles, lightNeedles, t);
            builder.AddCone(new Vector3(0f, y, 0f), coneHeight, radius, segments, color, color, false);
            Color underside = MeshBuilder.Shade(color, 0.78f);
            // The underside skirt sits 0.02 lower and is 6% wider at half the height, darkened to
            // 78%, so a darker rim shows under each tier.
            builder.AddCone(new Vector3(0f, y - 0.02f, 0f), coneHeight * 0.5f, radius * 1.06f, segments, underside, underside, false);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a bush from three overlapping leaf ellipsoids with seven small blossoms.
    /// </summary>
    public static MeshData BuildBush()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 11;
        Color leaves = new Color(58, 116, 54);
        Color leavesLight = new Color(84, 142, 66);
        Color leavesDark = new Color(44, 96, 46);
        builder.AddEllipsoid(new Vector3(0f, 0.13f, 0f), new Vector3(0.24f, 0.16f, 0.22f), 4, 8, leaves);
        builder.AddEllipsoid(new Vector3(0.17f, 0.1f, 0.08f), new Vector3(0.16f, 0.12f, 0.15f), 4, 8, leavesLight);
        builder.AddEllipsoid(new Vector3(-0.15f, 0.09f, -0.07f), new Vector3(0.15f, 0.11f, 0.14f), 4, 7, leavesDark);
        builder.Material = 0;
        Color[] blossoms = new Color[] { new Color(200, 40, 56), new Color(240, 130, 170), new Color(250, 210, 70) };
        float[] xs = new float[] { -0.1f, 0.06f, 0.2f, -0.2f, 0f, 0.24f, -0.06f };
        float[] ys = new float[] { 0.24f, 0.27f, 0.2f, 0.14f, 0.18f, 0.13f, 0.12f };
        float[] zs = new float[] { 0.1f, 0.06f, 0.12f, -0.04f, 0.2f, 0f, -0.16f };
        // The xs, ys and zs arrays are read as one list of points. The loop runs to xs.Length, so
        // all three need the same length. Colors repeat every three blossoms.
        for (int blossom = 0; blossom < xs.Length; blossom++)
        {
            builder.AddSphere(new Vector3(xs[blossom], ys[blossom], zs[blossom]), 0.022f, 2, 5, blossoms[blossom % blossoms.Length]);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a lamp post: an iron base and pole up to 0.86, a plate at 0.9, a glowing ellipsoid
    /// with four corner bars around it, a cone cap at 1.05 and a finial.
    /// </summary>
    public static MeshData BuildLampPost()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Iron;
        Color iron = new Color(44, 42, 46);
        Color glow = new Color(255, 224, 140);
        builder.AddCylinder(Vector3.Zero, 0.06f, 0.07f, 8, iron, iron, true);
        builder.AddCylinder(new Vector3(0f, 0.06f, 0f), 0.8f, 0.022f, 8, iron, iron, true);
        builder.AddBox(new Vector3(0f, 0.9f, 0f), new Vector3(0.12f, 0.025f, 0.12f), iron);
        builder.AddEllipsoid(new Vector3(0f, 0.98f, 0f), new Vector3(0.055f, 0.07f, 0.055f), 4, 8, glow);
        foreach (float sideX in new float[] { -1f, 1f })
        {
            foreach (float sideZ in new float[] { -1f, 1f })
            {
                builder.AddBox(new Vector3(sideX * 0.06f, 0.98f, sideZ * 0.06f), new Vector3(0.012f, 0.14f, 0.012f), iron);
            }
        }

        builder.AddCone(new Vector3(0f, 1.05f, 0f), 0.1f, 0.095f, 6, iron, iron, false);
        builder.AddSphere(new Vector3(0f, 1.16f, 0f), 0.016f, 2, 5, iron);
        return builder.Build();
    }

    /// <summary>
    /// Builds a stage deck 0.3 tall with a colored strip along its back edge (-depth/2).
    /// </summary>
    public static MeshData BuildStagePlatform(float width, float depth)
    {
        MeshBuilder builder = new MeshBuilder { Material = Mat.Wood };
        Color deck = new Color(66, 48, 40);
        Color edge = new Color(150, 20, 24);
        builder.AddBox(new Vector3(0f, 0.15f, 0f), new Vector3(width, 0.3f, depth), deck);
        builder.AddBox(new Vector3(0f, 0.32f, -depth / 2f + 0.05f), new Vector3(width, 0.06f, 0.1f), edge);
        return builder.Build();
    }

    /// <summary>
    /// Builds a one-color dark figure with the same layout as BuildMusician, without a guitar and
    /// with fewer segments.
    /// </summary>
    public static MeshData BuildMusicianSilhouette()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Color shadow = new Color(20, 18, 22);
        foreach (float side in new float[] { -1f, 1f })
        {
            builder.AddLimb(new Vector3(side * 0.08f, 0.32f, 0f), new Vector3(side * 0.075f, 0.02f, 0f), 0.068f, 0.044f, 6, shadow, false);
        }

        builder.AddTaper(new Vector3(0f, 0.3f, 0f), 0.5f, 0.125f, 0.085f, 0.17f, 0.1f, 8, shadow, shadow, false);
        builder.AddEllipsoid(new Vector3(0f, 0.78f, 0f), new Vector3(0.2f, 0.065f, 0.105f), 3, 8, shadow);
        builder.AddEllipsoid(new Vector3(0f, 1.03f, 0f), new Vector3(0.1f, 0.12f, 0.1f), 4, 8, shadow);
        builder.AddLimb(new Vector3(-0.2f, 0.75f, 0f), new Vector3(-0.25f, 0.45f, 0.1f), 0.048f, 0.036f, 6, shadow, false);
        builder.AddLimb(new Vector3(0.2f, 0.75f, 0f), new Vector3(0.25f, 0.45f, 0f), 0.048f, 0.036f, 6, shadow, false);
        return builder.Build();
    }

    /// <summary>
    /// Builds a translucent light cone. It starts 4.2 below the origin and spans 4.2, so it ends at
    /// the origin. As in the tree tiers, the radius 1.1 belongs to its lower, wide end.
    /// </summary>
    public static MeshData BuildSpotlightCone(Color lightColor)
    {
        MeshBuilder builder = new MeshBuilder { Material = 0 };
        // XNA's Color · float scales all four channels, alpha included. The beam is 55% of
        // lightColor in both color and opacity.
        Color beam = lightColor * 0.55f;
        builder.AddCone(new Vector3(0f, -4.2f, 0f), 4.2f, 1.1f, 14, beam, beam, false);
        return builder.Build();
    }

    /// <summary>
    /// Builds a crowd of simple figures from a fixed seed (1234), scattered over ±areaWidth/2 in x
    /// and 0–1.8 in z. Each figure is a tapered body and a head, and some have one raised arm.
    /// </summary>
    public static MeshData BuildCrowdSilhouette(int count, float areaWidth)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Random random = new Random(1234);
        Color[] palette = new Color[] { new Color(44, 38, 52), new Color(58, 46, 56), new Color(36, 40, 56), new Color(64, 36, 40), new Color(40, 56, 50) };
        // count is capped at 140. Zero or a negative count adds no figures and returns an empty
        // mesh.
        count = Math.Min(count, 140);
        for (int person = 0; person < count; person++)
        {
            float x = (float)(random.NextDouble() - 0.5) * areaWidth;
            float z = (float)random.NextDouble() * 1.8f;
            float bodyHeight = 0.55f + (float)random.NextDouble() * 0.2f;
            Color color = palette[random.Next(palette.Length)];
            builder.AddTaper(new Vector3(x, 0f, z), bodyHeight, 0.06f, 0.055f, 0.09f, 0.06f, 6, color, color, false);
            // The head is the body color plus (30, 24, 24). With the palette's largest channel at
            // 64, the result stays far below 255.
            builder.AddEllipsoid(new Vector3(x, bodyHeight + 0.07f, z), new Vector3(0.058f, 0.07f, 0.06f), 3, 6, new Color(color.R + 30, color.G + 24, color.B + 24));
            // About 35% raise one arm on a random side. About a quarter of those get a small pale
            // box above the hand. These draws happen only for raised arms, so they change how many
            // random values each figure uses.
            if (random.NextDouble() < 0.35)
            {
                float side = random.NextDouble() < 0.5 ? -1f : 1f;
                builder.AddTaper(new Vector3(x + side * 0.1f, bodyHeight - 0.05f, z), 0.3f, 0.028f, 0.028f, 0.02f, 0.02f, 5, color, color, false);
                if (random.NextDouble() < 0.25)
                {
                    builder.AddBox(new Vector3(x + side * 0.12f, bodyHeight + 0.28f, z), new Vector3(0.06f, 0.07f, 0.04f), new Color(255, 240, 180));
                }
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a blocky visitor from boxes and a sphere: legs, torso, arms, head and a hair block,
    /// 0.425 tall in all.
    /// </summary>
    public static MeshData BuildVisitor(Color shirt, Color pants, Color hair, Color skin)
    {
        MeshBuilder builder = new MeshBuilder { Material = 0 };
        builder.AddBox(new Vector3(-0.035f, 0.09f, 0f), new Vector3(0.055f, 0.18f, 0.07f), pants);
        builder.AddBox(new Vector3(0.035f, 0.09f, 0f), new Vector3(0.055f, 0.18f, 0.07f), pants);
        builder.AddBox(new Vector3(0f, 0.255f, 0f), new Vector3(0.14f, 0.15f, 0.085f), shirt);
        builder.AddBox(new Vector3(-0.1f, 0.25f, 0f), new Vector3(0.04f, 0.14f, 0.05f), MeshBuilder.Shade(shirt, 0.9f));
        builder.AddBox(new Vector3(0.1f, 0.25f, 0f), new Vector3(0.04f, 0.14f, 0.05f), MeshBuilder.Shade(shirt, 0.9f));
        builder.AddSphere(new Vector3(0f, 0.37f, 0f), 0.05f, 3, 6, skin);
        builder.AddBox(new Vector3(0f, 0.405f, 0.006f), new Vector3(0.095f, 0.04f, 0.095f), hair);
        return builder.Build();
    }

    /// <summary>
    /// Builds the visitor's upper body from the hips at about 0.15 up to the hair at about 0.43,
    /// without arms or legs. BuildVisitorLeg and BuildVisitorArm supply those as separate meshes.
    /// </summary>
    public static MeshData BuildVisitorBody(Color shirt, Color pants, Color hair, Color skin)
    {
        MeshBuilder builder = new MeshBuilder { Material = 0 };
        builder.AddEllipsoid(new Vector3(0f, 0.19f, 0f), new Vector3(0.066f, 0.04f, 0.044f), 3, 8, pants);
        builder.AddTaper(new Vector3(0f, 0.195f, 0f), 0.115f, 0.056f, 0.039f, 0.074f, 0.046f, 8, shirt, shirt, false);
        builder.AddEllipsoid(new Vector3(0f, 0.305f, 0f), new Vector3(0.086f, 0.03f, 0.047f), 3, 8, shirt);
        builder.AddTaper(new Vector3(0f, 0.325f, 0f), 0.03f, 0.019f, 0.019f, 0.016f, 0.016f, 6, skin, skin, false);
        builder.AddEllipsoid(new Vector3(0f, 0.375f, 0f), new Vector3(0.043f, 0.052f, 0.046f), 4, 8, skin);
        builder.AddEllipsoid(new Vector3(0f, 0.389f, 0.012f), new Vector3(0.047f, 0.046f, 0.048f), 3, 8, hair);
        return builder.Build();
    }

    /// <summary>
    /// The leg hangs below its origin: the taper covers -0.15 to 0 and the shoe sits at about
    /// -0.168. Rotating the mesh about its origin therefore swings the leg from its top.
    /// </summary>
    public static MeshData BuildVisitorLeg(Color pants)
    {
        MeshBuilder builder = new MeshBuilder { Material = 0 };
        Color shoe = new Color(34, 32, 34);
        builder.AddTaper(new Vector3(0f, -0.15f, 0f), 0.15f, 0.021f, 0.023f, 0.031f, 0.033f, 7, pants, pants, false);
        builder.AddEllipsoid(new Vector3(0f, -0.168f, -0.012f), new Vector3(0.027f, 0.014f, 0.04f), 2, 6, shoe);
        return builder.Build();
    }

    /// <summary>
    /// The arm also hangs from its origin, from the shoulder sphere at -0.005 down to the hand at
    /// -0.148, so it pivots at the shoulder.
    /// </summary>
    public static MeshData BuildVisitorArm(Color sleeve, Color skin)
    {
        MeshBuilder builder = new MeshBuilder { Material = 0 };
        Color sleeveShade = MeshBuilder.Shade(sleeve, 0.92f);
        builder.AddSphere(new Vector3(0f, -0.005f, 0f), 0.028f, 3, 6, sleeveShade);
        builder.AddTaper(new Vector3(0f, -0.095f, 0f), 0.095f, 0.02f, 0.02f, 0.026f, 0.026f, 6, sleeveShade, sleeveShade, false);
        builder.AddTaper(new Vector3(0f, -0.14f, 0f), 0.047f, 0.014f, 0.014f, 0.018f, 0.018f, 6, skin, skin, false);
        builder.AddSphere(new Vector3(0f, -0.148f, 0f), 0.0185f, 3, 6, skin);
        return builder.Build();
    }

    /// <summary>
    /// Builds a fixed 14-wide stretch of road along X, centered on z = 5: sidewalks at ±0.64, curbs
    /// at ±0.49, edge lines at ±0.43, dashed center marks and an 8-stripe crosswalk.
    /// </summary>
    public static MeshData BuildRoadDetails()
    {
        MeshBuilder builder = new MeshBuilder();
        Color curb = new Color(176, 172, 164);
        Color sidewalk = new Color(138, 134, 128);
        Color paint = new Color(238, 236, 226);
        builder.Material = 9;
        foreach (float side in new float[] { -1f, 1f })
        {
            builder.AddBox(new Vector3(0f, 0.022f, 5f + side * 0.64f), new Vector3(14f, 0.044f, 0.28f), sidewalk);
            builder.AddBox(new Vector3(0f, 0.026f, 5f + side * 0.49f), new Vector3(14f, 0.052f, 0.035f), curb);
        }

        builder.Material = 13;
        // Dashes every 0.4 from -6.8, each 0.22 long and shifted +0.11 so the dash starts at x. x
        // is summed in float, so rounding decides whether a dash starts close to +6.8.
        for (float x = -6.8f; x < 6.8f; x += 0.4f)
        {
            builder.AddBox(new Vector3(x + 0.11f, 0.019f, 5f), new Vector3(0.22f, 0.01f, 0.022f), paint);
        }

        foreach (float side in new float[] { -1f, 1f })
        {
            builder.AddBox(new Vector3(0f, 0.019f, 5f + side * 0.43f), new Vector3(14f, 0.01f, 0.012f), paint);
        }

        for (int stripe = 0; stripe < 8; stripe++)
        {
            // Eight crosswalk stripes, 0.13 apart, from x -1.45 to -0.54, each 0.78 long across
            // the road.
            builder.AddBox(new Vector3(-1.45f + stripe * 0.13f, 0.019f, 5f), new Vector3(0.07f, 0.01f, 0.78f), paint);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a laser beam from the origin to z = 9: a thin 0.016 core inside a wider 0.05 glow
    /// box.
    /// </summary>
    public static MeshData BuildLaser(Color color)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.AddBox(new Vector3(0f, 0f, 4.5f), new Vector3(0.016f, 0.016f, 9f), color);
        // The glow keeps the beam's RGB with alpha 40. The int casts select the Color(int, int,
        // int, int) constructor.
        builder.AddBox(new Vector3(0f, 0f, 4.5f), new Vector3(0.05f, 0.05f, 9f), new Color((int)color.R, (int)color.G, (int)color.B, 40));
        return builder.Build();
    }

    /// <summary>
    /// Builds a guard figure on the visitor-body proportions, with limbs, a vest in the caller's
    /// color, two light reflective bands, a dark cap and a brim.
    /// </summary>
    public static MeshData BuildGuard(Color vest)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Color dark = new Color(30, 30, 34);
        Color skin = new Color(226, 184, 150);
        Color reflector = new Color(235, 235, 235);
        foreach (float side in new float[] { -1f, 1f })
        {
            builder.AddLimb(new Vector3(side * 0.035f, 0.19f, 0f), new Vector3(side * 0.035f, 0.01f, 0f), 0.034f, 0.024f, 7, dark, false);
            builder.AddEllipsoid(new Vector3(side * 0.035f, 0.012f, -0.012f), new Vector3(0.028f, 0.014f, 0.042f), 2, 6, new Color(20, 20, 22));
            builder.AddLimb(new Vector3(side * 0.098f, 0.31f, 0f), new Vector3(side * 0.105f, 0.17f, 0f), 0.028f, 0.021f, 6, dark, false);
            builder.AddSphere(new Vector3(side * 0.105f, 0.165f, 0f), 0.019f, 3, 6, skin);
        }

        builder.AddEllipsoid(new Vector3(0f, 0.19f, 0f), new Vector3(0.068f, 0.04f, 0.045f), 3, 8, dark);
        builder.AddTaper(new Vector3(0f, 0.195f, 0f), 0.115f, 0.058f, 0.041f, 0.077f, 0.048f, 8, vest, vest, false);
        // The reflective bands, at 0.228 and 0.278, are tapers slightly wider than the vest taper
        // at those heights, so they sit just outside it.
        builder.AddTaper(new Vector3(0f, 0.228f, 0f), 0.018f, 0.0625f, 0.0435f, 0.064f, 0.0445f, 8, reflector, reflector, false);
        builder.AddTaper(new Vector3(0f, 0.278f, 0f), 0.018f, 0.0685f, 0.0455f, 0.0695f, 0.0465f, 8, reflector, reflector, false);
        builder.AddEllipsoid(new Vector3(0f, 0.305f, 0f), new Vector3(0.088f, 0.03f, 0.048f), 3, 8, vest);
        builder.AddTaper(new Vector3(0f, 0.325f, 0f), 0.03f, 0.019f, 0.019f, 0.016f, 0.016f, 6, skin, skin, false);
        builder.AddEllipsoid(new Vector3(0f, 0.375f, 0f), new Vector3(0.043f, 0.052f, 0.046f), 4, 8, skin);
        builder.AddEllipsoid(new Vector3(0f, 0.403f, 0.002f), new Vector3(0.052f, 0.028f, 0.052f), 3, 8, dark);
        builder.AddBox(new Vector3(0f, 0.395f, -0.055f), new Vector3(0.085f, 0.012f, 0.04f), dark);
        return builder.Build();
    }

    /// <summary>
    /// Builds a narrow cabin: a base plate, a blue body, a light roof, and a door with a handle, a
    /// sign and a vent strip on its +z face.
    /// </summary>
    public static MeshData BuildDixi()
    {
        MeshBuilder builder = new MeshBuilder { Material = 13 };
        Color body = new Color(60, 110, 190);
        Color roof = new Color(235, 235, 238);
        Color door = new Color(40, 78, 140);
        Color vent = new Color(30, 40, 60);
        builder.AddBox(new Vector3(0f, 0.02f, 0f), new Vector3(0.28f, 0.04f, 0.28f), new Color(70, 70, 74));
        builder.AddBox(new Vector3(0f, 0.29f, 0f), new Vector3(0.25f, 0.5f, 0.25f), body);
        builder.AddBox(new Vector3(0f, 0.56f, 0f), new Vector3(0.27f, 0.035f, 0.27f), roof);
        builder.AddBox(new Vector3(0f, 0.27f, 0.128f), new Vector3(0.15f, 0.42f, 0.012f), door);
        builder.AddBox(new Vector3(0.05f, 0.27f, 0.138f), new Vector3(0.02f, 0.05f, 0.012f), new Color(220, 220, 225));
        builder.AddBox(new Vector3(0f, 0.45f, 0.14f), new Vector3(0.09f, 0.035f, 0.01f), new Color(235, 235, 235));
        builder.AddBox(new Vector3(0f, 0.49f, 0.128f), new Vector3(0.18f, 0.02f, 0.012f), vent);
        return builder.Build();
    }

    /// <summary>
    /// Builds a trailer with three doors on its +z side, four wheels and a drawbar out to x =
    /// -0.68.
    /// </summary>
    public static MeshData BuildToiletTrailer()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 13;
        Color body = new Color(228, 228, 222);
        Color roof = new Color(180, 182, 186);
        Color door = new Color(60, 110, 190);
        Color chassis = new Color(30, 30, 34);
        builder.AddBox(new Vector3(0f, 0.07f, 0f), new Vector3(0.88f, 0.05f, 0.34f), chassis);
        builder.AddBox(new Vector3(0f, 0.31f, 0f), new Vector3(0.9f, 0.4f, 0.38f), body);
        builder.AddBox(new Vector3(0f, 0.525f, 0f), new Vector3(0.94f, 0.035f, 0.42f), roof);
        // Doors at x = -0.29, 0 and 0.29. Each handle is 0.07 to the right of its door center.
        for (int slot = -1; slot <= 1; slot++)
        {
            builder.AddBox(new Vector3(slot * 0.29f, 0.28f, 0.196f), new Vector3(0.2f, 0.32f, 0.012f), door);
            builder.AddBox(new Vector3(slot * 0.29f + 0.07f, 0.28f, 0.206f), new Vector3(0.02f, 0.04f, 0.01f), new Color(235, 235, 235));
        }

        foreach (float wheelX in new float[] { -0.28f, 0.28f })
        {
            builder.AddCylinderAxisX(new Vector3(wheelX, 0.07f, 0.12f), 0.06f, 0.07f, 10, chassis, chassis);
        }

        foreach (float wheelX in new float[] { -0.28f, 0.28f })
        {
            builder.AddCylinderAxisX(new Vector3(wheelX, 0.07f, -0.12f), 0.06f, 0.07f, 10, chassis, chassis);
        }

        builder.AddBeamBetween(new Vector3(-0.45f, 0.1f, 0f), new Vector3(-0.68f, 0.08f, 0f), 0.04f, chassis);
        return builder.Build();
    }

    /// <summary>
    /// Builds a shower tent: four poles, canvas on the back and both sides with the +z front left
    /// open, a four-sided pyramid roof and a rail.
    /// </summary>
    public static MeshData BuildShowerTent()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 7;
        Color roof = new Color(110, 170, 215);
        Color pole = new Color(200, 200, 205);
        Color canvas = new Color(230, 240, 248);
        foreach (float sideX in new float[] { -1f, 1f })
        {
            foreach (float sideZ in new float[] { -1f, 1f })
            {
                builder.AddCylinder(new Vector3(sideX * 0.26f, 0f, sideZ * 0.22f), 0.42f, 0.012f, 6, pole, pole, true);
            }
        }

        builder.AddBox(new Vector3(0f, 0.21f, -0.22f), new Vector3(0.54f, 0.4f, 0.012f), canvas);
        builder.AddBox(new Vector3(-0.26f, 0.21f, 0f), new Vector3(0.012f, 0.4f, 0.44f), canvas);
        builder.AddBox(new Vector3(0.26f, 0.21f, 0f), new Vector3(0.012f, 0.4f, 0.44f), canvas);
        // A four-segment cone gives a pyramid. Its 0.42 radius matches the pole corners at (±0.26,
        // ±0.22), whose distance from the center is about 0.34, so the roof overhangs.
        builder.AddCone(new Vector3(0f, 0.42f, 0f), 0.2f, 0.42f, 4, roof, roof, false);
        builder.AddBox(new Vector3(0f, 0.3f, 0.1f), new Vector3(0.2f, 0.012f, 0.012f), new Color(140, 140, 150));
        return builder.Build();
    }

    /// <summary>
    /// Builds a shower trailer: chassis, body, a colored band, two frosted windows, a tank lying
    /// along X on the roof, and four wheels.
    /// </summary>
    public static MeshData BuildShowerTrailer()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 13;
        Color body = new Color(232, 234, 236);
        Color stripe = new Color(50, 120, 200);
        Color chassis = new Color(30, 30, 34);
        Color tank = new Color(190, 192, 198);
        builder.AddBox(new Vector3(0f, 0.07f, 0f), new Vector3(0.88f, 0.05f, 0.34f), chassis);
        builder.AddBox(new Vector3(0f, 0.31f, 0f), new Vector3(0.9f, 0.4f, 0.38f), body);
        builder.AddBox(new Vector3(0f, 0.34f, 0.196f), new Vector3(0.9f, 0.06f, 0.012f), stripe);
        // side takes -1 and then +1 (step 2), giving windows at x = ±0.22.
        for (int side = -1; side <= 1; side += 2)
        {
            builder.AddBox(new Vector3(side * 0.22f, 0.28f, 0.2f), new Vector3(0.16f, 0.3f, 0.012f), new Color(150, 200, 235));
        }

        builder.AddCylinderAxisX(new Vector3(0f, 0.6f, 0f), 0.55f, 0.09f, 10, tank, tank);
        foreach (float wheelX in new float[] { -0.28f, 0.28f })
        {
            foreach (float wheelZ in new float[] { -0.12f, 0.12f })
            {
                builder.AddCylinderAxisX(new Vector3(wheelX, 0.07f, wheelZ), 0.06f, 0.07f, 10, chassis, chassis);
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a fire truck with its cab toward -z: chassis, cab with windscreen, body with a white
    /// band, three chrome hatches, a roof ladder, a blue light bar, a bumper and six wheels.
    /// </summary>
    public static MeshData BuildFireTruck()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 13;
        Color red = new Color(196, 30, 34);
        Color dark = new Color(30, 30, 34);
        Color glass = new Color(80, 110, 140);
        Color chrome = new Color(190, 192, 198);
        Color white = new Color(240, 240, 240);
        builder.AddBox(new Vector3(0f, 0.16f, 0.1f), new Vector3(0.5f, 0.06f, 1.5f), dark);
        builder.AddBox(new Vector3(0f, 0.36f, -0.52f), new Vector3(0.5f, 0.34f, 0.42f), red);
        builder.AddBox(new Vector3(0f, 0.4f, -0.735f), new Vector3(0.46f, 0.14f, 0.01f), glass);
        builder.AddBox(new Vector3(0f, 0.34f, 0.28f), new Vector3(0.5f, 0.3f, 0.95f), red);
        builder.AddBox(new Vector3(0f, 0.325f, 0.28f), new Vector3(0.512f, 0.035f, 0.95f), white);
        for (int hatch = 0; hatch < 3; hatch++)
        {
            builder.AddBox(new Vector3(0f, 0.34f, -0.02f + hatch * 0.3f), new Vector3(0.516f, 0.2f, 0.2f), chrome);
        }

        builder.AddBeamBetween(new Vector3(-0.1f, 0.54f, -0.2f), new Vector3(-0.1f, 0.54f, 0.72f), 0.025f, chrome);
        builder.AddBeamBetween(new Vector3(0.1f, 0.54f, -0.2f), new Vector3(0.1f, 0.54f, 0.72f), 0.025f, chrome);
        // Nine rungs 0.1 apart from z -0.15 to 0.65, inside the rails, which run from -0.2 to
        // 0.72.
        for (int rung = 0; rung < 9; rung++)
        {
            builder.AddBox(new Vector3(0f, 0.54f, -0.15f + rung * 0.1f), new Vector3(0.2f, 0.012f, 0.012f), chrome);
        }

        builder.AddBox(new Vector3(0f, 0.57f, -0.5f), new Vector3(0.3f, 0.04f, 0.07f), new Color(50, 90, 230));
        builder.AddBox(new Vector3(0f, 0.215f, -0.745f), new Vector3(0.4f, 0.05f, 0.03f), dark);
        // Three wheel stations per side: z -0.5 under the cab, then 0.18 and 0.5 at the back.
        foreach (float wheelX in new float[] { -0.255f, 0.255f })
        {
            foreach (float wheelZ in new float[] { -0.5f, 0.18f, 0.5f })
            {
                builder.AddCylinderAxisX(new Vector3(wheelX, 0.1f, wheelZ), 0.07f, 0.1f, 10, dark, dark);
                builder.AddCylinderAxisX(new Vector3(wheelX + (wheelX < 0f ? -0.004f : 0.004f), 0.1f, wheelZ), 0.075f, 0.05f, 8, chrome, chrome);
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a shuttle bus with its front toward -z: chassis, body with a stripe, six side windows
    /// per side, windscreen, roof panel, headlights and four wheels.
    /// </summary>
    public static MeshData BuildShuttleBus()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 13;
        Color yellow = new Color(240, 190, 40);
        Color green = new Color(60, 150, 80);
        Color glass = new Color(70, 100, 130);
        Color dark = new Color(30, 30, 34);
        Color chrome = new Color(190, 192, 198);
        builder.AddBox(new Vector3(0f, 0.15f, 0f), new Vector3(0.5f, 0.06f, 1.6f), dark);
        builder.AddBox(new Vector3(0f, 0.34f, 0f), new Vector3(0.5f, 0.34f, 1.6f), yellow);
        builder.AddBox(new Vector3(0f, 0.34f, 0f), new Vector3(0.516f, 0.04f, 1.6f), green);
        // Windows 0.25 apart from z -0.62 to 0.63 on both sides, 0.256 from the center so they sit
        // 0.006 outside the 0.5-wide body.
        for (int window = 0; window < 6; window++)
        {
            builder.AddBox(new Vector3(0.256f, 0.42f, -0.62f + window * 0.25f), new Vector3(0.012f, 0.14f, 0.2f), glass);
            builder.AddBox(new Vector3(-0.256f, 0.42f, -0.62f + window * 0.25f), new Vector3(0.012f, 0.14f, 0.2f), glass);
        }

        builder.AddBox(new Vector3(0f, 0.44f, -0.805f), new Vector3(0.44f, 0.18f, 0.012f), glass);
        builder.AddBox(new Vector3(0f, 0.525f, 0f), new Vector3(0.46f, 0.03f, 1.5f), MeshBuilder.Shade(yellow, 1.1f));
        builder.AddBox(new Vector3(-0.15f, 0.235f, -0.806f), new Vector3(0.08f, 0.05f, 0.012f), new Color(255, 236, 170));
        builder.AddBox(new Vector3(0.15f, 0.235f, -0.806f), new Vector3(0.08f, 0.05f, 0.012f), new Color(255, 236, 170));
        foreach (float wheelX in new float[] { -0.255f, 0.255f })
        {
            foreach (float wheelZ in new float[] { -0.5f, 0.5f })
            {
                builder.AddCylinderAxisX(new Vector3(wheelX, 0.1f, wheelZ), 0.07f, 0.1f, 10, dark, dark);
                builder.AddCylinderAxisX(new Vector3(wheelX + (wheelX < 0f ? -0.004f : 0.004f), 0.1f, wheelZ), 0.075f, 0.05f, 8, chrome, chrome);
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a turbine tower: a foundation disc, a tall thin cone from 0.05 up to about 1.95, and
    /// a nacelle box at y 2. BuildWindTurbineRotor builds the rotor separately.
    /// </summary>
    public static MeshData BuildWindTurbineTower()
    {
        MeshBuilder builder = new MeshBuilder { Material = 13 };
        Color white = new Color(236, 238, 240);
        Color foundation = new Color(170, 174, 180);
        builder.AddCylinder(Vector3.Zero, 0.06f, 0.1f, 10, foundation, foundation, true);
        builder.AddCone(new Vector3(0f, 0.05f, 0f), 1.9f, 0.06f, 10, white, white, false);
        builder.AddBox(new Vector3(0f, 2f, 0.02f), new Vector3(0.11f, 0.1f, 0.3f), white);
        return builder.Build();
    }

    /// <summary>
    /// Builds a three-blade rotor in the XY plane around its origin, so turning the mesh about Z
    /// spins it.
    /// </summary>
    public static MeshData BuildWindTurbineRotor()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Color bladeColor = new Color(240, 242, 244);
        builder.AddSphere(Vector3.Zero, 0.07f, 4, 8, new Color(200, 204, 210));
        for (int blade = 0; blade < 3; blade++)
        {
            // Blades are 120° apart. along = (-sin, cos) puts blade 0 straight up (+Y), and across
            // is that direction turned 90° in the same plane.
            float angle = MathHelper.TwoPi * blade / 3f;
            Vector3 along = new Vector3(-(float)Math.Sin(angle), (float)Math.Cos(angle), 0f);
            Vector3 across = new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0f);
            Vector3 root = along * 0.08f;
            Vector3 tip = along * 0.95f;
            // Each blade tapers from 0.1 wide at the root (0.08 from the hub) to 0.024 at the tip
            // (0.95). The second quad repeats it with reversed winding at 88% shade, so it shows
            // from both sides.
            builder.AddQuad(root - across * 0.05f, root + across * 0.05f, tip + across * 0.012f, tip - across * 0.012f, bladeColor);
            builder.AddQuad(root - across * 0.05f, tip - across * 0.012f, tip + across * 0.012f, root + across * 0.05f, MeshBuilder.Shade(bladeColor, 0.88f));
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a row of tilted solar panels along +X, starting at x = 0, not centered. Panel i
    /// covers x = 0.5i to 0.5i + 0.44, leaving 0.06 gaps. Zero or negative panels give an empty
    /// mesh.
    /// </summary>
    public static MeshData BuildSolarPanels(int panels)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 13;
        Color cells = new Color(28, 46, 108);
        Color frame = new Color(190, 194, 200);
        Color grid = new Color(110, 130, 190);
        for (int panel = 0; panel < panels; panel++)
        {
            float x = panel * 0.5f;
            Vector3 lowLeft = new Vector3(x, 0.1f, 0.18f);
            Vector3 lowRight = new Vector3(x + 0.44f, 0.1f, 0.18f);
            // Each panel slopes from a low front edge (y 0.1, z 0.18) to a high back edge (y 0.4,
            // z -0.12).
            Vector3 highLeft = new Vector3(x, 0.4f, -0.12f);
            Vector3 highRight = new Vector3(x + 0.44f, 0.4f, -0.12f);
            builder.AddQuad(highLeft, highRight, lowRight, lowLeft, cells);
            for (int line = 1; line < 4; line++)
            {
                // Three grid lines at 25%, 50% and 75% up the slope, raised 0.004 in y and z so
                // they sit above the cell surface and not inside it.
                float t = line / 4f;
                builder.AddBeamBetween(
                    Vector3.Lerp(lowLeft, highLeft, t) + new Vector3(0f, 0.004f, 0.004f),
                    Vector3.Lerp(lowRight, highRight, t) + new Vector3(0f, 0.004f, 0.004f),
                    0.008f, grid);
            }

            builder.AddBeamBetween(lowLeft, highLeft, 0.016f, frame);
            builder.AddBeamBetween(lowRight, highRight, 0.016f, frame);
            builder.AddBeamBetween(lowLeft, lowRight, 0.016f, frame);
            builder.AddBeamBetween(highLeft, highRight, 0.016f, frame);
            // One post per panel, in the middle (x + 0.22), rising from the ground to just under
            // the high back edge.
            builder.AddBeamBetween(new Vector3(x + 0.22f, 0f, -0.1f), new Vector3(x + 0.22f, 0.36f, -0.1f), 0.02f, frame);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a merchandise stand: four poles, a striped two-sided awning, a front counter with
    /// folded shirts, a hanging rail with six shirts and a back board with three posters.
    /// </summary>
    public static MeshData BuildMerchStand()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Wood;
        Color wood = new Color(96, 66, 42);
        Color red = new Color(170, 28, 32);
        Color cream = new Color(238, 228, 206);
        Color black = new Color(30, 30, 34);
        foreach (float poleX in new float[] { -0.42f, 0.42f })
        {
            // The front poles, 0.7 tall at z 0.26, are shorter than the back poles, 0.82 tall at z
            // -0.26, matching the awning's slope from 0.82 at the back to 0.72 at the front.
            builder.AddCylinder(new Vector3(poleX, 0f, 0.26f), 0.7f, 0.014f, 6, wood, wood, true);
            builder.AddCylinder(new Vector3(poleX, 0f, -0.26f), 0.82f, 0.014f, 6, wood, wood, true);
        }

        for (int stripe = 0; stripe < 8; stripe++)
        {
            float x0 = -0.5f + stripe * 0.125f;
            float x1 = x0 + 0.125f;
            Color color = stripe % 2 == 0 ? red : cream;
            // Eight 0.125 stripes cover x -0.5 to 0.5, alternating red and cream. Each is drawn
            // again with reversed winding at 85% shade for the underside.
            builder.AddQuad(new Vector3(x0, 0.82f, -0.3f), new Vector3(x1, 0.82f, -0.3f), new Vector3(x1, 0.72f, 0.32f), new Vector3(x0, 0.72f, 0.32f), color);
            builder.AddQuad(new Vector3(x0, 0.82f, -0.3f), new Vector3(x0, 0.72f, 0.32f), new Vector3(x1, 0.72f, 0.32f), new Vector3(x1, 0.82f, -0.3f), MeshBuilder.Shade(color, 0.85f));
        }

        builder.AddBox(new Vector3(0f, 0.17f, 0.2f), new Vector3(0.9f, 0.34f, 0.2f), wood);
        builder.AddBox(new Vector3(0f, 0.35f, 0.2f), new Vector3(0.94f, 0.03f, 0.24f), new Color(120, 86, 56));
        Color[] shirtColors = new Color[] { new Color(30, 30, 34), new Color(180, 30, 36), new Color(200, 200, 205) };
        for (int column = 0; column < 3; column++)
        {
            for (int stack = 0; stack < 3; stack++)
            {
                // A 3×3 grid of folded shirts, stacking up by 0.025. Colors cycle by (column +
                // stack) % 3, so each row is shifted by one color from the row below.
                builder.AddBox(new Vector3(-0.3f + column * 0.14f, 0.385f + stack * 0.025f, 0.2f), new Vector3(0.11f, 0.022f, 0.1f), shirtColors[(column + stack) % 3]);
            }
        }

        builder.AddBeamBetween(new Vector3(-0.38f, 0.6f, -0.18f), new Vector3(0.38f, 0.6f, -0.18f), 0.015f, black);
        // Six hanging shirts 0.12 apart. Each is a body box plus two sleeve boxes 0.06 to either
        // side.
        for (int shirt = 0; shirt < 6; shirt++)
        {
            Color color = shirtColors[shirt % 3];
            float x = -0.3f + shirt * 0.12f;
            builder.AddBox(new Vector3(x, 0.5f, -0.18f), new Vector3(0.09f, 0.2f, 0.02f), color);
            builder.AddBox(new Vector3(x - 0.06f, 0.55f, -0.18f), new Vector3(0.03f, 0.07f, 0.02f), color);
            builder.AddBox(new Vector3(x + 0.06f, 0.55f, -0.18f), new Vector3(0.03f, 0.07f, 0.02f), color);
        }

        builder.AddBox(new Vector3(0f, 0.45f, -0.27f), new Vector3(0.84f, 0.5f, 0.02f), new Color(60, 44, 36));
        for (int poster = 0; poster < 3; poster++)
        {
            builder.AddBox(new Vector3(-0.27f + poster * 0.27f, 0.45f, -0.255f), new Vector3(0.2f, 0.3f, 0.01f), poster == 1 ? red : cream);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a VIP tent: floor, four poles, a pyramid roof with a gold rim, a back wall, a carpet
    /// running out the front, two sofas and a rope between two gold stanchions.
    /// </summary>
    public static MeshData BuildVipTent()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 7;
        Color canvas = new Color(244, 242, 238);
        Color gold = new Color(222, 178, 64);
        Color carpet = new Color(150, 24, 34);
        Color pole = new Color(230, 226, 220);
        Color sofa = new Color(40, 30, 50);
        builder.AddBox(new Vector3(0f, 0.012f, 0f), new Vector3(1.2f, 0.024f, 0.96f), new Color(120, 100, 80));
        foreach (float sideX in new float[] { -1f, 1f })
        {
            foreach (float sideZ in new float[] { -1f, 1f })
            {
                builder.AddCylinder(new Vector3(sideX * 0.55f, 0.02f, sideZ * 0.42f), 0.5f, 0.018f, 6, pole, pole, true);
            }
        }

        // A four-segment cone with radius 0.8 gives a pyramid roof over the poles at (±0.55,
        // ±0.42).
        builder.AddCone(new Vector3(0f, 0.5f, 0f), 0.34f, 0.8f, 4, canvas, canvas, false);
        builder.AddBox(new Vector3(0f, 0.505f, 0f), new Vector3(1.18f, 0.03f, 0.94f), gold);
        builder.AddBox(new Vector3(0f, 0.27f, -0.42f), new Vector3(1.1f, 0.46f, 0.012f), canvas);
        builder.AddBox(new Vector3(0f, 0.03f, 0.1f), new Vector3(0.36f, 0.012f, 1f), carpet);
        builder.AddBox(new Vector3(-0.3f, 0.1f, -0.25f), new Vector3(0.4f, 0.12f, 0.16f), sofa);
        builder.AddBox(new Vector3(-0.3f, 0.19f, -0.32f), new Vector3(0.4f, 0.12f, 0.03f), sofa);
        builder.AddBox(new Vector3(0.3f, 0.1f, -0.25f), new Vector3(0.4f, 0.12f, 0.16f), sofa);
        builder.AddBox(new Vector3(0.3f, 0.19f, -0.32f), new Vector3(0.4f, 0.12f, 0.03f), sofa);
        for (int stanchion = 0; stanchion < 2; stanchion++)
        {
            float x = stanchion == 0 ? -0.22f : 0.22f;
            builder.AddCylinder(new Vector3(x, 0.02f, 0.52f), 0.18f, 0.012f, 6, gold, gold, true);
            builder.AddSphere(new Vector3(x, 0.21f, 0.52f), 0.025f, 3, 6, gold);
        }

        // The rope hangs at 0.17 between the two stanchion tops, which rise 0.18 from y 0.02.
        builder.AddBeamBetween(new Vector3(-0.22f, 0.17f, 0.52f), new Vector3(0.22f, 0.17f, 0.52f), 0.01f, new Color(160, 30, 40));
        return builder.Build();
    }

    /// <summary>
    /// Builds a flame column from two translucent cones, an outer one 1 tall and an inner one 0.7
    /// tall and narrower. It uses material 10, which no other method in this file uses.
    /// </summary>
    public static MeshData BuildPyroColumn()
    {
        MeshBuilder builder = new MeshBuilder { Material = 10 };
        Color outerFlame = new Color(255, 120, 30, 120);
        Color innerFlame = new Color(255, 214, 120, 160);
        builder.AddCone(Vector3.Zero, 1f, 0.13f, 8, outerFlame, outerFlame, false);
        builder.AddCone(Vector3.Zero, 0.7f, 0.07f, 8, innerFlame, innerFlame, false);
        return builder.Build();
    }

    /// <summary>
    /// Builds a ground strip with soft edges from from to to: a solid core of half-width coreHalf,
    /// faded to fully clear over fringe on both sides. core set to false leaves out the middle band
    /// and keeps only the two fades.
    /// </summary>
    public static MeshData BuildSoftStrip(Vector3 from, Vector3 to, float coreHalf, float fringe, Color color, float coreAlpha, bool core, int material)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = material;
        Vector3 direction = to - from;
        // A near-zero length returns an empty mesh right away, so the normalization below never
        // sees a zero vector.
        if (direction.LengthSquared() < 1e-07f)
        {
            return builder.Build();
        }

        direction.Normalize();
        // Unlike BuildPathSegment, side is left at unit length here, and inner and outer scale it.
        // For a level segment the full half-width is coreHalf + fringe: 0.1 + 0.05 = 0.15.
        Vector3 side = Vector3.Cross(direction, Vector3.Up);
        // The lift is 0.0165, 0.0015 above the 0.015 that BuildPathSegment uses, so a strip drawn
        // over a path sits just above it.
        Vector3 lift = new Vector3(0f, 0.0165f, 0f);
        // The core color has its RGB multiplied by coreAlpha and its alpha set to 255·coreAlpha,
        // so color and opacity fade together. (200, 100, 40) with coreAlpha 0.5 gives (100, 50,
        // 20, 127).
        Color coreColor = new Color((int)(color.R * coreAlpha), (int)(color.G * coreAlpha), (int)(color.B * coreAlpha), (int)(255f * coreAlpha));
        Color clear = new Color(0, 0, 0, 0);
        float inner = coreHalf;
        float outer = coreHalf + fringe;
        // Left fringe: its outer corners are clear and its inner corners get the core color. The
        // right fringe below has the colors the other way round, so both fade outward.
        builder.AddGradientQuad(from - side * outer + lift, to - side * outer + lift, to - side * inner + lift, from - side * inner + lift, clear, clear, coreColor, coreColor);
        if (core)
        {
            builder.AddGradientQuad(from - side * inner + lift, to - side * inner + lift, to + side * inner + lift, from + side * inner + lift, coreColor, coreColor, coreColor, coreColor);
        }

        builder.AddGradientQuad(from + side * inner + lift, to + side * inner + lift, to + side * outer + lift, from + side * outer + lift, coreColor, coreColor, clear, clear);
        return builder.Build();
    }

    /// <summary>
    /// Builds a pond with a wobbly outline: a mud-to-grass bank ring, a water disc that goes from
    /// deep to shallow, stones on the bank and reed clumps at the shore. rx and rz set the radii
    /// and seed shapes the outline and the scatter.
    /// </summary>
    public static MeshData BuildPond(float rx, float rz, int seed)
    {
        MeshBuilder builder = new MeshBuilder();
        int segments = 28;
        Vector3 center = Vector3.Zero;
        Func<float, float, Vector3> shorePoint = (angle, scale) =>
        {
            // The wobble is 1 + 0.1·sin(3a + seed) + 0.06·sin(5a + 2·seed), between 0.84 and 1.16.
            // Every term repeats over a full turn, so the outline closes without a seam at 2π.
            float wobble = 1f + 0.1f * (float)Math.Sin(angle * 3f + seed) + 0.06f * (float)Math.Sin(angle * 5f + seed * 2f);
            // scale stretches the wobbly outline: the bank uses 0.85 to 1.45, the water 1, the
            // stones 1.12–1.40 and the reeds 1.02–1.22.
            return new Vector3((float)Math.Cos(angle) * rx * wobble * scale, 0f, (float)Math.Sin(angle) * rz * wobble * scale);
        };
        Vector3 bankLift = new Vector3(0f, 0.012f, 0f);
        Vector3 waterLift = new Vector3(0f, 0.026f, 0f);
        Color mud = new Color(78, 66, 50);
        Color grass = new Color(104, 140, 70);

        builder.Material = 2;
        builder.TileScale = 0.8f;
        for (int segment = 0; segment < segments; segment++)
        {
            float angle0 = MathHelper.TwoPi * segment / segments;
            float angle1 = MathHelper.TwoPi * (segment + 1) / segments;
            // Each bank quad runs from mud at 0.85 to grass at 1.45 of the shoreline. The inner
            // part, 0.85 to 1.0, is covered by the water, which sits 0.014 higher.
            builder.AddGradientQuad(
                shorePoint(angle0, 0.85f) + bankLift, shorePoint(angle0, 1.45f) + bankLift,
                shorePoint(angle1, 1.45f) + bankLift, shorePoint(angle1, 0.85f) + bankLift,
                mud, grass, grass, mud);
        }

        builder.Material = 14;
        Color deepWater = new Color(14, 56, 72);
        Color shallowWater = new Color(66, 124, 126);
        for (int segment = 0; segment < segments; segment++)
        {
            float angle0 = MathHelper.TwoPi * segment / segments;
            float angle1 = MathHelper.TwoPi * (segment + 1) / segments;
            // The water is a fan of 28 triangles: the center vertex is deep water and the
            // shoreline vertices are shallow.
            builder.AddGradientTri(center + waterLift, shorePoint(angle0, 1f) + waterLift, shorePoint(angle1, 1f) + waterLift, deepWater, shallowWater, shallowWater);
        }

        // A separate Random derived from seed. Each stone takes four draws and each reed clump two
        // plus three per blade, in that order, so changing any count moves every later item.
        Random random = new Random(seed * 31 + 7);
        builder.Material = 9;
        for (int stone = 0; stone < 9; stone++)
        {
            float angle = (float)(random.NextDouble() * Math.PI * 2d);
            float distance = 1.12f + (float)random.NextDouble() * 0.28f;
            float size = 0.045f + (float)random.NextDouble() * 0.05f;
            int gray = 120 + random.Next(50);
            // Stone size is 0.045–0.095. Each stone is raised by 35% of its size so it sits partly
            // above the bank, and is flattened to 0.7 in y. Gray 120–169 gets a slightly lower
            // blue channel.
            builder.AddEllipsoid(shorePoint(angle, distance) + new Vector3(0f, size * 0.35f, 0f), new Vector3(size * 1.3f, size * 0.7f, size), 3, 6, new Color(gray, gray, gray - 6));
        }

        builder.Material = 11;
        for (int clump = 0; clump < 9; clump++)
        {
            float angle = (float)(random.NextDouble() * Math.PI * 2d);
            float distance = 1.02f + (float)random.NextDouble() * 0.2f;
            Vector3 spot = shorePoint(angle, distance);
            for (int blade = 0; blade < 4; blade++)
            {
                float bladeHeight = 0.2f + (float)random.NextDouble() * 0.18f;
                Color reed = MeshBuilder.Shade(new Color(86, 130, 58), 0.8f + (float)random.NextDouble() * 0.4f);
                builder.AddCone(spot + new Vector3((blade - 1.5f) * 0.03f, 0.01f, (float)(random.NextDouble() - 0.5) * 0.05f), bladeHeight, 0.018f, 4, reed, reed, false);
            }

            // Clumps 0, 3 and 6 also get a cattail, so each pond has three.
            if (clump % 3 == 0)
            {
                Color cattail = new Color(96, 62, 40);
                builder.AddCylinder(spot + new Vector3(0.015f, 0.17f, 0f), 0.08f, 0.014f, 5, cattail, cattail, true);
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds an oak: a trunk with two short branches, then six overlapping leaf ellipsoids in four
    /// greens. VerticalGrain is on only for the bark.
    /// </summary>
    public static MeshData BuildOakTree()
    {
        MeshBuilder builder = new MeshBuilder { Material = 12, VerticalGrain = true };
        Color bark = new Color(88, 62, 42);
        builder.AddCylinder(Vector3.Zero, 0.34f, 0.055f, 7, bark, bark, true);
        builder.AddBeamBetween(new Vector3(0f, 0.26f, 0f), new Vector3(0.11f, 0.42f, 0.02f), 0.035f, bark);
        builder.AddBeamBetween(new Vector3(0f, 0.28f, 0f), new Vector3(-0.1f, 0.45f, -0.03f), 0.032f, bark);
        builder.Material = 11;
        builder.VerticalGrain = false;
        Color leaves = new Color(52, 118, 48);
        Color leavesLight = new Color(70, 138, 56);
        Color leavesBright = new Color(88, 154, 62);
        Color leavesDark = new Color(42, 100, 44);
        builder.AddEllipsoid(new Vector3(0f, 0.52f, 0f), new Vector3(0.3f, 0.22f, 0.3f), 4, 9, leaves);
        builder.AddEllipsoid(new Vector3(0.17f, 0.46f, 0.1f), new Vector3(0.2f, 0.16f, 0.2f), 4, 8, leavesLight);
        builder.AddEllipsoid(new Vector3(-0.17f, 0.48f, -0.09f), new Vector3(0.21f, 0.17f, 0.2f), 4, 8, leavesDark);
        builder.AddEllipsoid(new Vector3(0.04f, 0.68f, -0.05f), new Vector3(0.21f, 0.15f, 0.21f), 4, 8, leavesBright);
        builder.AddEllipsoid(new Vector3(-0.08f, 0.44f, 0.18f), new Vector3(0.17f, 0.13f, 0.17f), 3, 8, leavesLight);
        builder.AddEllipsoid(new Vector3(0.14f, 0.6f, -0.14f), new Vector3(0.16f, 0.12f, 0.16f), 3, 8, leaves);
        return builder.Build();
    }

    /// <summary>
    /// Builds a birch: a pale trunk with six dark bands and four light-green leaf ellipsoids.
    /// </summary>
    public static MeshData BuildBirchTree()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 12;
        builder.VerticalGrain = true;
        Color bark = new Color(214, 212, 202);
        Color bands = new Color(52, 48, 44);
        builder.AddCylinder(Vector3.Zero, 0.62f, 0.032f, 7, bark, bark, true);
        for (int band = 0; band < 6; band++)
        {
            // Bands 0.09 apart from y 0.08 to 0.53, each 0.02 tall with radius 0.034, just wider
            // than the 0.032 trunk so they show on its surface.
            builder.AddCylinder(new Vector3(0f, 0.08f + band * 0.09f, 0f), 0.02f, 0.034f, 7, bands, bands, false);
        }

        builder.Material = 11;
        builder.VerticalGrain = false;
        Color leaves = new Color(112, 166, 66);
        Color leavesLight = new Color(134, 182, 76);
        Color leavesDark = new Color(92, 146, 60);
        builder.AddEllipsoid(new Vector3(0f, 0.66f, 0f), new Vector3(0.17f, 0.24f, 0.17f), 4, 8, leaves);
        builder.AddEllipsoid(new Vector3(0.08f, 0.52f, 0.05f), new Vector3(0.13f, 0.17f, 0.13f), 3, 8, leavesLight);
        builder.AddEllipsoid(new Vector3(-0.08f, 0.56f, -0.05f), new Vector3(0.14f, 0.18f, 0.14f), 3, 8, leavesDark);
        builder.AddEllipsoid(new Vector3(0.02f, 0.84f, 0f), new Vector3(0.11f, 0.14f, 0.11f), 3, 8, leavesLight);
        return builder.Build();
    }

    /// <summary>
    /// Builds a pine: a tall trunk with one branch and four flat needle ellipsoids near the top.
    /// </summary>
    public static MeshData BuildPineTree()
    {
        MeshBuilder builder = new MeshBuilder { Material = 12, VerticalGrain = true };
        Color bark = new Color(112, 72, 48);
        builder.AddCylinder(Vector3.Zero, 0.82f, 0.04f, 7, bark, bark, true);
        builder.AddBeamBetween(new Vector3(0f, 0.55f, 0f), new Vector3(0.14f, 0.72f, 0.04f), 0.025f, bark);
        builder.Material = 11;
        builder.VerticalGrain = false;
        Color needles = new Color(36, 92, 54);
        Color needlesLight = new Color(46, 108, 60);
        Color needlesDark = new Color(30, 78, 48);
        builder.AddEllipsoid(new Vector3(0f, 0.9f, 0f), new Vector3(0.3f, 0.09f, 0.28f), 3, 9, needles);
        builder.AddEllipsoid(new Vector3(0.16f, 0.76f, 0.05f), new Vector3(0.2f, 0.07f, 0.18f), 3, 8, needlesLight);
        builder.AddEllipsoid(new Vector3(-0.15f, 0.82f, -0.06f), new Vector3(0.2f, 0.07f, 0.18f), 3, 8, needlesDark);
        builder.AddEllipsoid(new Vector3(0.02f, 1.02f, 0f), new Vector3(0.18f, 0.07f, 0.16f), 3, 8, needlesLight);
        return builder.Build();
    }

    /// <summary>
    /// Builds a crowd with clothing, skin and hair colors, scattered over ±areaWidth/2 in x and
    /// 0–depth in z from the given seed. About 40% of the figures cheer with one raised arm.
    /// </summary>
    public static MeshData BuildCrowdSilhouette(int count, float areaWidth, int seed, float depth)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Random random = new Random(seed);
        Color[] shirts = new Color[]
        {
            new Color(150, 44, 52), new Color(52, 80, 140), new Color(60, 120, 84), new Color(150, 120, 50),
            new Color(96, 62, 130), new Color(70, 70, 78), new Color(170, 90, 50), new Color(40, 100, 120),
        };
        Color[] trousers = new Color[] { new Color(34, 40, 62), new Color(44, 44, 50), new Color(60, 52, 44), new Color(30, 52, 70) };
        Color[] skins = new Color[] { new Color(232, 190, 156), new Color(214, 160, 120), new Color(168, 116, 82), new Color(120, 80, 56), new Color(240, 206, 176) };
        Color[] hairs = new Color[] { new Color(30, 24, 22), new Color(70, 48, 30), new Color(150, 110, 54), new Color(190, 170, 120), new Color(90, 30, 28), new Color(50, 50, 56) };
        // count is clamped to 1–120. Unlike the other overload, zero or a negative count still
        // gives one figure.
        count = Math.Max(1, Math.Min(count, 120));
        for (int person = 0; person < count; person++)
        {
            float x = (float)(random.NextDouble() - 0.5) * areaWidth;
            float z = (float)random.NextDouble() * depth;
            float bodyHeight = 0.56f + (float)random.NextDouble() * 0.16f;
            Color shirt = shirts[random.Next(shirts.Length)];
            Color pants = trousers[random.Next(trousers.Length)];
            Color skin = skins[random.Next(skins.Length)];
            Color hair = hairs[random.Next(hairs.Length)];
            float legLength = bodyHeight * 0.42f;
            float torsoLength = bodyHeight * 0.34f;
            float headSize = 0.115f;
            // The head center is at legs + torso + half the head - 0.01. For bodyHeight 0.64 that
            // is 0.2688 + 0.2176 + 0.0575 - 0.01 ≈ 0.534.
            float headY = legLength + torsoLength + headSize / 2f - 0.01f;

            foreach (float side in new float[] { -1f, 1f })
            {
                // Two legs 0.04 to each side of the figure's x, from the ground to legLength.
                builder.AddTaper(new Vector3(x + side * 0.04f, 0f, z), legLength, 0.026f, 0.03f, 0.033f, 0.036f, 5, pants, pants, false);
            }

            builder.AddTaper(new Vector3(x, legLength - 0.01f, z), torsoLength + 0.01f, 0.07f, 0.045f, 0.09f, 0.05f, 6, shirt, shirt, false);
            builder.AddEllipsoid(new Vector3(x, headY, z), new Vector3(headSize * 0.46f, headSize * 0.54f, headSize * 0.5f), 3, 6, skin);
            builder.AddEllipsoid(new Vector3(x, headY + headSize * 0.12f, z + 0.008f), new Vector3(headSize * 0.5f, headSize * 0.48f, headSize * 0.52f), 2, 6, hair);

            // cheering and raisedSide are drawn for every figure. Only the light-box draw depends
            // on a branch, so the random draws per figure differ by at most one.
            bool cheering = random.NextDouble() < 0.4;
            float raisedSide = random.NextDouble() < 0.5 ? -1f : 1f;
            foreach (float side in new float[] { -1f, 1f })
            {
                if (cheering && side == raisedSide)
                {
                    // A raised arm rises 0.2 from just under the shoulder. The hand ellipsoid sits
                    // at its top, and a quarter of raised arms also hold a pale box 0.06 above the
                    // hand.
                    builder.AddTaper(new Vector3(x + side * 0.105f, legLength + torsoLength - 0.03f, z), 0.2f, 0.027f, 0.027f, 0.019f, 0.019f, 5, shirt, shirt, false);
                    builder.AddEllipsoid(new Vector3(x + side * 0.105f, legLength + torsoLength + 0.19f, z), new Vector3(0.024f, 0.028f, 0.024f), 2, 5, skin);
                    if (random.NextDouble() < 0.25)
                    {
                        builder.AddBox(new Vector3(x + side * 0.105f, legLength + torsoLength + 0.25f, z + 0.01f), new Vector3(0.06f, 0.07f, 0.02f), new Color(255, 240, 180));
                    }
                }
                else
                {
                    // Lowered arms start just above the hips (5% up the torso) and run 90% of the
                    // torso length, next to the body.
                    builder.AddTaper(new Vector3(x + side * 0.105f, legLength + torsoLength * 0.05f, z), torsoLength * 0.9f, 0.017f, 0.02f, 0.026f, 0.026f, 5, shirt, shirt, false);
                }
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a figure lying face-up along Z: torso at the origin, legs out to +0.3, head at -0.2,
    /// and both arms raised behind the head.
    /// </summary>
    public static MeshData BuildCrowdSurfer(Color shirt)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Color skin = new Color(226, 184, 150);
        Color pants = new Color(36, 44, 70);
        builder.AddEllipsoid(new Vector3(0f, 0.05f, 0.02f), new Vector3(0.075f, 0.045f, 0.15f), 3, 8, shirt);
        foreach (float side in new float[] { -1f, 1f })
        {
            builder.AddLimb(new Vector3(side * 0.035f, 0.05f, 0.12f), new Vector3(side * 0.04f, 0.045f, 0.3f), 0.032f, 0.022f, 6, pants, false);
            builder.AddLimb(new Vector3(side * 0.07f, 0.06f, -0.1f), new Vector3(side * 0.1f, 0.2f, -0.2f), 0.022f, 0.017f, 6, skin, false);
        }

        builder.AddEllipsoid(new Vector3(0f, 0.07f, -0.2f), new Vector3(0.045f, 0.05f, 0.05f), 3, 6, skin);
        return builder.Build();
    }

    /// <summary>
    /// Builds a bird: a body ellipsoid and two two-sided wings whose tips are lifted by flap ·
    /// 0.12.
    /// </summary>
    public static MeshData BuildBird(float flap)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = 0;
        Color plumage = new Color(44, 42, 50);
        builder.AddEllipsoid(Vector3.Zero, new Vector3(0.03f, 0.03f, 0.09f), 3, 6, plumage);
        foreach (float side in new float[] { -1f, 1f })
        {
            // Wing tips are 0.24 out on each side. flap 1 puts them 0.12 above the body, -1 puts
            // them 0.12 below, and 0 gives flat wings.
            Vector3 wingTip = new Vector3(side * 0.24f, flap * 0.12f, 0.02f);
            Vector3 rootBack = new Vector3(0f, 0f, -0.04f);
            Vector3 rootFront = new Vector3(0f, 0f, 0.06f);
            Vector3 tipFront = wingTip + new Vector3(0f, 0f, 0.05f);
            builder.AddQuad(rootBack, wingTip, tipFront, rootFront, plumage);
            // The same wing with reversed corner order, so it shows from above and below.
            builder.AddQuad(rootBack, rootFront, tipFront, wingTip, plumage);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a signpost with three boards at fixed heights (0.58, 0.46, 0.34). The yaws are in the
    /// order hall, camp, parking, and each color is tied to that order.
    /// </summary>
    public static MeshData BuildSignpost(float yawHall, float yawCamp, float yawParking)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Wood;
        Color post = new Color(120, 86, 56);
        Color cap = new Color(70, 52, 38);
        builder.AddBox(new Vector3(0f, 0.34f, 0f), new Vector3(0.07f, 0.68f, 0.07f), post);
        builder.AddCone(new Vector3(0f, 0.68f, 0f), 0.07f, 0.055f, 6, cap, cap, false);
        float[] yaws = new float[] { yawHall, yawCamp, yawParking };
        Color[] signColors = new Color[] { new Color(176, 40, 44), new Color(60, 140, 70), new Color(54, 96, 176) };
        float[] heights = new float[] { 0.58f, 0.46f, 0.34f };
        for (int sign = 0; sign < 3; sign++)
        {
            // A yaw of 0 points the board toward +z and π/2 toward +x.
            Vector3 direction = new Vector3((float)Math.Sin(yaws[sign]), 0f, (float)Math.Cos(yaws[sign]));
            Vector3 start = direction * 0.02f + new Vector3(0f, heights[sign], 0f);
            Vector3 end = direction * 0.3f + new Vector3(0f, heights[sign], 0f);
            // The board runs 0.02 to 0.3 out along the direction. A narrower, darker tip continues
            // to 0.36, and a pale stripe from 0.06 to 0.26 is raised 0.002 in y.
            builder.AddBeamBetween(start, end, 0.075f, signColors[sign]);
            builder.AddBeamBetween(end, direction * 0.36f + new Vector3(0f, heights[sign], 0f), 0.045f, MeshBuilder.Shade(signColors[sign], 0.85f));
            builder.AddBeamBetween(start + direction * 0.04f, direction * 0.26f + new Vector3(0f, heights[sign] + 0.002f, 0f), 0.02f, new Color(240, 236, 224));
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds two dark screens with frames and feet at x = ±4.35 in fixed positions.
    /// </summary>
    public static MeshData BuildStageTierLed()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Iron;
        Color screen = new Color(26, 26, 32);
        Color frame = new Color(110, 110, 120);
        foreach (float x in new float[] { -4.35f, 4.35f })
        {
            builder.AddBox(new Vector3(x, 1.7f, -0.06f), new Vector3(1.05f, 2.8f, 0.1f), screen);
            builder.AddBox(new Vector3(x, 3.12f, -0.06f), new Vector3(1.15f, 0.06f, 0.14f), frame);
            builder.AddBox(new Vector3(x, 0.27f, -0.06f), new Vector3(1.15f, 0.06f, 0.14f), frame);
            builder.AddBox(new Vector3(x - 0.45f, 0.15f, -0.06f), new Vector3(0.08f, 0.3f, 0.3f), frame);
            builder.AddBox(new Vector3(x + 0.45f, 0.15f, -0.06f), new Vector3(0.08f, 0.3f, 0.3f), frame);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a fixed truss: uprights at x = ±3.45 on footings, a top chord and a lower chord 7.1
    /// long, and struts and lamp boxes between the chords.
    /// </summary>
    public static MeshData BuildStageTierTruss()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Iron;
        Color truss = new Color(70, 70, 78);
        Color dark = new Color(24, 24, 28);
        foreach (float x in new float[] { -3.45f, 3.45f })
        {
            builder.AddBox(new Vector3(x, 1.95f, 1.45f), new Vector3(0.12f, 3.9f, 0.12f), truss);
            builder.AddBox(new Vector3(x, 0.05f, 1.45f), new Vector3(0.5f, 0.1f, 0.5f), dark);
        }

        builder.AddBox(new Vector3(0f, 3.95f, 1.45f), new Vector3(7.1f, 0.12f, 0.14f), truss);
        builder.AddBox(new Vector3(0f, 3.7f, 1.45f), new Vector3(7.1f, 0.06f, 0.08f), truss);
        // The inclusive loop gives 15 struts, 0.5 apart from -3.5 to 3.5, between the chords at
        // 3.7 and 3.95.
        for (int strut = 0; strut <= 14; strut++)
        {
            builder.AddBox(new Vector3(-3.5f + strut * 0.5f, 3.82f, 1.45f), new Vector3(0.04f, 0.26f, 0.05f), truss);
        }

        for (int light = 0; light < 7; light++)
        {
            // Seven lamp boxes at whole-number x from -3 to 3, just under the lower chord.
            builder.AddBox(new Vector3(-3f + light, 3.62f, 1.45f), new Vector3(0.2f, 0.16f, 0.2f), dark);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds two dark towers at x = ±4.9 with two red bands and a metal top.
    /// </summary>
    public static MeshData BuildStageTierTowers()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Iron;
        Color dark = new Color(40, 40, 46);
        Color red = new Color(150, 24, 28);
        Color metal = new Color(110, 110, 120);
        foreach (float x in new float[] { -4.9f, 4.9f })
        {
            builder.AddBox(new Vector3(x, 0.12f, 0.6f), new Vector3(0.6f, 0.24f, 0.6f), dark);
            builder.AddBox(new Vector3(x, 1f, 0.6f), new Vector3(0.34f, 1.5f, 0.34f), dark);
            builder.AddBox(new Vector3(x, 0.7f, 0.6f), new Vector3(0.38f, 0.07f, 0.38f), red);
            builder.AddBox(new Vector3(x, 1.3f, 0.6f), new Vector3(0.38f, 0.07f, 0.38f), red);
            builder.AddBox(new Vector3(x, 1.72f, 0.6f), new Vector3(0.5f, 0.08f, 0.5f), metal);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a pumpkin: a main ellipsoid with two darker side lobes to suggest ribs, and a stem
    /// box on top.
    /// </summary>
    public static MeshData BuildPumpkin()
    {
        MeshBuilder builder = new MeshBuilder { Material = 13 };
        Color orange = new Color(232, 112, 22);
        Color orangeDark = new Color(200, 86, 16);
        builder.AddEllipsoid(new Vector3(0f, 0.095f, 0f), new Vector3(0.13f, 0.1f, 0.13f), 5, 10, orange);
        builder.AddEllipsoid(new Vector3(-0.06f, 0.095f, 0f), new Vector3(0.09f, 0.095f, 0.11f), 4, 8, orangeDark);
        builder.AddEllipsoid(new Vector3(0.06f, 0.095f, 0f), new Vector3(0.09f, 0.095f, 0.11f), 4, 8, orangeDark);
        builder.AddBox(new Vector3(0f, 0.205f, 0f), new Vector3(0.03f, 0.05f, 0.03f), new Color(70, 90, 40));
        return builder.Build();
    }

    /// <summary>
    /// Builds an entrance arch: two posts at x = ±1.3, a crossbeam, a banner with gold edge strips,
    /// and a booth with a roof on each side at x = ±2.5.
    /// </summary>
    public static MeshData BuildGateArch()
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Wood;
        Color wood = new Color(84, 58, 40);
        Color gold = new Color(222, 178, 64);
        Color banner = new Color(150, 22, 28);
        Color boothRoof = new Color(120, 30, 34);
        foreach (float x in new float[] { -1.3f, 1.3f })
        {
            builder.AddBox(new Vector3(x, 0.85f, 0f), new Vector3(0.16f, 1.7f, 0.16f), wood);
        }

        builder.AddBox(new Vector3(0f, 1.72f, 0f), new Vector3(2.9f, 0.18f, 0.2f), wood);
        builder.Material = 7;
        builder.AddBox(new Vector3(0f, 1.36f, 0.02f), new Vector3(2.5f, 0.46f, 0.03f), banner);
        builder.Material = 0;
        builder.AddBox(new Vector3(0f, 1.6f, 0.045f), new Vector3(2.5f, 0.03f, 0.02f), gold);
        builder.AddBox(new Vector3(0f, 1.12f, 0.045f), new Vector3(2.5f, 0.03f, 0.02f), gold);
        builder.Material = Mat.Wood;
        foreach (float x in new float[] { -2.5f, 2.5f })
        {
            builder.AddBox(new Vector3(x, 0.3f, 0f), new Vector3(0.8f, 0.6f, 0.6f), wood);
            builder.AddBox(new Vector3(x, 0.64f, 0f), new Vector3(0.95f, 0.08f, 0.75f), boothRoof);
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds queue barriers: for each x in xs, a line of posts from z0 to z1 with tape between
    /// neighboring posts. An empty xs gives an empty mesh.
    /// </summary>
    public static MeshData BuildQueueBarriers(float z0, float z1, float[] xs)
    {
        MeshBuilder builder = new MeshBuilder();
        builder.Material = Mat.Iron;
        Color post = new Color(60, 60, 66);
        Color tape = new Color(170, 28, 34);
        // About one post per 0.9 of length, plus one, at least 2. z0 0 to z1 3 gives (int)3.33 + 1
        // = 4 posts at 0, 1, 2, 3. If z1 < z0, the negative result truncates toward zero and the
        // Max gives 2.
        int postCount = Math.Max(2, (int)((z1 - z0) / 0.9f) + 1);
        foreach (float x in xs)
        {
            for (int index = 0; index < postCount; index++)
            {
                float z = z0 + (z1 - z0) * index / (postCount - 1);
                builder.AddBox(new Vector3(x, 0.15f, z), new Vector3(0.05f, 0.3f, 0.05f), post);
                if (index > 0)
                {
                    // previousZ uses the same formula with index - 1, so each piece of tape spans
                    // exactly one gap. Math.Abs keeps its length positive when z1 < z0.
                    float previousZ = z0 + (z1 - z0) * (index - 1) / (postCount - 1);
                    builder.AddBox(new Vector3(x, 0.24f, (z + previousZ) / 2f), new Vector3(0.02f, 0.02f, Math.Abs(z - previousZ)), tape);
                }
            }
        }

        return builder.Build();
    }

    /// <summary>
    /// Builds a board in the caller's color, 0.84 × 0.5, centered at 0.5 on two thin poles.
    /// </summary>
    public static MeshData BuildBusBanner(Color board)
    {
        MeshBuilder builder = new MeshBuilder { Material = Mat.Iron };
        Color pole = new Color(50, 50, 56);
        builder.AddBox(new Vector3(-0.3f, 0.2f, 0f), new Vector3(0.03f, 0.4f, 0.03f), pole);
        builder.AddBox(new Vector3(0.3f, 0.2f, 0f), new Vector3(0.03f, 0.4f, 0.03f), pole);
        builder.Material = 13;
        builder.AddBox(new Vector3(0f, 0.5f, 0f), new Vector3(0.84f, 0.5f, 0.03f), board);
        return builder.Build();
    }
}
