// Stand-in for the states of Subsembly's MT940 statement reader, written for this project from its
// caller (305 reads on until EOF, checks the account when the reader is at a statement's account
// field and takes a movement for each statement line read); not the real library.
namespace Subsembly.Swift
{
    public enum SwiftStatementReaderState
    {
        /// <summary>
        /// Nothing read yet.
        /// </summary>
        Initial,

        /// <summary>
        /// A statement's account field (:25:) has been read: Field holds it, and the statement lines
        /// (:61:) of that account follow.
        /// </summary>
        ReadingTag61,

        /// <summary>
        /// A statement line (:61: with its :86: details, where given) has been read: StatementLine and
        /// RunningBalance hold it.
        /// </summary>
        ReadStructuredMessage,

        /// <summary>
        /// The end of the text.
        /// </summary>
        EOF
    }
}
