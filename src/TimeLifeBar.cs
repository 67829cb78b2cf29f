/*
 * Draws a time bar that shows timeVal as a fraction of full width. An optional extra segment for
 * exTimeVal sits right after the main part, and the cursor moves to the end of all that is shown.
 * In fill mode the sprite's fill amount changes; otherwise its pixel width does. SetMaxTime sets
 * the full width that width mode and the extra segment scale by.
 */
using UnityEngine;

public class TimeLifeBar : MonoBehaviour {

	public UIPanel timerPanel;
	public UISprite lifeIcon;
	public UISprite frameSp;
	public UISprite bgSp;
	public UISprite valSp;
	public UISprite valEffectSp;
	public UISprite exValSp;
	public Transform exValSpTrans;
	public Transform cursorTrans;

	public bool updataFrameSizeForExVal;
	
	public bool fillMode;

	public bool barEffect;
	public TweenAlpha barTweener;

	private Vector3 cursorPos;

	public int barMaxWidth;
	public float barScale = 1;
	public int frameEdgeSize = 1;

	private float currentValue;

	public float Value
	{
		get{ return currentValue;}
	}

	public void ActiveBarTween(bool state)
	{
		barTweener.enabled = state;
		valEffectSp.alpha = 0;
	}

	public void SetMaxTime(float width, float scale)
	{
		barScale = scale;
		// Example: width 300 at scale 1.5 gives a 450-pixel bar.
		barMaxWidth = (int)(width * barScale);
		currentValue = 1;
		valSp.width = barMaxWidth;
		if(frameSp!=null)
		{
			frameSp.width = barMaxWidth+frameEdgeSize;
		}
	}

	public void UpdateTime(float timeVal, float exTimeVal)
	{
		cursorPos =  cursorTrans.localPosition;

		if (fillMode) {
			
			valSp.fillAmount = timeVal;
			
			if(barEffect)
			{
				valEffectSp.fillAmount = timeVal;
			} 

			// In fill mode the sprite keeps its width, so the cursor goes to the filled fraction
			// of that width.
			cursorPos.x = valSp.width*timeVal;
			
		} else {
			
			valSp.width = (int)(timeVal * barMaxWidth);

			if(barEffect)
			{
				valEffectSp.width = (int)(timeVal * barMaxWidth);
			}

			cursorPos.x = valSp.width;
			
		}

		if(exTimeVal >0)
		{
			exValSp.enabled = true;
			// Example: barMaxWidth 400, timeVal 0.5 and exTimeVal 0.25 place a 100-wide extra
			// segment at 200 and put the cursor at 300.
			exValSp.width = (int)(exTimeVal*barMaxWidth);
			exValSpTrans.localPosition = cursorPos;
			
			if(updataFrameSizeForExVal)
			{
				frameSp.width = barMaxWidth+exValSp.width+frameEdgeSize;
			}
			
			cursorPos.x+=exValSp.width;
		}
		else if(exValSp.enabled)
		{
			if(updataFrameSizeForExVal){
				frameSp.width = barMaxWidth+frameEdgeSize;
			}
			
			exValSp.enabled=false;
		}
		
		cursorTrans.localPosition = cursorPos;

	}
}
