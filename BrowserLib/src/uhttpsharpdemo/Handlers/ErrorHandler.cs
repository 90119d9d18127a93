/*
 * Answers every request with 404 Not Found; it never calls next, so no later handler runs.
 */
namespace uhttpsharpdemo.Handlers
{
    using System.Threading.Tasks;
    using uhttpsharp;

    public class ErrorHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, System.Func<Task> next)
        {
            context.Response = new HttpResponse(HttpResponseCode.NotFound, "Not Found", true);
            return TaskFactoryExtensions.GetCompleted(Task.Factory);
        }
    }
}
