using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib.Properties;
using BellaZo.MelnoFen.Lib;
using System.Windows.Forms;
using Condition = BellaZo.MelnoFen.Lib.Condition;

namespace BellaZo.GARVALIA.Lib
{
    public partial class ControlAssessmentItemSubordinate : ControlStandard
    {
    }
}
