/*
 * Opens the system's mail handler for a communication entry, prefilling the body with a letter
 * salutation taken from the owning person, or from an owning contact whose main record is an
 * individual; in every other case the body stays empty.
 */
namespace BellaZo.Connectors.Lib
{
    /// <summary>
    /// An mail starter to use when starting an email client.
    /// </summary>
    /// <seealso cref="BellaZo.Connectors.Lib.Starter" />
    public sealed class StarterMail : Starter
    {
        public override void Start(ViewModelCommunication communication)
        {
            string salutation = string.Empty;

            // The parent chain runs from the communication to its communications list and then to
            // the person or contact. A null parent fails the type test, so no salutation is added.
            if (communication.Parent is ViewModelCommunications && communication.Parent.Parent is ViewModelPerson)
            {
                salutation = (communication.Parent.Parent as ViewModelPerson).SalutationLetter + ",\n";
            }
            else if (communication.Parent is ViewModelCommunications && communication.Parent.Parent is ViewModelContact)
            {
                ViewModelContact vmc = communication.Parent.Parent as ViewModelContact;

                if (vmc.Main.IsIndividual)
                {
                    salutation = vmc.Main.SalutationLetter + ",\n";
                }
            }

            System.Diagnostics.Process.Start("mailto:" + communication.Value + "?Body=" + salutation);
        }
    }
}
