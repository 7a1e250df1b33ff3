// Stand-in for the maker's GALREVAN.Framework (ApiUtils.Controllers): not the maker's code, only what this service calls.
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils.Authentication;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace GALREVAN.Framework.ApiUtils.Controllers
{
    /// <summary>
    /// Base of the API controllers: runs a request's function for its user and wraps the answer
    /// </summary>
    public abstract class ApiControllerBase : ControllerBase
    {
        private readonly ILogger _logger;

        protected ApiControllerBase(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Runs the function with the request's user and application id; answers 200 with its result or 400 with the error
        /// </summary>
        protected async Task<IActionResult> ExecuteFunction<T>(Func<RequestUser, Guid?, Task<T>> function)
        {
            try
            {
                Guid? applicationId = Guid.TryParse(Request.Headers[RequestUser.ApplicationIdHeader], out var appId) ? appId : null;
                var user = new RequestUser
                {
                    UserId = Guid.TryParse(Request.Headers[RequestUser.UserIdHeader], out var userId) ? userId : Guid.Empty,
                    ApplicationId = applicationId ?? Guid.Empty,
                };

                var result = await function(user, applicationId);
                if (result is ResponseDelete || result is ResponseDeleteMulti)
                {
                    return Ok(result);
                }

                if (typeof(T).IsGenericType && typeof(T).GetGenericTypeDefinition() == typeof(Pagination<>))
                {
                    var responseType = typeof(ResponsePagination<>).MakeGenericType(typeof(T).GetGenericArguments());
                    return Ok(Activator.CreateInstance(responseType, result));
                }

                return Ok(new ResponseObject<T>(result));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Request failed: {Message}", ex.Message);
                return BadRequest(new ResponseObject<T>(default, ex.Message, StatusCodes.Status400BadRequest));
            }
        }
    }
}
