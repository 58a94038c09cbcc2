/*
 * Declares one constant, ConceptDesc, with a fixed integer value.
 */
namespace SymbolPicker
{
    public enum Polysymini
    {
        ConceptDesc = 1998102801
    }
}
