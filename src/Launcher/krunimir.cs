/*
 * Runs a drawing program either once from the command line or as a small HTTP server that renders
 * it on request. ProgramEntry.Run reads the process arguments: a file path, a step count and an
 * output path draw one PNG, while "-p" and a port start Serve.serve. The server sends each request
 * to the thread pool. Serve.handle returns either an HTML form page or a PNG from Execute.draw.
 * Request-handling errors become a PNG that shows the error text.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.FSharp.Core;
using Launcher;

public static class Main
{
    public static Unit MainResult
    {
        get { return ProgramEntry.RunResult; }
    }

    /// <summary>
    /// Returns whatever ProgramEntry.Run last stored, so it is null until Run has set
    /// CommandLineArgs.
    /// </summary>
    internal static string[] Arguments
    {
        get { return ProgramEntry.CommandLineArgs; }
    }
}

namespace Launcher
{
    internal static class ProgramEntry
    {
        internal static Unit RunResult;
        internal static string[] CommandLineArgs;

        public static void Run()
        {
            // Must run before the next line, which reads these arguments back through
            // Main.Arguments. Index 0 is the executable path, so user arguments start at index 1.
            CommandLineArgs = Environment.GetCommandLineArgs();
            string[] args = Main.Arguments;
            // Three entries mean the executable plus two arguments; only "-p" followed by a port
            // is accepted, and anything else prints usage and exits with code 1.
            if (args != null && args.Length == 3)
            {
                if (string.Equals(args[1], "-p"))
                {
                    Serve.serve(int.Parse(args[2]));
                }
                else
                {
                    Console.Out.WriteLine("Usage: krunimir program_file number_of_steps output_png");
                    Console.Out.WriteLine("For the builtin webserver run krunimir -p port_number");
                    Environment.Exit(1);
                }
            }
            else if (args != null && args.Length == 4)
            {
                // Any failure while reading, loading or drawing, including a non-numeric step
                // count, is printed and ends the process with code 1.
                try
                {
                    Execute.draw_to_file(
                        Load.load(File.ReadAllText(args[1], Encoding.ASCII)),
                        int.Parse(args[2]),
                        args[3]);
                }
                catch (Exception exc)
                {
                    Console.Out.WriteLine("There was an error: {0}", exc.Message);
                    Environment.Exit(1);
                }
            }
            else
            {
                Console.Out.WriteLine("Usage: krunimir program_file number_of_steps output_png");
                Console.Out.WriteLine("For the builtin webserver run krunimir -p port_number");
                Environment.Exit(1);
            }
            // F# represents its unit value as null.
            RunResult = null;
        }
    }
}

public static partial class Serve
{
    static string main_page(string link, string prog, int steps)
    {
        // The CSS braces are doubled because string.Format would otherwise treat them as
        // placeholders.
        return string.Format(@"<!DOCTYPE HTML>
   <html>
   <head>
     <meta charset=utf-8>
     <title>Krunimír</title>
     <style type='text/css'><!--table{{margin-left:auto;margin-right:auto}}td,input{{text-align:center}}--></style>
   </head>
   <body>
     <form action='' method='get'>
     <table border=0>
       <tr><td><td><td><td rowspan=4>{0}
       <tr><td colspan=3><textarea name=prog cols=60 rows=30 wrap=off>{1}</textarea>
       <tr><td><td><input type=text name=steps value='{2}' size=10><td>
       <tr><td><input type=submit name=prev value='Vykreslit o tah méně'>
           <td><input type=submit name=go value='Vykreslit'>
           <td><input type=submit name=next value='Vykreslit o tah více'>
     </table>
     </form>
   </body>
   </html>
  ", link, prog, steps);
    }

    /// <summary>
    /// Content type and length are set before the body is written, because headers cannot change
    /// once the stream is written; Close then ends the response.
    /// </summary>
    static void send_page(HttpListenerResponse response, string content, byte[] bytes)
    {
        response.ContentType = content;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    static Action<string> CreateHtmlWriter(HttpListenerResponse response, string content)
    {
        return str => send_page(response, content, Encoding.UTF8.GetBytes(str));
    }

    static void RenderIndex(HttpListenerRequest request,
                            HttpListenerResponse response)
    {
        var query = request.QueryString;
        string prog = query["prog"];
        string safe_prog = (prog != null) ? prog : "";
        int steps;
        // A missing or non-numeric steps value becomes 0.
        try
        {
            steps = int.Parse(query["steps"]);
        }
        catch (Exception)
        {
            steps = 0;
        }
        string link = "";
        // The previous button never goes below zero: with steps=0 it stays 0, and with steps=3 it
        // becomes 2; next turns 3 into 4.
        if (!(query["prev"] == null) && steps > 0) steps -= 1;
        if (!(query["next"] == null)) steps += 1;
        // The image appears only after one of the three buttons is pressed, so the first visit
        // shows just the form.
        if (!(query["prev"] == null) || !(query["next"] == null) || !(query["go"] == null))
        {
            // The program text is URL-escaped for the query string and then HTML-encoded because
            // it sits inside an attribute.
            link = string.Format("<img src='simulate?prog={0}&steps={1}' alt='Krunimírův výtvor' border=1>",
                WebUtility.HtmlEncode(Uri.EscapeDataString(safe_prog)), steps);
        }
        CreateHtmlWriter(response, "text/html")(main_page(link, WebUtility.HtmlEncode(safe_prog), steps));
    }

    static void handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        string path = request.Url.AbsolutePath;
        if (string.Equals(path, "/"))
        {
            RenderIndex(request, response);
        }
        else if (string.Equals(path, "/simulate"))
        {
            var query = request.QueryString;
            string prog = query["prog"];
            byte[] buffer;
            try
            {
                int steps = int.Parse(query["steps"]);
                using (MemoryStream m = new MemoryStream())
                {
                    Execute.draw(Load.load(prog), steps, m);
                    buffer = m.ToArray();
                }
            }
            catch (Exception exc)
            {
                using (Bitmap bitmap = new Bitmap(700, 700, PixelFormat.Format24bppRgb))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.White);
                        graphics.DrawString(
                            "There was an error: " + exc.Message,
                            SystemFonts.DefaultFont,
                            Brushes.Red,
                            new RectangleF(0, 0, 700, 700));
                        using (MemoryStream m2 = new MemoryStream())
                        {
                            bitmap.Save(m2, ImageFormat.Png);
                            buffer = m2.ToArray();
                        }
                    }
                }
            }
            send_page(response, "image/png", buffer);
        }
        else
        {
            // Error 404
            response.StatusCode = 404;
            // The requested URL is HTML-encoded before it is echoed into the page.
            CreateHtmlWriter(response, "text/html")("<h1>Error 404</h1>Cannot find requested url " + WebUtility.HtmlEncode(request.Url.ToString()));
        }
    }

    public static void serve(int port)
    {
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    listener.Prefixes.Add(string.Format("http://{0}:{1}/", address, port));
            }
            listener.Start();
            // The loop never exits normally, so the listener is disposed only when an exception
            // escapes.
            while (true)
            {
                // The context is declared inside the loop, so each queued closure captures its own
                // request.
                HttpListenerContext context = listener.GetContext();
                if (!ThreadPool.QueueUserWorkItem(state => handle(context)))
                {
                    throw new Exception("Cannot start thread to handle the Http request");
                }
            }
        }
    }
}
