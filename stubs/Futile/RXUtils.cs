// Stand-in for Futile's RX utilities, written for this project from the game's calls.
using System;
using UnityEngine;

public static class RXRandom
{
    private static readonly Random random = new Random();

    /// <summary>
    /// The upper bound is excluded.
    /// </summary>
    public static int Range(int low, int high)
    {
        return random.Next(low, high);
    }

    public static float Range(float low, float high)
    {
        return low + (float)random.NextDouble() * (high - low);
    }
}
