/*
 * Loads the scene shader for each graphics device from two embedded compiled effects, preferring
 * version 2 and falling back to version 1. It keeps one LitEffect per device. GpuMesh calls Get
 * for lit and depth drawing, and calls Disable when a draw throws. A failed device gets null from
 * Get until Release removes it from Failed. Status holds a one-line description of the latest
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;

namespace ZalveTix
{
    public static class SceneShader
    {
        private const string ResourceName2 = "ZalveTix.SceneLit2.mgfxo";
        private const string ResourceName1 = "ZalveTix.SceneLit.mgfxo";

        private static readonly Dictionary<GraphicsDevice, LitEffect> PerDevice = new();
        private static readonly HashSet<GraphicsDevice> Failed = new();
        private static byte[] _bytes2;
        private static byte[] _bytes1;
        private static string _status = "noch nicht geprüft";
        private static bool _bytesTried;

        /// <summary>Eine Zeile für den Sichtbarkeits-Test aus dem Gesundheitsbericht.</summary>
        public static string Status
        {
            get
            {
                // The first read triggers the resource load, so the line shows whether the shaders
                // are embedded even before any device asks for them.
                if (!_bytesTried) LoadBytes();
                return _status;
            }
        }

        private static byte[] ReadResource(string name)
        {
            using Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
            // A missing resource yields null rather than an exception.
            if (s == null) return null;
            using var ms = new MemoryStream();
            s.CopyTo(ms);
            return ms.ToArray();
        }

        private static void LoadBytes()
        {
            // Set first, so a read that throws is not retried.
            _bytesTried = true;
            try
            {
                _bytes2 = ReadResource(ResourceName2);
                _bytes1 = ReadResource(ResourceName1);
                // Either version alone is enough; only both missing counts as not embedded.
                if (_bytes2 == null && _bytes1 == null)
                {
                    _status = "aus (Shader nicht in der .exe - mgfxc-Build-Schritt fehlgeschlagen?)";
                    return;
                }
                _status = "eingebettet, wird beim Öffnen einer 3D-Ansicht geladen";
            }
            catch (Exception ex)
            {
                _status = "aus (Lesefehler: " + Short(ex) + ")";
            }
        }

        /// <summary>Die erste Fehlerzeile - in der App-Zeile ist wenig Platz.</summary>
        private static string Short(Exception ex)
        {
            string s = ex.GetType().Name + ": " + ex.Message;
            s = s.Replace("\r", " ").Replace("\n", " ");
            // Cut to 160 characters: a 300-character message keeps its first 160.
            return s.Length <= 160 ? s : s.Substring(0, 160);
        }

        /// <summary>Null solange Stufe 0, der Shader nicht laufen will oder er umgefallen ist.</summary>
        public static LitEffect Get(GraphicsDevice device)
        {
            // Quality below 1 bypasses the caches entirely, so nothing is marked failed at that
            // level.
            if (Render3DSettings.Quality < 1) return null;
            if (PerDevice.TryGetValue(device, out var li)) return li;
            if (Failed.Contains(device)) return null;
            if (!_bytesTried) LoadBytes();
            if (_bytes2 == null && _bytes1 == null)
            {
                Failed.Add(device);
                return null;
            }
            string failures = "";
            if (_bytes2 != null)
            {
                try
                {
                    li = new LitEffect(device, new Effect(device, _bytes2));
                    PerDevice[device] = li;
                    _status = "aktiv (Version 2)";
                    return li;
                }
                catch (Exception ex) { failures = "Version 2 nicht ladbar (" + Short(ex) + "), "; }
            }
            if (_bytes1 != null)
            {
                try
                {
                    li = new LitEffect(device, new Effect(device, _bytes1));
                    PerDevice[device] = li;
                    _status = failures + "aktiv (Version 1)";
                    return li;
                }
                catch (Exception ex) { failures += "Laden fehlgeschlagen: " + Short(ex); }
            }
            // Reached only when every embedded version failed to load; the device stays refused
            // until Release.
            Failed.Add(device);
            _status = "aus (" + failures + ")";
            return null;
        }

        /// <summary>Aus mitten in einem Aufruf abgeschaltet – der Schatten fällt mit aus.</summary>
        public static void Disable(GraphicsDevice device, Exception ex)
        {
            if (PerDevice.TryGetValue(device, out var li))
            {
                // Errors while disposing are swallowed, so the device is still removed and marked
                // failed.
                try { li.Dispose(); } catch { }
            }
            PerDevice.Remove(device);
            Failed.Add(device);
            _status = "aus (Zeichenfehler: " + Short(ex) + ")";
        }

        /// <summary>Die Karte ging schief, die Szene bleibt. Im Gesundheitsbericht sichtbar.</summary>
        public static void NoteShadowFailure(Exception ex)
        {
            // Only the status text changes; the device is not marked failed, and Get keeps
            // returning its effect.
            _status = "aktiv, Schattenkarte aus (Fehler: " + Short(ex) + ")";
        }

        public static void Release(GraphicsDevice device)
        {
            if (PerDevice.TryGetValue(device, out var li))
            {
                li.Dispose();
                PerDevice.Remove(device);
            }
            // Removing the failure mark lets the next Get try loading again.
            Failed.Remove(device);
        }
    }
}
