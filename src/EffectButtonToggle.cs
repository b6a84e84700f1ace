/*
 * Turns EffectButton into an on/off switch bound to a ReactiveProperty<bool>. Init adds a click
 * listener that flips the property and redraws, then draws the current state once. ChangeContents
 * shows one of two content objects and applies the matching cap and base colours, skipping any
 * unassigned reference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;

public class EffectButtonToggle : EffectButton
{

    [SerializeField]
    GameObject ContentsOfOn;
    [SerializeField]
    GameObject ContentsOfOff;

    [SerializeField]
    Color OnColorCap;

    [SerializeField]
    Color OnColorBase;

    [SerializeField]
    Color OffColorCap;

    [SerializeField]
    Color OffColorBase;


    /// <summary>
    /// onClickにリスナーをAddで追加
    /// </summary>
    /// <param name="state">ボタンの状態，クリックすると切り替わる</param>
    public void Init(ReactiveProperty<bool> state)
    {
        onClick.AddListener(() =>
        {
            //ここで設定を変更し、ON_OFFにより表示を変更
            state.Value = !state.Value;
            ChangeContents(state.Value);
        });

        // Drawn once here so the button matches the property's starting value; changes made to the
        // property elsewhere show only after the next click redraws.
        ChangeContents(state.Value);
    }

    public void ChangeContents(bool state)
    {
        if (ContentsOfOn != null) { ContentsOfOn.SetActive(state); }
        if (ContentsOfOff != null) { ContentsOfOff.SetActive(!state); }
        if (Base != null) { Base.color = state ? OnColorBase : OffColorBase; }
        if (Cap != null) { Cap.color = state ? OnColorCap : OffColorCap; }
    }
}
