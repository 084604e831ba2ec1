/*
 * Holds static handles to a progress slider and two message labels on a download menu so other
 * code can update them through static setters. Each setter does nothing while its handle is null.
 */
using UnityEngine;

public static class GDownloadingUI{
    static TActor mUIActor = null;
	
	static UISlider mSlider1 = null;
	static UILabel mLabel1 = null;
	static UILabel mLabel2 = null;
    public static void Finish_OpenMenu(TActor iUIActor){
        mUIActor = iUIActor;
        iUIActor.RelativeLocation = new Vector3(0 , 0 , -150);
		// Any failed lookup is swallowed; handles assigned before the failure work, and later ones
		// keep their previous value.
		try{
			mSlider1 = mUIActor.FindChild("monster_HP_90").GetComponent<UISlider>();
			mSlider1.sliderValue = 0;
			mLabel1 = mUIActor.FindChild("word_Novice_01b").GetComponent<UILabel>();
			mLabel1.text = string.Empty;
			mLabel2 = mUIActor.FindChild("word_Novice_01c").GetComponent<UILabel>();
			mLabel2.text = string.Empty;
		}catch{}
    }
	public static void SetSlider1Value(float iValue){
		if(mSlider1 == null)
			return;
		mSlider1.sliderValue = iValue;
    }
	public static void SetMessage1Value(string iValue){
		if(mLabel1 == null)
			return;
		mLabel1.text = iValue;
	}
	public static void SetMessage2Value(string iValue){
		if(mLabel2 == null)
			return;
		mLabel2.text = iValue;
	}

	/// <summary>
	/// Only the slider handle is cleared; both label fields keep their references.
	/// </summary>
	public static void Free(){
		mSlider1 = null;
		Resources.UnloadUnusedAssets();
    }
}
