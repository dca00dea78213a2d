/*
 * Holds a shared static table of per-level time values, indexed by level number, with eight
 * memory-level entries after index 27.
 */
using UnityEngine;

public class Level_Times : MonoBehaviour 
{
    public static float[] time_floats = { 
    90.0f, //0
    90.0f, //1
    90.0f, //2
    90.0f, //3
    0.0f, //4
    90.0f, //5
    90.0f, //6
    90.0f, //7
    0.0f, //8
    90.0f, //9
    90.0f, //10
    90.0f, //11
    0.0f, //12
    90.0f, //13
    90.0f, //14
    90.0f, //15
    0.0f,//16
    90.0f,//17
    90.0f,//18
    90.0f,//19
    0.0f,//20
    90.0f,//21
    90.0f,//22
    90.0f,//23
    0.0f,//24
    120.0f,//25  BOSS
    120.0f,//26  BOSS
    120.0f,//27  BOSS
    10.0f,//memory1
    10.0f,//memory2
    10.0f,//memory3
    10.0f,//memory4
    10.0f,//memory5
    10.0f,//memory6
    10.0f,//memory7
    10.0f //memory8
    };

    /// <summary>
    /// Returns the static array itself, so writes through it change the table for every caller.
    /// </summary>
    public float[] returnTimes()
    {
        return time_floats;
    }
}
