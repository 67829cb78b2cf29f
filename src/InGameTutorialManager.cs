/*
 * Runs an in-game tutorial from the steps array: each time the player reports a move, the step at
 * normalStepIndex fires once the distance reaches its targetDistance, showing its target object, a
 * localized message and a dim background while the game is paused, and a press on eventTrigger
 * closes it. Progress is saved in GameSave, so steps whose state has already been reached are
 * closed at once without being shown. Initialize sets the static instance, and InGameSetup then
 * needs InGameManager's UI camera and current player. After the KATA_BAR step, kataPlayer supplies
 * the distances, and ending the last step removes the remaining handlers and hides the object.
 */
using UnityEngine;

public class InGameTutorialManager : MonoBehaviour {

	[System.Serializable]
	public class TutorialStep{
		public float targetDistance;
		public GameObject targetObject;
		public GameSave.InGameTutState state;
		public string msgKey;
		public Vector3 msgPos;
	}
	static InGameTutorialManager _inst = null;
	public static InGameTutorialManager Instance
	{
		get { return _inst; }
	}
	
	public TutorialStep[] normalTutorialSteps;
	public UIAnchor[] anchors;
	public int normalStepIndex = 0;
	public UILabel msgLable;
	public GameObject bgDim;
	public UIEventTrigger eventTrigger;
	
	public void Initialize()
	{
		OnSceneDebug.Log("InGameTutorialManager - Initialize");
		_inst = this;		
		DontDestroyOnLoad(gameObject);
	}
	
	public void InGameSetup()
	{
		OnSceneDebug.Log("InGameTutorialManager - InGameSetup");
		normalStepIndex = 0;
		transform.parent = InGameManager.Instance.uiController.uiCameraObject.transform;
		transform.localScale = Vector3.one;
		InGameManager.Instance.currentPlayer.OnPlayerMove += HandleOnPlayerMove;
		EventDelegate.Add(eventTrigger.onPress, HandleOnClickNext);
		gameObject.SetActive(true);
		
		Camera uiCamera = InGameManager.Instance.uiController.uiCameraObject.GetComponent<Camera>();
		foreach(UIAnchor anchor in anchors)
		{
			OnSceneDebug.Log("UIAnchor setup :" + anchor.name);
			anchor.uiCamera = uiCamera;			
			anchor.enabled = true;
		}
		GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.STARTED;
	}
	
	void HandleOnPlayerMove(float distance)
	{
		// A step triggers at the first move event whose distance is at or past its target; for
		// example, a targetDistance of 50 fires on a reported distance of 50 or more.
		if(distance >= normalTutorialSteps[normalStepIndex].targetDistance)
		{			
			ProcessTutorialStep(normalTutorialSteps[normalStepIndex]);
		}
	}
	
	void HandleOnKataMove(float distance)
	{
		if(distance >= normalTutorialSteps[normalStepIndex].targetDistance)
		{			
			ProcessTutorialStep(normalTutorialSteps[normalStepIndex]);
		}
	}
	
	void HandleOnClickNext()
	{
		EndTutorialStep(normalTutorialSteps[normalStepIndex]);		
	}
	
	void ProcessTutorialStep(TutorialStep tutorialStep)
	{
		OnSceneDebug.Log("ProcessTutorialStep:" + System.Enum.GetName(typeof(GameSave.InGameTutState), tutorialStep.state));
		// States are compared by enum order, so saved progress equal to or beyond this step's
		// state means the step was already seen: it is closed and the index advances without
		// pausing.
		if(GameSave.GetInstance().InGameTutorialProcess >= tutorialStep.state)
		{
			//처리된 튜토리얼
			EndTutorialStep(tutorialStep);
			return;
		}
		// The bars are filled from live values before they are shown; for example, a
		// currentTimeLife of 30 against a maxTimeLife of 60 passes a ratio of 0.5.
		if(tutorialStep.state == GameSave.InGameTutState.HP_BAR)
		{
			var timeBar = tutorialStep.targetObject.GetComponent<TimeLifeBar>();
			timeBar.SetMaxTime(InGameManager.Instance.CurrentGameStates.maxTimeLife, InGameManager.Instance.CurrentGameStates.timeBarSize);
			timeBar.UpdateTime(InGameManager.Instance.currentTimeLife/InGameManager.Instance.CurrentGameStates.maxTimeLife, 0);
		}
		else if(tutorialStep.state == GameSave.InGameTutState.KATA_BAR || tutorialStep.state == GameSave.InGameTutState.KATA_MODE)
		{
			var timeBar = tutorialStep.targetObject.GetComponent<TimeLifeBar>();
			timeBar.SetMaxTime(InGameManager.Instance.CurrentGameStates.maxKataEN,InGameManager.Instance.CurrentGameStates.kataBarSize);
			timeBar.UpdateTime(InGameManager.Instance.currentKataEN/InGameManager.Instance.CurrentGameStates.maxKataEN, 0);
		}
		//Show target obj, msg, bgdim
		tutorialStep.targetObject.SetActive(true);
		msgLable.enabled = true;
		msgLable.text = Localization.Get (tutorialStep.msgKey);
		msgLable.cachedTransform.localPosition = tutorialStep.msgPos;
		bgDim.SetActive(true);
		// The game stays paused until EndTutorialStep runs, which happens on the next press of
		// eventTrigger.
		InGameManager.Instance.PauseInGame(true);
	}
	
	void EndTutorialStep(TutorialStep tutorialStep)
	{
		OnSceneDebug.Log("EndTutorialStep:" + System.Enum.GetName(typeof(GameSave.InGameTutState), tutorialStep.state));
		// Saving this state makes later checks in ProcessTutorialStep skip this step and every
		// earlier one.
		GameSave.GetInstance().InGameTutorialProcess = tutorialStep.state;
		//Hide target obj, msg, bgdim
		tutorialStep.targetObject.SetActive(false);
		msgLable.enabled = false;		
		bgDim.SetActive(false);
		InGameManager.Instance.PauseInGame(false);
		// After KATA_BAR, distances for the remaining steps come from kataPlayer instead of
		// currentPlayer.
		if(tutorialStep.state == GameSave.InGameTutState.KATA_BAR)
		{
			EndNormalTutorial();
		}
		normalStepIndex++;
		// Once the index equals the array length no step remains, so the tutorial is finished and
		// its state is saved as END.
		if(normalStepIndex == normalTutorialSteps.Length)
		{
			EndTutorial();
			return;
		}
	}
	
	void EndNormalTutorial()
	{
		OnSceneDebug.Log("EndNormalTutorial");
		InGameManager.Instance.currentPlayer.OnPlayerMove -= HandleOnPlayerMove;
		InGameManager.Instance.kataPlayer.OnPlayerMove += HandleOnKataMove;
	}
	
	void EndTutorial()
	{
		OnSceneDebug.Log("EndTutorial");
		GameSave.GetInstance().InGameTutorialProcess = GameSave.InGameTutState.END;
		InGameManager.Instance.kataPlayer.OnPlayerMove -= HandleOnKataMove;
		EventDelegate.Remove(eventTrigger.onPress, HandleOnClickNext);
		
		gameObject.SetActive(false);
	}
	
	}
