using UnityEngine;
using FunGame;

using System.Collections;
using HLF;

public class PuzzleNpcCursor : MonoBehaviour
{
	public static PuzzleNpcCursor mInstance;
	
	private Camera uiCamera;
	
	private GameObject mNpcPic;
	private Transform mTrans;

	void Awake()
	{
		mInstance = this;
	}
	
	void OnDestroy()
	{
		mInstance = null;
	}
	
	// Use this for initialization
	void Start()
	{
		mTrans = transform;
		
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		mNpcPic = null;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (mNpcPic == null)
		{
			return;
		}
		Vector3 aPos = Input.mousePosition;
		
		if (uiCamera != null)
		{
			// Since the screen can be of different than expected size, we want to convert
			// mouse coordinates to view space, then convert that to world position.
			aPos.x = Mathf.Clamp01(aPos.x / Screen.width);
			aPos.y = Mathf.Clamp01(aPos.y / Screen.height);
			
			mTrans.position = uiCamera.ViewportToWorldPoint(aPos);
			
	        // For pixel-perfect results
	        if (uiCamera.isOrthoGraphic)
	        {
	            mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
	            mTrans.localPosition = mTrans.localPosition + new Vector3(0f, 0f, -1);
	        }
		}
		else 
		{
			// Simple calculation that assumes that the camera is of fixed size
			aPos.x -= Screen.width * 0.5f;
			aPos.y -= Screen.height * 0.5f;
			mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(aPos, mTrans.localScale);
		}
		
		
		
	}
	
	public static void Clear()
	{
		DestroyObject(mInstance.mNpcPic);
	}
	
	public static IEnumerator Set(int iNpcID)
	{
		yield break;
	}

}
