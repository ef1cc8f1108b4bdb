/*
 * Bit flags for places that combine: 5 means First and Third.
 */
using System;

[Flags]
public enum GSBonusPositions
{
	First = 1,
	Second = 2,
	Third = 4
}
