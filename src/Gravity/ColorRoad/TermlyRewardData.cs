/*
 * A termly reward entry: the item granted, its count and a TermlyTime span.
 */
using System;

namespace Gravity.ColorRoad {
    public class TermlyRewardData 
    {
        public string ItemID;
        public ItemReferenceData ItemRef;
        public int Count;
        public TimeSpan TermlyTime;
    }
}
