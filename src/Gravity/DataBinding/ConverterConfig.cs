using System;

namespace Gravity.DataBinding
{
    /// <summary>
    /// 値変換クラスであることを示す属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ValueConversionAttribute : Attribute
    {
        /// <summary>
        /// 自動登録フラグ
        /// </summary>
        public bool autoRegistration;
    }

    /// <summary>
    /// バインダーであることを示す属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BinderAttribute : Attribute
    {
        
    }
}
