using System.Threading;
using System.Threading.Tasks;

namespace LANVEVEX.ImplDependencies.Core.Functions
{
    /// <summary>
    /// The connection to the backend's functions. The library's caller hands the implementation in.
    /// </summary>
    public interface IFunctions
    {
        /// <summary>
        /// Returns a reference to the backend function with the given name.
        /// </summary>
        IHttpsCallableReference GetHttpsRequest(string name);
    }

    /// <summary>
    /// A backend function that can be called with a payload.
    /// </summary>
    public interface IHttpsCallableReference
    {
        /// <summary>
        /// Calls the function with the payload and returns its typed response.
        /// </summary>
        Task<TResult> CallAsync<TPayload, TResult>(TPayload payload, CancellationToken cancellationToken = default);
    }
}
