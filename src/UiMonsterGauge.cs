/*
 * Shows the current monster's name, HP text and a fill gauge through a static instance that is set
 * in Awake.
 */
using UnityEngine;

public class UiMonsterGauge : MonoBehaviour {
    public static UiMonsterGauge ins { get; private set; }
    public UILabel lbName;
    public UILabel lbHP;
    public UISprite stGauge;

    private void Awake() {
        ins = this;
    }

    private void OnDestroy() {
        ins = null;
    }

    public void Init(string name, string hp) {
        lbName.text = name;
        lbHP.text = hp;
        // A new monster starts with a full gauge.
        stGauge.fillAmount = 1;
    }

    public void UpdateLanguage() {
        lbName.text = Monster.ins.name;
    }

    public void Gauge(string hp, float v) {
        lbHP.text = hp;
        // The gauge fill is taken as passed; callers supply the fraction of HP left.
        stGauge.fillAmount = v;
    }
}
