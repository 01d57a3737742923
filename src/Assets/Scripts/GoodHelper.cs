/// <summary>
/// Makes ten-slot goods count arrays; ConvertGoods copies a shorter source into the start and
/// leaves the other slots zero.
/// </summary>
public static class GoodHelper
{
	public static int[] EmptyGoods()
	{
		return new int [10];
	}
	
	public static int[] ConvertGoods(int[] source)
	{
		int[] result = new int[10];
		for (int i = 0; i < source.Length; i++)
		{
			result[i] = source[i];
		}
		return result;
	}
}
