/*
 * Serves an HLS playlist and its key from AppSettings over EmbedIO. The playlist is served only
 * while two AppSettings values format to the same text, and serving it blanks one of them.
 */
using System;
using System.Threading.Tasks;
using EmbedIO;
using EmbedIO.Routing;
using EmbedIO.WebApi;

namespace ObroZa.Controllers
{
    public class PlayController : WebApiController
    {
        [Route(HttpVerbs.Get, "/file.m3u8")]
        public async Task GetM3u8()
        {
            // string.Format renders null as empty text, so a null value and an empty one count as
            // a match.
            if (string.Format("{0}", AppSettings.M3u8ClientId) == string.Format("{0}", AppSettings.M3u8ClientSecret))
            {
                try
                {
                    using (var text = HttpContext.OpenResponseText())
                    {
                        Response.ContentType = "application/vnd.apple.mpegurl";
                        await text.WriteAsync(AppSettings.M3u8File);
                        // After this, later requests get 404 unless M3u8ClientId is also null or
                        // empty.
                        AppSettings.M3u8ClientSecret = "";
                    }
                }
                catch (Exception)
                {
                    Response.StatusCode = 404;
                }
            }
            else
            {
                Response.StatusCode = 404;
            }
        }

        [Route(HttpVerbs.Get, "/key")]
        public async Task GetKey()
        {
            using (var text = HttpContext.OpenResponseText())
            {
                // Unlike the playlist, the key is written with no check.
                await text.WriteAsync(AppSettings.M3u8Key);
            }
        }

    }
}
