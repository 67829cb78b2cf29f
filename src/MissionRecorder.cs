/*
 * Tracks progress toward one mission during play and shows it on a message widget that slides in
 * and out. Nothing is recorded until StartRecorderMission is called. After that, only reports of
 * the mission's type update the count. Reaching the target plays a sound, marks the mission
 * complete in GameSave and slides the widget back out; later reports are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionRecorder : MonoBehaviour {

    public Mission currentMission;
    public float currentValue = 0;

    [SerializeField]
    private UIWidget wg_missionMsg;
    [SerializeField]
    private UILabel lb_missionMsg;
    [SerializeField]
    private UILabel lb_missionVal;

    [SerializeField]
    private Vector3 msgHidePos;
    [SerializeField]
    private Vector3 msgShowPos;

    public bool missionComplete = false;
    private bool startRecord = false;

    public void StartRecorderMission(Mission mission) {
        startRecord = true;
        missionComplete = false;
        currentMission = mission;
        // The localized description is a format string whose {0} receives the target value.
        lb_missionMsg.text = String.Format(Localization.Get(currentMission.desc), currentMission.value);
        lb_missionVal.text = ((int)currentValue).ToString() + "/" + currentMission.value;
        StartCoroutine(MoveMissionMsg(msgHidePos, msgShowPos, 0.2f));
    }

    private IEnumerator MoveMissionMsg(Vector3 from, Vector3 to, float time) {
        // Each slide waits two seconds first, so the message appears two seconds after the mission
        // starts and hides two seconds after completion.
        yield return new WaitForSeconds(2.0f);

        float t = 0;
        float rate = 1.0f / time;

        while(t < 1.0f) {
            t += Time.deltaTime * rate;
            wg_missionMsg.cachedTransform.localPosition = Vector3.Lerp(from, to, t);
            yield return null;
        }
    }

    public void ChangeMissionRecord(float floatValue, MissionType mType) {
        if(!startRecord || mType != currentMission.type || missionComplete) {
            return;
        }

        // The reported value replaces the count rather than adding to it, so callers pass the
        // running total; e.g. 7.9 is shown as 7.
        currentValue = floatValue;
        // Reaching the target exactly counts as complete.
        if(currentValue < currentMission.value) {
            lb_missionVal.text = ((int)currentValue).ToString() + "/" + currentMission.value;
        }
        else {
            AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MISSION);
            GameSave.GetInstance().MissionComplete = true;
            missionComplete = true;
            lb_missionVal.text = "Complete!!";
            StartCoroutine(MoveMissionMsg(msgShowPos, msgHidePos, 1.0f));
        }
    }
}
