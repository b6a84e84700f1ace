/// <summary>
/// 界面所在的层（LayerManager 的层名）
/// </summary>
public static class E_CreateSprite_Type
{
    public const string Sprite = "Sprite";
}
