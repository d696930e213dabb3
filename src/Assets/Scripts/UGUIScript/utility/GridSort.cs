/*
 * Sort compares two transforms by the int or string sortData held on their GridSort components.
 */
using UnityEngine;

public class GridSort : MonoBehaviour
{
    public enum SORT_TYPE
    {
        SORT_INT = 0,
        SORT_STRING = 1,
    }

    public SORT_TYPE sortType;

    internal object sortData;

    public static int Sort(Transform t1, Transform t2)
    {
        GridSort g1 = t1.GetComponent<GridSort>();

        // t1's sortType picks the cast for both sides, so both components must hold the same kind
        // of value.
        if (g1.sortType == SORT_TYPE.SORT_INT)
        {
            int i1 = (int)g1.sortData;
            int i2 = (int)t2.GetComponent<GridSort>().sortData;

            return i1.CompareTo(i2);
        }

        string s1 = (string)g1.sortData;
        string s2 = (string)t2.GetComponent<GridSort>().sortData;

        return s1.CompareTo(s2);
    }
}
