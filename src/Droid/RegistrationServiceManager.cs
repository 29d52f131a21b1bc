using System;

namespace eOffice.Droid
{
    public class RegistrationServiceManager
    {
        private static readonly Lazy<RegistrationServiceManager> instance = new Lazy<RegistrationServiceManager>(() => new RegistrationServiceManager());
        private readonly Lazy<string> registrationToken = new Lazy<string>(() => Guid.NewGuid().ToString());

        public static RegistrationServiceManager Instance => instance.Value;

        /// <summary>
        /// This install's registration token: made on first read, the same on every read after.
        /// </summary>
        public string RegistrationToken => registrationToken.Value;
    }
}
