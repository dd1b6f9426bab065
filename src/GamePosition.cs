/*
 * Holds a checkers position as 32 Int16 cells, one per playable dark square of an 8x8 board: 0 is
 * empty, 1 and 2 are w and W, -1 and -2 are b and B. Get and both Set overloads map (x, y) to a
 * Desk index the same way, and GetC and Set(char) translate between these numbers and letters.
 */
using UnityEngine;
using System;

public class GamePosition
{

    public Int16[] Desk = new Int16[32];
	public string name;
    public int color;
    public int pl_color;
    public string name1;
    public string name2;

    public GamePosition()
    {
        for (int i = 0; i < 32; i++)
        {
            Desk[i] = 0;
        }
		name=string.Empty;
    }

    /// <summary>
    /// Builds the starting layout: indices 0-11 (rows 0-2) get -1, 12-19 stay empty, and 20-31
    /// (rows 5-7) get 1. The argument's value is not read.
    /// </summary>
    public GamePosition(int Q)
    {
        for (int i = 0; i < 12; i++)
        {
            Desk[i] = -1;
        }
        for (int i = 12; i < 20; i++)
        {
            Desk[i] = 0;
        }
        for (int i = 20; i < 32; i++)
        {
            Desk[i] = 1;
        }
		name=string.Empty;
        color = 1;
    }

    public Int16 Get(int x, int y)
    {
        if (x < 0 || x >= 8 || y < 0 || y >= 8)
            return -3;
        if ((x + y) % 2 == 0)
            return -3;
        // -3 marks cells that are off the board or light. Each row holds 4 dark squares, so x/2
        // picks the slot: (3, 0) gives index 1, while (2, 0) has an even sum and returns -3.
        return Desk[4 * y + x / 2];
    }

    public char GetC(int x, int y)
    {
        Int16 c = Get(x, y);
        if (c == -1)
            return 'b';
        if (c == -2)
            return 'B';
        if (c == 1)
            return 'w';
        if (c == 2)
            return 'W';
        if (c == 0)
            return '.';
        return '-';
    }
    public void Set(int x, int y, char value)
    {
        short Val = -3;
        if (value == 'b')
            Val = -1;
        if (value == 'B')
            Val = -2;
        if (value == 'w')
            Val = 1;
        if (value == 'W')
            Val = 2;
        if (Val == -3)
            return;
        Set(x, y, Val);
    }
    public void Set(int x, int y, int Val)
    {
        if (x < 0 || x >= 8 || y < 0 || y >= 8)
            return;
        if ((x + y) % 2 == 0)
            return;
        // Will not put a piece on an occupied cell, but writing 0 always works, so a cell has to
        // be cleared before it can take another piece.
        if (Desk[4 * y + x / 2] != 0 && Val != 0)
            return;
        Desk[4 * y + x / 2] = Convert.ToInt16(Val);
    }
}
