/*
 * Presets the base stage control's musician, crowd, light and pyro values, and disables
 * interaction and its fullscreen button.
 */
namespace ZalveTix;

public class MenuStage3DControl : FestivalStage3DControl
{
	public MenuStage3DControl()
	{
		MusicianCount = 5;
		CrowdDensity = 200;
		CrowdMood = 85;
		LightTheme = 5;
		PyroEnabled = true;
		StageInfo = "";
	}

	protected override bool AllowInteraction => false;
	protected override bool ShowFullscreenButton => false;
}
