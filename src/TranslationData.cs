/// <summary>
/// Pairs an integer id with a key string; TranslationValue pairs one with a value.
/// </summary>
public class TranslationKey
{
    public int id;

    public string key;
}

public class TranslationValue
{
    public int id;

    public string value;
}
