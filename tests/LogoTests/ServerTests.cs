/*
 * Starts the server in-process on a free port once per test class, then checks the form page, the
 * PNG rendering endpoint and unknown paths over HTTP.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class ServerTests {
  static readonly HttpClient client = new HttpClient();
  static readonly string root = Start();

  static string Start() {
    // Port 0 makes the OS pick a free port. The probe is stopped at once so the server can bind
    // that port.
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    var port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
    new Thread(() => Serve.serve(port)) { IsBackground = true }.Start();
    var url = string.Format("http://localhost:{0}/", port);
    // The root is polled every 100 ms until it answers. After 50 retries the exception filter
    // stops catching, and the failure escapes the static initializer.
    for (var tries = 0; ; tries++) {
      try {
        client.GetAsync(url).Result.Dispose();
        return url;
      }
      catch (AggregateException) when (tries < 50) {
        Thread.Sleep(100);
      }
    }
  }

  static HttpResponseMessage Get(string path) {
    return client.GetAsync(root + path).Result;
  }

  [Fact]
  public void FormAndItsButtons() {
    var form = Get("").Content.ReadAsStringAsync().Result;
    Assert.Contains("<textarea name=prog", form);
    Assert.DoesNotContain("<img", form);
    // next=x with steps=3 yields a page whose step field and image link both hold 4, with prog
    // URL-encoded in the image source.
    var page = Get("?prog=" + Uri.EscapeDataString("pen(1) forward(10)") + "&steps=3&next=x").Content.ReadAsStringAsync().Result;
    Assert.Contains("name=steps value='4'", page);
    Assert.Contains("<img src='simulate?prog=pen%281%29%20forward%2810%29&steps=4'", page);
  }

  [Fact]
  public void SimulateGivesThePictureOrTheError() {
    var response = Get("simulate?prog=" + Uri.EscapeDataString("pen(2) right(90) forward(100)") + "&steps=0");
    Assert.Equal("image/png", response.Content.Headers.ContentType.MediaType);
    Assert.True(ExecuteTests.Inked(ExecuteTests.Picture(response.Content.ReadAsByteArrayAsync().Result), 400, 350));
    // A program that fails to parse still returns 200 and a 700-pixel-wide picture with no ink at
    // the centre.
    var error = Get("simulate?prog=forward(&steps=0");
    Assert.Equal(HttpStatusCode.OK, error.StatusCode);
    var picture = ExecuteTests.Picture(error.Content.ReadAsByteArrayAsync().Result);
    Assert.Equal(700, picture.Width);
    Assert.False(ExecuteTests.Inked(picture, 350, 350));
    // Without steps, the response is still a PNG, and no ink is expected just above the centre.
    var noSteps = Get("simulate?prog=forward(10)");
    Assert.Equal("image/png", noSteps.Content.Headers.ContentType.MediaType);
    Assert.False(ExecuteTests.Inked(ExecuteTests.Picture(noSteps.Content.ReadAsByteArrayAsync().Result), 350, 345));
    Assert.Equal(HttpStatusCode.OK, Get("").StatusCode);
  }

  [Fact]
  public void OtherPathsAreNotFound() {
    Assert.Equal(HttpStatusCode.NotFound, Get("nope").StatusCode);
  }
}
