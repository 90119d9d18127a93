namespace BrowserLib.Properties {
    /// <summary>
    ///   The web pages that LoginHandler and AddUserHandler fill, from Resources.resx.
    /// </summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BrowserLib.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   The login page: ###company###, ###ver###.
        /// </summary>
        internal static string login {
            get {
                return ResourceManager.GetString("login");
            }
        }

        /// <summary>
        ///   The add user, edit user and change password form.
        /// </summary>
        internal static string add_user {
            get {
                return ResourceManager.GetString("add_user");
            }
        }
    }
}
