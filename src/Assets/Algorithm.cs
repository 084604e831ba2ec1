/// <summary>
/// 排序
/// </summary>
public static class Algorithm
{
    /// <summary>快速排序 iAy[iLeft..iRight]，iMore(a, b) 為真的 a 排在 b 前面</summary>
    public static void QuickSort<T>(ref T[] iAy, TCompareFunction<T> iMore, int iLeft, int iRight)
    {
        // Ranges of zero or one element end the recursion. This includes iRight < iLeft, which the
        // aIdx - 1 and aIdx + 1 calls below can produce.
        if (iLeft >= iRight)
            return;
        // The last element is the pivot. Items for which iMore(item, pivot) is true are swapped to
        // the front, so after the loop aIdx is the pivot's final slot.
        T aPivot = iAy[iRight];
        int aIdx = iLeft;
        for (int i = iLeft; i < iRight; i++)
        {
            if (iMore(iAy[i], aPivot))
            {
                T aTemp = iAy[aIdx];
                iAy[aIdx] = iAy[i];
                iAy[i] = aTemp;
                aIdx++;
            }
        }
        iAy[iRight] = iAy[aIdx];
        iAy[aIdx] = aPivot;
        QuickSort(ref iAy, iMore, iLeft, aIdx - 1);
        QuickSort(ref iAy, iMore, aIdx + 1, iRight);
    }
}
