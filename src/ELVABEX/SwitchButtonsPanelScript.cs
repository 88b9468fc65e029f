/*
 * Re-enables every button in a serialized array when one of those buttons reports a click. A click
 * from a button outside the array changes nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX
{
    public class SwitchButtonsPanelScript : MonoBehaviour
    {
        [SerializeField]
        private Button[] buttons; // 包含所有按钮的数组

        public void SetAllButtonsInteractable()
        {
            foreach (Button button in buttons)
            {
                button.interactable = true;
            }
        }

        // 当按钮被点击时调用的方法
        public void OnButtonClicked(Button clickedButton)
        {
            // 检查点击的按钮是否在我们的按钮数组中
            if (Array.IndexOf(buttons, clickedButton) == -1) return; // 如果不是，则退出

            // 设置所有按钮为可交互状态
            SetAllButtonsInteractable();
        }
    }
}
