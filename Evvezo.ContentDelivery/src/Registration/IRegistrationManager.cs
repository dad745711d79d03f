/*
 * Declares device registration, sign-in, preregistration and app-version exchange, reporting
 * results through returned tasks and through completion events.
 */
using System.Threading.Tasks;

namespace Evvezo.ContentDelivery.Registration
{
    /// <summary>
    /// Handler signature shared by the OAuth token, device registration, sign-in and user id
    /// completion events.
    /// </summary>
    public delegate void OperationCompleted(object sender, OperationCompletedArgs args);

    public interface IRegistrationManager
    {
        /// <summary>
        /// Uses a delegate type nested in RegistrationManager instead of OperationCompleted.
        /// </summary>
        event RegistrationManager.AppVersionReceivedEH AppVersionReceived;
        event OperationCompleted OAuthTokenCompleted;
        event OperationCompleted DeviceRegistrationCompleted;
        event OperationCompleted SignInCompleted;
        event OperationCompleted GettingUserIdCompleted;
        bool IsRegistered { get; }
        bool IsSignedIn { get; }
        PreregistrationUtils PreregistrationUtils { get; }
        Task<OperationCompletedArgs> Register(RegistrationData registrationData);
        /// <summary>
        /// Returns void, so there is no task to await here; WaitOnSignInCompleted returns one.
        /// </summary>
        void SignIn(string username, string password);
        Task<bool> Preregister();
        Task<string> FetchRemoteAppVersion();
        /// <summary>
        /// The parameter's type matches the string that FetchRemoteAppVersion yields.
        /// </summary>
        Task<string> SendLocalAppVersion(string appVersionRemote);
        Task DoAppInitialization();
        Task WaitOnDeviceRegistration();
        Task WaitOnSignInCompleted();
    }
}
