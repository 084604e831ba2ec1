/*
 * Holds one Unity object and releases it through the RMS singleton.
 */
using UnityEngine;

public class ResObj
{
	public ResObj()
	{
	}

	public Object Obj{get;set;}

	public void DelObj()
	{
		if( Obj==null )
		return;
		MonoSingleton<RMS>.Inst.DestroyObj(Obj);
		// Clearing it makes repeat calls return early.
		Obj = null;
	}
}
