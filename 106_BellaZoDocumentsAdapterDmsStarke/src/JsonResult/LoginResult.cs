using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    /// <summary>
    /// The answer of /user/login: the session of the user and the server's time and session
    /// timeout (minutes).
    /// </summary>
    public class LoginResult
    {
        [JsonProperty("user")]
        public LoginUser[] User { get; set; }

        [JsonProperty("response")]
        public LoginResponse Response { get; set; }
    }
}
