/*
 * Declares ten states valued 0 to 9, Default first, Unknown last.
 */
namespace Framework
{
	enum SNState
	{
		Default, Invalid, NotInDelivery, NotInPP, InvalidChannel, Sold1, Sold2, HasPP, Over14, Unknown
	}
}
