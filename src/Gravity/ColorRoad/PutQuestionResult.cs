/*
 * Result codes for putting a question: success, no question, or an invalid ID.
 */
using UnityEngine;
using DG.Tweening;
using Gravity.ExcelSerializer;
using UnityEngine.UI;


namespace Gravity.ColorRoad
{
    public enum PutQuestionResult
    {
        Success,
        NoQuestion,
        InvalidID,
    }
}
