namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// A starter to start a browser with an xing link to the given contact.
    /// </summary>
    /// <seealso cref="BellaZo.Connectors.Lib.Starter" />
    public sealed class StarterXing : Starter
    {
        /// <summary>
        /// The value is appended to the profile path as is, so it must already be the profile name
        /// part of the link.
        /// </summary>
        public override void Start(ViewModelCommunication communication)
        {
            System.Diagnostics.Process.Start(@"http://www.xing.com/profile/" + communication.Value);
        }
    }
}
