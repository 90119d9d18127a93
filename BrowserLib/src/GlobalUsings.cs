// System.Web (for HttpUtility) also holds an HttpResponse: the handlers mean uhttpsharp's.
global using HttpResponse = uhttpsharp.HttpResponse;
