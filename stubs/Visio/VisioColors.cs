// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A document's colour table (the Visio Colors interface): Visio's 24 standard colours, by the
// index that a formula such as FillForegnd = 2 names (0 black, 1 white, 2 red, 3 green, 4 blue, ...).
using System;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioColors : Colors
    {
        private static readonly short[,] Table =
        {
            { 0, 0, 0 }, { 255, 255, 255 }, { 255, 0, 0 }, { 0, 255, 0 }, { 0, 0, 255 }, { 255, 255, 0 },
            { 255, 0, 255 }, { 0, 255, 255 }, { 128, 0, 0 }, { 0, 128, 0 }, { 0, 0, 128 }, { 128, 128, 0 },
            { 128, 0, 128 }, { 0, 128, 128 }, { 192, 192, 192 }, { 230, 230, 230 }, { 205, 205, 205 }, { 179, 179, 179 },
            { 154, 154, 154 }, { 128, 128, 128 }, { 102, 102, 102 }, { 77, 77, 77 }, { 51, 51, 51 }, { 26, 26, 26 },
        };

        public IVColor this[int Index]
        {
            get
            {
                if (Index < 0 || Index >= Table.GetLength(0))
                {
                    throw new ArgumentException("No colour number " + Index + " (there are " + Table.GetLength(0) + ").");
                }
                return new VisioColor(Table[Index, 0], Table[Index, 1], Table[Index, 2]);
            }
        }
    }
}
