/*
 * Maps a JSON user object, of which only the "sessionid" field is read.
 */
using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    public class LoginUser
    {
        [JsonProperty("sessionid")]
        public string SessionId { get; set; }
    }
}
