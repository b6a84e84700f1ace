/// <summary>
/// How an avatar stands in the shop: locked for currency or ad, locked until its fragments are
/// collected, owned, owned for a limited time, or worn.
/// </summary>
public enum AvatarState
{
    NoramlLocked,
    FragmentLocked,
    Unlock,
    TermlyUnlock,
    Selected,
}
