// Stand-in of iTween (Hash, ShakePosition): shakes a GameObject's position by a diminishing random amount
// over "time" seconds after "delay", then puts it back.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 mAmount;
    float mTime = 1f, mDelay, mRun;
    bool mLocal;
    Vector3 mStart;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable aHash = new Hashtable();
        // An odd trailing argument is dropped here, whereas iTween logs an error and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2) aHash[args[i]] = args[i + 1];
        return aHash;
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        ShakePosition(target, Hash("amount", amount, "time", time));
    }

    /// <summary>
    /// Only amount, x, y, z, time, delay and islocal are read here, so keys such as oncomplete
    /// never fire as they would in iTween.
    /// </summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        iTween aShake = target.AddComponent<iTween>();
        aShake.mAmount = args.Contains("amount") ? (Vector3)args["amount"] : new Vector3(F(args, "x"), F(args, "y"), F(args, "z"));
        if (args.Contains("time")) aShake.mTime = F(args, "time");
        aShake.mDelay = F(args, "delay");
        aShake.mLocal = args.Contains("islocal") && (bool)args["islocal"];
        aShake.mRun = -1f;
    }

    static float F(Hashtable iArgs, string iKey) { return iArgs.Contains(iKey) ? System.Convert.ToSingle(iArgs[iKey]) : 0f; }

    Vector3 Pos
    {
        get { return mLocal ? transform.localPosition : transform.position; }
        set { if (mLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Update()
    {
        if (mDelay > 0f) { mDelay -= Time.deltaTime; return; }
        if (mRun < 0f) { mRun = 0f; mStart = Pos; }
        mRun += Time.deltaTime;
        if (mRun >= mTime)
        {
            Pos = mStart;
            Destroy(this);
            return;
        }
        float aLeft = 1f - mRun / mTime;
        Pos = mStart + new Vector3(Random.Range(-mAmount.x, mAmount.x), Random.Range(-mAmount.y, mAmount.y), Random.Range(-mAmount.z, mAmount.z)) * aLeft;
    }
}
