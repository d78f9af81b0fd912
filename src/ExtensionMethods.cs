/*
 * Shuffles a List in place, Fisher-Yates style. Each index i swaps, through Swap, with a random
 * index from i to the end.
 */
using System.Linq;
using System.Collections.Generic;
public static class ExtensionMethods
{
    public static void ShuffleList<T>(this List<T> list)
    {
        for( int i = 0; i < list.Count; i++ )
        {
            Swap(list, i, UnityEngine.Random.Range(i, list.Count));
        }
    }

    public static void Swap<T>(this List<T> list, int i, int j)
    {
        var temp = list[i];
        list[i] = list[j];
        list[j] = temp;
    }

}
