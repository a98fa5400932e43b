/*
 * Performs one HTTP request and converts its reply in two calls that share instance state.
 * GetWebResponseData sends the request, writing data as the body with DataContractJsonSerializer
 * for PUT and POST, and stores the reply headers and body bytes in fields. GetData then turns
 * those bytes into T with Json.NET for JSON, or into a cloned Bitmap for JPEG. GetData reads only
 * what the most recent GetWebResponseData on the same instance stored.
 */
using System;

namespace PInvoke
{
  using System;
  using System.IO;
  using System.Net;
  using System.Runtime.Serialization.Json;
  using Newtonsoft.Json;
  using NLog;

  public class WebService<T>
  {
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private WebHeaderCollection _webHeader;
    private byte[] _responseBytes;

    public bool GetWebResponseData(string requestUriString, string contentType, T data, string method, out string errorMsg)
    {
      errorMsg = string.Empty;
      // Upper-casing lets "post" or "Put" match the PUT/POST body check below.
      method = method.ToUpper();
      _webHeader = null;
      _responseBytes = null;

      try
      {
        var webRequest = (HttpWebRequest)WebRequest.Create(requestUriString);
        webRequest.Method = method;
        webRequest.ContentType = contentType;
        webRequest.Proxy = null;

        if (method == "PUT" || method == "POST")
        {
          using (var writer = webRequest.GetRequestStream())
          {
            var serializer = new DataContractJsonSerializer(typeof(T));
            serializer.WriteObject(writer, data);
          }
        }

        // GetResponse throws a WebException for non-success status codes; the catch turns that
        // into false plus a message.
        using (var response = (HttpWebResponse)webRequest.GetResponse())
        {
          if (response.Headers.Count > 0)
          {
            _webHeader = response.Headers;
            // An empty body counts as success only for status 200.
            if (response.ContentLength == 0)
              return response.StatusCode == HttpStatusCode.OK;
          }
          else
          {
            return false;
          }

          using (var stream = response.GetResponseStream())
          {
            if (stream == null)
              return false;

            // Without Content-Length (-1, e.g. a chunked body) the body is read to its end.
            if (response.ContentLength < 0)
            {
              using (var body = new MemoryStream())
              {
                stream.CopyTo(body);
                _responseBytes = body.ToArray();
              }
              return true;
            }

            var serverrespondedwithsomething = (int)response.ContentLength;
            _responseBytes = new byte[serverrespondedwithsomething];
            var offset = 0;
            // Read may return fewer bytes than asked for, so the loop repeats until the declared
            // length is filled; a 0 return means the stream ended early.
            while (offset < serverrespondedwithsomething)
            {
              var r = stream.Read(_responseBytes, offset, serverrespondedwithsomething - offset);
              if (r == 0)
                return false;
              offset += r;
            }
          }
        }
      }
      catch (Exception exception)
      {
        errorMsg = string.Format("{0}, {1}", exception.Message, requestUriString);
        return false;
      }
      return true;
    }

    public T GetData()
    {
      if (_webHeader == null)
        return default(T);
      var contentType = _webHeader.Get("Content-Type");
      
            
      try
      {
        if (contentType.Contains("application/json"))
        {
          string responseString = System.Text.Encoding.UTF8.GetString(_responseBytes);
          var result = JsonConvert.DeserializeObject<T>(responseString);
          return result;
        }
        if (contentType.Contains("image/jpeg"))
        {
          using (var ms = new MemoryStream(_responseBytes))
          using (var b = new System.Drawing.Bitmap(ms))
          {
            // The clone is returned because b and ms are disposed when the using blocks end. A T
            // that a Bitmap cannot be cast to throws here, and the catch logs it.
            var result = (T)(object)b.Clone();
            return result;
          }
        }
      }
      catch (Exception exception)
      {
        _logger.Fatal(exception);
      }
      
      return default(T);
    }
  }
}
