/*
 * Row of tab buttons bound to one ReactiveProperty<int>: clicking tab i sets the value to i, and
 * each tab shows its selected look while the value equals its index.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ButtonTabController : MonoBehaviour
{
    [SerializeField]
    Button[] Tabs = new Button[0];

    [SerializeField]
    Color SelectedColor = Color.white;

    [SerializeField]
    Color UnselectedColor = Color.gray;

    public void Init(ReactiveProperty<int> state)
    {
        for (int i = 0; i < Tabs.Length; i++)
        {
            var index = i;
            Tabs[i].onClick.AddListener(() => state.Value = index);
        }

        state.Subscribe(ChangeContents);
    }

    void ChangeContents(int index)
    {
        for (int i = 0; i < Tabs.Length; i++)
        {
            Tabs[i].interactable = i != index;
            if (Tabs[i].image != null) { Tabs[i].image.color = i == index ? SelectedColor : UnselectedColor; }
        }
    }
}
