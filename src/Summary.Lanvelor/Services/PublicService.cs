/*
 * Logs in to the accounting API and returns the token that the other services send as their
 * Authorization header. Null user name, password or database name fall back to the configured
 * defaults. The password is Base64-encoded before it is sent. A failed login becomes
 * UserNamePassInvalidException for error codes 1 and 2, and NotImplementedException for any other
 * code.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using OrchardCore.Workflows;
using Summary.Lanvelor.Settings;

namespace Summary.Lanvelor.Services
{
    public class PublicService : IPublicService
    {
        private readonly HttpRequestClient _client;
        private readonly LanvelorSettings _options;
        public PublicService(HttpRequestClient client, IOptions<LanvelorSettings> options)
        {
            _client = client;
            _options = options.Value;
        }
        public async Task<string> GenerateTokenAsync(UserRequestInfo model)
        {

            // Writes the resolved values back into the caller's model. Afterwards model.Password
            // holds the encoded form, so passing the same instance again would encode it twice.
            model.UserName = model.UserName ?? _options.UserName;
            // Base64 of the UTF-8 bytes, so "abc" is sent as "YWJj".
            model.Password = Base64Encode(model.Password ?? _options.Password);
            model.DbName = model.DbName ?? _options.DbName;

            var data = new
            {
                Directive = new[] {
                    new {
                        UserName = model.UserName,
                        Password = model.Password,
                        DbName = model.DbName
                    }
                }
            };
            var response = await _client.SendPostRequestAsync<GetTokenResponseInfo>($"{_options.ApiAddress}/Login", data, contentType: "application/json");
            // State false means the login was rejected, and ErrorCode selects which exception is
            // thrown.
            if (!response.Login.State)
            {
                switch (response.Login.ErrorCode)
                {
                    case 1:
                    case 2:
                        throw new UserNamePassInvalidException("نام کاربری یا گذرواژه اشتباه است.");
                    default:
                        throw new NotImplementedException("خطاء نامشخص. لطفاً با پشتیبانی پلتفرم سامری تماس بگیرید.");
                }

            }
            return response.Login.Token;
        }
        private static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }
    }
}
