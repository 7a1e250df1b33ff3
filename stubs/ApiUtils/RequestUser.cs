// Stand-in for the maker's GALREVAN.Framework (ApiUtils.Authentication): sign-in is not rebuilt,
// the user and the application come from two request headers.
using System;

namespace GALREVAN.Framework.ApiUtils.Authentication
{
    public class RequestUser
    {
        public const string UserIdHeader = "X-User-Id";
        public const string ApplicationIdHeader = "X-Application-Id";

        public Guid UserId { get; set; }

        public Guid ApplicationId { get; set; }
    }
}
