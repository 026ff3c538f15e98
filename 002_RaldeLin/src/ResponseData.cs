/*
 * Base for the reply, talk message and talk room responses, each of which adds a data field.
 */
namespace RaldeLin
{
    //新增留言共用 response data 
    public class ResponseData
    {
        public int code { get; set; }
        public string message { get; set; }
    }
}
