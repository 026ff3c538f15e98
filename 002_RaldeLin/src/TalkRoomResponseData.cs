/*
 * Response whose data carries a single TalkRoomData with the inherited code and message.
 */
namespace RaldeLin
{
    public class TalkRoomResponseData : ResponseData
    {
        public TalkRoomData data { get; set; }
    }
}
