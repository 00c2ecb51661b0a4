/*
 * Declares UIFilledSprite, an empty subclass that inherits all of UISprite's behavior.
 */
namespace PeriodicTable
{
	public class UIFilledSprite : UISprite
	{
	}
}
