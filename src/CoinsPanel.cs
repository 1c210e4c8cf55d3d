/*
 * Shows the coin count as text beside an icon, either set at once or counted from the shown number
 * to GameData's coins. RunChangeValueAnimation stores the start and target and zeroes changeTime;
 * Update then interpolates each frame until CHANGE_VALUE_TIME passes, and SetValue lands on the
 * target. A negative changeTime means no count is running, and SetValue resets it to that.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coins counter: a coin icon and the number of coins.
/// </summary>
public class CoinsPanel : MonoBehaviour {

    public Text text;
    public SpriteRenderer icon;

    const float CHANGE_VALUE_TIME = 0.5f;

    int shownValue;
    int startValue;
    int targetValue;
    float changeTime = -1f;

    public void SetValue(int value) {
        changeTime = -1f;
        shownValue = value;
        text.text = value.ToString();
    }

    public void UpdateValue() {
        SetValue(GameData.GetInstance().GetCoins());
    }

    public void HideWithoutAnimation() {
        text.DOKill();
        icon.DOKill();
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
        icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 0f);
    }

    public void Show() {
        text.DOFade(1f, 0.3f);
        icon.DOFade(1f, 0.3f);
    }

    /// <summary>
    /// Counts the shown number to GameData's coins over CHANGE_VALUE_TIME.
    /// </summary>
    public void RunChangeValueAnimation() {
        startValue = shownValue;
        targetValue = GameData.GetInstance().GetCoins();
        changeTime = 0f;
    }

    void Update() {
        if (changeTime < 0f)
            return;

        changeTime += Time.deltaTime;
        if (changeTime >= CHANGE_VALUE_TIME) {
            SetValue(targetValue);
        }
        else {
            // The cast truncates: counting from 10 to 20, a quarter of the way through shows 12,
            // cut from 12.5.
            shownValue = (int)Mathf.Lerp(startValue, targetValue, changeTime / CHANGE_VALUE_TIME);
            text.text = shownValue.ToString();
        }
    }
}
