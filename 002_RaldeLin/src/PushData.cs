namespace RaldeLin
{
    //消息推送用Data Model
    public class PushData
    {
        //api plase view spec
        public int push_type { get; set; }
        /// <summary>
        /// How push_data is read depends on push_type.
        /// </summary>
        public string push_data { get; set; }
        public string empNo { get; set; }
        public string status { get; set; }
    }
}
