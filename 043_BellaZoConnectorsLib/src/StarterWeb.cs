namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// An starter that just starts with the default program to open it.
    /// (Normally this starts the web browser.)
    /// </summary>
    /// <seealso cref="BellaZo.Connectors.Lib.Starter" />
    public sealed class StarterWeb : Starter
    {
        /// <summary>
        /// Hands the value to the shell, which opens it with the program registered for it; no
        /// check on the value happens here.
        /// </summary>
        public override void Start(ViewModelCommunication communication)
        {
            System.Diagnostics.Process.Start(communication.Value);
        }
    }
}
