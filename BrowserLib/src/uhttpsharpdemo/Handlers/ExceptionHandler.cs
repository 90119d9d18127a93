/*
 * Guards the rest of the handler chain. It awaits next and turns an HttpException into a reply
 * with that exception's code and message, and any other exception into a plain 500.
 */
namespace uhttpsharpdemo.Handlers
{
    using System.Threading.Tasks;

    using uhttpsharp;

    public class ExceptionHandler : IHttpRequestHandler
    {
        public async Task Handle(IHttpContext context, System.Func<Task> next)
        {
            try
            {
                await next().ConfigureAwait(false);
            }
            catch (HttpException e)
            {
                context.Response = new HttpResponse(e.ResponseCode, "Error while handling your request. " + e.Message, false);
            }
            catch (System.Exception)
            {
                context.Response = new HttpResponse(HttpResponseCode.InternalServerError, "Error while handling your request.", false);
            }
        }
    }
}
