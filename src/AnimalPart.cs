/// <summary>
/// One part of a creature: the variant it has in its category, an index into that category's
/// textures.
/// </summary>
public class AnimalPart
{
	public int iCatIndex;

	public AnimalPart( int iVariant )
	{
		iCatIndex = iVariant;
	}
}
