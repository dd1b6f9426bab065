/*
 * Stores GameObjects on the 32 squares of an 8x8 board where x+y is odd, four per row in one
 * array.
 */
using UnityEngine;

public class GameObjPoint{
	public GameObject[] Point;
	public GameObjPoint()
	{
		Point = new GameObject[32];
		for(int i=0;i<32;i++)
		{
			Point[i]=null;
		}
	}
	public void Set(int x, int y, GameObject a)
	{
		if ((x < 0) || (x >= 8) || (y < 0) || (y >= 8))
			return;
		if ((x + y) % 2 == 0)
			return;
		// An occupied square is not overwritten, but null still clears it.
		if ((Point[4 * y + x / 2] != null) && (a != null))
			return;
		// The packed index works like this: (3,0) maps to 1, and (0,1) maps to 4.
		Point[4 * y + x / 2] = a;
	}
	public GameObject Get(int x, int y)
	{
		if ((x < 0) || (x >= 8) || (y < 0) || (y >= 8))
			return null;
		if ((x + y) % 2 == 0)
			return null;
		return Point[4 * y + x / 2];
	}
}
