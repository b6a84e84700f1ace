using UnityEngine;
using System;

namespace Gravity.DataBinding
{
    /// <summary>
    /// プロパティ名用Popup
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyNamePopupAttribute : PropertyAttribute
    {
        /// <summary>
        /// プロパティ名
        /// </summary>
        public string propertyName;
    }

    /// <summary>
    /// 値変換クラス名用Popup
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ConverterNamePopupAttribute : PropertyAttribute
    {

    }
}
