/*
 * Shows or hides targetGameObject to match BossControllerNew.BossIsReady(), refreshing whenever
 * the component is enabled or OnBossReady fires, and unsubscribing on destroy.
 */
using UnityEngine;


public class UIBossReadyIndicator : MonoBehaviour {


    public GameObject targetGameObject;

    void Start() {
        BossControllerNew.OnBossReady += UpdateView;
    }

    private void OnDestroy() {
        BossControllerNew.OnBossReady -= UpdateView;
    }

    private void OnEnable() {
        UpdateView();
    }

    public void UpdateView() {
        if (null == targetGameObject) {
            return;
        }
        targetGameObject.SetActive(BossControllerNew.BossIsReady());
    }

}
