/*
 * Holds one rFightClearType record, which Init creates fresh each time it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TPuzzleMgr : BaseObject
{

    public rFightClearType mFightClear;

    public TPuzzleMgr(MonoBehaviour iMono)
    {
        mMono = iMono;
    }

    public IEnumerator Init()
    {
        mFightClear = new rFightClearType();
        yield break;
    }
}
