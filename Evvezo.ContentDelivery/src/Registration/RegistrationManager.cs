using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Evvezo.ContentDelivery.Helpers;
using Evvezo.ContentDelivery.Oath;
using Evvezo.DataAccess;
using Misc;
using Misc.Windows7;
using Newtonsoft.Json;
using AppResources;


namespace Evvezo.ContentDelivery.Registration
{
    public class RegistrationManager : IRegistrationManager
    {
        public delegate void AppVersionReceivedEH(object sender, EventArgs e);
        public event AppVersionReceivedEH AppVersionReceived;
        public event OperationCompleted OAuthTokenCompleted;
        public event OperationCompleted DeviceRegistrationCompleted;
        public event OperationCompleted SignInCompleted;
        public event OperationCompleted GettingUserIdCompleted;
        public event Action<bool> SigningIn;

        const string _username = "username";
        const string _password = "password";
        const string _credentials = "credentials";

        private readonly PreregistrationUtils _preregistrationUtils;
        private int _signInStarted;

        
        private void OnOAuthTokenCompleted(OperationCompletedArgs args)
        {
            var handler = OAuthTokenCompleted;
            if (handler != null)
                handler(this, args);
        }

        private void OnSignInCompleted(OperationCompletedArgs args)
        {
            var handler = SignInCompleted;
            if (handler != null)
                handler(this, args);
        }

        private void OnSigningIn(bool isSigningIn)
        {
            var handler = SigningIn;
            if (handler != null)
                handler(isSigningIn);
        }

        private void OnToDoRegistrationCompleted(OperationCompletedArgs args)
        {
            var handler = DeviceRegistrationCompleted;
            if (handler != null)
                Task.Run(() => handler(this, args));
                    
        }

        private void OnGettingUserIdCompleted(OperationCompletedArgs args)
        {
            var handler = GettingUserIdCompleted;
            if (args.Result)
                CustomDataStore.Instance.UpdateDefaultUserIdInDB(DeviceUtils.UserId);
            if (handler != null)
                handler(this, args);
        }

        public bool IsRegistered
        {
            get { return PreregistrationUtils.IsRegistered;}
        }

        public bool IsSignedIn
        {
            get { return PreregistrationUtils.IsSignedIn; }
        }

        private bool IsDeviceRegistered
        {
            get { return DeviceUtils.DeviceId > 0; }
        }

        public PreregistrationUtils PreregistrationUtils
        {
            get { return _preregistrationUtils; }
        }

        #region Preregistration

        private static readonly TaskCompletionSource<bool> _preregCompleted = new TaskCompletionSource<bool>();
        private long _preregStarted = 0;
        private bool _wrongTimeMessageShown = false;
        private static TaskCompletionSource<bool> _signInCompleted = null;
        private string _appPackageFullName = DeviceUtils.AssemblyName;

        public RegistrationManager()
        {
            this._preregistrationUtils = new PreregistrationUtils();
            NetworkConnectionHelper.Instance.InternetConnectionStatusChanged -= networkConnectionHelper_InternetConnectionAvailable;
            NetworkConnectionHelper.Instance.InternetConnectionStatusChanged += networkConnectionHelper_InternetConnectionAvailable;
            EvvezoHttpClientResultsManager.Instance.ResultsCollectionChanged -= HttpClientResultsManager_ResultsCollectionChanged;
            EvvezoHttpClientResultsManager.Instance.ResultsCollectionChanged += HttpClientResultsManager_ResultsCollectionChanged;
        }

        public async Task StartPreregistration()
        {
            if (NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                await StartPreregistrationTask();
                await SendLocalAppVersion(_appPackageFullName);
            }
        }

        void HttpClientResultsManager_ResultsCollectionChanged(EventArgs obj)
        {
            var results403 = EvvezoHttpClientResultsManager.Instance.GetResultsMatching(x =>
                    {
                        var response = x as HttpResponseMessage;
                        if (response == null)
                            return false;
                        var request = response.RequestMessage;
                        if (request == null)
                            return false;
                        var requestURL = request.RequestUri.AbsoluteUri;
                        var tokenRequest = requestURL.IndexOf(AppResourceManager.Instance.GetRequestTokenURL, StringComparison.CurrentCultureIgnoreCase) >= 0;
                        var content = response.ToString();
                        var pairs = content.Split(new []{ ","}, StringSplitOptions.RemoveEmptyEntries);
                        var result = pairs.Select(p => p.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries)).Where(elems => elems.Length == 2).Any(elems => String.Equals(elems[1], "\"timestamp_refused\"", StringComparison.OrdinalIgnoreCase));
                        if((int)response.StatusCode >= 400)
                        {
                            if (tokenRequest)
                                return result;

                            return false;
                        }

                        return false;
                    }
                   ,true);

            if (results403.Any())
            {
                if (_wrongTimeMessageShown)
                    return;

                _wrongTimeMessageShown = true;
                Application.Current.Dispatcher.InvokeAsync(delegate
                {
                    MessageBox.Show(Application.Current.MainWindow, AppResources.Localized.Strings.Wrong_Time_Message, AppResources.Localized.Strings.Wrong_Time_Title, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                });
            }

            var results = EvvezoHttpClientResultsManager.Instance.GetResultsMatching(x =>
                    {
                        var response = x as HttpResponseMessage;
                        if (response == null)
                            return false;
                        var request = response.RequestMessage;
                        if (request == null)
                            return false;
                        var requestURL = request.RequestUri.AbsoluteUri;
                        var tokenRequest = requestURL.IndexOf("request_token", StringComparison.CurrentCultureIgnoreCase) >= 0;
                        var tokenRequired = request.Headers.ToString().IndexOf("RequestToken", StringComparison.CurrentCultureIgnoreCase) >= 0;
                        if (response.StatusCode == HttpStatusCode.Forbidden)
                        {
                            if (!tokenRequest)
                                return tokenRequired;

                            return true;
                        }

                        return false;
                    }
                   ,true);

          if (results.Any())
          {
              Task.Run(async () =>
              {
                  var client = new Evvezo.ContentDelivery.Oath.OAthTokenFetcher();
                  await client.GetRequestToken(PreregistrationUtils, true);
                  OnOAuthTokenCompleted(new OperationCompletedArgs
                  {

                      Result = Misc.DeviceUtils.OAuthCallValid

                  });
              });
          }
        }

        public async Task WaitOnDeviceRegistration()
        {
            await _preregCompleted.Task;
        }

        private async Task StartPreregistrationTask()
        {
            if (Interlocked.CompareExchange(ref _preregStarted, 1, 0) == 0)
                await Task.Run<bool>(PreregisterWithRetry);
            else
                await _preregCompleted.Task;
        }

        private async Task<bool> PreregisterWithRetry()
        {
            var preregistered = false;
            do
            {
                try
                {
                    preregistered = await Preregister();
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(ex);
                }

                if (!preregistered || !IsDeviceRegistered)
                    await Task.Delay(TimeSpan.FromSeconds(30));
            } while (!preregistered || !IsDeviceRegistered);

            OnToDoRegistrationCompleted(new OperationCompletedArgs()
            {
                Result = IsDeviceRegistered
            });
            _preregCompleted.SetResult(IsDeviceRegistered);
            return IsDeviceRegistered;
        }

        async void networkConnectionHelper_InternetConnectionAvailable(bool isOn)
        {
            if (isOn)
                await StartPreregistrationTask();
        }

        #endregion

        #region Registration


        public async Task<OperationCompletedArgs> Register(RegistrationData registrationData)
        {
             await DoRegister(registrationData);
             bool result = IsRegistered;
              string message = result ? AppResources.Localized.Strings.RegistrationManager_RegistrationCompletedWithSuccess_Message :
                                        AppResources.Localized.Strings.RegistrationManager_RegistrationCompletedWithFailure_Message;
                if (result)
                {
                    UserAlsoDidAlsoRegistration = true;    
                }
                else
                {
                    ToastHelper.DisplayTextToastWithHeaderAndBody(AppResources.AppResourceManager.Instance.ErrorTitle_RegisterUser,
                        string.Format(AppResources.AppResourceManager.Instance.ErrorMessage_TrySignInAgain, AppResources.AppResourceManager.Instance.EvvezoSupportNumber));
                }

                return new OperationCompletedArgs
                {
                    Result = result,
                    Message = message
                };
        }

        

        public async void SignIn(string username, string password)
        {
            if (Interlocked.CompareExchange(ref _signInStarted, 1, 0) == 0)
            {
                _signInCompleted = new TaskCompletionSource<bool>();
                OnSigningIn(true);
                try
                {
                    await DoSignIn(username, password);
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(ex);
                    OnSigningIn(false);
                }
                _signInCompleted.SetResult(true);
                Interlocked.Decrement(ref _signInStarted);
            }
            else
                await _signInCompleted.Task;
        }

        public Task WaitOnSignInCompleted()
        {
            if (_signInCompleted != null)
                return _signInCompleted.Task;

            return Task.FromResult<bool>(true);
        }

        
        public bool UserAlsoDidAlsoRegistration = false;

        private async Task DoRegister(RegistrationData registrationData)
        {
            var registrationResult = await _preregCompleted.Task;
            if (registrationResult)
            {
                if (!IsRegistered)
                {
                    registrationResult = await RegisterUser(registrationData);
                    if (registrationResult)
                    {
                        this.PreregistrationUtils.IsRegistered = true;
                        CommonSettings.Instance.SetAppDataSettingsValue("UserEmailKey", registrationData.Email, true);
                    }
                }
            }
        }

        private async Task DoSignIn(string username, string password)
        {
            var registrationResult = await _preregCompleted.Task;
            if (registrationResult)
            {
                var result = await SignInUser(username, password);
                CompleteUserSignIn(username, result);
            }
        }

        private void CompleteUserSignIn(string username, bool result)
        {
            if (result) {
                this.PreregistrationUtils.UserEmail = username;
            }
            this.PreregistrationUtils.IsSignedIn = result;
            var message = (result)? AppResources.Localized.Strings.SignInSuccessful : AppResources.Localized.Strings.SignInFailure;
            
            
            OnSigningIn(false);
            LoggerFactory.Logger.LogInfo("User signed in:" + (result? "true" : "false"));
            
            OnSignInCompleted(new OperationCompletedArgs()
            {
                Result = result,
                Message = message
            });
        }

        public void ProcessAutoSignIn(string payload)
        {
            try
            {
                var fieldToValue = JsonUtils.deserializeToDictionary(payload);
                ProcessUserSignInResponse(fieldToValue["X-UserId"].ToString(), fieldToValue["distributorId"].ToString());
                CompleteUserSignIn(fieldToValue["emailAddress"].ToString(), true);
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Erorr while processing auto sign in : " + ex);
            }
        }

        #endregion
        
        public async Task<bool> Preregister()
        {
            Evvezo.ContentDelivery.Oath.OAthTokenFetcher client = new Evvezo.ContentDelivery.Oath.OAthTokenFetcher();
            var preregManager = new PreregistrationManager();

            await preregManager.SendDeviceCredentials(this.PreregistrationUtils);
            if (this.PreregistrationUtils.PreregistrationData == null)
                return false;
            await client.GetRequestToken(this.PreregistrationUtils, false);
            OnOAuthTokenCompleted(new OperationCompletedArgs()
            {

                Result = Misc.DeviceUtils.OAuthCallValid

            });
            if (this.PreregistrationUtils.SessionOAthResult == null)
                return false;
            await RegisterDeviceInToDoManager();

            return IsDeviceRegistered;
            
        }

        public async Task<string> FetchRemoteAppVersion()
        {
            var resultContent = string.Empty;
            var logUesrName = string.Empty;
            var logUserPassword = string.Empty;
            logUesrName = SaveLogBackupRestoreUsers(out logUserPassword);
            if (!string.IsNullOrEmpty(logUesrName) && !string.IsNullOrEmpty(logUserPassword))
            {
                var sessionOAthResult = PreregistrationUtils.SessionOAthResult;
                if (sessionOAthResult == null)
                    return null;
                var baseUrl = AppResourceManager.Instance.AppSVCBaseURL;
                var serviceUrl = AppResourceManager.Instance.GetRemoteAppVersionEndPoint;
                var authToken = sessionOAthResult.Token;
                var formatString = AppResourceManager.Instance.GetRemoteAppVersionURLFormat;
                var getRemoteAppVersionUrl =
                    String.Format(formatString, baseUrl, serviceUrl, Misc.DeviceUtils.DeviceId,
                        AppResourceManager.Instance.DeviceModelString, AppResourceManager.Instance.OSVersion, AppResourceManager.Instance.AppVersionNumber, AppResourceManager.Instance.AppVersion, _appPackageFullName);
                try
                {
                    using (var http = EvvezoHttpClientFactory.GetHttpClientForUrl(getRemoteAppVersionUrl, logUesrName, logUserPassword))
                    {
                        var result = await http.GetAsync();
                        var s = result;
                        DeviceUtils.AppVersionData = s;
                        resultContent = s;
                    }
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(ex);

                }
            }
            return resultContent;
        }

        public async Task<string> SendLocalAppVersion(string appVersionRemote)
        {
            var appVersionLocal = CommonSettings.Instance.GetAppDataSettingsValue("currentAppVersion").ToString();
            if (string.Equals(appVersionLocal, appVersionRemote))
                return appVersionLocal;

            var updateType = string.IsNullOrWhiteSpace(appVersionLocal) ? "Download" : "Upgrade";
            var resultContent = string.Empty;
            var logUesrName = string.Empty;
            var logUserPassword = string.Empty;
            logUesrName = SaveLogBackupRestoreUsers(out logUserPassword);
            if (!string.IsNullOrEmpty(logUesrName) && !string.IsNullOrEmpty(logUserPassword))
            {
                var baseUrl = AppResourceManager.Instance.AppSVCBaseURL;
                var serviceUrl = AppResourceManager.Instance.SendLocalAppVersionEndPoint;
                var sendLocalAppVersionUrl = baseUrl + "/" + serviceUrl;

                var _deviceDetails = Misc.OemInformationFactory.GetOemInformation();
                await _deviceDetails.Initialize();

                var body = new
                {
                    deviceId = DeviceUtils.DeviceId,
                    operatingSystem = AppResourceManager.Instance.OSVersion,
                    appVersion = AppResourceManager.Instance.AppVersion,
                    appVersionNumber = AppResourceManager.Instance.AppVersionNumber,
                    oemJson = JsonConvert.SerializeObject(new
                        {
                            Manufacturer = _deviceDetails.Manufacturer,
                            ModelName = _deviceDetails.ModelName,
                            ModelNumber = _deviceDetails.ModelNumber,
                            DeviceDescription = _deviceDetails.DeviceDescription,
                            ItemNameDisplay = _deviceDetails.ItemNameDisplay,
                            UpdateType = updateType,
                            appPackageName = _appPackageFullName
                        })
                };

                try
                {
                    using (var http = EvvezoHttpClientFactory.GetHttpClientForUrl(sendLocalAppVersionUrl, logUesrName, logUserPassword))
                    {
                        var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                        await http.PostAsync(content);
                    }
                    CommonSettings.Instance.SetAppDataSettingsValue("currentAppVersion", appVersionRemote);
                }
                catch (Exception e)
                {
                    LoggerFactory.Logger.LogError(e);
                }
            }
            return resultContent;
        }

        public async Task DoAppInitialization()
        {
            var preregistrationData = PreregistrationUtils.PreregistrationData;
            if (preregistrationData != null && !PreregistrationUtils.IsAppInitDone)
            {
                var appInitUrl = AppResourceManager.Instance.PersoBaseURL + "/appInit";
                var logHeaderValue = string.Empty;
                var logUserPassword = string.Empty;
                logHeaderValue = SaveLogBackupRestoreUsers(out logUserPassword);
                if (!string.IsNullOrEmpty(logHeaderValue) && !string.IsNullOrEmpty(logUserPassword))
                {
                    var trackingId = Guid.NewGuid().ToString();

                    var appVersion = AppResourceManager.Instance.OSVersion;
                    var macAddress = DeviceUtils.GetMacAddress();

                    var _deviceDetails = Misc.OemInformationFactory.GetOemInformation();
                    await _deviceDetails.Initialize();

                    var body = new
                        {
                            deviceId = logHeaderValue,
                            password = logUserPassword,
                            trackingId = PreregistrationUtils.PreregistrationData["registrationTicket"].ToString(),
                            macAddress = macAddress,
                            appVersion = AppResourceManager.Instance.AppVersion,
                            appVersionNumber = AppResourceManager.Instance.AppVersionNumber,
                            operatingSystem = appVersion,
                            Manufacturer = _deviceDetails.Manufacturer,
                            ModelName = _deviceDetails.ModelName,
                            ModelNumber = _deviceDetails.ModelNumber,
                            DeviceDescription = _deviceDetails.DeviceDescription,
                            ItemNameDisplay = _deviceDetails.ItemNameDisplay
                        };

                    try
                    {
                        using (var http = EvvezoHttpClientFactory.GetHttpClientForUrl(appInitUrl))
                        {
                            var jsonbody = JsonConvert.SerializeObject(body);
                            var content = new StringContent(jsonbody, Encoding.UTF8, "application/json");
                            await http.PostAsync(content);
                            PreregistrationUtils.IsAppInitDone = true;
                        }

                        LoggerFactory.Logger.LogInfo("AppInit finished for " + trackingId + ", deviceName: " +
                                                     DeviceUtils.DeviceName);
                    }
                    catch (Exception ex)
                    {
                        LoggerFactory.Logger.LogError(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the log, backup and restore credentials from the preregistration data and stores them in the device settings.
        /// </summary>
        /// <returns>The log user name.</returns>
        String SaveLogBackupRestoreUsers(out string password)
        {
            // Get UserName for Log
            var logUserNamePwdPair = GetLogUserNameAndPassword();
            // Get UserName for Backup
            var backupUserNamePwdPair = GetBackupUserNameAndPassword();
            // Get UserName for Restore
            var restoreUserNamePwdPair = GetRestoreUserNameAndPassword();
            
            var logUserName = logUserNamePwdPair.Item1;
            password = logUserNamePwdPair.Item2;

            if (!string.IsNullOrEmpty(backupUserNamePwdPair.Item1) &&
                !string.IsNullOrEmpty(backupUserNamePwdPair.Item2))
            {
                DeviceUtils.BackupUsername = backupUserNamePwdPair.Item1;
                DeviceUtils.BackupPassword = backupUserNamePwdPair.Item2;
            }
            if (!string.IsNullOrEmpty(restoreUserNamePwdPair.Item1) &&
                !string.IsNullOrEmpty(restoreUserNamePwdPair.Item2))
            {
                DeviceUtils.RestoreUsername = restoreUserNamePwdPair.Item1;
                DeviceUtils.RestorePassword = restoreUserNamePwdPair.Item2;
            }

            if (!string.IsNullOrEmpty(logUserName) && !string.IsNullOrEmpty(password))
            {
                DeviceUtils.LogUsername = logUserName;
                DeviceUtils.LogPassword = password;
            }

            return logUserName;
        }

        Tuple<string, string> GetLogUserNameAndPassword()
        {
            return GetUserNameAndPassword("Log");
        }

        Tuple<string, string> GetBackupUserNameAndPassword()
        {
            return GetUserNameAndPassword("Backup");
        }

        Tuple<string, string> GetRestoreUserNameAndPassword()
        {
            return GetUserNameAndPassword("Restore");
        }

        Tuple<string, string> GetUserNameAndPassword(string name)
        {
            var preregistrationData = this.PreregistrationUtils.PreregistrationData;
            string userName = string.Empty;
            string password = string.Empty;
            if (preregistrationData != null && preregistrationData.Count > 0 &&
                preregistrationData.ContainsKey(_credentials))
            {
                var preregistrationDict =
                    JsonConvert.DeserializeObject<Dictionary<string, object>>(preregistrationData[_credentials].ToString());
                if (preregistrationDict != null && preregistrationDict.Count > 0 && preregistrationDict.ContainsKey(name))
                {
                    var preregistrationDict1 =
                        JsonConvert.DeserializeObject<Dictionary<string, object>>(preregistrationDict[name].ToString());
                    if (preregistrationDict1 != null && preregistrationDict1.Count > 0)
                    {
                        if (preregistrationDict1.ContainsKey(_username))
                        {
                            userName = preregistrationDict1[_username].ToString();
                        }

                        if (preregistrationDict1.ContainsKey(_password))
                        {
                            password = preregistrationDict1[_password].ToString();
                        }
                    }
                }
            }
            return new Tuple<string, string>(userName, password);
        }

        private async Task RegisterDeviceInToDoManager()
        {
            var baseUrl = AppResourceManager.Instance.ToDoBaseURL;
            var serviceUrl = AppResourceManager.Instance.ToDoManagerService;
            var endPoint = AppResourceManager.Instance.ToDoManagerServiceEndPoint;
            var authToken = PreregistrationUtils.SessionOAthResult.Token;

            var url =
                string.Format(AppResourceManager.Instance.ToDoManagerServiceURLFormat, baseUrl, serviceUrl, endPoint,
                    authToken);
            var postContent = string.Format(AppResourceManager.Instance.ToDoManagerServiceRequestBody,
                DeviceUtils.DeviceName, PreregistrationUtils.PreregistrationData["registrationTicket"]);
            try
            {
                var body = new StringContent(postContent);

                using (var client = EvvezoHttpClientFactory.GetHttpClientForUrl(url))
                {
                    body.Headers.ContentType.MediaType = AppResourceManager.Instance.ToDoManagerServiceRequestContentType;
                    var locationHeaderValues = await client.PutAsync(body, "Location");
                    var locationHeaderValue = locationHeaderValues.First();
                    if (!string.IsNullOrEmpty(locationHeaderValue))
                    {
                        var splitHeaderValue = locationHeaderValue.Split(new string[]{"/"}, StringSplitOptions.RemoveEmptyEntries);
                        var deviceIdString = splitHeaderValue.Last();
                        DeviceUtils.DeviceId = Convert.ToInt32(deviceIdString);
                    }

                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
            }
        }


        private async Task<bool> RegisterUser(RegistrationData registrationData)
        {
            var result = true;
            if (this.PreregistrationUtils.IsRegistered)
            {
                return result;
            }

            var bodyPattern = AppResourceManager.Instance.UserRegistrationTemplate;

            var body = string.Format(bodyPattern,
                                    registrationData.Email.UrlEncodeUpperCase(),
                                    registrationData.Password.UrlEncodeUpperCase(),
                                    registrationData.FirstName.UrlEncodeUpperCase(),
                                    registrationData.LastName.UrlEncodeUpperCase(),
                                    registrationData.University.UrlEncodeUpperCase(),
                                    registrationData.GraduationYear,
                                    registrationData.Gender.UrlEncodeUpperCase());

            var content = new StringContent(body);
            
            
            try
            {
                using (var client = EvvezoHttpClientFactory.GetHttpClientForUrl(AppResourceManager.Instance.RegisterUserUrl))
                {
                    content.Headers.ContentType.MediaType = "application/x-www-form-urlencoded";
                    content.Headers.ContentEncoding.Add("UTF-8");
                    var registerUserString = await client.PostAsync(content);
                    LoggerFactory.Logger.LogInfo("Registering user, response =" + registerUserString);
                    var js = new JsonSerializer();
                    dynamic o = js.Deserialize(new JsonTextReader(new StringReader(registerUserString )));
                    var success = o.success;
                    if (success == null)
                    {
                        result= false;
                    }
                    else
                    {
                        result = success == 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
                result= false;
            }
            return result;
        }

        private async Task<bool> SignInUser(string username, string password)
        {
            var result = true;
            if (this.PreregistrationUtils.IsSignedIn)
                return result;

            username = username.UrlEncodeUpperCase();
            
            var associateDeviceUrl = string.Format(AppResourceManager.Instance.AssociateDeviceURLFormat, AppResourceManager.Instance.AuthBaseURL,
                AppResourceManager.Instance.AssociateDeviceEndPoint, username, password.UrlEncodeUpperCase(),
                AppResourceManager.Instance.DeviceModelString, "00000000000", DeviceUtils.DeviceId);

            Uri signInURL = new Uri(associateDeviceUrl);

            // Generate OAuth headers
            if (this.PreregistrationUtils.PreregistrationData == null)
                return false;
            OAuthBase authblockObj = new OAuthBase();
            var preregistrationData = this.PreregistrationUtils.PreregistrationData;
            if (preregistrationData == null)
                return false;
            // Get Consumer Key
            string consumerKey = preregistrationData["da"].ToString();
            string consumerSecret = "myKey";
            string normalizedUrl;
            string normalizedRequestParameters;
            string normalizedSignature;
            authblockObj.GenerateSignature(signInURL, consumerSecret, password, "", "", "POST",
                authblockObj.GenerateTimeStamp(), authblockObj.GenerateNonce(), OAuthBase.SignatureTypes.HMACSHA1,
                out normalizedUrl, out normalizedRequestParameters, out normalizedSignature);


            try
            {
                using (var client = EvvezoHttpClientFactory.GetHttpClientForUrl(associateDeviceUrl))
                {
                    client.AddAuthenticationHeaderValue("OAuth", normalizedSignature);
                    var body = new StringContent(string.Empty);
                    body.Headers.ContentType.MediaType = "application/x-www-form-urlencoded";
                    body.Headers.ContentEncoding.Add("UTF-8");
                    var signInResults = await client.PostAsyncAndGetHeaderValues(body, new[] {"X-UserId"});
                    var userId = signInResults["X-UserId"];
                    var distributorId = GetDistributorIdFromResponse(signInResults["Response"]);
                    ProcessUserSignInResponse(userId, distributorId);
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
                result = false;
            }

            return result;

        }

        private void ProcessUserSignInResponse(string userId, string distributorId)
        {

            // Note: Save it, and currently not handling errors. These can be done when error messages are to be 
            //displayed.
            DeviceUtils.UserId = Convert.ToInt32(userId);
            DeviceUtils.DistributorId = distributorId;

            OnGettingUserIdCompleted(new OperationCompletedArgs()
            {
                Result = true,
                Message = userId
            });

        }

        private string GetDistributorIdFromResponse(string response)
        {
            string distributorId = "-1";
            if (string.IsNullOrWhiteSpace(response)) return distributorId;
            try
            {
                var indistributorId = response.Split("&".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                    .FirstOrDefault(pair => pair.StartsWith("distributor_id"));
                indistributorId.Do(pair => distributorId = pair.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[1]);
            } catch (Exception ex) { LoggerFactory.Logger.LogError(String.Format("Could not obtain distributor Id from response content withe error {0}", ex.Message));}
            return distributorId;
        }
    }
}
