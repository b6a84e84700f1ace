using Gravity.DataBinding;

/// <summary>
/// Bindable view of one reward: its icon, icon background and name.
/// </summary>
public class RewardItemModel : BindableObject
{
    private string iconBGName;
    private string iconName;
    private string name;

    public string IconBGName
    {
        get { return iconBGName; }
        set { SetProperty(ref iconBGName, value); }
    }

    public string IconName
    {
        get { return iconName; }
        set { SetProperty(ref iconName, value); }
    }

    public string Name
    {
        get { return name; }
        set { SetProperty(ref name, value); }
    }
}
