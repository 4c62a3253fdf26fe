/*
 * Extension methods that check whether a collider appears among the first resultsLength entries of
 * a results array, for example one filled by a non-allocating overlap query.
 */
using UnityEngine;

public static class ColliderExtensions
{
    public static bool IsCollider2DInResults(this Collider2D collider, Collider2D[] results, int resultsLength)
    {
        // Entries at or after resultsLength are ignored; a length greater than the array size
        // throws IndexOutOfRangeException.
        for (int i = 0; i < resultsLength; i++)
        {
            if (results[i] == collider)
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsColliderInResults(this Collider collider, Collider[] results, int resultsLength)
    {
        for (int i = 0; i < resultsLength; i++)
        {
            if (results[i] == collider)
            {
                return true;
            }
        }

        return false;
    }
}
