/*
 * Builds and animates the game's popups on top of GGUIController menus: one-, two- and
 * three-button message boxes, reward and bonus panels, a clear-progress box, the login door
 * transition, two mini loading overlays and a black panel. Every Open method is a coroutine that
 * finds its named menu, or opens it and looks it up again, and then sets its depth from a z value.
 * Most message boxes then hide their content, set the backdrop sprite's alpha, tween the frame's
 * height from 1 to a size derived from the measured text, wait 0.5 s, and then place and reveal
 * the content. Clicks go through private handlers that play sound 1, close the menu and then call
 * the caller's OnUIButtonEvent. The Open coroutines must be run through StartCoroutine, and the
 * Show and SetString helpers work on a menu that an Open call has already put up.
 */
using UnityEngine;
using System.Collections;

public class GMessageBoxUI
{
	/// <summary>
	/// Horizontal positions of the left and right door sprites when pulled apart.
	/// OpenLoginMessageBox snaps the doors here before sliding them in, and CloseLoginMessageBox
	/// slides them back out to here.
	/// </summary>
	private static float mDoorLOffset = -320;
	private static float mDoorROffset = 320;
	/// <summary>
	/// Closed positions the doors slide to in OpenLoginMessageBox. Both are private and nothing in
	/// this class assigns them, so they stay at 0 and the two doors meet at x = 0.
	/// </summary>
	private static float mDoorLBasic;
	private static float mDoorRBasic;

	/// <summary>
	/// Coroutine for a title and body text with no visible buttons. Clicking the backdrop sprite
	/// dismisses the box and then calls iCheckEvent. iPivot 0 aligns the body left, 2 aligns it
	/// right, and any other value keeps the prefab's alignment. The frame height grows with the
	/// measured body height.
	/// </summary>
	public static IEnumerator OpenMessageBox_OneBtn( string iTitle,
	                                                 string iText,
	                                                 OnUIButtonEvent iCheckEvent = null,
													float iAlpha = 1.0f,
													byte iPivot = 1,
	                                                 float iZAxis = -100.0f)
	{
		// Reuses System_Frame_One when it already exists and only shows it. Otherwise the
		// coroutine waits for OpenMenu to finish building the menu and looks it up again, because
		// the first lookup returned null.
		TActor aUIActor = GGUIController.FindMenu( "System_Frame_One" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "System_Frame_One", null, null ) );
			aUIActor = GGUIController.FindMenu( "System_Frame_One" );
		}
		else
		{
			GGUIController.ShowMenu( "System_Frame_One" );
		}
		// Only z comes from iZAxis. x and y are reset to 0 on every call, so the box sits at its
		// menu's origin.
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );

		//--- 缁惧啿鐣炬稊鐔风骇 ---
		GameObject aTitleObj = aUIActor.FindChild( "Frame_01/word_title" ).gameObject;
		if( aTitleObj == null ) yield break;
		UILabel aLabel = aTitleObj.GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iTitle;
		// The title stays hidden through the 0.5 s frame animation and is shown again after the
		// wait, once its final position is known.
		aTitleObj.SetActive( false );
		
		
		//--- 缁惧啿鐣炬稊鏄忕骇 ---
		aLabel = aUIActor.FindChild( "Frame_01/word_01" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		// The system font is applied before the bounds are measured below, so the frame size
		// follows that font's metrics.
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iText;
		//--- 閼惧嘲褰囧鎭掆偓渚€鍣? (0: PivotLeft, 1: PivotCenter, 2: PivotRight) ---
		switch( iPivot )
		{
		// A left pivot anchors the text's left edge at x = -170 and keeps the label's current y
		// and z.
		case 0:
			aLabel.pivot = UIWidget.Pivot.Left;
			aLabel.LocalPostion( new Vector3( -170, aLabel.transform.localPosition.y, aLabel.transform.localPosition.z ) );
			break;
		// A right pivot mirrors case 0 at x = 170. Any other iPivot value, including the default
		// 1, matches neither case and keeps the prefab's pivot and position.
		case 2:
			aLabel.pivot = UIWidget.Pivot.Right;
			aLabel.LocalPostion( new Vector3( 170, aLabel.transform.localPosition.y, aLabel.transform.localPosition.z ) );
			break;
		}
		
		// Measured once text, font and pivot are final, because this bound height drives the frame
		// size below. The label is then hidden so it does not show while the frame is still
		// growing.
		float aY = NGUIMath.CalculateRelativeWidgetBounds( aLabel.transform ).size.y;
		aLabel.gameObject.SetActive( false );
		
		
		//--- 闁氨鏁ni娣囶喗鏁奸柊宥囩枂 ---
		UISlicedSprite aSlicedSprite_Black = aUIActor.FindChild( "SlicedSprite (Share_black_04a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite_Black == null ) yield break;
		// A zero-length alpha tween applies iAlpha to the backdrop at once instead of fading it
		// in.
		TweenAlpha.Begin( aSlicedSprite_Black.gameObject, 0.0f, iAlpha );
		
		UISlicedSprite aSlicedSprite = aUIActor.FindChild( "Frame_01/SlicedSprite (Share_bk_01a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite == null ) yield break;
	
		// The cast applies to (aY - 1) before the multiplication, so extra height comes in whole
		// steps of 26. With aY = 3.4, (int)2.4 = 2 gives an offset of 52 and the frame tweens to a
		// y scale of 152. With aY = 0 the cast gives -1, so the offset is -26, which the clamp
		// turns into 0 and leaves the minimum height of 100.
		int aOffset = ( int )( aY - 1.0f ) * 26;
		if( aOffset < 0 ) aOffset = 0;
		// A title equal to the empty string puts the frame at y = 30; any other title puts it at y
		// = 47. A null title is not equal to string.Empty, so it takes the titled branch.
		if( iTitle == string.Empty )
		{
			//--- 鐠佸墽鐤嗛張鈧稊?楠炵増瀵橀崳褏ue鐟欏€熸煀娑撳秷顫楅弰嶇棄娑撳寒甯烽弰鍓х枂娴ｅ秳鍏樺☉锟解偓?---
			aSlicedSprite.LocalPostion( new Vector3( aSlicedSprite.transform.localPosition.x, 30, aSlicedSprite.transform.localPosition.z ) );
		}
		else
		{
			//--- 鐠佸墽鐤嗛張鈧稊?楠炴洖瀵橀崳褔鏁婄拠锟??---
			aSlicedSprite.LocalPostion( new Vector3( aSlicedSprite.transform.localPosition.x, 47, aSlicedSprite.transform.localPosition.z ) );
		}
		// Resetting the y scale to 1 first makes every opening grow from a flat frame, including
		// on a reused menu, rather than from the previous box's height.
		aSlicedSprite.LocalScale( new Vector3( aSlicedSprite.transform.localScale.x, 1.0f, 1.0f ) );
		// The tween lasts 0.2 s, well inside the 0.5 s wait below, so the frame has reached 100 +
		// aOffset by the time the title is placed from its scale.
		TweenScale.Begin( aSlicedSprite.gameObject, 0.2f, new Vector3( aSlicedSprite.transform.localScale.x, 100.0f + aOffset, 1.0f ) );
		
		
		//--- 缁旑垰宕鎶斤拷妞ゅ湱绮ㄧ铏节閸斻劎鏁?---
		yield return new WaitForSeconds( 0.5f );
		aTitleObj.SetActive( true );
		aLabel.gameObject.SetActive( true );
		// The title sits 10 units above the frame's top edge, which is half the final y scale.
		// With a final scale of 152 that puts the title at y = 86.
		aTitleObj.transform.localPosition = new Vector3( aTitleObj.transform.localPosition.x,
		                                                 aSlicedSprite.transform.localScale.y / 2.0f + 10.0f,
		                                                 aTitleObj.transform.localPosition.z );
		// The backdrop sprite becomes the click target, and it is bound only after the wait.
		// FuncEvent_OneBtn casts the paired value back to OnUIButtonEvent and checks it for null,
		// so iCheckEvent may be null.
		aUIActor.OnUIClick( "SlicedSprite (Share_black_04a)", FuncEvent_OneBtn, iCheckEvent );
		//--- 閸旂姾娴囬幗妯款洣 ---
	}
	
	//--- 閻栨寧绨弨鍨篳sg閸愬秶鏁ら敍鍫濆弳閸熺娀鍣洪弽鍑ょ礉閻€劍鍩涘▎鈩冩箒閺冭绱?閺冭埖宕閿涳拷 ---
	public static void SetString( string iString )
	{
		// Appends iString as a new line to the body of a one-button box already put up by
		// OpenMessageBox_OneBtn, then resizes the frame at once without a tween. The lookup result
		// is used directly, so the menu must exist.
		TActor aUIActor = GGUIController.FindMenu( "System_Frame_One" );
		
		//--- 缁惧啿鐣炬稊鏄忕骇 ---
		UILabel aLabel = aUIActor.FindChild( "Frame_01/word_01" ).GetComponent< UILabel >();
		if( aLabel == null ) return;
		// Text is appended rather than replaced, so repeated calls stack lines under the original
		// message.
		aLabel.text += "\n" + iString;
		float aY = NGUIMath.CalculateRelativeWidgetBounds( aLabel.transform ).size.y;
		
		//--- 闁氨鏁ni娣囶喗鏁奸柊宥囩枂 ---
		UISlicedSprite aSlicedSprite_Black = aUIActor.FindChild( "SlicedSprite (Share_black_04a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite_Black == null ) return;
		
		UISlicedSprite aSlicedSprite = aUIActor.FindChild( "Frame_01/SlicedSprite (Share_bk_01a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite == null ) return;
		
		// Uses 32 per step and a base of 120, not the 26 and 100 of the open path. For example, aY
		// = 3.0 gives (int)2.0 = 2, an offset of 64 and a y scale of 184. Any aY below 2 gives an
		// offset of 0, so the scale stays at 120.
		int aOffset = ( int )( aY - 1.0f ) * 32;
		if( aOffset < 0 ) aOffset = 0;
		// The scale is set directly, so the change shows in the same frame, and the title's
		// position from the open path is left unchanged.
		aSlicedSprite.transform.localScale = new Vector3( aSlicedSprite.transform.localScale.x, 120 + aOffset, 1.0f );
	}
	
	/// <summary>
	/// Click handler for the one-button box. It plays sound 1, closes System_Frame_One and only
	/// then calls the caller's event with null. Because the box is closed first, the callback runs
	/// with it already gone; with the order swapped, a callback that reopened the same menu would
	/// see it closed straight afterwards.
	/// </summary>
	private static void FuncEvent_OneBtn( object iObject )
	{
		// The argument is the event paired in OnUIClick. A null pairing casts to a null delegate,
		// which the check below skips.
		OnUIButtonEvent aEvent = ( OnUIButtonEvent )iObject;
		GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 1, false, null ) );
		CloseMessageBox_OneBtn( null );
		if( aEvent != null )
		{
			aEvent( null );
		}
	}
	
	/// <summary>
	/// Closes System_Frame_One when it is found, and returns without doing anything otherwise.
	/// </summary>
	public static void CloseMessageBox_OneBtn( object iObject )
	{
		if( GGUIController.FindMenu( "System_Frame_One" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "System_Frame_One" );
	}
	
	//--- 缁惧啿鐣炬稊鍓佹Ц鎼達箑绉烽幆?---
	//--- iTitle: 閺嶅洨顒烽弽椋庢畱妞ゅ爼鍎?---
	//--- iText: 閺嶅洨顒烽弽椋庢畱袦鍛枂娣囶喗鏁肩€涙顑?(!@#$%^&\n 缂冾噯绱伴弬鏉夸簰缁粯鏆ｉ幒褌娈戦崶鍝勭暰閻ㄥ嫯ext) ---
	//--- iYesEvent: 閹碘偓閸氬孩娼甸弬瑙勭《閿涳拷 null 鏉╂瑩鍣?---
	//--- iNoEvent: 閸欘亝婀佺拋鍓х枂婢舵稑浠涢敍锟?null 鏉╂瑩鍣烽敍?绾偓姒涙顓婚惄顔肩秿閹绘帒鍙?---
	//--- iAlpha: 闁氨鏁ni閻ㄥ嫭瀵氱€规碍鏆ｅ鍌滃嚒閸忓疇顔曠純顔炬畱閸掓梹鎳?---
	//--- iZAxis: ZAxis娑旓拷?---
	public static IEnumerator OpenMessageBox(	string iTitle,
	                                         string iText,
	                                         OnUIButtonEvent iYesEvent = null,
	                                         OnUIButtonEvent iNoEvent = null,
	                                         float iAlpha = 1.0f,
	                                         float iZAxis = -100.0f)
	{
		// Two-button box on System_Frame. The title, body and Yes and No buttons are hidden while
		// the frame grows to 220 plus an offset taken from the body height; they are then placed
		// from the final scale and shown. A null iNoEvent is replaced by a delegate that closes
		// the frame. Both buttons go through FuncEvent, which closes System_Frame before calling
		// the chosen event.
		TActor aUIActor = GGUIController.FindMenu( "System_Frame" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "System_Frame", null, null ) );
			aUIActor = GGUIController.FindMenu( "System_Frame" );
		}
		else
		{
			GGUIController.ShowMenu( "System_Frame" );
		}
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );

		//--- 缁惧啿鐣炬稊鐔风骇 ---
		GameObject aTitleObj = aUIActor.FindChild( "Frame_01/word_title" ).gameObject;
		if( aTitleObj == null ) yield break;
		// Hidden before its label is filled, so the title does not show against a frame still at a
		// y scale of 1.
		aTitleObj.SetActive( false );
		UILabel aLabel = aTitleObj.GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iTitle;
		
		
		//--- 缁惧啿鐣炬稊鏄忕骇 ---
		aLabel = aUIActor.FindChild( "Frame_01/word_01" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iText;
		// The body's height is read before the label is hidden, and it sets the frame size
		// computed below.
		float aY = NGUIMath.CalculateRelativeWidgetBounds( aLabel.transform ).size.y;
		aLabel.gameObject.SetActive( false );
		
		
		//--- 闁氨鏁ni娣囶喗鏁奸柊宥囩枂 ---
		UISlicedSprite aSlicedSprite_Black = aUIActor.FindChild( "SlicedSprite (Share_black_04a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite_Black == null ) yield break;
		TweenAlpha.Begin( aSlicedSprite_Black.gameObject, 0.0f, iAlpha );
		
		UISlicedSprite aSlicedSprite = aUIActor.FindChild( "Frame_01/SlicedSprite (Share_bk_01a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite == null ) yield break;
		
		// Body heights below 4 units add nothing. For example, aY = 5.2 gives (int)2.2 = 2, an
		// offset of 64 and a target y scale of 284. aY = 2.0 gives (int)-1.0 = -1 and -32, which
		// is clamped to 0, so the scale is 220.
		int aOffset = ( int )( aY - 3.0f ) * 32;
		if( aOffset < 0 ) aOffset = 0;
		//--- 瑜版挸澧犻張鈧稊?楠炵増瀵橀崳褏ue鐟欏€熸煀娑撳秷顫楅弰嶇棄娑撳骸瀵橀崳褎鏁婄拠锟?---
		aSlicedSprite.LocalScale( new Vector3( aSlicedSprite.transform.localScale.x, 1.0f, 1.0f ) );
		// Resets the y scale to 1 and tweens for 0.2 s, which finishes before the 0.5 s wait ends,
		// so the placement below reads the final 220 + aOffset.
		TweenScale.Begin( aSlicedSprite.gameObject, 0.2f, new Vector3( aSlicedSprite.transform.localScale.x, 220 + aOffset, 1.0f ) );

		//--- 閸欏倹鏆焃es/no閹稿洤鎮撻敍灞间簰閸忕妲楅敍锟?---
		GameObject aGameObj = aUIActor.FindChild( "Frame_01/Button_yes" ).gameObject;
		if( aGameObj == null ) yield break;
		// Both buttons are hidden before the wait, and they are looked up again after it.
		aGameObj.SetActive( false );
		
		aGameObj = aUIActor.FindChild( "Frame_01/Button_no" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.SetActive( false );
		
		
		//--- 缁旑垰宕鎶斤拷妞ゅ湱绮ㄧ铏节閸斻劎鏁?---
		yield return new WaitForSeconds( 0.5f );
		// The title goes 64 below the frame's top edge. With a scale of 284 that is 142 - 64 = 78.
		aTitleObj.transform.localPosition = new Vector3( aTitleObj.transform.localPosition.x,
		                                                 aSlicedSprite.transform.localScale.y / 2.0f - 64.0f,
		                                                 aTitleObj.transform.localPosition.z );
		
		aGameObj = aUIActor.FindChild( "Frame_01/Button_yes" ).gameObject;
		if( aGameObj == null ) yield break;
		// Yes sits 32 above the frame's bottom edge; with a scale of 284 that is -142 + 32 = -110.
		// No uses the same y below, so the two buttons stay level.
		aGameObj.transform.localPosition = new Vector3( aGameObj.transform.localPosition.x,
		                                                -aSlicedSprite.transform.localScale.y / 2.0f + 32.0f,
		                                                aGameObj.transform.localPosition.z );
		aLabel = aGameObj.transform.FindChild( "word_yes" ).GetComponent< UILabel >();
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// When Yes is clicked, FuncEvent receives iYesEvent as its argument. A null iYesEvent only
		// closes the box.
		aUIActor.OnUIClick( "Frame_01/Button_yes", FuncEvent, iYesEvent );
		
		aGameObj = aUIActor.FindChild( "Frame_01/Button_no" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.transform.localPosition = new Vector3( aGameObj.transform.localPosition.x,
		                                                -aSlicedSprite.transform.localScale.y / 2.0f + 32.0f,
		                                                aGameObj.transform.localPosition.z );
		aLabel = aGameObj.transform.FindChild( "word_no" ).GetComponent< UILabel >();
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// Without an iNoEvent, the No button is still wired, to a delegate that calls
		// CloseMessageBox.
		if( iNoEvent == null )
		{
			//--- 娓氬顩ч弸銍o LabelButton 閸╁本澹橀崚?---
			iNoEvent = delegate( object iObject2 ) { CloseMessageBox( null ); };
		}
		aUIActor.OnUIClick( "Frame_01/Button_no", FuncEvent, iNoEvent );
		// The title, body and both buttons are all reactivated together, after both buttons have
		// been wired.
		aTitleObj.SetActive( true );
		aLabel = aUIActor.FindChild( "Frame_01/word_01" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		aGameObj = aUIActor.FindChild( "Frame_01/Button_yes" ).gameObject;
		aGameObj.SetActive( true );
		aGameObj = aUIActor.FindChild( "Frame_01/Button_no" ).gameObject;
		aGameObj.SetActive( true );
	}
	
	//--- 缁惧啿鐣炬稊鍓佹Ц鎼达箑绉烽幆?---
	//--- iTitle: 閺嶅洨顒烽弽椋庢畱妞ゅ爼鍎?---
	//--- iText: 閺嶅洨顒烽弽椋庢畱袦鍛枂娣囶喗鏁肩€涙顑?(!@#$%^&\n 缂冾噯绱伴弬鏉夸簰缁粯鏆ｉ幒褌娈戦崶鍝勭暰閻ㄥ嫯ext) ---
	//--- iYesEvent: 閹碘偓閸氬孩娼甸弬瑙勭《閿涳拷 null 鏉╂瑩鍣?---
	//--- iNoEvent: 閸欘亝婀佺拋鍓х枂婢舵稑浠涢敍锟?null 鏉╂瑩鍣烽敍?绾偓姒涙顓婚惄顔肩秿閹绘帒鍙?---
	//--- iYesBtnText: 閹碘偓閸氬海琚崹瀣ue閺傜増鏆熼敍锟?"" 鏉╂瑩鍣烽敍?姒涙顓婚惄顔肩秿-缁撅急锟藉摜娈戦弬鍥ㄦ殶 ---
	//--- iNoBtnText: 閸欘亝婀佺悰灞筡ue閺傜増鏆熼敍锟?"" 鏉╂瑩鍣烽敍?姒涙顓婚惄顔肩秿-閸欘亝婀佹い鍏煎瘜閻ㄥ嫬顩х€甸€涚箥鐞涘苯濮炴鎮敍锟?---
	//--- iAlpha: 闁氨鏁ni閻ㄥ嫭瀵氱€规碍鏆ｅ鍌滃嚒閸忓疇顔曠純顔炬畱閸掓梹鎳?---
	//--- iZAxis: ZAxis娑旓拷?---
	public static IEnumerator OpenMessageBox_BtnText(	string iTitle,
	                                                 	string iText,
	                                                 	OnUIButtonEvent iYesEvent = null,
	                                                 	OnUIButtonEvent iNoEvent = null,
	                                                 	string iYesBtnText = "",
	                                                 	string iNoBtnText = "",
	                                                 	float iAlpha = 1.0f,
	                                                 	float iZAxis = -100.0f)
	{
		// Same flow and layout as OpenMessageBox, plus optional captions for the two buttons. An
		// empty iYesBtnText or iNoBtnText leaves that button's label text as it is.
		TActor aUIActor = GGUIController.FindMenu( "System_Frame" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "System_Frame", null, null ) );
			aUIActor = GGUIController.FindMenu( "System_Frame" );
		}
		else
		{
			GGUIController.ShowMenu( "System_Frame" );
		}
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );

		//--- 缁惧啿鐣炬稊鐔风骇 ---
		GameObject aTitleObj = aUIActor.FindChild( "Frame_01/word_title" ).gameObject;
		if( aTitleObj == null ) yield break;
		aTitleObj.SetActive( false );
		UILabel aLabel = aTitleObj.GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iTitle;
		
		
		//--- 缁惧啿鐣炬稊鏄忕骇 ---
		aLabel = aUIActor.FindChild( "Frame_01/word_01" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iText;
		float aY = NGUIMath.CalculateRelativeWidgetBounds( aLabel.transform ).size.y;
		aLabel.gameObject.SetActive( false );
		
		
		//--- 闁氨鏁ni娣囶喗鏁奸柊宥囩枂 ---
		UISlicedSprite aSlicedSprite_Black = aUIActor.FindChild( "SlicedSprite (Share_black_04a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite_Black == null ) yield break;
		TweenAlpha.Begin( aSlicedSprite_Black.gameObject, 0.0f, iAlpha );
		
		UISlicedSprite aSlicedSprite = aUIActor.FindChild( "Frame_01/SlicedSprite (Share_bk_01a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite == null ) yield break;
		
		// Same sizing rule as OpenMessageBox: each whole unit of body height above 3 adds 32 on
		// top of 220.
		int aOffset = ( int )( aY - 3.0f ) * 32;
		if( aOffset < 0 ) aOffset = 0;
		//--- 瑜版挸澧犻張鈧稊?楠炵増瀵橀崳褏ue鐟欏€熸煀娑撳秷顫楅弰嶇棄娑撳骸瀵橀崳褎鏁婄拠锟?---
		aSlicedSprite.LocalScale( new Vector3( aSlicedSprite.transform.localScale.x, 1.0f, 1.0f ) );
		TweenScale.Begin( aSlicedSprite.gameObject, 0.2f, new Vector3( aSlicedSprite.transform.localScale.x, 220 + aOffset, 1.0f ) );

		//--- 閸欏倹鏆焃es/no閹稿洤鎮撻敍灞间簰閸忕妲楅敍锟?---
		GameObject aGameObj = aUIActor.FindChild( "Frame_01/Button_yes" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.SetActive( false );
		
		aGameObj = aUIActor.FindChild( "Frame_01/Button_no" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.SetActive( false );
		
		
		//--- 缁旑垰宕鎶斤拷妞ゅ湱绮ㄧ铏节閸斻劎鏁?---
		yield return new WaitForSeconds( 0.5f );
		aTitleObj.transform.localPosition = new Vector3( aTitleObj.transform.localPosition.x,
		                                                 aSlicedSprite.transform.localScale.y / 2.0f - 64.0f,
		                                                 aTitleObj.transform.localPosition.z );
		
		aGameObj = aUIActor.FindChild( "Frame_01/Button_yes" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.transform.localPosition = new Vector3( aGameObj.transform.localPosition.x,
		                                                -aSlicedSprite.transform.localScale.y / 2.0f + 32.0f,
		                                                aGameObj.transform.localPosition.z );
		aLabel = aGameObj.transform.FindChild( "word_yes" ).GetComponent< UILabel >();
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// Only a string other than the empty default replaces the caption; otherwise the label
		// keeps its current text.
		if( iYesBtnText != string.Empty )
			aLabel.text = iYesBtnText;
		
		aUIActor.OnUIClick( "Frame_01/Button_yes", FuncEvent, iYesEvent );
		
		aGameObj = aUIActor.FindChild( "Frame_01/Button_no" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.transform.localPosition = new Vector3( aGameObj.transform.localPosition.x,
		                                                -aSlicedSprite.transform.localScale.y / 2.0f + 32.0f,
		                                                aGameObj.transform.localPosition.z );
		aLabel = aGameObj.transform.FindChild( "word_no" ).GetComponent< UILabel >();
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// Same rule for the No caption: the empty default keeps the label's current text.
		if( iNoBtnText != string.Empty )
			aLabel.text = iNoBtnText;
		
		//--- 閺傛澘宕熸稉o LabelButton閿涳拷 nou鏉╂瑤閲滈張鈧惇瀣珛閸氼垳婀￠揣鎼乻eMessageBox绨敍灞间簰閸忕妲楀▔鏇☆嚢閸欐垼琚崹瀣ue鐞涖劏顔戠憰鍡欐磰閸忋儱鍨ㄥ☉鎾斥偓浣割槻缁狅拷 ---
		if( iNoEvent == null )
		{
			// The default No action closes System_Frame, the same as in OpenMessageBox.
			iNoEvent = delegate( object iObject2 ) { CloseMessageBox( null ); };
		}
		aUIActor.OnUIClick( "Frame_01/Button_no", FuncEvent, iNoEvent );
		aTitleObj.SetActive( true );
		aLabel = aUIActor.FindChild( "Frame_01/word_01" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		aGameObj = aUIActor.FindChild( "Frame_01/Button_yes" ).gameObject;
		aGameObj.SetActive( true );
		aGameObj = aUIActor.FindChild( "Frame_01/Button_no" ).gameObject;
		aGameObj.SetActive( true );
	}
	
	/// <summary>
	/// Shared click handler for both two-button variants. It plays sound 1, closes System_Frame,
	/// and then runs the paired event with null if there is one.
	/// </summary>
	private static void FuncEvent( object iObject )
	{
		OnUIButtonEvent aEvent = ( OnUIButtonEvent )iObject;
		GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 1, false, null ) );
		CloseMessageBox( null );
		if( aEvent != null )
		{
			aEvent( null );
		}
	}
	
	/// <summary>
	/// Closes System_Frame when it is found and otherwise returns. FuncEvent and the default No
	/// delegates both call it.
	/// </summary>
	public static void CloseMessageBox( object iObject )
	{
		if( GGUIController.FindMenu( "System_Frame" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "System_Frame" );
	}
	
	//--- 缁惧啿鐣炬稊鍓佹Ц鎼涒偓杈ㄦ瀮閼?(ゆ仸閽?---
	//--- iText: 閺嶅洨顒烽弽椋庢畱袦鍛枂娣囶喗鏁肩€涙顑?(!@#$%^&\n 缂冾噯绱伴弬鏉夸簰缁粯鏆ｉ幒褌娈戦崶鍝勭暰閻ㄥ嫯ext) ---
	//--- iEvent1: 闁劍婀丱e妤?(閺堫偆顓归獮鑸厒) 閻ㄥ嫬濮炴潪钘夌《閿涳拷 null 鏉╂瑩鍣?---
	//--- iEvent2: 闁劍婀丱e妤?(缂佸牆婀柦鐘烇拷? 閻ㄥ嫬濮炴潪钘夌《閿涳拷 null 鏉╂瑩鍣?---
	//--- iEvent3: 闁劍婀丱e妤?(閸楀秵绨╅柦鐘烇拷? 閻ㄥ嫬濮炴潪钘夌《閿涳拷 null 鏉╂瑩鍣?---
	//--- iBtnText1: 閹碘偓閸氬簼绔存潪鐧m nt閺傜増鏆熼敍锟?"" 鏉╂瑩鍣烽敍?姒涙顓婚惄顔肩秿-缁撅急锟藉摜娈戦弬鍥ㄦ殶 ---
	//--- iBtnText2: 閸欘亝婀佺拋鍓х枂1ent閺傜増鏆熼敍锟?"" 鏉╂瑩鍣烽敍?姒涙顓婚惄顔肩秿-閸欘亝婀佹い鍏煎瘜閻ㄥ嫬顩х€甸€涚箥鐞涘苯濮炴鎮敍锟?---
	//--- iBtnText3: 閹碘偓閸氬簼绔存潪钘curce閺傜増鏆熼敍锟?"" 鏉╂瑩鍣烽敍?姒涙顓婚惄顔肩秿-閸欘亝婀佹い鍏煎瘜閻ㄥ嫬顩х€甸€涚箥鐞涘苯濮炴鎮敍锟?---
	//--- iAlpha: 闁氨鏁ni閻ㄥ嫭瀵氱€规碍鏆ｅ鍌滃嚒閸忓疇顔曠純顔炬畱閸掓梹鎳?---
	//--- iZAxis: ZAxis娑旓拷?---
	public static IEnumerator OpenMessageBox_ThreeBtn(	string iText,
	                                                  	OnUIButtonEvent iEvent1 = null,
	                                                  	OnUIButtonEvent iEvent2 = null,
	                                                  	OnUIButtonEvent iEvent3 = null,
	                                                  	string iBtnText1 = "",
	                                                  	string iBtnText2 = "",
	                                                  	string iBtnText3 = "",
	                                                  	float iAlpha = 1.0f,
	                                                  	float iZAxis = -100.0f)
	{
		// Three-button box on System_Frame_BagFull with the body text, a second label, an icon and
		// three buttons. Each button is bound to its own event through FuncEvent_ThreeBtn. Unlike
		// the other boxes, the frame always tweens to a fixed y scale of 276, and the buttons keep
		// the positions the menu gives them.
		TActor aUIActor = GGUIController.FindMenu( "System_Frame_BagFull" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "System_Frame_BagFull", null, null ) );
			aUIActor = GGUIController.FindMenu( "System_Frame_BagFull" );
		}
		else
		{
			GGUIController.ShowMenu( "System_Frame_BagFull" );
		}
		//--- 鐠佸墽鐤嗛崷銊╂杹Z鏉烩偓鏉╂稒顔曢崝鐕璓 ---
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );

		//--- 缁惧啿鐣炬稊鏄忕骇 ---
		UILabel aLabel = aUIActor.FindChild( "Frame_01/word_Bagfull" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// The bracketed hex prefix is an NGUI colour tag, so the label shows iText in that colour.
		aLabel.text = "[fb8930]" + iText;
		float aY = NGUIMath.CalculateRelativeWidgetBounds( aLabel.transform ).size.y;
		aLabel.gameObject.SetActive( false );
		
		// The second label only gets the system font; its text is left as the menu holds it.
		aLabel = aUIActor.FindChild( "Frame_01/word_Bagfull2" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.gameObject.SetActive( false );
		
		UISprite aIconSprite = aUIActor.FindChild( "Frame_01/Sprite (btn_hero_01a)" ).GetComponent< UISprite >();
		if( aIconSprite == null ) yield break;
		// The icon, both labels and all three buttons stay hidden until after the 0.5 s wait.
		aIconSprite.gameObject.SetActive( false );
		
		
		//--- 闁氨鏁ni娣囶喗鏁奸柊宥囩枂 ---
		UISlicedSprite aSlicedSprite_Black = aUIActor.FindChild( "SlicedSprite (Share_black_04a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite_Black == null ) yield break;
		TweenAlpha.Begin( aSlicedSprite_Black.gameObject, 0.0f, iAlpha );
		
		UISlicedSprite aSlicedSprite = aUIActor.FindChild( "Frame_01/SlicedSprite (Share_bk_01a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite == null ) yield break;
		
		int aOffset = ( int )( aY - 5.0f ) * 48;
		if( aOffset < 0 ) aOffset = 0;
		//--- 瑜版挸澧犻張鈧稊?楠炵増瀵橀崳褏ue鐟欏€熸煀娑撳秷顫楅弰嶇棄娑撳骸瀵橀崳褎鏁婄拠锟?---
		aSlicedSprite.LocalScale( new Vector3( aSlicedSprite.transform.localScale.x, 1.0f, 1.0f ) );
		// The target height is fixed at 276, whatever height was measured for the text.
		TweenScale.Begin( aSlicedSprite.gameObject, 0.2f, new Vector3( aSlicedSprite.transform.localScale.x, 276, 1.0f ) );
	
		//--- 閸欏倹鏆?Btn_Left閹稿洤鎮?---
		GameObject aGameObj = aUIActor.FindChild( "Frame_01/1But_More" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.SetActive( false );

		//--- 闂呭繒鍨?Btn_Middle閹稿洤鎮?---
		aGameObj = aUIActor.FindChild( "Frame_01/2But_Mix" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.SetActive( false );

		//--- 闂呭繒鍨?Btn_Right閹稿洤鎮?---
		aGameObj = aUIActor.FindChild( "Frame_01/3But_Sale" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.SetActive( false );
		
		//--- 缁旑垰宕鎶斤拷妞ゅ湱绮ㄧ铏节閸斻劎鏁?---
		yield return new WaitForSeconds( 0.5f );
		
		aGameObj = aUIActor.FindChild( "Frame_01/1But_More" ).gameObject;
		if( aGameObj == null ) yield break;
		
		aLabel = aGameObj.transform.FindChild( "word_More" ).GetComponent< UILabel >();
		// An empty iBtnText1 keeps the existing caption; the same rule applies to the other two
		// buttons.
		if( iBtnText1 != string.Empty )
			aLabel.text = iBtnText1;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// Each button pairs its own event. A click on any of them closes the whole menu before
		// that event runs.
		aUIActor.OnUIClick( "Frame_01/1But_More", FuncEvent_ThreeBtn, iEvent1 );
		
		
		aGameObj = aUIActor.FindChild( "Frame_01/2But_Mix" ).gameObject;
		if( aGameObj == null ) yield break;
		aLabel = aGameObj.transform.FindChild( "word_Mix" ).GetComponent<UILabel>();
		if( iBtnText2 != string.Empty )
			aLabel.text = iBtnText2;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aUIActor.OnUIClick( "Frame_01/2But_Mix", FuncEvent_ThreeBtn, iEvent2 );
		
		
		aGameObj = aUIActor.FindChild( "Frame_01/3But_Sale" ).gameObject;
		if( aGameObj == null ) yield break;
		aLabel = aGameObj.transform.FindChild( "word_sale" ).GetComponent<UILabel>();
		if( iBtnText3 != string.Empty )
			aLabel.text = iBtnText3;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aUIActor.OnUIClick( "Frame_01/3But_Sale", FuncEvent_ThreeBtn, iEvent3 );
		
		
		//--- 鐠佸墽鐤嗛柊宥囩枂閺勫墽銇?---
		aIconSprite.gameObject.SetActive( true );
		aLabel = aUIActor.FindChild( "Frame_01/word_Bagfull" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		aLabel = aUIActor.FindChild( "Frame_01/word_Bagfull2" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		
		aGameObj = aUIActor.FindChild( "Frame_01/1But_More" ).gameObject;
		aGameObj.SetActive( true );
		
		aGameObj = aUIActor.FindChild( "Frame_01/2But_Mix" ).gameObject;
		aGameObj.SetActive( true );
		
		aGameObj = aUIActor.FindChild( "Frame_01/3But_Sale" ).gameObject;
		aGameObj.SetActive( true );
	}
	
	/// <summary>
	/// Click handler for all three buttons. It plays sound 1, closes System_Frame_BagFull, and then
	/// calls the paired event if it is not null.
	/// </summary>
	private static void FuncEvent_ThreeBtn( object iObject )
	{
		OnUIButtonEvent aEvent = ( OnUIButtonEvent )iObject;
		GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 1, false, null ) );
		CloseMessageBox_ThreeBtn( null );
		if( aEvent != null )
		{
			aEvent( null );
		}
	}
	
	/// <summary>
	/// Closes System_Frame_BagFull when it is found, and returns otherwise.
	/// </summary>
	public static void CloseMessageBox_ThreeBtn( object iObject )
	{
		if( GGUIController.FindMenu( "System_Frame_BagFull" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "System_Frame_BagFull" );
	}
	
	//--- 缁惧啿鐣炬稊鍓佹Ц鎼涒偓杈ㄦ瀮閼烘鈧?---
	//--- iTitle: 閺嶅洨顒烽弽椋庢畱妞ゅ爼鍎?---
	//--- iRewardKind: 瀵邦亞骞嗙仦鐐弓(0: 娑撶榉itle, 1: 缂佺喕缍嬬紒褏鐢? 2: 闁秴鐫? 3: ui缂佺喕缍嬬紒褏鐢? 4: 閺呮繂寰? 5: 閸楀秵绨╂惔? ---
	//--- iPrizeNumber: 娴兼企顫楅弫浼村櫤 ---
	//--- iRewardKind2: 瀵邦亞骞嗙仦鐐弓2(0: 娑撶榉itle, 1: 缂佺喕缍嬬紒褏鐢? 2: 闁秴鐫? 3: ui缂佺喕缍嬬紒褏鐢? 4: 閺呮繂寰? 5: 閸楀秵绨╂惔? ---
	//--- iPrizeNumber2: 娴兼企顫楅弫浼村櫤2 ---
	//--- iAlpha: 闁氨鏁ni閻ㄥ嫭瀵氱€规碍鏆ｅ鍌滃嚒閸忓疇顔曠純顔炬畱閸掓梹鎳?---
	//--- iZAxis: ZAxis娑旓拷?---
	public static IEnumerator OpenMessageBox_Reward(	string iTitle,
	                                                byte iRewardKind = 0,
	                                                int iPrizeNumber = 0,
	                                                byte iRewardKind2 = 0,
	                                                int iPrizeNumber2 = 0,
	                                                OnUIButtonEvent iCheckEvent = null,
	                                                float iAlpha = 1.0f,
	                                                float iZAxis = -100.0f )
	{
		// Reward popup on Reward_Frame showing one or two rewards. Kinds 1, 2, 3 and 5 pick an
		// icon and a caption of the form name:amount, with the name read from the strings file by
		// ID. Kind 4 instead places a pet button built from iPrizeNumber as a pet ID. A second
		// reward appears only when iRewardKind2 and iPrizeNumber2 are both above 0, and the two
		// rewards are then laid side by side. Clicking the backdrop closes the box and then calls
		// iCheckEvent.
		int[] aItemKindName = new int[]{ 131, //--- Heart
											132, //--- Coin
											133, //--- Karma
											0, //--- Pet
											135//--- Stamina
											};
		
		TActor aUIActor = GGUIController.FindMenu( "Reward_Frame" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "Reward_Frame", null, null ) );
			aUIActor = GGUIController.FindMenu( "Reward_Frame" );
		}
		else
		{
			GGUIController.ShowMenu( "Reward_Frame" );
		}
		//--- 鐠佸墽鐤嗛崷銊╂杹Z鏉烩偓鏉╂稒顔曢崝鐕璓 ---
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );

		//--- 缁惧啿鐣炬稊鏄忕骇 ---
		UILabel aLabel = aUIActor.FindChild( "Frame/word_Reward02" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// The title is filled and then hidden; it is shown again after the wait.
		aLabel.text = iTitle;
		aLabel.gameObject.SetActive( false );
		
		
		aLabel = aUIActor.FindChild( "Frame/Reward1/word_Friendpoint" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// Cleared first so that kinds 0 and 4 start from an empty caption; kind 4 later appends
		// the pet's rarity and name.
		aLabel.text = "";
		// Kind k reads aItemKindName[k - 1], so kind 2 uses string ID 132. Kind 4 skips the
		// lookup, which means its slot holding 0 is never read.
		if( iRewardKind > 0 && iRewardKind != 4 )
			aLabel.text = GLoadFileMgr.pStringsFile.GetTextByID( aItemKindName[ iRewardKind - 1 ] ) + ":" + iPrizeNumber;

		// Measured before the pet caption is appended in case 4, so a pet caption does not change
		// the frame size.
		Bounds aBound = NGUIMath.CalculateRelativeWidgetBounds( aLabel.transform );
		Vector3 aVector3 = aBound.size;
		float aY = aVector3.y;
		aLabel.gameObject.SetActive( false );
		
		
		UISprite aSprite_Reward = aUIActor.FindChild( "Frame/Reward1/Sprite (shop_iconfriend_02a)" ).GetComponent< UISprite >();
		if( aSprite_Reward == null ) yield break;
		
		GameObject aPetObj = null;
		switch( iRewardKind )
		{
		case 1:
			aSprite_Reward.spriteName = "Reward_icon_06a";
			break;
		case 2:
			aSprite_Reward.spriteName = "Reward_iconcoin_01a";
			break;
		case 3:
			aSprite_Reward.spriteName = "Reward_iconfriend_03a";
			break;
		case 4:
			// For kind 4, a copy of GNewMainUI.mPetBtnObj is parented under Reward1 in place of
			// the sprite. aPetObj records it, so the reveal step shows the pet rather than the
			// icon.
			aPetObj = UnityEngine.Object.Instantiate( GNewMainUI.mPetBtnObj ) as GameObject;
			aPetObj.name = "PetBtn";
			aUIActor.FindChild( "Frame/Reward1" ).AddChild( aPetObj );
			aPetObj.LocalPostion( new Vector3( -8, -28, -5 ) );
			aPetObj.LocalScale( new Vector3( 1, 1, 1 ) );
			
			rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID( iPrizeNumber );
			// The pet ID is cast to ushort, so only IDs up to 65535 reach PetAttr unchanged.
			aPetObj.GetComponent< PetAttr >().SetNpcAttr( aPetObj.transform.localPosition.x, aPetObj.transform.localPosition.y, (ushort)iPrizeNumber, 0, 0, 0, 0, null );
			// When there is no matching pet record, the caption stays empty but the pet button
			// still appears.
			if( aPetData != null )
				aLabel.text += ( aPetData.Rarity + "★" + aPetData.NAME );
			break;
		case 5:
			aSprite_Reward.spriteName = "Reward_iconUP_05a";
			break;
		// Kind 0, and any kind above 5, leaves the sprite name as it was.
		default:
			break;
		}
		
		aSprite_Reward.gameObject.SetActive( false );
		
		//--- 瑜版挸澧犻弨璺哄煂缁岃崵娴嗗Ο鈥崇础 ---
		GameObject aObj = null;
		// The second reward is shown only when its kind and its amount are both positive. Reward1
		// then moves to x = -80 and Reward2 to x = 94, so the two sit side by side.
		if( ( iRewardKind2 > 0 ) && ( iPrizeNumber2 > 0 ) )
		{
			aUIActor.FindChild( "Frame/Reward1" ).gameObject.LocalPostion( new Vector3( -80, 0, 0 ) );
			aLabel = aUIActor.FindChild( "Frame/Reward2/word_Friendpoint" ).GetComponent< UILabel >();
			if( aLabel == null ) yield break;
			aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
			aLabel.text = "";
			
			// Kind 0 cannot reach this point, so every kind except 4 reads
			// aItemKindName[iRewardKind2 - 1].
			if( iRewardKind2 != 4 )
				aLabel.text = GLoadFileMgr.pStringsFile.GetTextByID( aItemKindName[ iRewardKind2 - 1 ] ) + ":" + iPrizeNumber2;
			
			aLabel.gameObject.SetActive( false );
			
			
			aSprite_Reward = aUIActor.FindChild( "Frame/Reward2/Sprite (shop_iconfriend_02a)" ).GetComponent< UISprite >();
			if( aSprite_Reward == null ) yield break;
			
			switch( iRewardKind2 )
			{
			case 1:
				aSprite_Reward.spriteName = "Reward_icon_06a";
				break;
			case 2:
				aSprite_Reward.spriteName = "Reward_iconcoin_01a";
				break;
			case 3:
				aSprite_Reward.spriteName = "Reward_iconfriend_03a";
				break;
			case 4:
				// Same pet setup as for the first reward, but parented under Reward2 and tracked
				// in aObj.
				aObj = UnityEngine.Object.Instantiate( GNewMainUI.mPetBtnObj ) as GameObject;
				aObj.name = "PetBtn";
				aUIActor.FindChild( "Frame/Reward2" ).AddChild( aObj );
				aObj.LocalPostion( new Vector3( -8, -28, -5 ) );
				aObj.LocalScale( new Vector3( 1, 1, 1 ) );
				
				rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID( iPrizeNumber2 );
				aObj.GetComponent< PetAttr >().SetNpcAttr( aObj.transform.localPosition.x, aObj.transform.localPosition.y, (ushort)iPrizeNumber2, 0, 0, 0, 0, null );
				if( aPetData != null )
					aLabel.text += ( aPetData.Rarity + "★" + aPetData.NAME );
				break;
			case 5:
				aSprite_Reward.spriteName = "Reward_iconUP_05a";
				break;
			}
			
			aUIActor.FindChild( "Frame/Reward2" ).gameObject.LocalPostion( new Vector3( 94, 0, 0 ) );
			aUIActor.FindChild( "Frame/Reward2" ).gameObject.SetActive( true );
			aSprite_Reward.gameObject.SetActive( false );
		}
		
		
		//--- 闁氨鏁ni娣囶喗鏁奸柊宥囩枂 ---
		UISlicedSprite aSlicedSprite_Black = aUIActor.FindChild( "SlicedSprite (Share_black_04a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite_Black == null ) yield break;
		TweenAlpha.Begin( aSlicedSprite_Black.gameObject, 0.0f, iAlpha );
		UISlicedSprite aSlicedSprite = aUIActor.FindChild( "Frame/SlicedSprite (Share_bk_01a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite == null ) yield break;
		// Uses the first reward's caption height: each whole unit above 5 adds 48 to 232. For
		// example, aY = 6.5 gives (int)1.5 = 1 and a target y scale of 280. Any height below 6
		// stays at 232.
		int aOffset = ( int )( aY - 5.0f ) * 48;
		if( aOffset < 0 ) aOffset = 0;
		//--- 瑜版挸澧犻張鈧稊?楠炵増瀵橀崳褏ue鐟欏€熸煀娑撳秷顫楅弰嶇棄娑撳骸瀵橀崳褎鏁婄拠锟?---
		aSlicedSprite.LocalScale( new Vector3( aSlicedSprite.transform.localScale.x, 1.0f, 1.0f ) );
		TweenScale.Begin( aSlicedSprite.gameObject, 0.2f, new Vector3( aSlicedSprite.transform.localScale.x, 232 + aOffset, 1.0f ) );
		
		//--- 閸欏倹鏆?Btn_Left閹稿洤鎮?---
		aUIActor.OnUIClick( "SlicedSprite (Share_black_04a)", FuncEvent_Reward, iCheckEvent );
		
		
		//--- 缁旑垰宕鎶斤拷妞ゅ湱绮ㄧ铏节閸斻劎鏁?---
		yield return new WaitForSeconds( 0.5f );
		// The reveal happens after the 0.5 s wait, which outlasts the 0.2 s frame tween.
		aLabel = aUIActor.FindChild( "Frame/word_Reward02" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		
		aLabel = aUIActor.FindChild( "Frame/Reward1/word_Friendpoint" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		
		aSprite_Reward = aUIActor.FindChild( "Frame/Reward1/Sprite (shop_iconfriend_02a)" ).GetComponent< UISprite >();
		// When a pet button was made, it is shown in place of the sprite.
		if( aPetObj == null )
			aSprite_Reward.gameObject.SetActive( true );
		else
			aPetObj.SetActive( true );
		
		// These Reward2 lines run even when there is a single reward. Reward2 itself is only moved
		// and activated in the two-reward branch.
		aLabel = aUIActor.FindChild( "Frame/Reward2/word_Friendpoint" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		
		aSprite_Reward = aUIActor.FindChild( "Frame/Reward2/Sprite (shop_iconfriend_02a)" ).GetComponent< UISprite >();
		if( aObj == null )
			aSprite_Reward.gameObject.SetActive( true );
		else
			aObj.SetActive( true );
		
	}
	
	/// <summary>
	/// Backdrop click handler for the reward box. It plays sound 1, closes Reward_Frame, and then
	/// calls the paired event if there is one.
	/// </summary>
	private static void FuncEvent_Reward( object iObject )
	{
		OnUIButtonEvent aEvent = ( OnUIButtonEvent )iObject;
		GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 1, false, null ) );
		CloseMessageBox_Reward( null );
		if( aEvent != null )
		{
			aEvent( null );
		}
	}
	
	/// <summary>
	/// Closes Reward_Frame when it is found, and returns otherwise.
	/// </summary>
	public static void CloseMessageBox_Reward( object iObject )
	{
		if( GGUIController.FindMenu( "Reward_Frame" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "Reward_Frame" );
	}
	
	//--- 缁惧啿鐣炬稊瀹痭login閸斻劍膩閺? ---
	//--- iShowLogTitle: 閺勵垵顔嬫惔鏃撶窗閹恒垼鐜穞ogo閸?---
	//--- iShowHint: 閺勵垵顔嬭ぐ鎾冲閺傚洦婀版笟瀣剁礉閸斻劍膩閺堟繈娓剁憰? ---
	public static IEnumerator OpenLoginMessageBox( bool iShowLogTitle = false, bool iShowHint = true, float iZAxis = -50.0f )
	{
		// Login transition on the LoginLoading menu. Two doors start apart at -320 and 320 and
		// slide together over 0.5 s while sound 47 plays. The logo then fades in over 1 s if
		// iShowLogTitle is set, together with the second logo if it is active. After another
		// second, the loading sprite and the hint fade in if iShowHint is set. The coroutine ends
		// about 2.5 s after the menu is up, and CloseLoginMessageBox reverses the sequence.
		TActor aUIActor = GGUIController.FindMenu( "LoginLoading" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "LoginLoading", null, null ) );
			aUIActor = GGUIController.FindMenu( "LoginLoading" );
		}
		else
		{
			GGUIController.ShowMenu( "LoginLoading" );
		}
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );
		
		//--- Logo ---
		GameObject aTitleObj = aUIActor.FindChild( "Sprite (logo_01a)" ).gameObject;
		if( aTitleObj == null ) yield break;
		
		// For LAN_HK the logo's sprite and scale are replaced; other languages keep the prefab's
		// logo.
		if( DefineProgram.mLanguageID == LanguageDefine.LAN_HK )
		{
			UISprite aSprite = aTitleObj.GetComponent< UISprite >();
			if( aSprite == null ) yield break;
			aSprite.spriteName = "FTP_HKlogo_01a";
			aTitleObj.transform.localScale = new Vector3( 479, 427, 0 );
		}
		
		// The logo is active only when requested, and it starts fully transparent so it can fade
		// in later.
		aTitleObj.SetActive( iShowLogTitle );
		if( iShowLogTitle )
			TweenAlpha.Begin( aTitleObj, 0, 0 );
		
		//--- TW Logo ---
		GameObject aTwObj = aUIActor.FindChild( "Sprite (loading_Word_TW)" ).gameObject;
		if( aTwObj == null ) yield break;
		// The second logo follows DefineProgram.mbShowBig5Logo, and when it is shown it also
		// starts at alpha 0.
		if( DefineProgram.mbShowBig5Logo )
		{
			aTwObj.SetActive(DefineProgram.mbShowBig5Logo);
			TweenAlpha.Begin( aTwObj, 0, 0 );
		}
		else
		{
			aTwObj.SetActive(false);
		}
		
		//--- Sprite (loading_Ocolor_01a) ---
		GameObject aLoadingObj = aUIActor.FindChild( "loading_Ocolor_01a" ).gameObject;
		if( aLoadingObj == null ) yield break;
		
		//--- word_message_01 ---
		GameObject aHintObj = aUIActor.FindChild( "word_message_01" ).gameObject;
		if( aHintObj == null ) yield break;
		// The hint starts transparent. The loading sprite's alpha is not touched until the fade-in
		// below.
		TweenAlpha.Begin( aHintObj, 0, 0 );
		
		//--- Left ---
		GameObject aDoorLObj = aUIActor.FindChild( "door_L" ).gameObject;
		if( aDoorLObj == null ) yield break;
		// A zero-length tween snaps each door to its offset, so the 0.5 s tweens below start from
		// the apart position, even on a reused menu.
		TweenPosition.Begin( aDoorLObj, 0, new Vector3( mDoorLOffset, 0, 0 ) );
		
		//--- Right ---
		GameObject aDoorRObj = aUIActor.FindChild( "door_R" ).gameObject;
		if( aDoorRObj == null ) yield break;
		TweenPosition.Begin( aDoorRObj, 0, new Vector3( mDoorROffset, 0, 0 ) );

		GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 47, false, null ) );
		// The doors slide to mDoorLBasic and mDoorRBasic, which both stay at 0.
		TweenPosition.Begin( aDoorLObj, 0.5f, new Vector3( mDoorLBasic, 0, 0 ) );
		TweenPosition.Begin( aDoorRObj, 0.5f, new Vector3( mDoorRBasic, 0, 0 ) );
		
		
		yield return new WaitForSeconds( 0.5f );
		
		// The second logo fades in only if it was activated above.
		if (iShowLogTitle)
		{
			TweenAlpha.Begin (aTitleObj, 1, 1);
			if(aTwObj.activeSelf == true)
				TweenAlpha.Begin (aTwObj, 1, 1);
		}
		yield return new WaitForSeconds( 1.0f );
		// Both fades depend on iShowHint; with false, neither the loading sprite nor the hint is
		// faded in.
		if( iShowHint == true)
			TweenAlpha.Begin( aLoadingObj, 0.5f, 1 );
		if( iShowHint == true)
			TweenAlpha.Begin( aHintObj, 1, 1 );
		
		// The final 1 s wait lets the hint's fade finish before the coroutine returns.
		yield return new WaitForSeconds( 1.0f );
	}
	
	//--- 缁惧啿鐣炬禒顔笺€婣login閸斻劍膩閺? ---
	public static IEnumerator CloseLoginMessageBox( float iZAxis = -50.0f )
	{
		// Reverses the login transition. It can first download data, then fades out the loading
		// sprite and the hint, then the logos, and finally slides the doors apart to -320 and 320
		// while sound 54 plays. If LoginLoading is not up, it is opened first. The menu is not
		// closed here; it stays up with the doors apart.
		TActor aUIActor = GGUIController.FindMenu( "LoginLoading" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "LoginLoading", null, null ) );
			aUIActor = GGUIController.FindMenu( "LoginLoading" );
		}
		else
		{
			GGUIController.ShowMenu( "LoginLoading" );
		}
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );

		
		//--- Logo ---
		GameObject aTitleObj = aUIActor.FindChild( "Sprite (logo_01a)" ).gameObject;
		if( aTitleObj == null ) yield break;
		if( DefineProgram.mLanguageID == LanguageDefine.LAN_HK )
		{
			UISprite aSprite = aTitleObj.GetComponent< UISprite >();
			if( aSprite == null ) yield break;
			aSprite.spriteName = "FTP_HKlogo_01a";
			aTitleObj.transform.localScale = new Vector3( 479f, 427f, 0f );
		}
		
		//--- TW Logo ---
		GameObject aTwObj = aUIActor.FindChild( "Sprite (loading_Word_TW)" ).gameObject;
		if( aTwObj == null ) yield break;
		if( DefineProgram.mbShowBig5Logo )
			aTwObj.SetActive(DefineProgram.mbShowBig5Logo);
		else
			aTwObj.SetActive(false);
		
		
		// When mbFirstGame is false, the fade-out waits for GameMgr.DownloadData to finish, so the
		// loading visuals stay on screen during the download.
		if( GGameEngine.GameMgr.mbFirstGame == false )
		{
			//--- 鏉烆剙浼愭禍銈嗗復閻劋绻氶悾锟?---
			yield return GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.DownloadData() );
		}
		
		
		//--- Sprite (loading_Ocolor_01a) ---
		GameObject aLoadingObj = aUIActor.FindChild( "loading_Ocolor_01a" ).gameObject;
		if( aLoadingObj == null ) yield break;
		// The loading sprite and the hint fade out together over 0.5 s, which the wait below
		// matches.
		TweenAlpha.Begin( aLoadingObj, 0.5f, 0 );
		
		//--- word_message_01 ---
		GameObject aHintObj = aUIActor.FindChild( "word_message_01" ).gameObject;
		if( aHintObj == null ) yield break;
		TweenAlpha.Begin( aHintObj, 0.5f, 0 );
		
		//--- 缁涜崵绮ㄩ悜顖欑瑐閸戠儤锟介锟?---
		yield return new WaitForSeconds( 0.5f );
		TweenAlpha.Begin( aTitleObj, 0.5f, 0 );
		// The second logo fades out only when the flag is set.
		if( DefineProgram.mbShowBig5Logo == true )
		{
			aTwObj.SetActive( DefineProgram.mbShowBig5Logo );
			TweenAlpha.Begin( aTwObj, 0.5f, 0 );
		}
		yield return new WaitForSeconds( 0.5f );
		
		//--- Left ---
		GameObject aDoorLObj = aUIActor.FindChild( "door_L" ).gameObject;
		if( aDoorLObj == null ) yield break;
		
		//--- Right ---
		GameObject aDoorRObj = aUIActor.FindChild( "door_R" ).gameObject;
		if( aDoorRObj == null ) yield break;
		
		// The doors slide back out to their offsets over 0.5 s, which is the last step before the
		// coroutine returns.
		GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 54, false, null ) );
		TweenPosition.Begin( aDoorLObj, 0.5f, new Vector3( mDoorLOffset, 0, 0 ) );
		TweenPosition.Begin( aDoorRObj, 0.5f, new Vector3( mDoorROffset, 0, 0 ) );
		
		
		yield return new WaitForSeconds( 0.5f );
	}

	
	//--- 缁惧啿鐣俶iniLoading ---
	public static IEnumerator OpenMiniLoading(	float iZAxis = -100.0f )
	{
		// Puts up the MiniLoading menu with loading_Ocolor_01a inactive and the Share_bk_03a
		// sprite at alpha 0, so nothing shows yet. ShowMiniLoading reveals both.
		TActor aUIActor = GGUIController.FindMenu( "MiniLoading" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "MiniLoading", null, null ) );
			aUIActor = GGUIController.FindMenu( "MiniLoading" );
		}
		else
		{
			GGUIController.ShowMenu( "MiniLoading" );
		}
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );
		
		//--- Sprite (loading_Ocolor_01a) ---
		GameObject aGameObj = aUIActor.FindChild( "loading_Ocolor_01a" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.SetActive( false );
		
		//--- Sprite (Share_bk_03a) ---
		aGameObj = aUIActor.FindChild( "Sprite (Share_bk_03a)" ).gameObject;
		if( aGameObj == null ) yield break;
		TweenAlpha.Begin( aGameObj, 0.0f, 0.0f );
	}
	
	//--- 鏉╅鑵慚iniLoading ---
	public static void CloseMiniLoading()
	{
		// Closes MiniLoading when it is found, and returns otherwise.
		if( GGUIController.FindMenu( "MiniLoading" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "MiniLoading" );
	}
	
	/// <summary>
	/// Reveals an overlay put up by OpenMiniLoading: it activates loading_Ocolor_01a and sets the
	/// background sprite to alpha 1 at once. When the menu is not open it returns without creating
	/// one.
	/// </summary>
	public static void ShowMiniLoading()
	{
		//--- 閸欏倸鐣垫穱顔芥暭Mini Loading ---
		TActor aUIActor = GGUIController.FindMenu( "MiniLoading" );
		if( aUIActor == null ) return;
		
		//--- Sprite (loading_Ocolor_01a) ---
		GameObject aGameObj = aUIActor.FindChild( "loading_Ocolor_01a" ).gameObject;
		if( aGameObj == null ) return;
		aGameObj.SetActive( true );
		
		//--- Sprite (Share_bk_03a) ---
		aGameObj = aUIActor.FindChild( "Sprite (Share_bk_03a)" ).gameObject;
		if( aGameObj == null ) return;
		TweenAlpha.Begin( aGameObj, 0.0f, 1.0f );
	}
	
	//--- 缁惧啿鐣俶iniLoading ---
	public static IEnumerator OpenSecMiniLoading(	float iZAxis = -100.0f )
	{
		// Same as OpenMiniLoading, but on the separate MiniLoading2 menu, so the two overlays are
		// opened, shown and closed independently.
		TActor aUIActor = GGUIController.FindMenu( "MiniLoading2" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "MiniLoading2", null, null ) );
			aUIActor = GGUIController.FindMenu( "MiniLoading2" );
		}
		else
		{
			GGUIController.ShowMenu( "MiniLoading2" );
		}
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );
		
		//--- Sprite (loading_Ocolor_01a) ---
		GameObject aGameObj = aUIActor.FindChild( "loading_Ocolor_01a" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.SetActive( false );
		
		//--- Sprite (Share_bk_03a) ---
		aGameObj = aUIActor.FindChild( "Sprite (Share_bk_03a)" ).gameObject;
		if( aGameObj == null ) yield break;
		TweenAlpha.Begin( aGameObj, 0.0f, 0.0f );
	}
	
	//--- 鏉╅鑵慚iniLoading ---
	public static void CloseSecMiniLoading()
	{
		// Closes MiniLoading2 when it is found, and returns otherwise.
		if( GGUIController.FindMenu( "MiniLoading2" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "MiniLoading2" );
	}
	
	/// <summary>
	/// MiniLoading2 counterpart of ShowMiniLoading; it does nothing when that menu is not open.
	/// </summary>
	public static void ShowSecMiniLoading()
	{
		//--- 閸欏倸鐣垫穱顔芥暭Mini Loading ---
		TActor aUIActor = GGUIController.FindMenu( "MiniLoading2" );
		if( aUIActor == null ) return;
		
		//--- Sprite (loading_Ocolor_01a) ---
		GameObject aGameObj = aUIActor.FindChild( "loading_Ocolor_01a" ).gameObject;
		if( aGameObj == null ) return;
		aGameObj.SetActive( true );
		
		//--- Sprite (Share_bk_03a) ---
		aGameObj = aUIActor.FindChild( "Sprite (Share_bk_03a)" ).gameObject;
		if( aGameObj == null ) return;
		TweenAlpha.Begin( aGameObj, 0.0f, 1.0f );
	}
	
	//--- Fight bonus box ---
	public static IEnumerator OpenMessageBox_Bonus(	string iText,
	                                               	byte iRewardKind,
	                                               	int iPrizeNumber = 0,
	                                               	OnUIButtonEvent iCheckEvent = null,
	                                               	float iAlpha = 1.0f,
	                                               	float iZAxis = -100.0f )
	{
		// Bonus popup on the FightBouns menu. iText is the caption and iRewardKind picks the icon;
		// kind 4 uses a bag icon and appends the name of the pet with ID iPrizeNumber. The frame
		// grows to 232 plus 32 for each whole unit of caption height above 1. Clicking the
		// backdrop runs FuncEvent_Bouns with iCheckEvent.
		TActor aUIActor = GGUIController.FindMenu( "FightBouns" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "FightBouns", null, null ) );
			aUIActor = GGUIController.FindMenu( "FightBouns" );
		}
		else
		{
			GGUIController.ShowMenu( "FightBouns" );
		}
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );
		
		UILabel aLabel = aUIActor.FindChild( "word_Reward02" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		// The heading's text is not set here; it keeps whatever the menu already holds.
		aLabel.gameObject.SetActive( false );
		
		aLabel = aUIActor.FindChild( "word_Friendpoint" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iText;
		// Measured before the pet name is appended, so the name does not change the frame size.
		float aY = NGUIMath.CalculateRelativeWidgetBounds( aLabel.transform ).size.y;
		aLabel.gameObject.SetActive( false );
		
		UISprite aSprite_Reward = aUIActor.FindChild( "Sprite (shop_iconfriend_02a)" ).GetComponent< UISprite >();
		if( aSprite_Reward == null ) yield break;
		
		switch( iRewardKind )
		{
		case 1:
			aSprite_Reward.spriteName = "Reward_icon_06a";
			break;
		case 2:
			aSprite_Reward.spriteName = "Reward_iconcoin_01a";
			break;
		case 3:
			aSprite_Reward.spriteName = "Reward_iconfriend_03a";
			break;
		case 4:
			aSprite_Reward.spriteName = "Reward_iconbag_02a";
			rPetType aPetData = GLoadFileMgr.pPetFile.GetRecordByID( iPrizeNumber );
			// When there is no matching pet record, the caption stays as iText alone.
			if( aPetData != null )
				aLabel.text += aPetData.NAME;
			break;
		case 5:
			aSprite_Reward.spriteName = "Reward_iconUP_05a";
			break;
		}
		
		// The sprite stays hidden until after the wait. Kinds outside 1 to 5 keep the sprite name
		// it already has.
		aSprite_Reward.gameObject.SetActive( false );
		
		UISlicedSprite aSlicedSprite_Black = aUIActor.FindChild( "SlicedSprite (Share_black_04a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite_Black == null ) yield break;
		TweenAlpha.Begin( aSlicedSprite_Black.gameObject, 0.0f, iAlpha );
		
		UISlicedSprite aSlicedSprite = aUIActor.FindChild( "SlicedSprite (Share_bk_01a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite == null ) yield break;
		
		// For example, aY = 2.7 gives (int)1.7 = 1, an offset of 32 and a target y scale of 264.
		// Any height below 2 leaves the frame at 232.
		int aOffset = ( int )( aY - 1.0f ) * 32;
		if( aOffset < 0 ) aOffset = 0;
		aSlicedSprite.LocalScale( new Vector3( aSlicedSprite.transform.localScale.x, 1.0f, 1.0f ) );
		TweenScale.Begin( aSlicedSprite.gameObject, 0.2f, new Vector3( aSlicedSprite.transform.localScale.x, 232 + aOffset, 1.0f ) );
		
		// Bound before the wait, unlike in the one-button box, so the handler is already in place
		// while the frame is still growing.
		aUIActor.OnUIClick( "SlicedSprite (Share_black_04a)", FuncEvent_Bouns, iCheckEvent );
		
		yield return new WaitForSeconds( 0.5f );
		aLabel = aUIActor.FindChild( "word_Reward02" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		
		aLabel = aUIActor.FindChild( "word_Friendpoint" ).GetComponent< UILabel >();
		aLabel.gameObject.SetActive( true );
		
		aSprite_Reward.gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Plays sound 1, then closes FightBouns and runs the paired event only if the menu is still
	/// found. Unlike the other click handlers, when the menu is already gone the event is not
	/// called at all.
	/// </summary>
	private static void FuncEvent_Bouns( object iObject )
	{
		OnUIButtonEvent aEvent = ( OnUIButtonEvent )iObject;
		GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 1, false, null ) );
		if( GGUIController.FindMenu( "FightBouns" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "FightBouns" );
		if( aEvent != null )
		{
			aEvent( null );
		}
	}
	
	//--- 閹垫儳鍩岄崠鐧搆AR閸ｃ劑鍣?---
	public static IEnumerator OpenBlackPanel()
	{
		// Puts up the BlackPanel menu at a fixed depth of -100; there is no alpha or z parameter.
		TActor aUIActor = GGUIController.FindMenu( "BlackPanel" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "BlackPanel", null, null ) );
			aUIActor = GGUIController.FindMenu( "BlackPanel" );
		}
		else
		{
			GGUIController.ShowMenu( "BlackPanel" );
		}
		//--- 鐠佸墽鐤嗛崷銊╂杹鐠у嘲鍘涢弬鍥ㄦ殶 ---
		aUIActor.RelativeLocation = new Vector3( 0, 0, -100.0f );
	}
	
	//--- 閸忔娊妫碅AR閸ｃ劑鍣虹粙瀣€?---
	public static void CloseBlackPanel()
	{
		// Closes BlackPanel when it is found, and returns otherwise.
		if( GGUIController.FindMenu( "BlackPanel" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "BlackPanel" );
	}
	
	
	//--- 缁惧啿鐣炬稊鍓佹Ц鎼涒偓杈ㄦ瀮閼烘鈧?---
	//--- iTitle: 閺嶅洨顒烽弽椋庢畱妞ゅ爼鍎?---
	//--- iYesEvent: 閹碘偓閸氬孩娼甸弬瑙勭《閿涳拷 null 鏉╂瑩鍣?---
	//--- iAlpha: 闁氨鏁ni閻ㄥ嫭瀵氱€规碍鏆ｅ鍌滃嚒閸忓疇顔曠純顔炬畱閸掓梹鎳?---
	//--- iZAxis: ZAxis娑旓拷?---
	public static IEnumerator OpenMessageBox_Clear( string iTitle,
													string iText,
													OnUIButtonEvent iYesEvent = null,
													OnUIButtonEvent iNoEvent = null,
													float iAlpha = 1.0f,
													float iZAxis = -150.0f)
	{
		// Clear box on System_Frame_Clear, laid out at once with no frame tween. The body is
		// anchored at its top-left just under the title. The Yes button is placed and wired but
		// kept hidden, and loading_Ocolor_01a takes its place until ShowBtn_Clear swaps the two.
		TActor aUIActor = GGUIController.FindMenu( "System_Frame_Clear" );
		if( aUIActor == null )
		{
			yield return GGameEngine.Mono.StartCoroutine( GGUIController.OpenMenu( GGameEngine.Mono, "System_Frame_Clear", null, null ) );
			aUIActor = GGUIController.FindMenu( "System_Frame_Clear" );
		}
		else
		{
			GGUIController.ShowMenu( "System_Frame_Clear" );
		}
		//--- 鐠佸墽鐤嗛崷銊╂杹Z鏉烩偓鏉╂稒顔曢崝鐕璓 ---
		aUIActor.RelativeLocation = new Vector3( 0.0f, 0.0f, iZAxis );
		//--- 缁惧啿鐣炬稊鐔风骇 ---
		GameObject aTitleObj = aUIActor.FindChild( "Frame_01/word_title" ).gameObject;
		if( aTitleObj == null ) yield break;
		UILabel aLabel = aTitleObj.GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iTitle;
		
		
		//--- 缁惧啿鐣炬稊鏄忕骇 ---
		aLabel = aUIActor.FindChild( "Frame_01/word_01" ).GetComponent< UILabel >();
		if( aLabel == null ) yield break;
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aLabel.text = iText;
		// The top-left pivot makes the label grow downward from the position set below, so longer
		// text extends toward the button and not over the title.
		aLabel.pivot = UIWidget.Pivot.TopLeft;
		float aY = NGUIMath.CalculateRelativeWidgetBounds( aLabel.transform ).size.y;
		
		
		//--- 闁氨鏁ni娣囶喗鏁奸柊宥囩枂 ---
		UISlicedSprite aSlicedSprite_Black = aUIActor.FindChild( "SlicedSprite (Share_black_04a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite_Black == null ) yield break;
		TweenAlpha.Begin( aSlicedSprite_Black.gameObject, 0.0f, iAlpha );
		
		UISlicedSprite aSlicedSprite = aUIActor.FindChild( "Frame_01/SlicedSprite (Share_bk_01a)" ).GetComponent< UISlicedSprite >();
		if( aSlicedSprite == null ) yield break;
		
		// Same sizing rule as the two-button box, applied directly. For example, aY = 4.0 gives 1
		// × 32 and a y scale of 252. The title then goes to 126 - 64 = 62, the body to 40, and Yes
		// and the loading object to -126 + 32 = -94.
		int aOffset = ( int )( aY - 3.0f ) * 32;
		if( aOffset < 0 ) aOffset = 0;
		aSlicedSprite.transform.localScale = new Vector3( aSlicedSprite.transform.localScale.x, 220 + aOffset, 1.0f );
		aTitleObj.transform.localPosition = new Vector3( aTitleObj.transform.localPosition.x,
		                                                 aSlicedSprite.transform.localScale.y / 2.0f - 64.0f,
		                                                 aTitleObj.transform.localPosition.z );

		// The body's top edge sits 22 below the title's position.
		aLabel.transform.localPosition = new Vector3( aLabel.transform.localPosition.x,
		                                                 aTitleObj.transform.localPosition.y-22.0f,
		                                                 aLabel.transform.localPosition.z );
		
		
		GameObject aGameObj = aUIActor.FindChild( "Frame_01/Button_yes" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.transform.localPosition = new Vector3( aGameObj.transform.localPosition.x,
		                                                -aSlicedSprite.transform.localScale.y / 2.0f + 32.0f,
		                                                aGameObj.transform.localPosition.z );
		// Yes is placed and wired now but stays hidden until ShowBtn_Clear activates it.
		aGameObj.SetActive( false );
		aLabel = aGameObj.transform.FindChild( "word_yes" ).GetComponent< UILabel >();
		aLabel.font = GGameEngine.GameMgr.mSysFontObj.GetComponent< UIFont >();
		aUIActor.OnUIClick( "Frame_01/Button_yes", FuncEvent_Clear, iYesEvent );
		
		aGameObj = aUIActor.FindChild( "Frame_01/loading_Ocolor_01a" ).gameObject;
		if( aGameObj == null ) yield break;
		aGameObj.transform.localPosition = new Vector3( aGameObj.transform.localPosition.x,
		                                                -aSlicedSprite.transform.localScale.y / 2.0f + 32.0f,
		                                                aGameObj.transform.localPosition.z );
		// loading_Ocolor_01a shares the button's y, so it holds the button's spot while it is
		// visible.
		aGameObj.SetActive( true );
	}
	
	/// <summary>
	/// Yes click handler. It plays sound 1, closes System_Frame_Clear, and then calls the paired
	/// event if there is one.
	/// </summary>
	private static void FuncEvent_Clear( object iObject )
	{
		OnUIButtonEvent aEvent = ( OnUIButtonEvent )iObject;
		GGameEngine.Mono.StartCoroutine( GGameEngine.GameMgr.pSoundMgr.PlaySound( 1, false, null ) );
		CloseMessageBox_Clear( null );
		if( aEvent != null )
		{
			aEvent( null );
		}
	}

	/// <summary>
	/// Closes System_Frame_Clear when it is found, and returns otherwise.
	/// </summary>
	public static void CloseMessageBox_Clear( object iObject )
	{
		if( GGUIController.FindMenu( "System_Frame_Clear" ) == null )
		{
			return;
		}
		GGUIController.CloseMenu( "System_Frame_Clear" );
	}

	
	//--- 鐏炴洜銇氱拠濠冨疮闂傤厺鐦?---
	public static void ShowBtn_Clear()
	{
		// Swaps the loading object for the Yes button on an open clear box. It returns without
		// doing anything while System_Frame_Clear is not found.
		TActor aUIActor = GGUIController.FindMenu( "System_Frame_Clear" );
		if( aUIActor == null ) return;
		GameObject aGameObj = aUIActor.FindChild( "Frame_01/loading_Ocolor_01a" ).gameObject;
		if( aGameObj == null ) return;
		aGameObj.SetActive( false );
		aGameObj = aUIActor.FindChild( "Frame_01/Button_yes" ).gameObject;
		if( aGameObj == null ) return;
		aGameObj.SetActive( true );
	}
}
