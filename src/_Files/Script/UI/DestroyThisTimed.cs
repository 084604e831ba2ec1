/*
 * Adds up scaled frame time and destroys its own GameObject once destroyTime seconds have passed.
 */
using UnityEngine;

/// <summary>
/// 經過 destroyTime 秒後刪除自己的物件
/// </summary>
public class DestroyThisTimed : MonoBehaviour
{
    public float destroyTime = 5f;
    private float mTime;

    void Update()
    {
        mTime += Time.deltaTime;
        if (mTime >= destroyTime)
            Destroy(gameObject);
    }
}
