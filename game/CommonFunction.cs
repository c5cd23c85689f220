/*
 * Picks `number` distinct random values from 0 to listoflength-1 by drawing from a shrinking pool.
 */
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine;

public class CommonFunction : MonoBehaviour
{
    public static int[] getRandomNumberFromRange(int listoflength, int number)
    {
        try 
        {
            List<int> list = new List<int>();
            List<int> randomlist = new List<int>();

            for (int i = 0; i < listoflength; i++)
            {
                randomlist.Add(i);
            }

            // Each pass moves one drawn value out of the pool, so results never repeat; asking for
            // more than listoflength empties the pool, the indexer then throws, and null is
            // returned.
            while (list.Count != number)
            {
                int randomindex = randomlist[UnityEngine.Random.Range(0, randomlist.Count)];
                randomlist.Remove(randomindex);
                list.Add(randomindex);
            }

            return list.ToArray();
        }
        catch(System.Exception ex)
        {
            Debug.Log(ex.ToString());
            return null;
        }
    }
}
