/*
 * Runs delegates against a fresh ApiClient and either returns the task or blocks until it
 * completes. A second pair does the same for delegates whose results are wrapped in ApiResponse.
 */
using DatabaseEntity.dbKSP3;
using KSP3.Reader.Contract.InterfaceServices;
using System;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp.ServiceCaller
{
    public abstract class BaseCaller
    {

        public Task<T> CallServiceAsync<T>(Func<ApiClient, Task<T>> invokeMethod)
        {
            return invokeMethod != null ? invokeMethod(new ApiClient()) : null;
        }

        public T CallService<T>(Func<ApiClient, Task<T>> invokeMethod)
        {
            // Task.Run starts the call on the thread pool, where its awaits do not resume on the
            // blocked caller's context. GetResult rethrows the first exception unwrapped.
            var result = Task.Run(() => CallServiceAsync(invokeMethod)).ConfigureAwait(true).GetAwaiter().GetResult();
            return result;
        }
        public static async Task<ApiResponse<T>> TryGetApiResponseAsync<T>(Func<Task<T>> invokeMethod)
        {
            return await ApiResponse<T>.CreateFromFunctionAsync(() => invokeMethod?.Invoke());
        }
        public static ApiResponse<T> TryGetApiResponse<T>(Func<Task<T>> invokeMethod)
        {
            var result = Task.Run(() => TryGetApiResponseAsync(invokeMethod)).ConfigureAwait(true).GetAwaiter().GetResult();
            return result;
        }

    }
}
