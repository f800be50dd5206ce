/*
 * Wraps a compiled shader so that meshes set up through a BasicEffect can be drawn either lit or
 * into a shadow depth map. The constructor resolves the shader parameters up front. Required ones
 * throw when missing; optional world parameters stay null, and every write to them is skipped. For
 * each draw, call Begin or BeginDepth, then SetMaterial or SetDepthMaterial, then Apply.
 * Scene-wide values from SceneFrame are pushed again only when SceneFrame.Version changes, and the
 * eye position is recomputed only when the view matrix changes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    public class LitEffect : IDisposable
    {
        /// <summary>
        /// Owned by this wrapper: Dispose disposes it.
        /// </summary>
        private readonly Effect _fx;
        /// <summary>
        /// _litTech falls back to whatever technique was current if SceneLit is absent; _depthTech
        /// is null when ShadowDepth is absent.
        /// </summary>
        private readonly EffectTechnique _litTech, _depthTech;

        /// <summary>
        /// Resolved with P, so construction fails if the shader lacks any of these.
        /// </summary>
        private readonly EffectParameter _world, _worldIT, _wvp;
        private readonly EffectParameter _eye, _ambient;
        private readonly EffectParameter _dir0, _col0, _spec0;
        private readonly EffectParameter _dir1, _col1;
        private readonly EffectParameter _dir2, _col2;
        private readonly EffectParameter _diffuse, _alpha, _lighting;
        private readonly EffectParameter _specStrength, _specPower, _bump;
        private readonly EffectParameter _fogOn, _fogStart, _fogEnd, _fogColor;
        private readonly EffectParameter _tex, _detail, _transl, _leafCut;
        /// <summary>
        /// From here on, except _tex, fields may be null and are written only through F or an
        /// explicit null check.
        /// </summary>
        private readonly EffectParameter _skyTop, _haze;
        private readonly EffectParameter _time, _windAmp, _wetness, _puddle, _snowCover, _snowAmt;
        private readonly EffectParameter _cloudShadow, _waterAmt;
        private readonly EffectParameter _pointPos, _pointCol, _pointCount;
        private readonly EffectParameter _shadowVP, _shadowOn, _shadowStrength, _shadowTexel, _shadowMap;
        /// <summary>
        /// A 1×1 single-channel texture holding 1.0, bound to ShadowMap whenever real shadows are
        /// off; null if creating it failed.
        /// </summary>
        private readonly Texture2D _dummyShadow;

        /// <summary>
        /// Camera position cached for _lastView; valid only once _haveView is true.
        /// </summary>
        private Vector3 _eyePos;
        private bool _haveView;

        // Zwei Techniken im selben Effekt: SceneLit (Standard) bzw. ShadowDepth (Schatten­tiefe).
        private bool _depthMode;

        /// <summary>
        /// True only when the shader declares LeafCut, which lets callers know cut-out foliage is
        /// supported.
        /// </summary>
        public bool HasLeafCut => _leafCut != null;
        /// <summary>Schattentiefe aktiv</summary>
        public bool DepthActive => _depthMode && _depthTech != null;
        /// <summary>Tiefen-Technik + Schattenkarte vorhanden (sonst bleibt die Szene schattenlos)</summary>
        public bool HasDepthTechnique => _depthTech != null && _shadowVP != null && _shadowMap != null;

        /// <summary>
        /// Lookup for required parameters; the exception names the missing one.
        /// </summary>
        private static EffectParameter P(Effect fx, string name)
        {
            EffectParameter p = fx.Parameters[name];
            if (p == null) throw new InvalidOperationException("Shader-Parameter fehlt: " + name);
            return p;
        }

        private static EffectParameter O(Effect fx, string name) { return fx.Parameters[name]; }  // darf fehlen

        public LitEffect(GraphicsDevice device, Effect fx)
        {
            _fx = fx;
            _world = P(fx, "World"); _worldIT = P(fx, "WorldInverseTranspose"); _wvp = P(fx, "WorldViewProjection");
            _eye = P(fx, "EyePosition"); _ambient = P(fx, "AmbientColor");
            _dir0 = P(fx, "LightDir0"); _col0 = P(fx, "LightColor0"); _spec0 = P(fx, "LightSpec0");
            _dir1 = P(fx, "LightDir1"); _col1 = P(fx, "LightColor1");
            _dir2 = P(fx, "LightDir2"); _col2 = P(fx, "LightColor2");
            _diffuse = P(fx, "DiffuseColor"); _alpha = P(fx, "Alpha"); _lighting = P(fx, "LightingOn");
            _specStrength = P(fx, "SpecStrength"); _specPower = P(fx, "SpecPower"); _bump = P(fx, "BumpStrength");
            _fogOn = P(fx, "FogOn"); _fogStart = P(fx, "FogStart"); _fogEnd = P(fx, "FogEnd"); _fogColor = P(fx, "FogColor");
            _tex = P(fx, "Tex");
            // The null check that follows only matters if there is neither a SceneLit technique
            // nor a current technique.
            _litTech = fx.Techniques["SceneLit"] ?? fx.CurrentTechnique;
            _depthTech = fx.Techniques["ShadowDepth"];
            if (_litTech == null) throw new InvalidOperationException("Shader ohne Technik");

            // Welt-Parameter – dürfen im Shader fehlen.
            _skyTop = O(fx, "SkyTop"); _haze = O(fx, "HazeAmount");
            _time = O(fx, "Time"); _windAmp = O(fx, "WindAmp"); _wetness = O(fx, "Wetness");
            _puddle = O(fx, "PuddleAmt"); _snowCover = O(fx, "SnowCover"); _snowAmt = O(fx, "SnowAmt");
            _cloudShadow = O(fx, "CloudShadow"); _waterAmt = O(fx, "WaterAmt"); _detail = O(fx, "DetailAmt");
            _transl = O(fx, "Translucency"); _leafCut = O(fx, "LeafCut");
            _pointPos = O(fx, "PointPos"); _pointCol = O(fx, "PointCol"); _pointCount = O(fx, "PointCount");
            _shadowVP = O(fx, "ShadowViewProj"); _shadowOn = O(fx, "ShadowOn");
            _shadowStrength = O(fx, "ShadowStrength"); _shadowTexel = O(fx, "ShadowTexel"); _shadowMap = O(fx, "ShadowMap");
            _fx.CurrentTechnique = _litTech;                 // nach der Abfrage bleibt die Licht-Technik aktiv

            // Dummy-Schattenkarte: eine Quelle ist immer zu binden (DirectX meckert sonst)
            try
            {
                // If this fails, _dummyShadow stays null and ApplyFrame leaves ShadowMap unchanged
                // while shadows are off.
                _dummyShadow = new Texture2D(device, 1, 1, false, SurfaceFormat.Single);
                _dummyShadow.SetData(new float[] { 1f });
            }
            catch { _dummyShadow = null; }
        }

        // ---- Techniken -----------------------------------------------------
        public void UseDepthTechnique(bool on)
        {
            // Asking for depth mode without a ShadowDepth technique silently keeps the lit
            // technique.
            _depthMode = on && _depthTech != null;
            _fx.CurrentTechnique = _depthMode ? _depthTech : _litTech;
        }

        // ---- Welt-Werte: nur wenn sich die Szenen-Version ändert ----
        private Matrix _lastView = Matrix.Identity;
        /// <summary>
        /// -1 makes the first Begin or BeginDepth push the frame values, unless SceneFrame.Version
        /// itself is -1.
        /// </summary>
        private int _frameVersion = -1;

        /// <summary>
        /// Float write that does nothing when the shader lacks the parameter.
        /// </summary>
        private static void F(EffectParameter p, float v) { if (p != null) p.SetValue(v); }

        private void ApplyFrame()
        {
            // Recorded first, so Begin and BeginDepth skip this until SceneFrame.Version changes
            // again.
            _frameVersion = SceneFrame.Version;
            F(_time, SceneFrame.Time);
            F(_wetness, SceneFrame.Wetness);
            F(_snowCover, SceneFrame.SnowCover);
            F(_cloudShadow, SceneFrame.CloudShadow);
            F(_haze, SceneFrame.Haze);
            if (_skyTop != null) _skyTop.SetValue(SceneFrame.SkyTop);
            if (_pointPos != null) _pointPos.SetValue(SceneFrame.PointPos);
            if (_pointCol != null) _pointCol.SetValue(SceneFrame.PointCol);
            F(_pointCount, SceneFrame.PointCount);
            // Shadows need all three: the scene's request, an actual shadow texture and a
            // ShadowMap slot. If ShadowOn is true but ShadowTexture is null, ShadowOn goes to 0
            // and the dummy texture is bound.
            bool shadowsOn = SceneFrame.ShadowOn && SceneFrame.ShadowTexture != null && _shadowMap != null;
            F(_shadowOn, shadowsOn ? 1f : 0f);
            F(_shadowStrength, SceneFrame.ShadowStrength);
            F(_shadowTexel, SceneFrame.ShadowTexel);
            if (_shadowVP != null) _shadowVP.SetValue(SceneFrame.ShadowViewProj);
            if (_shadowMap != null)
            {
                Texture2D tex = shadowsOn ? SceneFrame.ShadowTexture : _dummyShadow;
                if (tex != null) _shadowMap.SetValue(tex);
            }
        }

        public void Begin(BasicEffect be, Matrix world)
        {
            if (_frameVersion != SceneFrame.Version) ApplyFrame();
            Matrix viewM = be.View;
            // Inverting the view matrix is skipped while it is unchanged; the inverse's
            // translation is the camera position in world space.
            if (!_haveView || viewM != _lastView)
            {
                _lastView = viewM;
                _haveView = true;
                _eyePos = Matrix.Invert(viewM).Translation;
            }
            // Inverse transpose for transforming normals; for example, a uniform scale of 2 gives
            // a scale of 0.5 here.
            Matrix wit = Matrix.Transpose(Matrix.Invert(world));
            // Eine nicht invertierbare Welt-Matrix liefert NaN/Unendlich – dann die Welt direkt nehmen.
            if (float.IsNaN(wit.M11) || float.IsInfinity(wit.M11)) wit = world;
            _world.SetValue(world);
            _worldIT.SetValue(wit);
            // Row-vector order: world first, then view, then projection.
            _wvp.SetValue(world * viewM * be.Projection);
            _eye.SetValue(_eyePos);
            _ambient.SetValue(be.AmbientLightColor);
            DirectionalLight d0 = be.DirectionalLight0, d1 = be.DirectionalLight1, d2 = be.DirectionalLight2;
            // Disabled lights get zero colour so they add nothing, though their direction is still
            // written; only light 0 carries a specular colour.
            _dir0.SetValue(d0.Direction); _col0.SetValue(d0.Enabled ? d0.DiffuseColor : Vector3.Zero); _spec0.SetValue(d0.Enabled ? d0.SpecularColor : Vector3.Zero);
            _dir1.SetValue(d1.Direction); _col1.SetValue(d1.Enabled ? d1.DiffuseColor : Vector3.Zero);
            _dir2.SetValue(d2.Direction); _col2.SetValue(d2.Enabled ? d2.DiffuseColor : Vector3.Zero);
            _diffuse.SetValue(be.DiffuseColor);
            _alpha.SetValue(be.Alpha);
            // Shader switches are passed as floats, 1 for on and 0 for off.
            _lighting.SetValue(be.LightingEnabled ? 1f : 0f);
            _fogOn.SetValue(be.FogEnabled ? 1f : 0f);
            _fogStart.SetValue(be.FogStart);
            _fogEnd.SetValue(be.FogEnd);
            _fogColor.SetValue(be.FogColor);
        }

        /// <summary>Für die Schattentiefe: Sicht der Schattenkarte, Wind mit</summary>
        public void BeginDepth(Matrix world, float windAmp)
        {
            // Depth pass uses the shadow map's view-projection instead of the camera's, and leaves
            // WorldInverseTranspose, eye and light parameters as they were.
            if (_frameVersion != SceneFrame.Version) ApplyFrame();
            _world.SetValue(world);
            // Scaled by the scene's wind strength so that shadows sway with the lit geometry.
            F(_windAmp, windAmp * SceneFrame.WindStrength);
            _wvp.SetValue(world * SceneFrame.ShadowViewProj);
        }

        public void SetMaterial(GraphicsDevice device, int material, float meshWindAmp)
        {
            // The texture is cached per device by MaterialLibrary; an invalid or low-quality
            // request yields plain white.
            _tex.SetValue(MaterialLibrary.Get(device, material));
            // material indexes the Mat tables directly with no clamping here, unlike
            // MaterialLibrary.Get.
            _specStrength.SetValue(Mat.SpecStrength[material] * Mat.SpecScale);
            _specPower.SetValue(Mat.SpecPower[material]);
            _bump.SetValue(Mat.Bump[material]);
            // Three factors: mesh amplitude, per-material mask and global strength. For example,
            // with mask 0 the result is 0 whatever the mesh amplitude, so that material never
            // sways.
            F(_windAmp, meshWindAmp * Mat.WindMask[material] * SceneFrame.WindStrength);
            F(_puddle, Mat.Puddle[material]);
            F(_snowAmt, Mat.Snow[material]);
            F(_waterAmt, Mat.WaterAmt[material]);
            F(_detail, Mat.Detail[material]);
            F(_transl, Mat.Translucency[material]);
            F(_leafCut, Mat.LeafCut[material]);
        }

        /// <summary>Tiefen-Technik: nur die freigestellte Form – Blätter schneiden ein Loch</summary>
        public void SetDepthMaterial(int material)
        {
            F(_leafCut, Mat.LeafCut[material]);
        }

        /// <summary>
        /// Commits the parameters set so far by applying pass 0 of the current technique; it must
        /// run after Begin and SetMaterial and before the draw call, and any other passes are
        /// ignored.
        /// </summary>
        public void Apply() { _fx.CurrentTechnique.Passes[0].Apply(); }

        public void Dispose()
        {
            // Both the effect passed to the constructor and the dummy texture are disposed here.
            if (_dummyShadow != null) _dummyShadow.Dispose();
            _fx.Dispose();
        }
    }
}
