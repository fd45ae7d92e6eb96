/*
 * Declares an abstract ADC base type with no members to implement.
 */
namespace Fentetor.Drivers
{
	public abstract class ADC
	{

	}
}
