/*
 * Trigger box for one board cell that passes touch hover on to its element button and maps a cell
 * to a board position.
 */
using UnityEngine;

public class PuzzleCollider : MonoBehaviour
{
    public sRange mRange;

    public BoxCollider mCollider;

    void Awake()
    {
        mCollider = gameObject.AddComponent<BoxCollider>();
        mCollider.isTrigger = true;
    }

    void OnTouchHover(bool aOver)
    {
        // Expects mRow of at least 5, so row 6, column 2 gives index 8.
        Puzzle.Self.mEleBtn[(mRange.mRow - 5) * PuzzleConst.MaxCol + mRange.mCol].OnTouchHover(aOver);
    }

    public static Vector3 GetRowColPos(sRange aRange)
    {
        Vector3 aPos = PuzzleConst.OrigPos + new Vector3(PuzzleConst.RowLen * aRange.mCol, -PuzzleConst.ColLen * (aRange.mRow - PuzzleConst.MaxRow), -51);
        return aPos;
    }
}
