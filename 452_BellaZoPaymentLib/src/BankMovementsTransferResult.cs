namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The movements read from the bank (a file or a FinTS download) with the protocol of the
    /// exchange; an error text where reading failed.
    /// </summary>
    public sealed class BankMovementsTransferResult
    {
        public BankMovementsTransferResult(BankMovement[] bankMovements, TransferProtocol transferProtocol)
        {
            BankMovements = bankMovements ?? new BankMovement[0];
            TransferProtocol = transferProtocol;
        }

        public BankMovement[] BankMovements { get; }

        public string MessageCaptionError { get; set; }

        public string MessageTextError { get; set; }

        public bool Successful => string.IsNullOrEmpty(MessageTextError);

        public TransferProtocol TransferProtocol { get; }
    }
}
