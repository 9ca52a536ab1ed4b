/*
 * Row and column pair whose values are set once in the constructor and are read-only from outside.
 */
using UnityEngine;

public class BlockCoor  
{
	public BlockCoor(int r, int c)
	{
		row = r;
		col = c;
	}

	public int row { get; private set; }
	public int col { get; private set; }
}
