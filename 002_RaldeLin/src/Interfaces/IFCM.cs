namespace RaldeLin.Interfaces
{
    /// <summary>
    /// Interface for FCM
    /// </summary>
    public interface IFCM
    {
        /// <summary>
        /// To be called when the application starts
        /// </summary>
        void Connect();

        /// <summary>
        /// To be called when the application closes
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Subscribe To Topic
        /// </summary>
        /// <param name="topic">Topic</param>
        void SubscribeToTopic(string topic);
    }
}
