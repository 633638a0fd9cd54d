/*
 * Wraps the outcome of a call in one result object. The helpers run a supplied function and store
 * its value with a success flag. If it throws, the exception is caught and becomes a failed result
 * whose message is a fixed prefix followed by the exception's message.
 */
using System;
using System.Threading.Tasks;

namespace TALVIRIX.DesktopApp
{
    public class ApiResponse<T>
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }

        public static ApiResponse<T> CreateFrom(T data, bool isSuccess, string message)
        {
            return new ApiResponse<T>
            {
                Data = data,
                IsSuccess = isSuccess,
                Message = message,
            };
        }

        public static ApiResponse<T> CreateFromException(Exception exception)
        {
            // Data is left as default(T), which is null for reference types and zero for numbers.
            return CreateFrom(default(T), false, "Đã có lỗi xảy ra. " + exception.Message);
        }

        public static ApiResponse<T> CreateFromFunction(Func<T> funcGetData)
        {
            try
            {
                T data = funcGetData.Invoke();
                return CreateFrom(data, true, null);
            }
            catch (Exception ex)
            {
                return CreateFromException(ex);
            }
        }

        public static async Task<ApiResponse<T>> CreateFromFunctionAsync(Func<Task<T>> funcGetData)
        {
            try
            {
                // If funcGetData is null, the conditional invoke yields null, and awaiting it
                // throws; the catch turns that into a failed result.
                T data = await funcGetData?.Invoke();
                return CreateFrom(data, true, null);
            }
            catch (Exception ex)
            {
                return CreateFromException(ex);
            }
        }
    }
}
