/*
 * Twenty-six mount locations, numbered 0 to 25, in hp, hpu and dp name groups.
 */
using UnityEngine;

public enum HardpointLocation{
    hp1 = 0,
    hp2 = 1,
    hp3 = 2,
    hpu4 = 3,
    hpu5 = 4,
    hpu6 = 5,
    hpu7 = 6,
    hpu8 = 7,
    hpu9 = 8,
    hpu10 = 9,
    hpu11 = 10,
    hpu12 = 11,
    dp1 = 12,
    dp2 = 13,
    dp3 = 14,
    dp4 = 15,
    dp5 = 16,
    dp6 = 17,
    dp7 = 18,
    dp8 = 19,
    dp9 = 20,
    dp10 = 21,
    /// <summary>
    /// hpu13 to hpu16 take the values 22 to 25, after the dp entries, so hpu values are not
    /// contiguous.
    /// </summary>
    hpu13 = 22,
    hpu14 = 23,
    hpu15 = 24,
    hpu16 = 25
}
