namespace BestHTTP.Authentication
{
    /// <summary>
    /// Class for store client side authentication data.
    /// </summary>
    public sealed class Credentials
    {
        /// <summary>
        /// Constructor for server side authentication.
        /// </summary>
        public Credentials(string userName, string password)
            : this (AuthenticationTypes.Unknown, userName, password)
        {}

        /// <summary>
        /// Constructor for proxy authentication.
        /// </summary>
        public Credentials(AuthenticationTypes type, string userName, string password)
        {
            // The two-argument constructor passes AuthenticationTypes.Unknown here.
            this.Type = type;
            this.UserName = userName;
            this.Password = password;
        }

        /// <summary>
        /// Private setters: type, user name and password are set only by the constructors and
        /// cannot change afterwards.
        /// </summary>
        public AuthenticationTypes Type { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
    }
}
