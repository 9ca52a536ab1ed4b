/*
 * Value-type pair of row and column stored as public fields that can be changed.
 */
using UnityEngine;

public struct Index2D
{
	public int row;
	public int col;

	public Index2D(int _row, int _col)
	{
		row = _row;
		col = _col;
	}
}
