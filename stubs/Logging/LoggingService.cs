// Stand-in for the maker's GALREVAN.Framework (Logging): the maker's event log is not rebuilt,
// each event is written as one line through ILogger.
using System;
using GALREVAN.Framework.ApiUtils.Authentication;
using GALREVAN.Framework.Logging.Business.Enums;
using Microsoft.Extensions.Logging;

namespace GALREVAN.Framework.Logging.Business.Enums
{
    public enum ActionEvent
    {
        CREATE,
        DELETE,
    }
}

namespace GALREVAN.Framework.Logging
{
    public interface ILoggingService
    {
        void TrackEvent(Guid applicationId, RequestUser actor, string serviceName, ActionEvent action,
            string objectName, string objectId, string description);
    }
}

namespace GALREVAN.Framework.Logging.Business
{
    public class LoggingService : ILoggingService
    {
        private readonly ILogger<LoggingService> _logger;

        public LoggingService(ILogger<LoggingService> logger)
        {
            _logger = logger;
        }

        public void TrackEvent(Guid applicationId, RequestUser actor, string serviceName, ActionEvent action,
            string objectName, string objectId, string description)
        {
            _logger.LogInformation("{ServiceName} {Action} {ObjectName}[{ObjectId}] by {UserId} in {ApplicationId}: {Description}",
                serviceName, action, objectName, objectId, actor.UserId, applicationId, description);
        }
    }
}
