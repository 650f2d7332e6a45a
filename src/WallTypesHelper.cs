/*
 * Groups integer codes into named, public static lookup sets, one per wall shape, each built once
 * when the class is first used. Across all sets the values run from 1 to 255, and no set contains
 * 0.
 */
using System.Collections.Generic;
using UnityEngine;

public static class WallTypesHelper
{
    public static HashSet<int> wallTop = new HashSet<int>() { 6,3,2,10,12,14,11,7 };
    /// <summary>
    /// The code 4 is in this set and in wallDiagonalCornerUpRight, and 1 is shared likewise by
    /// wallSideRight and wallDiagonalCornerDownRight, so membership alone does not tell those
    /// shapes apart.
    /// </summary>
    public static HashSet<int> wallSideLeft = new HashSet<int>() { 4 };
    public static HashSet<int> wallSideRight = new HashSet<int>() { 1 };
    public static HashSet<int> wallBottom = new HashSet<int>() { 8 };
    public static HashSet<int> wallInnerCornerDownLeft = new HashSet<int>() { 241,224,240,225,160,81,209,97,208,113,17,177,161,144,49,176,33,145 };
    public static HashSet<int> wallInnerCornerDownRight = new HashSet<int>() { 199,195,131,135,130,69,197,67,133,71,68,198,194,132,70,134,196,66 };
    public static HashSet<int> wallInnerCornerUpRight = new HashSet<int>() { 120,124,60,56,88,72,52,92,40,104,116 };
    public static HashSet<int> wallInnerCornerUpLeft = new HashSet<int>() { 31,127,30,15,29,23,13,14,26,22,19 };
    public static HashSet<int> wallDiagonalCornerDownLeft = new HashSet<int>() { 64 };
    public static HashSet<int> wallDiagonalCornerDownRight = new HashSet<int>() { 1 };
    public static HashSet<int> wallDiagonalCornerUpLeft = new HashSet<int>() { 16,18 };
    public static HashSet<int> wallDiagonalCornerUpRight = new HashSet<int>() { 191,4 };
    /// <summary>
    /// The repeated 13 collapses in a HashSet, so this set holds three codes.
    /// </summary>
    public static HashSet<int> wallFull = new HashSet<int>() { 13,5,13,9 };
    /// <summary>
    /// Repeated entries such as 215, 245 and 127 collapse, and some codes here, such as 18, 19 and
    /// 127, also sit in other sets.
    /// </summary>
    public static HashSet<int> wallFullEightDirections = new HashSet<int>() { 228,147,21,84,18,36,19,100,151,244,150,180,229,211,245,215,215,245,117,87,101,83,82,37,53,86,213,212,149,255,127,227,207,251,243,247,127,143,249,231,159,63,61,248,62,201,126,119,223,221,141,253,252,137,125,157,254,121,220,95,205,216,200,156,217,115,103,55,118 };
    public static HashSet<int> wallBottomEightDirections = new HashSet<int>() { 65 };
    public static HashSet<int> wallLeftEightDirections = new HashSet<int>() { 80 };
    public static HashSet<int> wallRightEightDirections = new HashSet<int>() { 5 };
    public static HashSet<int> wallTopEightDirections = new HashSet<int>() { 20 };

}
