using System.Collections.Generic;

namespace RaldeLin
{
    //新增留言時暫時rollback
    public class ReplyListData
    {
        //code 
        public int code { get; set; }
        //api回傳結果描述，暫時為空字符窗
        public string message { get; set; }
        //資料內容
        public List<CommentData> data { get; set; }
    }
}
