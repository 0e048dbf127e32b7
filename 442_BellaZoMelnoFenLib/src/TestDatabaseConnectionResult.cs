namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The outcome of a connection test and the messages telling the user why it failed.
    /// </summary>
    public class TestDatabaseConnectionResult
    {
        public string[] Messages { get; set; } = new string[0];

        public bool Result { get; set; }
    }
}
