/*
 * Sends saves and lookups of measure-data comments to the service host. Each static method wraps
 * its arguments in a request object and hands it to a fresh private InnerService, whose Post
 * overloads forward the request through BaseCaller.CallServiceAsync. The Try variants run the same
 * call through BaseCaller.TryGetApiResponseAsync, which returns the result wrapped in an
 * ApiResponse.
 */
using DatabaseEntity.dbKSP3;
using KSP3.Reader.Contract.Requests;
using KSP3.Reader.Contract;
using KSP3.Reader.Contract.InterfaceServices;
using System.Threading.Tasks;
using System.Linq;

namespace TALVIRIX.DesktopApp.ServiceCaller
{
    public class CommentMeasureDataCaller
    {
        /// <summary>
        /// Comments must not be null; ToList copies the params array into the request, and passing
        /// no comments sends an empty list.
        /// </summary>
        public static Task<int> SaveComment(params CommentMeasureDataEntity[] Comments)
        {
            var request = new SaveCommentMeasureDataRequest()
            {
                Comments = Comments.ToList()
            };
            return new InnerService().Post(request);
        }

        public static Task<ApiResponse<int>> TrySaveComment(params CommentMeasureDataEntity[] Comments)
        {
            return BaseCaller.TryGetApiResponseAsync(() => SaveComment(Comments));
        }

        public static Task<GetCommentMeasureDataRespone> GetComment(params CommentMeasureDataEntity[] Comments)
        {
            var request = new GetCommentMeasureDataRequest()
            {
                Comments = Comments.ToList()
            };
            return new InnerService().Post(request);
        }

        public static Task<ApiResponse<GetCommentMeasureDataRespone>> TryGetComment(params CommentMeasureDataEntity[] Comments)
        {
            return BaseCaller.TryGetApiResponseAsync(() => GetComment(Comments));
        }

        /// <summary>
        /// Created for each call and not kept; the Post overload chosen by the request type fixes
        /// the reply type asked of the service.
        /// </summary>
        private class InnerService : BaseCaller, ICommentMeasureDataService
        {
            public Task<int> Post(SaveCommentMeasureDataRequest request)
            {
                return CallServiceAsync<int>(c => c.RequestAsync<int>(request));
            }

            public Task<GetCommentMeasureDataRespone> Post(GetCommentMeasureDataRequest request)
            {
                return CallServiceAsync<GetCommentMeasureDataRespone>(c => c.RequestAsync<GetCommentMeasureDataRespone>(request));
            }
        }

    }
}
