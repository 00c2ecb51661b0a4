/*
 * Names the four main music styles: Upbeat, Synth, Energetic and Smooth.
 */
namespace PeriodicTable
{
	public enum MainMusicType
	{
		Upbeat,
		Synth,
		Energetic,
		Smooth
	}
}
