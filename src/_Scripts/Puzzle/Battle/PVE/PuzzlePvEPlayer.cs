/*
 * Drives the player's health bar in player-versus-monster battles. On wake it finds the pet
 * slider, HP label, delta label and fill sprite under the puzzle UI. It then animates the bar and
 * its "current/max" text when health changes or a heal arrives. The fill turns white while the bar
 * moves and goes back to the pink base tint only when MoveBlood reaches its end.
 */
using UnityEngine;
using System.Collections;

public class PuzzlePvEPlayer : PuzzleHum
{
	public float mShowBlood;
	public bool mShockBlood;
	public UILabel mBloodText;
	public ParticalController mHeartLight;
	
	public UIFilledSprite mBloodForeground;
	private static Color mBaseBloodColor =new Color(0.9607843f,0.5529412f,0.76862746f);
	private static Color mRecoverBloodColor =new Color(1,1,1);
	protected virtual void Awake()
	{
		gameObject.name = GetType().ToString();
		mNpcID = 1;
		// Init has no yield before its lookups, so StartCoroutine runs them all inside Awake and
		// the UI references are set before Awake returns.
		StartCoroutine(Init());
	}

	IEnumerator Init()
	{
		GameObject go ;
		//血條初始化
		go = Puzzle.Self.mUI.transform.FindChild("Slider_Pet").gameObject;
		mBlood = go.GetComponent<UISlider>();
		mBloodText = go.transform.FindChild("BloodHp").GetComponent<UILabel>();
		mBloodDelta = go.transform.FindChild("BloodDelta").GetComponent<UILabel>();
		mBloodForeground = go.transform.FindChild("Foreground").GetComponent<UIFilledSprite>();
		yield break;
	}

	public override void RoundInit()
	{
		base.RoundInit();
		mShockBlood = false ;
	}

	public override IEnumerator MoveBlood()
	{
		if(mBloodForeground!=null)
		{
			mBloodForeground.color = mRecoverBloodColor ;
		}
		// The base animation is started and not awaited. For BloodMoveTime plus 0.1 s this loop
		// redraws the text each frame from mNewHp, so the label tracks the value the base
		// animation is moving.
		StartCoroutine(base.MoveBlood());
		float aAnimTime = PuzzleConst.BloodMoveTime + 0.1f;
		float aTime = 0 ;
		while(aTime < aAnimTime)
		{
			aTime += Time.deltaTime;
			mBloodText.text = Mathf.FloorToInt(mNewHp) + "/" + mMaxHp;
			yield return null ;
		}
		mShockBlood = false ;
		float aBloodV = (mHp - mShowBlood)/(aAnimTime);
		mBlood.sliderValue = mShowBlood/mMaxHp;
		mBloodText.text = Mathf.FloorToInt(mShowBlood) + "/" + mMaxHp;
		while(aTime < aAnimTime)
		{
			aTime += Time.deltaTime;
			mShowBlood += aBloodV * Time.deltaTime ;
			mBlood.sliderValue = mShowBlood/mMaxHp;
			mBloodText.text = Mathf.FloorToInt(mShowBlood) + "/" + mMaxHp;
			yield return true ;
		}
		// Snaps the shown value to mHp so that frame-time rounding cannot leave the bar or text
		// slightly off the real health.
		mShowBlood = mHp ;
		mBlood.sliderValue = mShowBlood/mMaxHp ;
		mBloodText.text = Mathf.FloorToInt(mShowBlood) + "/" + mMaxHp;
		if(mBloodForeground!=null)
		{
			mBloodForeground.color = mBaseBloodColor;
		}
	}

	public IEnumerator DoShockBlood()
	{
		iTween.ShakePosition(mBlood.gameObject,new Vector3(0.06f,0.02f,0),0.3f);
		yield break ;
	}
	
	public Vector3 BloodPos()
	{
		return mBlood.gameObject.transform.localPosition;
	}
	
	public override IEnumerator AddHeal(int iHeal)
	{
		mHeartLight.Emit();
		// Waits for the base heal to finish before hiding the delta label, so the heal amount
		// stays visible for the whole animation.
		yield return StartCoroutine(base.AddHeal(iHeal));
		mBloodDelta.gameObject.SetActive(false);
	}
	
}
