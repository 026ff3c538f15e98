namespace RaldeLin
{
    //送出 留言 response data
    public class SendReplyResponseData : ResponseData
    {
        /// <summary>
        /// The comment the server returns after a reply is sent.
        /// </summary>
        public CommentData data { get; set; }
    }
}
