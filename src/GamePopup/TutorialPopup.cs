/*
 * Steps through tutorial sections, showing one section container at a time, starting from the
 * index set on the component. Next moves forward until the last section, where it closes the popup
 * and reports result 1. Skip closes at any point and reports result 2. Back moves one section back
 * and hides itself on the first section. Button listeners are added on enable and removed on
 * disable.
 */
using UnityEngine;
using System.Collections;
using GamePopup;

namespace GamePopup
{
public class TutorialPopup : BasicPopup {
    public GameObject[] tutorialSectionContainers;
    /// <summary>
    /// Index of the visible section; it is the starting section when the popup opens and changes
    /// only through Next and Back.
    /// </summary>
    public int currentTutorialIdx;

    public UIEventTrigger nextBtn;
    public UIEventTrigger backBtn;
    public UIEventTrigger skipBtn;

    public override PopupType GetPopupType()
    {
        return PopupType.Tutorial;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        EventDelegate.Add(nextBtn.onClick, HandleOnClickNext);
        EventDelegate.Add(backBtn.onClick, HandleOnClickBack);
        EventDelegate.Add(skipBtn.onClick, HandleOnClickSkip);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventDelegate.Remove(nextBtn.onClick, HandleOnClickNext);
        EventDelegate.Remove(backBtn.onClick, HandleOnClickBack);
        EventDelegate.Remove(skipBtn.onClick, HandleOnClickSkip);
    }

    public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
    {
        base.SetPopupData(pId, pPopupData, pController, pCallback);
        // Only the starting section is activated; other containers keep whatever active state they
        // already have.
        tutorialSectionContainers[currentTutorialIdx].SetActive(true);
        // Back starts hidden even when the starting index is above 0.
        backBtn.gameObject.SetActive(false);
    }

    private void NextTutorial()
    {
        if (currentTutorialIdx < tutorialSectionContainers.Length - 1)
        {
            tutorialSectionContainers[currentTutorialIdx].SetActive(false);
            currentTutorialIdx++;
            tutorialSectionContainers[currentTutorialIdx].SetActive(true);
            backBtn.gameObject.SetActive(true);
        }
        else
        {
            // Next on the last section closes the popup before the callback receives 1.
            this.controller.CloseByID(this.id);
            callback(this.id, PopupState.EventTrigged, 1);
        }
    }

    private void PrevTutorial()
    {
        if (currentTutorialIdx > 0)
        {
            tutorialSectionContainers[currentTutorialIdx].SetActive(false);
            currentTutorialIdx--;
            tutorialSectionContainers[currentTutorialIdx].SetActive(true);
            // Example: going from section 1 to 0 hides Back, while going from 2 to 1 keeps it.
            backBtn.gameObject.SetActive(currentTutorialIdx > 0);
        }
    }

    private void HandleOnClickNext()
    {
        NextTutorial();
    }
    
    private void HandleOnClickBack()
    {
        PrevTutorial();
    }
    
    private void HandleOnClickSkip()
    {
        controller.CloseByID(id);
        callback(this.id, PopupState.EventTrigged, 2);
    }
}
}
