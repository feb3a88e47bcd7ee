/*
 * Holds the app's current user and runs REST calls that need an access token. An AuthCall first
 * checks the login state. With no user, or when the server asks for a login or a new token, it
 * tries the last stored user's refresh token, and otherwise opens the login page with the call.
 * Logins, refreshes and customer data updates all go through SetUserAsLoggedIn, which persists the
 * user, marks them as last logged in and broadcasts a change. Logout reverts to a shared anonymous
 * user.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.API.Helpers;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Auth;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Strings;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Interfaces;

namespace DORVENEX.Common.Services
{
	public class UserService : IUserService
	{
		//everything has to be over this id: anonymous user has id -2147483648
		private const int AnonymousUserId = Int32.MinValue;
		/// <summary>
		/// Secure storage key for each user's refresh token, paired with that user's id string.
		/// </summary>
		private const string RefreshTokenKey = "RefreshToken";
		private readonly INavigationService _navigationService;
		private readonly IErrorService _errorService;
		private readonly IRestAuthService _restAuthService;
		private readonly IRestCustomerData _restCustomerData;
		private readonly ISecureStorageService _secureStorageService;
		private readonly IPrivilegeService _privilegeService;
		private readonly ICookieManager _cookieManager;
		private readonly IRepository<UserEntity> _userRepository;
		private readonly IRepository<LastLoggedIn> _lastLoggedInRepository;

		/// <summary>
		/// A single shared instance is held whenever nobody is logged in, and its UserId is what
		/// IsLoggedIn compares against.
		/// </summary>
		private static readonly DorvenexUser AnonymousUser = new DorvenexUser
		{
			UserId = AnonymousUserId,
			AccessToken = string.Empty,
			DorvenexId = string.Empty,
			Name = string.Empty
		};

		private DorvenexUser _currentUser;

		public UserService(INavigationService navigationService, IErrorService errorService,
			IRestAuthService restAuthService, IRestCustomerData restCustomerData,
			ISecureStorageService secureStorageService,
			IPrivilegeService privilegeService, ICookieManager cookieManager, IRepository<UserEntity> userRepository, 
			IRepository<LastLoggedIn> lastLoggedInRepository)
		{
			_navigationService = navigationService;
			_errorService = errorService;
			_restAuthService = restAuthService;
			_restCustomerData = restCustomerData;
			_secureStorageService = secureStorageService;
			_privilegeService = privilegeService;
			_userRepository = userRepository;
			_lastLoggedInRepository = lastLoggedInRepository;
			_cookieManager = cookieManager;
			_currentUser = AnonymousUser;
		}

		public DorvenexUser CurrentUser => _currentUser;

		public bool IsLoggedIn => _currentUser.UserId != AnonymousUserId;

		public IAuthCall<T> CreateAuthCall<T>()
		{
			return new AuthCall<T>(this);
		}

		public Task EnsureAuth(IAuthCall call)
		{
			return call.Do();
		}

		public Task EnsureAuth<T>(Func<AuthCallData, Task<IRestResult<T>>> restApiCallFunction, Func<T, Task> callback)
		{
			var authCall = CreateAuthCall<T>();
			authCall.Callback = callback;
			authCall.RestApiMethodNeededAuthentication = restApiCallFunction;
			return EnsureAuth(authCall);
		}

		public Task EnsureAuth(Func<Task> authAction)
		{
			var authCall = CreateAuthCall<bool>();
			// The REST step always succeeds here, so the plain action runs only once a user is
			// logged in, after any needed login or token refresh.
			authCall.Callback = async b => await authAction();
			authCall.RestApiMethodNeededAuthentication = authData => Task.FromResult((IRestResult<bool>) new OkRestResult());

			return EnsureAuth(authCall);
		}

		public async Task<bool> LoginByUrl(string url)
		{
			// Any existing session is dropped locally, with no server logout, before the new token
			// is used.
			if(IsLoggedIn)
			{
				await Logout(false);
			}

			var urlProps = QueryStringHelper.ParseQueryString(url);
			var loginToken = urlProps.ContainsKey("loginToken") ? urlProps["loginToken"] : null;

			// Returns false without calling the server when the URL lacks a non-empty loginToken
			// parameter.
			return !string.IsNullOrEmpty(loginToken) && await LoginAction(() => _restAuthService.Login(loginToken));
		}

		public async Task Logout(bool logoutOnServer = true)
		{
			if (IsLoggedIn)
			{
				if (logoutOnServer)
				{
					await _restAuthService.Logout(CurrentUser.AccessToken);
				}
				// This has to run before the user is reset, because the token is keyed by the
				// current user's id.
				_secureStorageService.Remove(_currentUser.DorvenexId, RefreshTokenKey);
				_lastLoggedInRepository.RemoveAll();

				_privilegeService.Set(Privileges.Default);
				_currentUser = AnonymousUser;
				NotifyCurrentUserChanged();

				_cookieManager.RemoveCookies("https://www.shop.example");
			}
		}

		public Task UpdateCustomerData()
		{
			if (IsLoggedIn)
			{
				var authCall = CreateAuthCall<CustomerData>();
				authCall.Callback = customerData =>
				{
					// Copies the fetched fields onto the current user object and persists it. A
					// change notice fires only if the stored row's id differs from the user's
					// previous id.
					return Task.Run(() =>
					{
						CurrentUser.DorvenexId = customerData.UserId;
						CurrentUser.Name = customerData.UserName;
						CurrentUser.DorvenexCustomerId = customerData.CustomerId;
						CurrentUser.ChangePasswordUrl = customerData.ChangePasswordUrl;
						CurrentUser.MyOrdersUrl = customerData.MyOrdersUrl;
						SetUserAsLoggedIn(CurrentUser);

					});
				};
				authCall.RestApiMethodNeededAuthentication = authCallData => _restCustomerData.GetCustomerData(authCallData.AccessCode);
				return authCall.Do();
			}

			return Task.FromResult(true);
		}

		internal Task<bool> LoginAction(string loginName, string password)
		{
			return LoginAction(() => _restAuthService.Login(loginName, password));
		}

		internal UserEntity GetLastLoggedInDbUser()
		{
			var lastLoggedIn = _lastLoggedInRepository.GetAll().FirstOrDefault();
			// Returns null when there is no last-logged-in record or when its UserId matches no
			// stored user.
			return lastLoggedIn != null ? _userRepository.GetAll(u => u.Id == lastLoggedIn.UserId).FirstOrDefault() : null;
		}

		internal Task NavigateToLogin(IAuthCall call)
		{
			return _navigationService.NavigateToModal(NavigationTarget.LoginHome, call);
		}

		internal Task LoginUser(IAuthCall call)
		{
			var user = GetLastLoggedInDbUser();
			// With no remembered user, the login page opens with the call. Otherwise a token
			// refresh is tried first.
			return user == null ? NavigateToLogin(call) : RefreshTokenAndPerformAction(user, call);
		}

		internal async Task RefreshTokenAndPerformAction(UserEntity user, IAuthCall call)
		{
			var refreshToken = _secureStorageService.Restore(user.DorvenexId, RefreshTokenKey);
			if (string.IsNullOrEmpty(refreshToken))
			{
				await NavigateToLogin(call);
			}
			else
			{
				var accessToken = await _restAuthService.Refresh(refreshToken);
				if (!string.IsNullOrEmpty(accessToken))
				{
					// Rebuilds the stored user with the new access token. The two URLs come from
					// the current user, so they survive when a logged-in user's token is renewed;
					// otherwise they are whatever the anonymous user holds.
					SetUserAsLoggedIn(new DorvenexUser
					{
						AccessToken = accessToken,
						Name = user.Name,
						DorvenexId = user.DorvenexId,
						DorvenexCustomerId = user.DorvenexCustomerId,
						ChangePasswordUrl = CurrentUser.ChangePasswordUrl,
						MyOrdersUrl = CurrentUser.MyOrdersUrl
					});
					await call.Do();
				}
				else
				{
					// If a user is still set, this clears that session locally before asking for a
					// fresh login.
					await Logout(false);
					await NavigateToLogin(call);
				}
			}
		}

		private async Task<bool> LoginAction(Func<Task<LoginCredentials>> loginAPIMethod)
		{
			var loginCredentials = await loginAPIMethod();
			// A missing response or server status counts as failure and shows the generic login
			// error.
			if (loginCredentials?.ServerStatus == null)
			{
				await _errorService.ShowErrorMessage(Resources.LoginFailureErrorMessage);
				return false;
			}

			if (loginCredentials.ServerStatus.IsSuccess)
			{
				// Server success with no customer status shows the same error. A failed customer
				// or server status returns false with no message.
				if (loginCredentials.CustomerStatus == null)
				{
					await _errorService.ShowErrorMessage(Resources.LoginFailureErrorMessage);
					return false;
				}

				if (loginCredentials.CustomerStatus.IsSuccess)
				{
					var dorvenexId = loginCredentials.CustomerData.UserId;
					var username = loginCredentials.CustomerData.UserName;
					// The refresh token is stored under the new user's id, which is where later
					// refreshes look it up.
					_secureStorageService.Store(dorvenexId, RefreshTokenKey, loginCredentials.RefreshToken);

					SetUserAsLoggedIn(new DorvenexUser
					{
						AccessToken = loginCredentials.AccessToken,
						Name = username,
						DorvenexId = dorvenexId,
						DorvenexCustomerId = loginCredentials.CustomerData.CustomerId,
						MyOrdersUrl = loginCredentials.CustomerData.MyOrdersUrl,
						ChangePasswordUrl = loginCredentials.CustomerData.ChangePasswordUrl
					});

					return true;
				}
			}

			return false;
		}

		private void SetUserAsLoggedIn(DorvenexUser dorvenexUser)
		{
			// Keeps the previous id, e.g. Int32.MinValue when coming from the anonymous user, so
			// the code below can tell whether a change notice is due.
			var oldUserId = _currentUser?.UserId ?? AnonymousUserId;
			//_currentUser needs to be set before any async calls otherwise subscribers to NotifyCurrentUserChanged could be executed with the wrong user
			_currentUser = dorvenexUser;

			// Users are matched by customer id, so logging in again updates the existing row
			// instead of adding a new one.
			var userEntity =
				_userRepository.GetAll(u => u.DorvenexCustomerId == dorvenexUser.DorvenexCustomerId).FirstOrDefault();
			if (userEntity == null)
			{
				userEntity = new UserEntity();
			}
			userEntity.Name = dorvenexUser.Name;
			userEntity.DorvenexCustomerId = dorvenexUser.DorvenexCustomerId;
			userEntity.DorvenexId = dorvenexUser.DorvenexId;
			_userRepository.Save(userEntity);
			// Only one last-logged-in row is kept; it is reused and pointed at the saved user.
			var lastLoggedIn = _lastLoggedInRepository.GetAll().FirstOrDefault();
			if (lastLoggedIn == null)
			{
				lastLoggedIn = new LastLoggedIn();
			}

			lastLoggedIn.UserId = userEntity.Id;
			_lastLoggedInRepository.Save(lastLoggedIn);

			// The id is read from the entity after Save, which ties the in-memory user to its
			// stored row.
			dorvenexUser.UserId = userEntity.Id;

			// Notifies only on a real switch, e.g. from anonymous to a stored user, and not on a
			// token refresh for the same user.
			if (oldUserId != dorvenexUser.UserId)
			{
				NotifyCurrentUserChanged();
			}
		}

		private void NotifyCurrentUserChanged()
		{
			Xamarin.Forms.MessagingCenter.Send<IUserService, bool>(this, "CurrentUserChangedMessageKey", IsLoggedIn);
			ApplicationStateModel.Instance.IsLoggedIn = IsLoggedIn;
		}


		/// <summary>
		/// Represents one authenticated request plus its success callback. It is also passed to the
		/// login page as navigation data and exposes Login for that page.
		/// </summary>
		private class AuthCall<T> : IAuthCall<T>
		{
			private UserService _userService;

			public AuthCall(UserService userService)
			{
				_userService = userService;
			}

			public Func<AuthCallData, Task<IRestResult<T>>> RestApiMethodNeededAuthentication { get; set; }
			public Func<T, Task> Callback { get; set; }

			public Task<bool> Login(string login, string password)
			{
				return _userService.LoginAction(login, password);
			}

			public async Task Do()
			{
				if (!_userService.IsLoggedIn)
				{
					await _userService.LoginUser(this);
				}
				else
				{
					var authData = new AuthCallData 
					{ 
						AccessCode = _userService.CurrentUser.AccessToken, 
					};
					var functionResult = await RestApiMethodNeededAuthentication(authData);

					// A null result or a null status ends the call with no callback and no retry.
					if (functionResult?.ServerStatus != null)
					{
						if (!functionResult.ServerStatus.IsSuccess)
						{
							// A login-required status drops the local session first, so LoginUser
							// starts from the stored refresh token. A new-token status keeps the
							// session before LoginUser refreshes. Any other failure ends without a
							// callback.
							if (functionResult.ServerStatus.IsLoginRequired())
							{
								await _userService.Logout(false);
								await _userService.LoginUser(this);
							}
							else if (functionResult.ServerStatus.IsNewAccessTokenRequired())
							{
								await _userService.LoginUser(this);
							}
						}
						else
						{
							// Only a successful response reaches the callback, which receives the
							// response data.
							await Callback(functionResult.Data);
						}
					}
				}
			}
		}

		class OkRestResult : IRestResult<bool>
		{
			/// <summary>
			/// Always reports success with true as its data, which lets a plain action pass the
			/// REST step of an auth call.
			/// </summary>
			public ServerStatus ServerStatus => new ServerStatus { IsSuccess = true };
			public bool Data => true;
		}
	}
}
