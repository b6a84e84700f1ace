/*
 * Enumerations for friends: a notification's state, with None as 0, and the result codes of friend
 * actions.
 */
namespace Gravity.ColorRoad
{
    public enum FriendNotificationState
    {
        None,
        Received,
        Accepted,
        Rejected,
        Deleted,
    }

    public enum FriendResult
    {
        Success,
        Failed,
        InvalidFriendID,
        InvalidNotificationID,
        InvalidNotificationState,
        AlreadyBeenFriends,
    }
}
