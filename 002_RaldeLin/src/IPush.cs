/*
 * Contract for a push service: connection, unread counts, notifications and the current talk room.
 */
namespace RaldeLin
{
    public interface IPush
    {
        void Connect();
        void Disconnect();
        void RefreshNoReadCount();
        int GetNoReadCount();
        void ClearNotification();
        void SetIsTalkRoomShow(bool isTalkRoomShow);
        void SetRoomId(string roomId);
    }
}
