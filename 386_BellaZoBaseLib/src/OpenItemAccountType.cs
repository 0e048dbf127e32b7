/*
 * Describes the open-item account type that belongs to a main account type. It is managed and
 * fixed at the open-item degree. It takes its client from the main type, and builds its name and
 * number by formatting the main type's values into resource strings.
 */
using BellaZo.Base.Lib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class OpenItemAccountType : AccountType, IOpenItemAccountType
    {
        readonly IMainAccountType _main;

        public OpenItemAccountType(IMainAccountType main)
            : base(main.MandatoryClient, isManaged: true)
        {
            Condition.ArgumentIsNotNull(main, nameof(main));
            _main = main;
        }

        public override AccountDegree Degree => AccountDegree.OpenItem;
        public override IMainAccountType Main => _main;
        public override IMandatoryClient MandatoryClient => Main.MandatoryClient;

        public override string Name => string.Format(Resources.OpenItemName, Main.Name);
        public override string Number => string.Format(Resources.OpenItemNumber, Main.Number);
    }
}
