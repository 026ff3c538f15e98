using System.Collections.Generic;

namespace RaldeLin
{
    //意見回饋
    public class CommentData
    {
        public int comment_id { get; set; }
        public string user_name { get; set; }
        public string content { get; set; }
        /// <summary>
        /// Already formatted by the server, so it is shown as is.
        /// </summary>
        public string create_time { get; set; }
        public int reply_count { get; set; }
        public List<CommentData> replys { get; set; }
        /// <summary>
        /// Client only: true draws the comment on the right, as a reply.
        /// </summary>
        public bool isRight { get; set; }
    }
}
