namespace ProteomicsTools.Molecule
{
    /// <summary>
    /// The signs of the signed-term notation that IsotopeCount.CLPPIDString writes.
    /// </summary>
    public class CanonicalLinearPolyPeptide
    {
        #region static accessors
        public static readonly char GENERATION_PLUS_ISOTOPE_SYMBOL = IsotopeCount.GENERATION_PLUS_ISOTOPE_SYMBOL;
        public static readonly char GENERATION_MINUS_ISOTOPE_SYMBOL = IsotopeCount.GENERATION_MINUS_ISOTOPE_SYMBOL;
        #endregion
    }
}
