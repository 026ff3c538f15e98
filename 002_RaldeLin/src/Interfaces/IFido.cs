namespace RaldeLin.Interfaces
{
    /// <summary>
    /// Interface for FIDO
    /// </summary>
    public interface IFido
    {
        /// <summary>
        /// Perform FIDO registration
        /// </summary>
        /// <param name="json">Registration server request</param>
        /// <param name="empNo">EmpNo</param>
        /// <param name="name">Name</param>
        /// <param name="registerFidoResultDelegate">Callback of registration</param>
        void Register(string json, string empNo, string name, App.RegisterFidoResultDelegate registerFidoResultDelegate);

        /// <summary>
        /// Perform FIDO login
        /// </summary>
        /// <param name="json">Login server request</param>
        /// <param name="loginFidoResultDelegate">Callback  of login</param>
        void Login(string json, App.LoginFidoResultDelegate loginFidoResultDelegate);
    }
}
