/*
 * Declares internal enums listing five scene kinds and three alignment options.
 */
using System.Text.Json;

namespace ZalveTix.DesktopUi;

internal enum SceneKind { Camp, Parking, Crew, Logistics, Market }

internal enum UiAlign { Left, Center, Right }
