/*
 * Plain data: a cell, two flags, a count, an id and chips.
 */
using System.Collections.Generic;

public class Solution
{
	public int x;
	public int y;
	public bool h;
	public bool v;
	public int count;
	public int id;
	public List<Chip> chips = new List<Chip>();
}
