/*
 * Plain stand-in for the Office 365 sign-in (namespace Microsoft.Identity.Client), with only the
 * members the program calls. Microsoft's sign-in service can't be had here and the program's
 * application id is not in this tree, so no application registration is checked: the application
 * id, redirect URI and authority are taken as given. The interactive sign-in signs in the account
 * named by the environment variable WELNELIX_SIGNIN_ACCOUNT (an address); with none set it fails
 * as a cancelled sign-in does. A signed-in application lists that account, and a silent request
 * for it gives a new token; for no account it fails. A token names its account (the address, a
 * space, then a number of its own), which the Exchange stand-in reads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Identity.Client
{
    public enum AzureCloudInstance
    {
        AzurePublic
    }

    public interface IAccount
    {
    }

    public interface IPublicClientApplication
    {
        AcquireTokenParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes);
        AcquireTokenParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account);
        Task<IEnumerable<IAccount>> GetAccountsAsync();
    }

    public sealed class AuthenticationResult
    {
        internal AuthenticationResult(string address)
        {
            AccessToken = address + " " + Guid.NewGuid().ToString("N");
        }

        public string AccessToken { get; private set; }
    }

    public sealed class AcquireTokenParameterBuilder
    {
        private readonly Func<AuthenticationResult> request;

        internal AcquireTokenParameterBuilder(Func<AuthenticationResult> request)
        {
            this.request = request;
        }

        /// <summary>Every silent request gives a new token, so there is no cached one to skip.</summary>
        public AcquireTokenParameterBuilder WithForceRefresh(bool forceRefresh)
        {
            return this;
        }

        public Task<AuthenticationResult> ExecuteAsync()
        {
            return Task.Run(request);
        }
    }

    public sealed class PublicClientApplicationBuilder
    {
        public static PublicClientApplicationBuilder Create(string clientId)
        {
            return new PublicClientApplicationBuilder();
        }

        public PublicClientApplicationBuilder WithRedirectUri(string redirectUri)
        {
            return this;
        }

        public PublicClientApplicationBuilder WithAuthority(AzureCloudInstance cloud, string tenant, bool validateAuthority)
        {
            return this;
        }

        public IPublicClientApplication Build()
        {
            return new PublicClientApplication();
        }
    }

    internal sealed class Account : IAccount
    {
        internal string Address;
    }

    internal sealed class PublicClientApplication : IPublicClientApplication
    {
        private readonly List<Account> accounts = new List<Account>();

        public AcquireTokenParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes)
        {
            return new AcquireTokenParameterBuilder(() =>
            {
                string address = Environment.GetEnvironmentVariable("WELNELIX_SIGNIN_ACCOUNT");
                if (string.IsNullOrEmpty(address))
                    throw new OperationCanceledException("The user cancelled the sign-in.");
                if (!accounts.Exists(a => a.Address == address))
                    accounts.Add(new Account { Address = address });
                return new AuthenticationResult(address);
            });
        }

        public AcquireTokenParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account)
        {
            return new AcquireTokenParameterBuilder(() =>
            {
                Account signedIn = account as Account;
                if (signedIn == null || !accounts.Contains(signedIn))
                    throw new InvalidOperationException("No account is signed in: an interactive sign-in is needed.");
                return new AuthenticationResult(signedIn.Address);
            });
        }

        public Task<IEnumerable<IAccount>> GetAccountsAsync()
        {
            return Task.FromResult<IEnumerable<IAccount>>(accounts.ToArray());
        }
    }
}
