/*
 * BrowserService is an xUnit class fixture: its constructor copies the program, writes files
 * inside and outside the files folder (names with a space, an accent, an ampersand and a plus
 * sign), starts the service and waits for port 18080, and Dispose stops it. Every test in
 * BrowserServiceJobs shares that one running service, so users added by one test stay for the
 * others, which is why each test adds users under names of its own. The tests call the pages over
 * HTTP through Web.Get and Web.Login and check the bodies, cookies and status codes. W9 also
 * builds an HttpServer of its own on port 18090 to check the chain of handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using uhttpsharp;
using uhttpsharpdemo.Handlers;
using Xunit;

/// <summary>BrowserWinSvc under mono-service with the default settings, a file inside and one outside its folder.</summary>
public sealed class BrowserService : IDisposable
{
    /// <summary>
    /// The copy is made by this initializer, before the constructor body writes the test files into
    /// it.
    /// </summary>
    public readonly string Dir = Programs.CopyBin();
    readonly MonoService _service;

    public BrowserService()
    {
        File.WriteAllText(Path.Combine(Dir, "files", "a.txt"), "hello");
        Directory.CreateDirectory(Path.Combine(Dir, "files", "sub"));
        File.WriteAllText(Path.Combine(Dir, "files", "sub", "b c.txt"), "world");
        File.WriteAllText(Path.Combine(Dir, "files", "sub", "café & co+1.txt"), "escaped");
        Directory.CreateDirectory(Path.Combine(Dir, "files", "sub", "deep dir"));
        File.WriteAllText(Path.Combine(Dir, "files", "sub", "deep dir", "notes.txt"), "nested");
        // secret.txt lies beside the files folder, not in it, so W4 can check that "../" cannot
        // reach it.
        File.WriteAllText(Path.Combine(Dir, "secret.txt"), "outside");
        _service = Start(Dir);
    }

    public static MonoService Start(string dir)
    {
        var service = new MonoService(dir, "BrowserWinSvc.exe");
        // Fails the test with a message when the port never opens, rather than letting later
        // requests fail with connection errors.
        Assert.True(Programs.WaitUntil(() => Programs.PortOpen(18080)), "The service did not listen");
        return service;
    }

    /// <summary>Adds a stored user through the add user form's target, as root.</summary>
    public static void AddUser(string name, string password, string rights)
    {
        string root = Web.Login("root", Programs.RootPassword);
        // edit=false and pwd=0 select the add-user form; rights are extra "&name=on" pairs, and
        // success redirects to the user list.
        Assert.Contains("URL=/users", Web.Get("/save?token=" + root + "&edit=false&pwd=0&us=" + name + "&pa=" + password + rights).Body());
    }

    public void Dispose() { _service.Dispose(); }
}

public class BrowserServiceJobs : IClassFixture<BrowserService>
{
    /// <summary>A request sent as typed, without the client's clean-up of the path.</summary>
    static string RawGet(string pathAndQuery)
    {
        // The response is read until the server closes the connection, which HTTP/1.0 with no
        // Connection header asks for after one reply.
        using (var client = new TcpClient("127.0.0.1", 18080))
        {
            Stream stream = client.GetStream();
            // The path and query go on the request line exactly as given, so "../" reaches the
            // server unchanged.
            byte[] request = Encoding.ASCII.GetBytes("GET " + pathAndQuery + " HTTP/1.0\r\n\r\n");
            stream.Write(request, 0, request.Length);
            return new StreamReader(stream).ReadToEnd();
        }
    }

    [Fact]
    public void W1_index_forwards_to_login()
    {
        string body = Web.Get("/").Body();
        // The index page forwards to the login page and shows the product name with its version.
        Assert.Contains("url = login", body);
        Assert.Contains("File Manager v1.0.0", body);
    }

    [Fact]
    public void W2_login_page_shows_company_version_and_reasons()
    {
        string body = Web.Get("/login?err=1").Body();
        Assert.Contains("<h1 style='color:#2f6a31'>Test Company</h1>", body);
        Assert.Contains("v1.0.0", body);
        // The login page carries a table of reason codes, and err=1 must find its message there.
        Assert.Contains("'1': 'Invalid username or password.'", body);
    }

    [Fact]
    public void W3_root_login_sets_token_cookie_and_wrong_password_goes_back()
    {
        // A correct root password redirects to the user list with the token in the URL and sets a
        // token cookie.
        HttpResponseMessageAssert(Web.Get("/auth?us=root&pa=" + Programs.RootPassword), "URL=/users?token=", "token=");
        var failed = Web.Get("/auth?us=root&pa=wrong&f=a.txt");
        // A wrong password goes back to the login page with err=1 and keeps the f parameter, and
        // sets no cookie.
        Assert.Contains("URL=/login?err=1&f=a.txt", failed.Body());
        Assert.Equal("", failed.Cookie());
    }

    static void HttpResponseMessageAssert(System.Net.Http.HttpResponseMessage response, string bodyText, string cookieText)
    {
        Assert.Contains(bodyText, response.Body());
        Assert.Contains(cookieText, response.Cookie());
    }

    [Fact]
    public void W4_download_only_inside_the_folder_with_the_right()
    {
        string token = Web.Login("root", Programs.RootPassword);
        var download = Web.Get("/content/./a.txt?token=" + token);
        Assert.Equal("hello", download.Body());
        // The file is sent inline with its name in Content-Disposition.
        Assert.Equal("inline; filename=\"a.txt\"", string.Join("", download.Content.Headers.GetValues("Content-Disposition")));
        // The "+" in the path stands for the space in "b c.txt", so the service must decode it.
        Assert.Equal("world", Web.Get("/content/sub/b+c.txt?token=" + token).Body());
        // Logging in with f and d (d is "sub/deep dir" URL-encoded) redirects straight to that
        // file; the regex takes the URL= target up to the closing quote.
        string nested = Web.Get("/auth?us=root&pa=" + Programs.RootPassword + "&f=notes.txt&d=sub%2Fdeep+dir").Body();
        Assert.Equal("nested", Web.Get(Regex.Match(nested, "URL=([^']+)'").Groups[1].Value).Body());
        string list = Web.Get("/list?token=" + token + "&d=sub").Body();
        // The link the list page writes for "café & co+1.txt" must be escaped so that following it
        // returns that file.
        Assert.Equal("escaped", Web.Get(Regex.Match(list, "href='(/content/sub/caf[^']+)'").Groups[1].Value).Body());
        // The raw "../" request must not return the content of secret.txt, which lies outside the
        // files folder.
        Assert.DoesNotContain("outside", RawGet("/content/../secret.txt?token=" + token));
        Assert.Contains("URL=/login", Web.Get("/content/./missing.txt?token=" + token).Body());

        BrowserService.AddUser("browser4", "pw", "&browse=on");
        string browseOnly = Web.Login("browser4", "pw");
        // A user with the browse right but not the download right is sent back to the login page
        // with the file name kept.
        Assert.Contains("URL=/login?f=a.txt", Web.Get("/content/./a.txt?token=" + browseOnly).Body());
    }

    [Fact]
    public void W5_logout_ends_the_token()
    {
        string token = Web.Login("root", Programs.RootPassword);
        // Logout overwrites the cookie with the value XXX, and the old token no longer opens pages
        // that need a login.
        Assert.Contains("token=XXX", Web.Get("/logout?token=" + token).Cookie());
        Assert.Contains("URL=/login", Web.Get("/users?token=" + token).Body());
    }

    [Fact]
    public void W6_add_edit_and_password_forms()
    {
        string token = Web.Login("root", Programs.RootPassword);
        BrowserService.AddUser("editme", "pw", "&download=on");
        // Without us the form is the empty add-user form.
        Assert.Contains("<input type='submit' value='Add User' />", Web.Get("/add?token=" + token).Body());
        string edit = Web.Get("/add?us=editme&token=" + token).Body();
        // With us it is the edit form: the name is read-only and the user's rights are checked.
        Assert.Contains("value='editme' readonly", edit);
        Assert.Contains("name='download' checked", edit);
        // editme may open the change-password form for its own name with its own token, though it
        // has only the download right.
        Assert.Contains("value='Change Password'", Web.Get("/add?us=editme&pwd=1&token=" + Web.Login("editme", "pw")).Body());
        // A token that matches no login redirects to "login" without a leading slash, unlike the
        // other pages.
        Assert.Contains("URL=login", Web.Get("/add?token=nothing").Body());
        // The name is HTML-encoded into the field, so the apostrophe comes back as &#39;.
        Assert.Contains("value='o&#39;neil'", Web.Get("/add?pwd=1&us=o'neil").Body());
    }

    [Fact]
    public void W8_user_list_for_managers_and_file_list_with_search()
    {
        BrowserService.AddUser("lister", "pw", "&browse=on&download=on");
        Assert.Contains(">lister</a>", Web.Get("/users?token=" + Web.Login("root", Programs.RootPassword)).Body());
        string token = Web.Login("lister", "pw");
        // lister has no manage right, so the user list sends it to the login page.
        Assert.Contains("URL=/login", Web.Get("/users?token=" + token).Body());
        string list = Web.Get("/list?token=" + token).Body();
        Assert.Contains("<a href='/content/./a.txt?token=" + token + "'>a.txt</a>", list);
        Assert.Contains("d=sub'>sub/</a>", list);
        Assert.Contains("/content/sub/b+c.txt?token=", Web.Get("/list?token=" + token + "&d=sub").Body());
        Assert.DoesNotContain("a.txt", Web.Get("/list?token=" + token + "&s=zzz").Body());
        // The search text from s=zzz is stored for the token, so a later list without s is still
        // filtered.
        Assert.DoesNotContain("a.txt", Web.Get("/list?token=" + token).Body()); // the search text is kept for the token
        // d=.. points above the files folder and is answered with "Folder not found".
        Assert.Contains("Folder not found", Web.Get("/list?token=" + token + "&s=&d=..").Body());
    }

    /// <summary>
    /// Throws as soon as it is called, so the exception comes out of the next() call of the handler
    /// before it.
    /// </summary>
    class ThrowingHandler : IHttpRequestHandler
    {
        public Task Handle(IHttpContext context, Func<Task> next) { throw new InvalidOperationException("broken"); }
    }

    [Fact]
    public void W9_unknown_path_404_handler_exception_500_and_request_time_logged()
    {
        // A path that no handler serves gives 404 from the running service.
        Assert.Equal(HttpStatusCode.NotFound, Web.Get("/nothing").StatusCode);
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // The handlers run on thread-pool threads, so the writer that collects the log is wrapped
        // to be used from several threads.
        Console.SetOut(TextWriter.Synchronized(log));
        using (var server = new HttpServer())
        {
            // Handlers run in the order of Use, each calling the next: TimingHandler wraps
            // ExceptionHandler, which catches what ThrowingHandler throws and sets the 500
            // response.
            server.Use(new TimingHandler());
            server.Use(new ExceptionHandler());
            server.Use(new ThrowingHandler());
            server.Listen(18090);
            var response = Web.Get("/boom", port: 18090);
            // The server awaits the whole chain before it writes the response, so the timing line
            // is already written when Web.Get returns and the console can be restored.
            Console.SetOut(console);
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Equal("Error while handling your request.", response.Body());
        }
        Assert.Contains("request /boom took", log.ToString());
    }
}
