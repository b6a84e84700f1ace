/*
 * Caps a name InputField at 13 units by checking each typed character.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

//说明:InputField脚本
public class CheckNameLengthScript : MonoBehaviour
{
    public InputField inputField;//手动传入inputField組件
    private int MaxLimit = 13;//用户名字最大能输入的长度

    // Use this for initialization
    void Start()
    {
        inputField.onValidateInput = _OnValidateInput;
    }
    /// <summary>
    /// 用户名长度超过上限时拒绝输入
    /// </summary>
    private char _OnValidateInput(string text, int charIndex, char addedChar)
    {
        // Returning the null character rejects the keystroke. The length is measured on the text
        // as it would be with the new character added.
        if (stringformat(text + addedChar, MaxLimit) > MaxLimit)
        {
            return '\0';
        }
        return addedChar;
    }

    public int stringformat(string str, int n)
    {

        // Short strings return their default-encoding byte count. Otherwise the count is redone
        // with each CJK ideograph in U+4E00–U+9FA5 weighing 2 and every other char weighing 1, so
        // three such ideographs plus "ab" give 8.
        if (System.Text.Encoding.Default.GetByteCount(str) < n)
        {
            return System.Text.Encoding.Default.GetByteCount(str);
        }
        else
        {
            int j = 0;
            char[] chars = str.ToCharArray();

            for (int i = 0; i < chars.Length; i++)
            {
                if ((chars[i] >= 0x4e00) && (chars[i] <= 0x9fa5))
                    j += 2;
                else
                    j += 1;
            }
            return j;

        }
    }
}
