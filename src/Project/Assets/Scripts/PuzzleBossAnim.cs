/*
 * Boss animation holder that adds a SangoAvatar, parents itself under the puzzle UI's BgPlane, and
 * shows itself only while an avatar animation plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleBossAnim : MonoBehaviour
{
    SangoAvatar mAvatar;
    protected virtual void Awake()
    {
        gameObject.name = this.GetType().ToString();
        mAvatar = this.AddComponent<SangoAvatar>();

        transform.parent = Puzzle.Self.mUI.FindChild("BgPlane");

        transform.localPosition = Vector3.one;
        transform.localScale = Vector3.one;
    }

    public IEnumerator SetNPCID()
    {
        yield break;
    }

    public IEnumerator PlayAnim(eSangoAnim iAnim)
    {
        gameObject.SetActive(true);

        yield return StartCoroutine(mAvatar.PlayAnim(iAnim));
        
        gameObject.SetActive(false);
    }

    public void Clear()
    {

        // Unity will not start a coroutine on an inactive object, so the object is switched on
        // around the call.
        gameObject.SetActive(true);
        StartCoroutine(mAvatar.Clear());
        gameObject.SetActive(false);
    }
}
