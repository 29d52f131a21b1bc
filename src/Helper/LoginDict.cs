using System.Collections.Generic;

namespace eOffice.Helper
{
    public static class LoginDict
    {
        /// <summary>
        /// The user service's sign-in refusal codes and the text the login form shows for each.
        /// </summary>
        public static readonly Dictionary<int, string> LoginDictionary = new Dictionary<int, string>
        {
            { 701, "User doesn't exist!!!" },
            { 703, "Wrong Password!!!" }
        };
    }
}
