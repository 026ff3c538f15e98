/*
 * Response whose data carries a single TalkMessageData alongside the inherited code and message.
 */
namespace RaldeLin
{
    public class TalkMessageResponseData : ResponseData
    {
        public TalkMessageData data { get; set; }
    }
}
