/*
 * Logs each gesture from the TouchInput on the same object and keeps a short rolling list of their
 * names. The list is exposed as a comma-joined bindable Instructions string, and Start registers
 * the component with BindingManager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Gravity.DataBinding;
using UnityEngine;

public class TouchInputDebug : BindableMonoBehaviour
{
    /// <summary>
    /// Removal happens only when the count is already above this value, so the list holds up to one
    /// more entry than this (9 for 8).
    /// </summary>
    public int maxInstructionNumber = 8;

    private TouchInput touchInput;

    private List<String> instructionList;

    private String instructions;

    public String Instructions
    {
        get { return instructions; }
        set
        {
            SetProperty(ref instructions, value);
        }
    }

    private StringBuilder sb;

    private void Start()
    {
        sb = new StringBuilder();
        instructionList = new List<String>();
        // Requires a TouchInput on the same GameObject.
        touchInput = GetComponent<TouchInput>();
        touchInput.OnSwipe += touchInput_OnSwipe;
        touchInput.OnSingleTap += touchInput_OnSingleTap;
        touchInput.OnDoubleTap += touchInput_OnDoubleTap;
        BindingManager.Instance.AddSource(this, "TouchInputDebug");
    }

    private void OnDestroy()
    {
        // The source is removed only if a BindingManager instance is available.
        BindingManager bindingManager = BindingManager.Instance;
        if (bindingManager != null)
        {
            bindingManager.RemoveSource(this);
        }
    }

    private void touchInput_OnDoubleTap()
    {
        SetInstruction("DoubleTap");
    }

    private void touchInput_OnSingleTap()
    {
        SetInstruction("SingleTap");
    }

    private void touchInput_OnSwipe(TouchInput.SwipeDirection direction)
    {
        SetInstruction(direction.ToString());
    }

    private void SetInstruction(String instruction)
    {
        if (instructionList.Count > maxInstructionNumber)
        {
            instructionList.RemoveAt(0);
        }
        instructionList.Add(instruction);
        Debug.Log(instruction);
        // Clears the reused builder before rebuilding the joined string.
        sb.Length = 0;
        for (int i = 0; i < instructionList.Count; i++)
        {
            if (i != 0)
                sb.Append(", ");
            sb.Append(instructionList[i]);
        }
        Instructions = sb.ToString();
    }
}
