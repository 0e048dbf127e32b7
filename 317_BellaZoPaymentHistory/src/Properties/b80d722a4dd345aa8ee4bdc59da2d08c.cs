using System.CodeDom.Compiler;
using System.Resources;

namespace BellaZo.Payment.History.Properties {
}
