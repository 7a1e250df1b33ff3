// Stand-in for the maker's GALREVAN.Framework (SignalRUtils): not the maker's code, only what this service calls.
// Every change is sent to all clients connected to BroadcastHub.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.SignalRUtils.Enums;
using Microsoft.AspNetCore.SignalR;

namespace GALREVAN.Framework.SignalRUtils.Enums
{
    public enum SignalActionEnum
    {
        Create,
        Update,
        Delete,
    }
}

namespace GALREVAN.Framework.SignalRUtils
{
    public interface IBoastcaster<T>
    {
        Task BoardcastToEveryone(Guid appId, SignalActionEnum action, T item);

        Task BoardcastToEveryone(Guid appId, SignalActionEnum action, IEnumerable<T> items);
    }

    /// <summary>
    /// The hub clients connect to; they receive "Broadcast" messages
    /// </summary>
    public class BroadcastHub : Hub
    {
        public const string Path = "/hubs/broadcast";
    }

    public class Boastcaster<T> : IBoastcaster<T>
    {
        private readonly IHubContext<BroadcastHub> _hubContext;

        public Boastcaster(IHubContext<BroadcastHub> hubContext)
        {
            _hubContext = hubContext;
        }

        public Task BoardcastToEveryone(Guid appId, SignalActionEnum action, T item) => Send(appId, action, item);

        public Task BoardcastToEveryone(Guid appId, SignalActionEnum action, IEnumerable<T> items) => Send(appId, action, items);

        private Task Send(Guid appId, SignalActionEnum action, object data) =>
            _hubContext.Clients.All.SendAsync("Broadcast", new { ApplicationId = appId, Action = action, Data = data });
    }
}
