/*
 * Maps a JSON login reply, whose "system" object Newtonsoft.Json reads into a LoginSystem.
 */
using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    public class LoginResponse
    {
        [JsonProperty("system")]
        public LoginSystem System { get; set; }
    }
}
