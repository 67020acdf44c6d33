// Stands in for the ERP's COM library namespace (NetOpenX50): only the types the plug-in names.
namespace NetOpenX50
{
    /// <summary>
    /// Kind of cheque/bill: M = a customer's paper we hold, B = our own; CEK = cheque, SEN = bill.
    /// </summary>
    public enum TCekSenType
    {
        csMCEK = 0,
        csMSEN = 1,
        csBCEK = 2,
        csBSEN = 3
    }

    /// <summary>A money document of the ERP (only aliased by the plug-in).</summary>
    public class TParaBelge
    {
    }
}

namespace NetOpenX50.localization.cls
{
    internal static class NamespaceMarker
    {
    }
}
